/*
 * Drives the game's story flow as one scene-wide controller. Chapter methods hide the current
 * screen, show the next one, place the player and companion under its transform, and start a
 * dialogue by id and a music theme; many also record a checkpoint and save. Most transitions go
 * through the BetweenScreens coroutine, which fades to black, calls a method by name at full
 * black, shows a localized chapter title and fades back. Private story flags decide which
 * dialogues and transitions may run. LoadGame replays the entry method for the saved checkpoint,
 * and Update handles pausing, typing sounds and the health bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GameController: MonoBehaviour {

	[Header("Screens")]
	public GameObject steamManager;
	public RIPScreen ripScreen;
	public GameObject startWindow;
	public Tutorial tutorial;
	public GameObject briefing;
	public GameObject challengeLevel;
	public GameObject characterGenerator;
	public GameObject nuclear;
	public LevelGenerator runLevel;
	public Pub barLevel;
	public GameObject map;
	public GameObject mitino;
	public Prison prison;
	public GameObject podsobka;
	public GameObject newNewYork;
	public RadioactiveRiver radioactiveRiver;
	public Skolkovo skolkovo;
	public GameObject vladivostok;
	public VladivostokBridge bridge;
	public SanFran sanFran;
	public BetweenScreens betweenScreens;
	public GameObject pauseScreen;
	public SousageGame sousageGame;
	public Final final;
	public Credits credits;
	/// <summary>
	/// Empty at the start and cleared again after character generation. The values "asian", "trap"
	/// and "kate" select achievements, dialogue ids and avatars in the switches below; any other
	/// value matches none of those cases, so nothing happens there.
	/// </summary>
	public string companionPrefix = string.Empty;

	[Header("Map marks")]
	public GameObject mitinoMark;
	public GameObject barMark;
	public GameObject skolkovoMark;
	public GameObject newNewYorkMark;

	public Platformer platformerLevel;

	[Header("Other")]
	public Dialogue dialogue;
	public Image health;
	public PlayerController player;
	public CompanionController companion;
	public GameModel gameModel;

	public string biography;
	public Animator corndogWan;
	public Complexity complexityLevel;
	public CheckPoint checkPoint;

	public float prisonWaitTimer;

	/// <summary>
	/// Stays true for the whole of a BetweenScreens fade. While it is set, Escape cannot toggle
	/// pause and Update does not resize the health bar.
	/// </summary>
	public bool isBetweenScreens;
	public bool paused;

	public int deaths;

	[Header("Localization")]
	public List<PlayerSpeech> playerSpeeches = new List<PlayerSpeech>();
	public List<NPCSpeech> npcSpeeches = new List<NPCSpeech>();
	/// <summary>
	/// Unity does not serialize a Dictionary, so this is empty until code fills it at runtime;
	/// GetLocString reads it through getInstance.
	/// </summary>
	public Dictionary<string, string> localization = new Dictionary<string, string>();

	/// <summary>
	/// Story flags held only on this component. They are false again after every scene load, and
	/// LoadChapter restores only sexHappened, for the drisnya checkpoint.
	/// </summary>
	private bool sexHappened = false;
	private bool hovanAdviceGiven = false;
	private bool sousagePicked = false;
	private bool breadPicked = false;

	private static GameController instance;

	private GameController()
	{
	}

	/// <summary>
	/// Returns the component stored by Awake; reading it before that Awake has run gives null.
	/// </summary>
	public static GameController getInstance
	{
		get
		{
			return instance;
		}
		private set { }
	}

    /// <summary>
    /// Only sets the flag; Update shows or hides the pause screen from it on its next run.
    /// </summary>
    public void SetPaused(bool val)
    {
        paused = val;
    }

	void Awake()
	{
		instance = this;

		// Caps the frame rate at 30, keeps the game running when the window loses focus, and fixes
		// a 1280x720 windowed screen.
		Application.targetFrameRate = 30;

		Application.runInBackground = true;

		Screen.SetResolution (1280, 720, false);
	}
	#region chapters
	public void ShowStartWindow()
	{
		dialogue.gameObject.SetActive (false);
		startWindow.SetActive (true);
	}

	public void StartGame(){
		startWindow.gameObject.SetActive (false);
		characterGenerator.SetActive (true);
		SaveLoad.getInstance.Reset ();
	}

	public void CompleteCharacterGeneration(){
		characterGenerator.gameObject.SetActive (false);
		// This runs while the character generator's fade is black; the nuclear screen runs as a
		// coroutine, so the checkpoint reset and save below happen before chapter 1 starts.
		StartNuke ();
        // A save made with checkpoint none makes LoadGame do nothing until a later chapter saves a
        // real checkpoint.
        checkPoint = CheckPoint.none;
		companionPrefix = string.Empty;

        SaveLoad.getInstance.Save();
		print ("0");
	}

	void StartNuke(){
		StartCoroutine (Nuke());
		print ("1");
	}

	/// <summary>
	/// Keeps the nuclear screen up for three seconds, then fades into chapter 1; CompleteNucleare
	/// hides the nuclear screen at full black.
	/// </summary>
	IEnumerator Nuke(){
		nuclear.SetActive (true);
		yield return new WaitForSeconds (3);
		CompleteNucleareBetween ();
		print ("2");
	}

	public void CompleteTutorial(){
		// Records tutorial completion in PlayerPrefs, then shows the nuclear screen directly,
		// without the three-second Nuke timer.
		PlayerPrefs.SetString ("tutorial", "complete");
		dialogue.gameObject.SetActive (false);
		tutorial.gameObject.SetActive (false);
		nuclear.SetActive (true);
	}

	public void CompleteNucleareBetween(){
		InvokeWithBetweenScreens ("CompleteNucleare",
			getInstance.GetLocString("chapter_1"));
	}

	void CompleteNucleare(){
		nuclear.SetActive (false);
		briefing.gameObject.SetActive (true);
		this.SetPlayer (challengeLevel.transform, -3.93f);
		dialogue.StartDialogue (25);
		print ("3");

		AudioControl.getInstance.PlayMusicTheme ("TUM_-_DESERT");

		player.SetFlip (1);
	}

	public void CompleteBriefing()
	{
		briefing.gameObject.SetActive (false);
		challengeLevel.gameObject.SetActive (true);
		SetPlayer (challengeLevel.transform, -3.93f);
	}

	public void CompleteChallenge(){
		challengeLevel.gameObject.SetActive (false);
		runLevel.StartGeneratingToBar (MoveDirection.toRight, 50, GoingTo.toBarFromChallenge);
	}

	public void CompleteRun(){
		player.SetFlip (1);

		runLevel.gameObject.SetActive (false);
		barLevel.gameObject.SetActive (true);
		barLevel.ShowCompanions ();
		dialogue.StartDialogue (26);
		this.SetPlayer (barLevel.transform, -1f);

		AudioControl.getInstance.PlayMusicTheme ("BAR");


		// On load, checkpoint bar1 is replayed by calling this method again, under the chapter_3
		// title.
		checkPoint = CheckPoint.bar1;
		SaveLoad.getInstance.Save ();
	}

	public void CompleteBar()
	{
		runLevel.GetOutPub();
		barLevel.gameObject.SetActive(false);
		SetPlayer (runLevel.transform, 7);
		SetCompanion (runLevel.transform, 7.5f);

		AudioControl.getInstance.PlayMusicTheme ("TUM_-_DESERT");

		// Completing the bar unlocks one achievement for the chosen companion; an empty or unknown
		// prefix unlocks none.
		switch (companionPrefix) {
		case "asian":
			AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_complete_asian);
			break;
		case "trap":
			AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_complete_trap);
			break;
		case "kate":
			AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_complete_kate);
			break;
		}
	}

	public void OpenMap(){
		map.gameObject.SetActive (true);
	}

	public void StartRoadToMitino()
	{
		// The public road methods only start the fade. The named method does the screen switch at
		// full black, and Invoke finds it by that exact string, so renaming it breaks the
		// transition.
		InvokeWithBetweenScreens("StartRoadToMitinoWithBetween", 
			getInstance.GetLocString("chapter_4"));
	}

	void StartRoadToMitinoWithBetween()
	{
		map.gameObject.SetActive(false);
		runLevel.StartGeneratingToMitino(50);
	}


	public void StartMitino()
	{
		mitino.SetActive(true);
		runLevel.gameObject.SetActive(false);
		SetPlayer(mitino.transform, 0f);
		SetCompanion(mitino.transform, -0.5f);

		AudioControl.getInstance.PlayMusicTheme ("RADIOACTIVE RIVER");


		checkPoint = CheckPoint.mitino;
		SaveLoad.getInstance.Save ();
	}

	public void StartPrison()
	{
		mitino.SetActive(false);
		prison.gameObject.SetActive(true);
		SetPlayer(prison.transform, -4.5f);
		dialogue.StartDialogue(111);

		// The companion stays hidden in prison; CompletePrison brings it back through
		// SetCompanion, which reactivates it.
		companion.gameObject.SetActive(false);

		AudioControl.getInstance.PlayMusicTheme ("TUM_-_DESERT");
         
		checkPoint = CheckPoint.prison;
		SaveLoad.getInstance.Save();
	}

	public void StartZek()
	{
		dialogue.StartDialogue(114);
		getInstance.SetPlayer(getInstance.prison.transform, 1.25f);
	}

	public void CompletePrison()
	{
		mitino.GetComponent<Mitino>().StartGoingBack();
		prison.gameObject.SetActive(false);

		SetCompanion(mitino.transform, -1f);

		AudioControl.getInstance.PlayMusicTheme ("WASTELAND");
	}

	public void CompleteMitino(){
		mitino.SetActive (false);
		runLevel.StartGeneratingToBar (MoveDirection.toLeft, 50, GoingTo.toBarFromMitino);
	}

	public void StartBarAfterMitino()
	{
		runLevel.gameObject.SetActive(false);
		barLevel.ShowBogdan();
		barLevel.gameObject.SetActive(true);
		dialogue.StartDialogue(174);
		SetPlayer(barLevel.transform, -1f);
		SetCompanion(barLevel.transform, 0f);

		AudioControl.getInstance.PlayMusicTheme ("BAR");


		checkPoint = CheckPoint.bar2;
		SaveLoad.getInstance.Save ();
	}

	public void StartPodsobka()
	{
		barLevel.gameObject.SetActive(false);
		podsobka.gameObject.SetActive(true);
		SetPlayer(podsobka.transform, -1f);
		SetCompanion(podsobka.transform, 0f);
		dialogue.StartDialogue(178);
	}

	public void PodsobkaDialogue()
	{
		// Picks the back-room dialogue by companion; with no matching prefix no dialogue starts.
		switch (companionPrefix) {
		case "asian":
			dialogue.StartDialogue (181);
			break;
		case "trap":
			dialogue.StartDialogue (179);
			break;
		case "kate":
			dialogue.StartDialogue (183);
			break;	
		}
	}


	public void StartBarAfterPodsobka()
	{
		podsobka.gameObject.SetActive(false);
		barLevel.gameObject.SetActive(true);
		barLevel.companions.SetActive(false);
		barLevel.bogdan.SetActive(true);
		dialogue.StartDialogue(185);
		SetPlayer(barLevel.transform, -1f);
		SetCompanion(barLevel.transform, 0f);

		// Swaps the map marks so the map now offers New New York instead of Mitino; LoadChapter
		// repeats this swap for checkpoint bar2.
		mitinoMark.SetActive (false);
		newNewYorkMark.SetActive (true);
	}

	public void StartRoadToNewNewYork()
	{
		InvokeWithBetweenScreens("StartRoadToNewNewYorkWithBetween",
			getInstance.GetLocString("chapter_9"));
	}

	public void StartRoadToNewNewYorkWithBetween()
	{
		map.SetActive(false);
		runLevel.StartGeneratingToNNY(50);

		AudioControl.getInstance.PlayMusicTheme ("WASTELAND");
	}

	public void StartNNY()
	{
		newNewYork.gameObject.SetActive(true);
		runLevel.gameObject.SetActive(false);
		this.SetPlayer(this.newNewYork.transform, -8f);
		SetCompanion(newNewYork.transform, -9f);

		checkPoint = CheckPoint.nny;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("UNDERGROUND");
	}

	public void StartDialogueWithHovan()
	{
		// The first branch runs on every visit before the river and before sex, unlocking the
		// achievement each time. The advice branch runs once after the river because it sets
		// hovanAdviceGiven. After sex but before the river nothing starts.
		if (radioactiveRiver.goingBack == false && sexHappened == false) 
		{
			dialogue.StartDialogue (243);

			AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_your_mama_so);
		}
		else if (radioactiveRiver.goingBack == true && hovanAdviceGiven == false) 
		{
			hovanAdviceGiven = true;
			dialogue.StartDialogue (250);
		}
	}

	public void SexScreen()
	{
		// Uses a two-second title hold. The flag is set right away, before the fade reaches black
		// and NNYDialogueAfterSex runs.
		StartCoroutine(BetweenScreens("NNYDialogueAfterSex", GetLocString("sex_12_sec"), 2));

		sexHappened = true;
	}

	/// <summary>
	/// Private, yet still reachable, because BetweenScreens calls it by name through Invoke.
	/// </summary>
	private void NNYDialogueAfterSex()
	{
		dialogue.StartDialogue (249);
	}

	public void StartDialogueCompanionNNY()
	{
		// The companion scene runs only before the river, with the companion visible and after sex
		// has happened.
		if (radioactiveRiver.goingBack) {
			return;
		}

		if (!companion.gameObject.activeSelf || !sexHappened) {
			return;
		}

		switch (companionPrefix) {
		case "asian":
			dialogue.StartDialogue (164);
			break;
		case "trap":
			dialogue.StartDialogue (165);
			break;
		case "kate":
			dialogue.StartDialogue (166);
			break;
		}

		// Disables the controller and forces the idle animation so the companion stands still;
		// SetCompanion re-enables it at the next placement.
		companion.enabled = false;

		companion.animator.Play (companion.prefix +  " idle");
	}

	public void StartRadioactiveRiver()
	{
		// Refuses to enter the river until sex has happened; LoadChapter sets the flag first so a
		// drisnya save can load.
		if (!sexHappened) {
			return;
		}

		newNewYork.gameObject.SetActive(false);
		radioactiveRiver.gameObject.SetActive(true);
		SetPlayer(radioactiveRiver.transform, -8);
		companion.gameObject.SetActive(false);

		checkPoint = CheckPoint.drisnya;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("MITINO");
	}

	public void StartCorndgogWanAnimation()
	{
		AudioControl.getInstance.PlayMusicTheme ("furgon");
		print ("asdasdasd");
		StartCoroutine (CorndogWan ());
	}

	IEnumerator CorndogWan()
	{
		// Marks dialogue as active for about four seconds, two before the explosion sounds and two
		// after, so key presses in Update play typing sounds meanwhile.
		corndogWan.enabled = true;

		dialogue.isDialogueActive = true;
		
		float t = 2;
		while (t > 0) {
			t -= Time.deltaTime;
			yield return 0;
		}

		AudioControl.getInstance.PlaySound ("explosion2");
		AudioControl.getInstance.PlaySound ("earthquake");
		t = 2;
		while (t > 0) {
			t -= Time.deltaTime;
			yield return 0;
		}

		dialogue.isDialogueActive = false;
	}

	public void PickGame ()
    {
		// Runs once, because it sets goingBack. That flips the Hovan and companion branches and
		// the travel guards in InvokeWithBetweenScreensPar.
		if (radioactiveRiver.goingBack) {
			return;
		}

        radioactiveRiver.pile.Play ("shit_pile_empty");
        radioactiveRiver.goingBack = true;
		AudioControl.getInstance.PlaySound ("type4");
		AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_game_of_age);

		dialogue.StartDialogue (290);
    }

	public void CompleteRadioactiveRiver()
	{
		radioactiveRiver.gameObject.SetActive(false);
		newNewYork.gameObject.SetActive(true);
		SetPlayer(newNewYork.transform, 8f);
		SetCompanion(newNewYork.transform, 3.3f);

		AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_culture_capital);
	}

	public void StartRoadToBarFromNNY()
	{
		AudioControl.getInstance.PlayMusicTheme ("WASTELAND");

		newNewYork.gameObject.SetActive(false);
		runLevel.StartGeneratingToBar(MoveDirection.toLeft, 50, GoingTo.toBarFromNNY);
	}

	public void StartBarAfterNNY()
	{
		runLevel.gameObject.SetActive(false);
		barLevel.gameObject.SetActive(true);
		barLevel.ShowThing();
		dialogue.StartDialogue(253);
		SetPlayer(barLevel.transform, -1);
		SetCompanion(barLevel.transform, 0);

		newNewYorkMark.SetActive(false);
		skolkovoMark.SetActive(true);

		checkPoint = CheckPoint.bar3;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("BAR");
	}

	public void StartRoadToSkolkovo()
	{
		InvokeWithBetweenScreens("StartRoadToSkolkovoBetween", 
			getInstance.GetLocString("chapter_14"));
	}

	private void StartRoadToSkolkovoBetween()
	{
		map.SetActive(false);
		runLevel.StartGeneratingToSkolkovo(50);

		AudioControl.getInstance.PlayMusicTheme ("WASTELAND");
	}

	public void StartSkolkovo()
	{
		runLevel.gameObject.SetActive(false);
		skolkovo.StartSkolkovo();
		SetPlayer(skolkovo.transform, -5);
		SetCompanion(skolkovo.transform, -6);
		dialogue.StartDialogue(266);

		checkPoint = CheckPoint.skolkovo;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("UNDERGROUND");
	}

	public void TryStartSkolkovoRooms()
	{
		// No room transition while the boss fight component is enabled; the fade shows no title.
		if (skolkovo.bossFight.enabled)
			return;

		InvokeWithBetweenScreens("StartSkolkovoRooms", string.Empty);
	}

	public void StartSkolkovoRooms()
	{
		skolkovo.StartSkolkovoRooms();

		AudioControl.getInstance.PlayMusicTheme ("UNDERGROUND");
	}

	public void StartSkolkovoRoad()
	{
		skolkovo.gameObject.SetActive(true);
		skolkovo.StartSkolkovoRoad();
		player.gameObject.SetActive(false);
		companion.gameObject.SetActive(false);

		checkPoint = CheckPoint.skolkovoRoad;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("SKOLKOVO");
	}

	public void CompleteSkolkovoWithBetween()
	{
		// Fades to Vladivostok only while skolkovo is not destroyed.
		if (!skolkovo.destroyed)
		{
			InvokeWithBetweenScreens("CompleteSkolkovoRoad", GetLocString("chapter_17"));
		}
	}

	public void CompleteSkolkovoRoad()
	{
		skolkovo.gameObject.SetActive(false);
		vladivostok.gameObject.SetActive(true);
		SetPlayer(vladivostok.transform, -2);
		SetCompanion(vladivostok.transform, -3);
		dialogue.StartDialogue(272);

		checkPoint = CheckPoint.vladivostok;
		SaveLoad.getInstance.Save ();

		AudioControl.getInstance.PlayMusicTheme ("UNDERGROUND");

		AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_chickenmobile);
	}

	public void CompleteVladivostok()
	{
		vladivostok.gameObject.SetActive (false);
		bridge.gameObject.SetActive (true);

		bridge.StartBridge(10);
	}

	public void StartVolochaiDialogueBridge()
	{
		dialogue.StartDialogue (273);
	}

	public void StartSanFran()
	{
		bridge.gameObject.SetActive(false);
		SetPlayer(sanFran.transform, -8);
		companion.gameObject.SetActive(false);
		sanFran.StartCompanionCutscene();

		checkPoint = CheckPoint.sanfran;
		SaveLoad.getInstance.Save ();

		AchievmentsController.getInstance.UnlockAchievement (Achievement.ach_reach_sanfran);

	}

	/// <summary>
	/// Set by the San Francisco companion dialogue; until then PickupSousage and PickupBread do
	/// nothing.
	/// </summary>
	private bool companionDead = false;

	public void StartCompanionDialogue()
	{
		dialogue.StartDialogue(276);

		// The avatar is chosen after dialogue 276 starts, one per companion prefix.
		switch (companionPrefix) {
		case "kate":
			dialogue.SetNpcAvatar ("character 05");
			break;
		case "trap":
			dialogue.SetNpcAvatar ("character 04");
			break;
		case "asian":
			dialogue.SetNpcAvatar ("character 03");
			break;
		}

		companionDead = true;
	}

	public void SkolkovoButtonPress()
	{
		skolkovo.skolkovoRooms.ButtonPress();
	}

	#endregion

	/// <summary>
	/// Hides whichever screen was active and passes the key on to the RIP screen.
	/// </summary>
	public void RIP(GameObject prevScreen, string rip_key)
	{
		prevScreen.SetActive (false);
		ripScreen.Show (rip_key);
	}

	public void StartPlatformer ()
	{
		platformerLevel.RestartGame (0);
	}

	public void ExitGame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Deactivating before reparenting and activating afterwards makes Unity run OnDisable and
	/// OnEnable, so the player's enable logic runs again at the new spot. The player sits at local
	/// z -5 and the companion at -4.
	/// </summary>
	public void SetPlayer(Transform parentLocation, float xPos)
	{
		player.gameObject.SetActive (false);
		player.Reset ();
		player.transform.parent = parentLocation;
		player.transform.localPosition = new Vector3 (xPos, 0, -5);
		player.gameObject.SetActive (true);
	}

	/// <summary>
	/// Re-enables the controller, which StartDialogueCompanionNNY may have disabled. It applies the
	/// current prefix before the companion is reactivated and unpauses its animator.
	/// </summary>
	public void SetCompanion(Transform parentLocation, float xPos)
	{
		companion.enabled = true;
		companion.SetPrefix (companionPrefix);
		companion.gameObject.SetActive (false);
		companion.transform.parent = parentLocation;
		companion.transform.localPosition = new Vector3 (xPos, 0, -4);
		companion.gameObject.SetActive (true);
		companion.animator.Paused = false;
	}

	/// <summary>
	/// Linear scan that returns every player reply attached to the given NPC speech id, in list
	/// order; it returns an empty list when none match.
	/// </summary>
	public List<PlayerSpeech> GetPlayerSpeeches(int npcSpeechId)
	{
		List<PlayerSpeech> resultSpeeches = new List<PlayerSpeech>();
		for (int i = 0; i < this.playerSpeeches.Count; i++) {
			if (playerSpeeches[i].npcSpeechId == npcSpeechId)
				resultSpeeches.Add (playerSpeeches[i]);
		}

		return resultSpeeches;
	}

	/// <summary>
	/// Returns the first NPC speech with this id, or null if none matches.
	/// </summary>
	public NPCSpeech GetNPCSpeech(int speechId)
	{
		for (int i = 0; i < this.npcSpeeches.Count; i++) {
			if (npcSpeeches[i].id == speechId)
				return npcSpeeches[i];
		}

		return null;
	}

	public string GetLocString(string key)
	{
		string localedString = string.Empty;
		// TryGetValue sets the out value to null for a missing key, so an unknown key returns null
		// rather than the empty string assigned above.
		getInstance.localization.TryGetValue (key, out localedString);

		return localedString;
	}

	public void InvokeWithBetweenScreens(string methodName, string chapterName)
	{
		StartCoroutine (BetweenScreens (methodName, chapterName));
	}

	public void InvokeWithBetweenScreens(string methodName, string chapterName, float time)
	{
		StartCoroutine(BetweenScreens (methodName, chapterName, time));
	}


	/// <summary>
	/// Guards two travel targets. Leaving New New York needs the river done and Hovan's advice
	/// given; entering the river needs sex to have happened and the river not yet done. Other
	/// methods fade without checks.
	/// </summary>
	public void InvokeWithBetweenScreensPar(BetweenScreensParams par)
	{
		if (par.method == "StartRoadToBarFromNNY") 
		{
			if (radioactiveRiver.goingBack == false || hovanAdviceGiven == false) {
				return;
			}				
		}

		if (par.method == "StartRadioactiveRiver") 
		{
			if (radioactiveRiver.goingBack == true || sexHappened == false) {
				return;
			}				
		}

		StartCoroutine(BetweenScreens (par.method, par.chapter, par.timeBetween));
	}



	public void PickupGun()
	{
		if (!player.pickedGun) {
			player.pickedGun = true;
		}
	}

	public void PickupSousage()
	{
		// Each item counts once and only after the companion has died. The second pickup starts
		// the sausage game fade; the first only shows a message. For example, bread first shows
		// its message, then the sausage starts chapter_20.
		if (!sousagePicked && companionDead) {
			sousagePicked = true;
			if (breadPicked) {
				InvokeWithBetweenScreens("StartSousageGame", GetLocString("chapter_20"));
			} else {
				dialogue.StartARMMessage("Сосиска поднята.");
			}
		}
	}

	public void PickupBread()
	{
		if (!breadPicked && companionDead) {
			breadPicked = true;
			if (sousagePicked) {
				InvokeWithBetweenScreens("StartSousageGame", GetLocString("chapter_20"));
			} else {
				dialogue.StartARMMessage("Булка поднята.");
			}
		}
	}

	public void StartSousageGame()
	{
		dialogue.StartDialogue (277);
		sousageGame.gameObject.SetActive (true);
		sousageGame.enabled = true;
		player.gameObject.SetActive (false);
	}

	public void Final()
	{
		sousageGame.gameObject.SetActive (false);
		final.StartFinal ();
	}

	/// <summary>
	/// Runs a full transition: it fades in, calls the method, holds the title for timeBetween
	/// seconds and fades out. isBetweenScreens brackets the whole sequence.
	/// </summary>
	IEnumerator BetweenScreens(string methodName, string chapterName, float timeBetween = 2)
	{
		isBetweenScreens = true;
		betweenScreens.betweenScreens.SetActive (true);
		betweenScreens.chapter.gameObject.SetActive (false);

		float t = 0;
		Color32 transparent = new Color32 (0,0,0,0);
		// Color32.Lerp clamps t to 1, so the loop runs until t passes 1.1 and holds full black for
		// about the last tenth of a second; at 30 fps that is roughly 34 frames.
		while (t <= 1.1f) {
			t += Time.deltaTime;
			betweenScreens.shadowing.color = Color32.Lerp (transparent, Color.black, t);
			yield return null;
		}

		// Invoke looks the method up by name on this component, private methods included, so the
		// screen swap happens while the screen is black.
		Invoke (methodName, 0);

		betweenScreens.chapter.gameObject.SetActive (true);
		betweenScreens.chapter.text = chapterName;
		yield return new WaitForSeconds (timeBetween);
		betweenScreens.chapter.gameObject.SetActive (false);

		t = 0;
		while (t <= 1.1f) {
			t += Time.deltaTime;
			betweenScreens.shadowing.color = Color32.Lerp (Color.black, transparent, t);
			yield return null;
		}

		betweenScreens.betweenScreens.SetActive (false);

		isBetweenScreens = false;
	}


	void Update () {

		// A mouse click ends Update for that frame, which also skips the pause toggle, the pause
		// screen sync and the health bar resize.
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1)) 
		{
			return;
		}

		if (Input.anyKeyDown && startWindow.gameObject.activeSelf == false 
			&& getInstance.dialogue.isDialogueActive) {

			// Random.Range with ints excludes the maximum, so r is 1 to 4 and plays "type1" to
			// "type4".
			int r = UnityEngine.Random.Range (1, 5);
			AudioControl.getInstance.PlaySound ("type" + r);
		}

		if (Input.GetKeyDown (KeyCode.Escape) && startWindow.activeSelf == false 
			&& getInstance.isBetweenScreens == false) 
		{
			paused = !paused;			
		}

		// The pause screen follows the flag on every frame, whether it was set by Escape or by
		// SetPaused.
		if (paused) {
			pauseScreen.SetActive (true);
		} else {
			pauseScreen.SetActive (false);
		}

		if (startWindow.activeSelf == false && 
			characterGenerator.activeSelf == false &&
			credits.gameObject.activeSelf == false &&
			isBetweenScreens == false) {
			// The bar width is 25 pixels per health point at a fixed height of 22; for example,
			// health 4 gives a width of 100.
			health.rectTransform.sizeDelta = new Vector2(player.health*25, 22);
		}
	}

	public void SpeakWithBogdanWasteland()
	{
		dialogue.StartDialogue(281);
	}

	private bool bogdanFirestSpeech = false;

	public void SpeakWithBogdanBar()
	{
		if (bogdanFirestSpeech == false)
		{
			// The integer Range excludes 285, so the first talk is 282, 283 or 284; every later
			// talk is 286.
			dialogue.StartDialogue(UnityEngine.Random.Range(282,285));
			bogdanFirestSpeech = true;
		}
		else
		{
			dialogue.StartDialogue(286);
			bogdanFirestSpeech = true;
		}
	}

	public void SpeakwithPrince()
	{
		dialogue.StartDialogue(285);
	}

	public void ShowVault()
	{
		runLevel.vault.SetActive (true);
		dialogue.StartDialogue (287);
		SetPlayer (runLevel.transform, -2);
	}

	public void VaultSecondSpeech()
	{
	}

	public void HideVault()
	{
		runLevel.vault.SetActive (false);
		SetPlayer (runLevel.transform, -2);
	}

	public void RestartGame()
	{
		SceneManager.LoadScene (0);
	}

	public void LoadGame ()
	{
		// A save still at checkpoint none is ignored; otherwise LoadChapter runs at full black
		// under that checkpoint's title.
		if (checkPoint == CheckPoint.none)
			return;

		InvokeWithBetweenScreens ("LoadChapter", GetLoadedChapterName ());
	}

	/// <summary>
	/// Replays the chapter entry method that originally saved each checkpoint, so the screens,
	/// positions, dialogue and music come back; it then hides the start window and shows dialogue
	/// with the default avatar.
	/// </summary>
	public void LoadChapter () 
	{
		switch (checkPoint) {
		case CheckPoint.bar1:
			CompleteRun ();
			break;
		case CheckPoint.mitino:
			StartMitino ();
			break;
		case CheckPoint.prison:
			StartPrison ();
			break;
		case CheckPoint.bar2:
			// Map marks are not part of the entry method for bar2, so they are set here as
			// StartBarAfterPodsobka would have left them.
			newNewYorkMark.SetActive (true);
			mitinoMark.SetActive (false);
			StartBarAfterMitino ();
			break;
		case CheckPoint.nny:
			StartNNY ();
			break;
		case CheckPoint.drisnya:
			// Restores the one story flag that StartRadioactiveRiver checks; without it that
			// method returns early.
			sexHappened = true;
			StartRadioactiveRiver ();
			break;
		case CheckPoint.bar3:
			StartBarAfterNNY ();
			newNewYorkMark.SetActive (false);
			mitinoMark.SetActive (false);
			skolkovoMark.SetActive (true);
			break;
		case CheckPoint.skolkovo:
			StartSkolkovo ();
			break;
		case CheckPoint.skolkovoRoad:
			StartSkolkovoRoad ();
			break;
		case CheckPoint.vladivostok:
			CompleteSkolkovoRoad ();
			break;
		case CheckPoint.sanfran:
			StartSanFran ();
			break;
		}

		startWindow.SetActive (false);
		dialogue.gameObject.SetActive (true);
		dialogue.SetNpcAvatar ("character 00");
	}

	/// <summary>
	/// Maps each loadable checkpoint to its localized chapter title key; none or any unlisted
	/// checkpoint gives the empty string.
	/// </summary>
	public string GetLoadedChapterName()
	{
		string chapterName = string.Empty;

		switch (checkPoint) {
		case CheckPoint.bar1:
			chapterName = getInstance.GetLocString("chapter_3");
			break;
		case CheckPoint.mitino:
			chapterName = getInstance.GetLocString("chapter_5");
			break;
		case CheckPoint.prison:
			chapterName = getInstance.GetLocString("chapter_6");
			break;
		case CheckPoint.bar2:
			chapterName = getInstance.GetLocString("chapter_8");
			break;
		case CheckPoint.nny:
			chapterName = getInstance.GetLocString("chapter_10");
			break;
		case CheckPoint.drisnya:
			chapterName = getInstance.GetLocString("chapter_11");
			break;
		case CheckPoint.bar3:
			chapterName = getInstance.GetLocString("chapter_13");
			break;
		case CheckPoint.skolkovo:
			chapterName = getInstance.GetLocString("chapter_15");
			break;
		case CheckPoint.skolkovoRoad:
			chapterName = getInstance.GetLocString("chapter_16");
			break;
		case CheckPoint.vladivostok:
			chapterName = getInstance.GetLocString("chapter_17");
			break;
		case CheckPoint.sanfran:
			chapterName = getInstance.GetLocString("chapter_19");
			break;
		}

		return chapterName;
	}
}
