/*
 * Fills one level-select button. It shows the number, opponent count, the pack's difficulty and
 * laps, a lock state, a minimap image and earned stars. It also shows the unlock button only while
 * an ad video is available.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public Text title;
	public Text laps;
	public Text opponents;
	public Text difficulty;

	public GameObject locked;
	public UIDynamicTable stars;
	public GameObject unlockButton;
	public ImageArray minimapArray;


	public void setButton(int index, bool isFree, int starsNumber, Action<int> clickAction){

		updateButton (index, isFree, starsNumber);

		GetComponent<Button> ().onClick.RemoveAllListeners ();
		// The lambda captures index, so each button reports its own level. The old listeners are
		// removed first so that repeated setup does not add more calls.
		GetComponent<Button> ().onClick.AddListener (() => {
			clickAction (index);
		});

	}

	public void updateButton(int index, bool isFree, int starsNumber){
		// The level number is shown 1-based with two digits, so index 4 shows "05".
		title.text 	 = (index + 1).ToString("00");
		
		opponents.text = 7.ToString ();

		// Packs 0 to 2 set the difficulty and laps; any other pack leaves the old text in place.
		switch (DataManager.Instance.currentPack) {
		case 0:
			difficulty.text = "Easy";
			laps.text = 2.ToString ();
			break;
		case 1:
			difficulty.text = "Medium";
			laps.text = 3.ToString ();
			break;
		case 2:
			difficulty.text = "Hard";
			laps.text = 3.ToString ();
			break;
		}



		minimapArray.index = index;
		locked.SetActive (!isFree);
		if (!isFree) {
			title.gameObject.SetActive (false);
			locked.SetActive (true);
		}

		if (isFree) {
			title.gameObject.SetActive (true);
			locked.SetActive (false);
		}

		// Turns on the first starsNumber toggles, so 2 stars on a three-star table lights the
		// first two.
		for (int i = 0; i < stars.elementsList.Count; i++) {
			stars.elementsList [i].GetComponent<CustomToggleElements> ().value = i < starsNumber;
		}
	}

	void Update(){
		if (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo () != unlockButton.activeSelf) {
			unlockButton.SetActive (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo ());
		}
	}


	int RandomNo(){
		return UnityEngine.Random.Range (2, 3);
	}
}
