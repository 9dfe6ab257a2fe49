/*
 * Runs the garage screen where the player browses cars and upgrade levels, buys them and starts a
 * race. The selected car index, viewed upgrade and owned upgrades live in
 * DataManager.persistentObject behind properties, so every change is saved there. Moving left or
 * right changes the car, and moving up or down changes the upgrade level being viewed. Each move
 * slides the camera 14 units per car along x and refreshes the screen. sUpdate refreshes what
 * depends on the upgrade level: stat bars, upgrade price, play button and selected car name.
 * mUpdate refreshes what depends on the car: arrows, buy button, locks and the interstitial panel,
 * and it resets the viewed upgrade to 0. Buying costs diamonds and opens the store when the player
 * is short.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EVP;
using UnityEngine.Events;

public  class Garage : CustomUnitySingleton<Garage>{

	public GameObject menuPanel, garageObject;
	public GameObject garageCamera;
	public Light spotLight;
	public GameObject panel;
	public GameObject buyButton;
	public Text buyLabel;
	public GameObject playButton;

	public GameObject buyUpgrade;
	public Text upgradeLabel;
	public GameObject upButton;
	public GameObject downButton;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject[] carsArray;
	public GameObject[] carsPerformance;
	public Image speedFill;
	public Image nosFill;
	public Image handlingFill;

	public Button unlockButton;

	public int maxCars, defaultCars;
	/// <summary>
	/// One row per car, ten rows in total, with one price column. clickUpgrade reads column
	/// currentUpgrade-1, so upgrading car 3 costs 20000.
	/// </summary>
	internal int[,] upgradeCarPrices = new int[,] {
		{10000},
		{10000},
		{10000},
		{20000},
		{20000},
		{20000},
		{30000},
		{30000},
		{30000},
		{50000}	
	};



	public GameObject lockedCarPanel, lockedCarUpgradePanel;

	Tween cameraTween;
	Tween lightTween;

	public GameObject interstitialPanel;

	void Start () {

		// Clears only the first Button found under this object before the listeners are added.
		GetComponentInChildren<Button> ().onClick.RemoveAllListeners ();
		playButton.GetComponent<Button> ().onClick.AddListener (clickNext);
		buyButton.GetComponent<Button> ().onClick.AddListener (clickBuy);
		leftButton.GetComponent<Button> ().onClick.AddListener (clickLeft);
		rightButton.GetComponent<Button> ().onClick.AddListener (clickRight);
		buyUpgrade.GetComponent<Button> ().onClick.AddListener (clickUpgrade);

		upButton.GetComponent<Button> ().onClick.AddListener (cycleUp);
		downButton.GetComponent<Button> ().onClick.AddListener (cycleDown);

	}

	void OnEnable(){
		UserInterface.Instance.setPanelEnabled ();
		UserInterface.Instance.setBasePanel (menuPanel);
		UserInterface.Instance.audioListener.enabled = true;
		Utils.setVisible (menuPanel);
		interstitialPanel.SetActive (false);

		garageObject.SetActive (true);
		// The camera x is -carIndex*14, so car 2 puts it at -28 with z at 7.
		MoveCamera (new Vector3 (-carIndex * 14, 5f, 7f));
		// maxCars is the last valid index, and it must be set before mUpdate reads it for the
		// arrows and the locks.
		maxCars = carsArray.Length - 1;

		// The bars and labels start at the base level; mUpdate runs last.
		currentUpgrade = 0;
		sUpdate ();
		mUpdate ();
	}

	void Update(){

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Back navigation happens only when there is no Chartboost manager or when it did not
			// use the back press itself.
			if (!PersistentLocalSingleton<ChartboostCustomManager>.hasInstance || !PersistentLocalSingleton<ChartboostCustomManager>.Instance.onBackPressed ()) {
				UserInterface.Instance.backToPanel (null);
			}
		}

	}

	void MoveCamera(){
	}


	void OnDisable(){
		if(garageObject != null)
			garageObject.SetActive(false);
	}

	void clickNext(){
		if (isCarFree && panel!=null) {
			UserInterface.Instance.goToPanel(panel);
		} 
	}
	public void clickRight(){
		// Stops at maxCars, and clickLeft stops at 0, so carIndex stays a valid carsArray index.
		if (carIndex < maxCars) {
			carIndex++;
			currentUpgrade = 0;
			MoveCamera (new Vector3 (-carIndex * 14, 5f, 7f));
			sUpdate ();
			mUpdate ();
		}
	}
	public void clickLeft(){
		if (carIndex > 0) {
			carIndex--;
			currentUpgrade = 0;
			MoveCamera (new Vector3 (-carIndex * 14, 5f, 7f));
			sUpdate ();
			mUpdate ();
		}
	}
	public void cycleUp(){
		// The limit is the last entry of the car's upgradeLevels. The camera goes to z -7, and
		// only sUpdate runs because mUpdate would reset currentUpgrade to 0.
		if (currentUpgrade < carsArray [carIndex].GetComponent<UpgradeLevel> ().upgradeLevels.Length - 1) {
			currentUpgrade++;
			MoveCamera (new Vector3 (-carIndex * 14, 5f, -7f));
			sUpdate ();
		}
	}
	public void cycleDown(){
		if (currentUpgrade > 0) {
			currentUpgrade--;
			MoveCamera (new Vector3 (-carIndex * 14, 5f, 7f));
			sUpdate ();
			mUpdate ();
		}
	}

	void clickUpgrade(){
		// The button is shown only while isCarUpgradable holds, which means currentUpgrade is at
		// least 1, so currentUpgrade-1 is a valid column; viewing level 1 charges column 0.
		if (dataManager.persistentObject.diamonds >= upgradeCarPrices[carIndex, currentUpgrade-1]) {
			dataManager.persistentObject.diamonds -= upgradeCarPrices[carIndex, currentUpgrade-1];
			dataManager.upgradeCar (carIndex, currentUpgrade);
			PersistentLocalSingleton<AnalyticsManager>.Instance.SendEventHit("BuyUpgrade", new Dictionary<string, object>{{"Index", "_" + carIndex}, {"Value", upgradeCarPrices[carIndex, currentUpgrade-1]}});
			sUpdate ();
		} else 
		{
			UserInterface.Instance.goToPanel (UserInterface.Instance.storePanel);
		}
	}

	void sUpdate(){
		
		// Writes the car's highest upgrade level into the saved data, which the bars and buttons
		// below read.
		maxUpgrade = carsArray [carIndex].GetComponent<UpgradeLevel> ().upgradeLevels.Length - 1;
		FillBars ();

		buyUpgrade.SetActive (isCarUpgradable);
		// The price label changes only while the car is below its top level, and levels 0 and 1
		// both show column 0.
		if (globalUpgrade [carIndex] < maxUpgrade) {
			if (currentUpgrade < 1)
				upgradeLabel.text = upgradeCarPrices [carIndex, currentUpgrade].ToString ();
			else
				upgradeLabel.text = upgradeCarPrices [carIndex, currentUpgrade - 1].ToString ();
		}

		upButton.SetActive (currentUpgrade < maxUpgrade);
		// Only one of the two buttons is ever shown: up below the top level, down at the top
		// level.
		downButton.SetActive (currentUpgrade >= maxUpgrade);
		lockedCarUpgradePanel.SetActive (currentUpgrade > globalUpgrade [carIndex] && !isCarFree);


		// Play appears only when the viewed level is the one the player owns.
		playButton.SetActive (isCarFree && currentUpgrade == globalUpgrade [carIndex]);
		buyButton.SetActive (false);

		if (isCarFree && loadedSettings != null && currentUpgrade == dataManager.persistentObject.globalUpgradeLevel [carIndex]) {
			// Builds the name of the car to race, so car 2 at level 1 gives "Car2Level1".
			loadedSettings.selectedCar = "Car" + dataManager.persistentObject.currentCar.ToString () + "Level" + dataManager.persistentObject.globalUpgradeLevel [carIndex].ToString ();
		}

		Utils.setVisible (interstitialPanel, false);
	}

	void LateUpdate(){
		// Sets the play button again every frame after other updates, using the same rule as
		// sUpdate.
		playButton.SetActive (isCarFree && globalUpgrade [carIndex] == currentUpgrade);
	}

	void mUpdate(){
		dataManager.persistentObject.currentCar = carIndex;
		currentUpgrade = 0;
		// With 8 cars (maxCars 7) and 2 locked, defaultCars is 5, and cars 6 and 7 show the lock
		// panel.
		defaultCars = maxCars - lockedCars;
		maxUpgrade = carsArray [carIndex].GetComponent<UpgradeLevel> ().upgradeLevels.Length - 1;
		if (isCarFree && loadedSettings != null) {
			loadedSettings.selectedCar = "Car" + dataManager.persistentObject.currentCar.ToString () + "Level" + currentUpgrade.ToString (); 

		} 
		leftButton.SetActive (carIndex != 0);
		rightButton.SetActive (carIndex != maxCars);

		playButton.SetActive (isCarFree);
		buyButton.SetActive (isCarBuyable);
		buyLabel.text = carPrice.ToString ();
		buyUpgrade.SetActive (false);
		lockedCarPanel.SetActive(carIndex > defaultCars);
		currentCarUpgrade ();
		lockedCarUpgradePanel.SetActive (false);

		// Cars 3 to 5 cannot be bought with diamonds (see isCarBuyable). Car 3 shows the
		// interstitial panel until it is owned. Cars 4 and 5 show it only after the car before
		// them is owned, and show the lock panel otherwise.
		switch(carIndex){
		case 3:
			if (!dataManager.persistentObject.boughtCars [carIndex])
				Utils.playTween (interstitialPanel);
			else
				Utils.setVisible (interstitialPanel, false);
			break;
		case 4:
			if (!dataManager.persistentObject.boughtCars [carIndex] && dataManager.persistentObject.boughtCars [carIndex-1])
				Utils.playTween (interstitialPanel);
			else if(dataManager.persistentObject.boughtCars [carIndex]){
				Utils.setVisible (interstitialPanel, false);
				lockedCarPanel.SetActive(false);
			} else if(!dataManager.persistentObject.boughtCars [carIndex])
				lockedCarPanel.SetActive(true);
			break;
		case 5:
			if (!dataManager.persistentObject.boughtCars [carIndex] && dataManager.persistentObject.boughtCars [carIndex-1])
				Utils.playTween (interstitialPanel);
			else if(dataManager.persistentObject.boughtCars [carIndex]){
				Utils.setVisible (interstitialPanel, false);
				lockedCarPanel.SetActive(false);
			} else if(!dataManager.persistentObject.boughtCars [carIndex])
				lockedCarPanel.SetActive(true);
			break;
		default:
			Utils.setVisible (interstitialPanel, false);
			Utils.setVisible (lockedCarPanel, carIndex > defaultCars);
			break;
		}
		upButton.SetActive (currentUpgrade < maxUpgrade);
		downButton.SetActive (currentUpgrade >= maxUpgrade);
	}

	public void MoveCamera(Vector3 movement){
		// Each move takes 0.75 s. The spotlight dims to 0 as the camera starts and returns to 4.5
		// once it arrives. The light takes the same x and y, and z 0 when the target z is positive
		// or double the target otherwise, so -7 becomes -14.
		cameraTween = garageCamera.transform.DOMove (movement, 0.75f).OnStart(() => {
			spotLight.DOIntensity(0, 0.25f);
		});

		lightTween = spotLight.transform.DOMove (new Vector3 (movement.x, movement.y, movement.z > 0? 0 : movement.z * 2), 0.75f).OnComplete (() => {
			spotLight.DOIntensity(4.5f, 0.25f);
		});
	}

	void currentCarUpgrade (){
	}

	void clickBuy(){
		// When the player cannot afford the car, the store panel opens in place of the purchase.
		if (dataManager.persistentObject.diamonds >= carPrice) {
			dataManager.persistentObject.diamonds -= carPrice;
			dataManager.buyNewCar (carIndex);
			PersistentLocalSingleton<AnalyticsManager>.Instance.SendEventHit("BuyNewSkin", new Dictionary<string, object>{{"Index", "_" + carIndex}, {"Value", carPrice}});
			// mUpdate runs first, then sUpdate, so the upgrade view is rebuilt from level 0 for
			// the newly owned car.
			mUpdate ();
			sUpdate ();
		} else 
		{
			UserInterface.Instance.goToPanel (UserInterface.Instance.storePanel);
		}
	}



	bool isCarFree{
		get{
			// Car 0 and any bought car are free, and off mobile every car is. In each case the
			// index must not exceed defaultCars.
			return (carIndex == 0 || dataManager.persistentObject.boughtCars [carIndex] || !GameManager.isMobilePlatform) && carIndex <= defaultCars;
		}
	}

	bool isCarBuyable{
		get{
			// Only on mobile, never for car 0, and never for cars 3 to 5, which unlock another
			// way.
			return carIndex != 0 && !dataManager.persistentObject.boughtCars [carIndex] && GameManager.isMobilePlatform && (carIndex < 3 || carIndex > 5);
		}
	}

	int lockedCars{
		get{
			return dataManager.persistentObject.lockedCars;
		}
	}

	bool isUpgradeFree{
		get{
			return (globalUpgrade [carIndex] == 0 || !GameManager.isMobilePlatform) && carIndex < maxCars;
		}
	}

	bool isCarUpgradable{
		get{
			// True only when the viewed level is exactly one above the owned level, so with level
			// 1 owned only level 2 can be bought.
			return globalUpgrade [carIndex] < currentUpgrade && currentUpgrade < globalUpgrade [carIndex] + 2 && GameManager.isMobilePlatform && (dataManager.persistentObject.boughtCars[carIndex] || carIndex == 0)  && carIndex <= maxCars;
		}
	}

	public int carIndex{
		get{
			return dataManager.persistentObject.currentCar;
		}
		set {
			dataManager.persistentObject.currentCar = value;
		}
	}

	public int currentUpgrade{
		get{
			return dataManager.persistentObject.currentUpgrade;
		}
		set {
			dataManager.persistentObject.currentUpgrade = value;
		}
	}

	int[] globalUpgrade{
		get{
			return dataManager.persistentObject.globalUpgradeLevel;
		}
	}

	int maxUpgrade{
		get{
			return dataManager.persistentObject.maxUpgrades;
		}
		set {
			dataManager.persistentObject.maxUpgrades = value;
		}
	}

	int carPrice{
		get{
			// Prices come from the local item settings and are indexed by car, so there must be an
			// entry for every car.
			return CustomUnitySingletonPersistent<LocalDataManager>.Instance.localData.localItemsSettings.carSkinsPrices [carIndex].priceDiamonds;
		}
	}

	IRDSLevelLoadVariables loadedSettings{
		get{
			return CustomUnitySingleton<IRDSLevelLoadVariables>.Instance;
		}
	}

	public void FreeMoney(){
		// Adds 5,000,000 diamonds to the saved balance.
		dataManager.persistentObject.diamonds += 5000000;
	}

	public void FillBars(){
		// The speed model comes from carsPerformance[carIndex * (maxUpgrade + 1) + currentUpgrade],
		// one entry per car and upgrade level, so car 2 at upgrade 1 reads index 5 when each car
		// has two levels. The other stats use carIndex only.
		int performanceIndex = carIndex * (maxUpgrade + 1) + currentUpgrade;
		float speed = carsPerformance[performanceIndex].GetComponent<VehicleController> ().maxSpeedForward;
		
		float nos	  = carsPerformance[carIndex].GetComponent<VehicleController> ().maxSpeedReverse;
		float maxSteer = carsPerformance [carIndex].GetComponent<VehicleController> ().maxSteerAngle;
		float grip = carsPerformance [carIndex].GetComponent<VehicleController> ().defaultGroundGrip;

		// Bar scales are the stat over a fixed divisor, so a speed of 44 fills 44/55 = 0.8.
		// Handling adds carIndex to the steer angle before it is multiplied by grip and divided by
		// 135.
		speedFill.transform.DOScaleX (speed/55, 1f);
		nosFill.transform.DOScaleX (nos/30 , 1f);
		handlingFill.transform.DOScaleX ((maxSteer + carIndex) * grip/ 135f, 1f);
	}

	DataManager dataManager
	{
		get
		{
			return DataManager.Instance;
		}
	}

}
