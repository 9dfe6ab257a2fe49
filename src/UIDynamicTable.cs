/*
 * Refresh destroys the copies made last time, then makes number copies of element under this
 * object and lists them for the next refresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table of number copies of element, made by refresh.
/// </summary>
public class UIDynamicTable : MonoBehaviour
{
    public GameObject element;
    public int number;
    public List<GameObject> elementsList = new List<GameObject>();

    public void refresh()
    {
        foreach (GameObject oldElement in elementsList)
            Destroy(oldElement);
        elementsList.Clear();

        for (int i = 0; i < number; i++)
        {
            GameObject newElement = Instantiate(element, transform);
            // A copy of an inactive element would start inactive, so each copy is switched on.
            newElement.SetActive(true);
            elementsList.Add(newElement);
        }
    }
}
