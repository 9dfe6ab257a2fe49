/*
 * Opens a store listing page chosen by the running platform when showAppWebsite is called; Start
 * and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreApps : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public  void showAppWebsite(){
		print ("I am here! Clicked on more games!");
		// Only Android and iPhone players open a page; on any other platform, including the
		// editor, the method just prints its message.
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=ExampleDeveloper");
			Debug.Log ("This is Android");
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("https://itunes.apple.com/ca/developer/example-developer/id000000000");
			Debug.Log ("This is IPhone");
		}

	}

	}
