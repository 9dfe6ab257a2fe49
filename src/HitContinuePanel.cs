/*
 * Sets the fail panel title from GameHud's failReasonIndex when the panel is enabled, and shows
 * the ads button only while a video is available.
 */
using UnityEngine;
using UnityEngine.UI;
public class HitContinuePanel : MonoBehaviour {
	public Text titleLabel;
	public GameObject adsButton;
	readonly string[] titleStrings = {"CRASHED", "Time over", "Busted", "Cargo Dropped"};

	void OnEnable(){
		titleLabel.text = titleStrings [CustomUnitySingleton<GameHud>.Instance.failReasonIndex];
	}

	void Update(){
		if (adsButton.activeSelf != PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo ()) {
			adsButton.SetActive (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo ());
		}
	}
}
