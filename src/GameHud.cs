/*
 * Runs the in-race HUD and the race's state changes between Init, Game, Pause and End. OnEnable
 * calls CustomEnable, which resets the panels and initializes the current level. Start then calls
 * mUpdate, which starts the race statistics, finds the cars by tag and starts the countdown.
 * Update refreshes position, speed and lap texts every frame. It respawns a car that has gone the
 * wrong way for too long, pauses or resumes by checking whether hudPanel is active, and ticks the
 * level only in Game. The win, abandon and fail handlers set End, and the navigation handlers set
 * Init before leaving the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameHud : CustomUnitySingleton<GameHud> {
	/// <summary>
	/// Update ticks the level only in Game, and it switches between Game and Pause by itself
	/// according to whether hudPanel is active.
	/// </summary>
	public enum ParkingState {
		Pause = 0,
		Init = 1,
		Game = 2,
		End = 3
	}
	/// <summary>
	/// Indexed by DataManager.currentLevel, so there must be an entry for every level that can be
	/// played.
	/// </summary>
	public IRDSStatistics[] statistics;
	//Informações de controle do parking schedule e do UIController a respeito do inicio do jogo
	//Informações para o Game Manager dos carros e textos do HUD	
	public GameObject garageObject;
	public GameObject gameContainer;
	public GameObject nosButton; 
	public GameObject player;
	public UnityEngine.Object playerObject;
	public GameObject[] opponents;
	public Text playerPosition;
	public Text laps;
	public Text speed;
	public GameObject wrongWay;
	public GameObject raceCounterParent;
	public Text raceCounter;
	public float counter;
	public float resetTimer;
	public GameObject completePanel;
	public GameObject pausePanel;

	internal GameHud.ParkingState currentState;
	internal LevelClass currentLevel;
	bool hasGameContinued;			//para evitar recolocar os carros na pole position no caso do jogador continuar o jogo.	
	/// <summary>
	/// Set inside the restart callback; the next Update reruns mUpdate for the new grid and clears
	/// the flag.
	/// </summary>
	bool hasGameRestarted;
	/// <summary>
	/// Read by HitContinuePanel as an index into its four titles, so it must stay between 0 and 3.
	/// </summary>
	internal int failReasonIndex;

	public GameObject failPanel, hitContinuePanel, hudPanel;
	public GameObject[] starsObjects;
	public Tween counterTween;

	/// <summary>
	/// Turns the player's race position into stars: first place gives 3, second gives 2, third
	/// gives 1, and any other position falls through to 0.
	/// </summary>
	public int finalStars 
	{
		// The position is queried again in each branch, so position 4 makes three calls and
		// returns 0.
		get
		{
			if (statistics[DataManager.Instance.currentLevel].GetCurrentCarPosition() == 1)
				return 3;
			else if (statistics[DataManager.Instance.currentLevel].GetCurrentCarPosition() == 2)
				return 2;
			else if (statistics[DataManager.Instance.currentLevel].GetCurrentCarPosition() == 3)
				return 1;
			else
				return 0;
		}
	}




	//Inicializa todos os objetos e seus respectivos scripts
	void OnEnable(){
		CustomEnable();
	}
	void Start(){
		mUpdate ();
	}
	public void endTutorial(){
		
	}

	//Atualiza todas as informações do HUD em tela
	void Update(){
		if (hasGameRestarted) {
			mUpdate ();
			hasGameRestarted = false;
		}

		// Interface Calculations For Player
		playerPosition.text  = statistics [dataManager.currentLevel].GetCurrentCarPosition ().ToString () + "   "+ (opponents.Length + 1);
		if (player != null) {
			// The raw car speed is scaled by 6.5 and shown with no decimals, so 20 becomes "130".
			speed.text   = (player.GetComponent<IRDSCarControllerAI> ().GetCarSpeed () * 6.5f).ToString ("0");
			laps.text    = player.GetComponent<IRDSCarControllerAI> ().GetLap () + "   " + statistics [dataManager.currentLevel].GetTotalLaps ();


			if (player.GetComponent<IRDSCarControllerAI> ().GetWrongWay ()) {
				// resetTimer is cleared only when the car faces the right way again, so once it
				// passes 3 s CarRespawn runs on every frame that still reports wrong way.
				resetTimer += Time.deltaTime;
				if (resetTimer > 3f) {
					CarRespawn ();
				}
				wrongWay.SetActive (true);
			} else {
				wrongWay.SetActive (false);
				resetTimer = 0;
			}
		}

		// Another panel covering the HUD pauses the race. unstuckTime is set to 100 while paused
		// and back to 1 when the HUD returns.
		if (currentState == GameHud.ParkingState.Game && !UserInterface.Instance.isPanelActive (hudPanel)) {
			currentState = GameHud.ParkingState.Pause;
			IRDSLevelLoadVariables.Instance.unstuckTime = 100f;
		}

		if (currentState == GameHud.ParkingState.Pause && UserInterface.Instance.isPanelActive (hudPanel)) {
			currentState = GameHud.ParkingState.Game;
			IRDSLevelLoadVariables.Instance.unstuckTime = 1f;

		}

		if (currentState == GameHud.ParkingState.Game) {
			currentLevel.mUpdate ();
		}


		// Escape opens the pause panel during a race; in any other state it steps back one panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (currentState == GameHud.ParkingState.Game) {
				UserInterface.Instance.goToPanel (pausePanel);
			} else {
				UserInterface.Instance.backToPanel (null);
			}
		}

		// counter starts at startCounter + 1.5 and is shown floored. A startCounter of 3 gives
		// 4.5, which shows 4, 3, 2, 1, and "Start Race!" appears once counter is 1 or less. A new
		// fade tween is stored in counterTween on each frame.
		if (counter > 1f) {
			counter -= Time.deltaTime;
			raceCounter.text = Mathf.FloorToInt(counter).ToString();

			counterTween = raceCounter.DOFade (1f, 0.2f);
		} else {
			
			raceCounter.text = "Start Race!";
			counterTween = raceCounter.DOFade (0, 2.5f).SetDelay (1);
		}


	}

	/// <summary>
	/// The reason is stored before the panel is activated, because HitContinuePanel reads it in
	/// OnEnable.
	/// </summary>
	public void setContinueFailPanel(int reason){
		failReasonIndex = reason;
		currentState = GameHud.ParkingState.End;
		hitContinuePanel.SetActive (true);
	}

	public void clickAbandonLevel(){
		currentState = GameHud.ParkingState.End;
		hudPanel.SetActive (false);
		PersistentLocalSingleton<AnalyticsManager>.Instance.levelEvent("LevelAbandon", -1);
		// Analytics records the abandon with -1 in place of a star count.
		Utils.playTween (failPanel);
	}


	public void endRace(){
	}

	public void winGame(){
		currentState = GameHud.ParkingState.End;
		hudPanel.SetActive (false);

		// finalStars is worked out from the live race position at this moment, once for saving and
		// again for analytics.
		DataManager.Instance.levelComplete(finalStars);
		PersistentLocalSingleton<AnalyticsManager>.Instance.levelEvent("LevelWin", finalStars);
		completePanel.SetActive (true);
		Utils.playTween (completePanel);

	}

	public void restartClick(){
		// The cars are put back on the grid only after the screen change finishes. The flag then
		// makes Update rerun mUpdate, which rebuilds the minimap destroyed below.
		UserInterface.Instance.changeScreen (ScreenName.Game, null, () => {
			IRDSPlaceCars.instance.RestartRaceAutoPositionCarsOnGrid ();
			hasGameRestarted = true;
		});

		NewMinimap.Instance.DestroyAll ();
	}

	public void clickContinueFromWin(){
		currentState = GameHud.ParkingState.Init;
		dataManager.defaultScreen = ScreenName.Garage;
		TransitionManager.Instance.navigateToScene ("GameScene");
	}

	public void levelClick(){
		currentState = GameHud.ParkingState.Init;
		TransitionManager.Instance.navigateToScene ("GameScene");
	}

	public void menuClick(){
		currentState = GameHud.ParkingState.Init;
		UserInterface.Instance.changeScreen (ScreenName.Titlescreen, null, () => {
			PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial (GlobalAdManager.InterstitialEvents.Back, "game_to_menu");
		});
	}

	public void garageClick(){
		currentState = GameHud.ParkingState.Init;
		dataManager.defaultScreen = ScreenName.Garage;
		TransitionManager.Instance.navigateToScene ("GameScene");
	}
	public void resetProgress(){
		DataManager.Instance.resetProgress ();
	}

	public DataManager dataManager
	{
		get
		{
			return DataManager.Instance;
		}
	}

	/// <summary>
	/// Adds diamonds for the star count and returns the amount: 3 stars give 5000, 2 give 3000, 1
	/// gives 2000, and 0 adds nothing. Each call adds again.
	/// </summary>
	public int SetReward(){
		switch (finalStars) {
		case 3:
			dataManager.persistentObject.diamonds += 5000; //num medio de 2 mins por corrida ser insere 5 corridas por hora
			return 5000;
		case 2:
			dataManager.persistentObject.diamonds += 3000;
			return 3000;
		case 1:
			dataManager.persistentObject.diamonds += 2000;
			return 2000;
		default:
			return 0;
		}
	}

	void mUpdate(){

		currentState = ParkingState.Game;

		statistics [DataManager.Instance.currentLevel].StartTheRace ();


		player   = GameObject.FindGameObjectWithTag ("Player");
		opponents = GameObject.FindGameObjectsWithTag ("AI");

		if (player != null && opponents != null) {
			NewMinimap.Instance.InitMinimap ();
		}
		// The extra 1.5 s keeps the last number and the start text on screen before the countdown
		// ends.
		counter		 = currentLevel.startCounter + 1.5f;
		raceCounterParent.SetActive (true);
		currentLevel.OpponentsImprov ();

	}

	public void CustomEnable(){

		UserInterface.Instance.setPanelEnabled ();
		UserInterface.Instance.setBasePanel (hudPanel);
		garageObject.SetActive (false);
		gameContainer.SetActive (true);
		Time.timeScale = 1;

		// Every child is hidden first and hudPanel is shown afterwards, so the HUD survives the
		// loop even if it is one of those children.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}



		hudPanel.SetActive (true);

		hasGameContinued = false;
		hasGameRestarted = false;
		currentState 	 = ParkingState.Init;

		foreach (var obj in starsObjects) {
			obj.SetActive (false);
		}

		// The level must be taken from LevelContainer here, because Update and mUpdate use
		// currentLevel without a null check.
		currentLevel	 = LevelContainer.Instance.currentLevel;
		currentLevel.initialize ();
	}

	public void CarRespawn(){
		// Relies on the player carrying an EVP VehicleController; a null player throws here.
		player.GetComponent<EVP.VehicleController> ().ResetVehicle ();

	}
}
