/*
 * Waits two seconds after Start, then hides Bar, shows TextWait and loads the scene at build index
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#pragma warning disable 1591

public class SimpleAnimationPreloader : MonoBehaviour
{
    public GameObject Bar,TextWait;
    void Awake()
	{
		
	}
    void Start()
    {
        // Invoke looks up MyFunction by its name string, so renaming that method needs this string
        // changed too.
        Invoke("MyFunction", 2f);
    }

    void MyFunction()
    {
        Bar.SetActive(false);
        TextWait.SetActive(true);
        
        SceneManager.LoadScene(1);
    }
    IEnumerator MyCoroutine1()
    {
        
        SceneManager.LoadScene(1);
        yield return 1;
    }
}
