/*
 * Shows a pack's number (index 1 shows "2"), shows the lock when the pack is not free, and makes a
 * click pass the index to clickAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PackButton : MonoBehaviour
{
    public Text title;
    public GameObject locked;

    public void setButton(int index, bool isFree, Action<int> clickAction)
    {
        title.text = (index + 1).ToString();
        locked.SetActive(!isFree);

        // Clearing first keeps a reused button from firing its old handlers.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            clickAction(index);
        });
    }
}
