/*
 * Runs a local multiplayer game as one persistent component: OnGUI draws the title, options,
 * character editor and control menus, and FixedUpdate moves the GameState and MatchState strings
 * from joining, through level load and a timed match, to results. Players sit in a five-seat
 * array, filled as input devices press Jump; damage, turns and scoring all read that array. One
 * deck and one discard pile of Card components are built in Start and shared. Cards move from deck
 * to hands, onto the pile through PlaceCardOnPile, and back to the deck when the pile burns, a
 * play fails or a match ends. Settings load from a dollar-delimited file at start and are saved on
 * leaving the options screen.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class MasterScript : MonoBehaviour {

	/// <summary>
	/// MakeDeck pairs these with cards by index and reads cardTexs[i] for i from 0 to 54, so the
	/// array needs at least 55 entries in the same order as the deck.
	/// </summary>
	public Texture2D[] cardTexs;
	/// <summary>
	/// OnGUI also sets "CHARACTER", "OPTION" and "CONTROL". FixedUpdate turns the HUD camera off in
	/// TITLE and acts only on MATCHING, INITIALISEMATCH and PLAYING; for the menu states it does
	/// nothing.
	/// </summary>
	public string GameState = "TITLE"; //TITLE, MATCHING, INITIALISEMATCH, PLAYING
	/// <summary>
	/// Read only while GameState is PLAYING, and reset to COUNTIN each time a match starts.
	/// </summary>
	private string MatchState = "COUNTIN"; //COUNTIN, ACTIVE, GAMEOVER
	public GameObject gameText;
	public GameObject gameHUD;

	/// <summary>
	/// Each object must carry a Sinput. The index order matters: ControlSetup maps index 0 to the
	/// keyboard, 1 to 4 to joysticks and 5 to the second keyboard.
	/// </summary>
	public GameObject[] inputManagerObjs; 
	/// <summary>
	/// Built in Start in the same order as inputManagerObjs. A PlayerControl's sinput field is
	/// compared against these references to tell which device already holds a seat.
	/// </summary>
	private Sinput[] sinputs; 
	public GameObject playerControlPrefab;
	/// <summary>
	/// Five seats, where null means empty. Seat j gets playerNumber j+1. Loops elsewhere skip null
	/// entries, so seats can empty during a match without reindexing.
	/// </summary>
	private GameObject[] players;
	public GameObject theThingPrefab;
	private GameObject theThing;
	/// <summary>
	/// Draws take index 0, and returned cards are appended, so returned cards come out last until
	/// the next shuffle.
	/// </summary>
	private ArrayList deck;
	/// <summary>
	/// The newest card is at the end. PlaceCardOnPile and ReapplyHudCardTextures read from the end
	/// backwards.
	/// </summary>
	private ArrayList pile;

	public GameObject hudCam;
	public GameObject shockwavePrefab;

	/// <summary>
	/// Set false before the additive level load, and INITIALISEMATCH waits until it is true.
	/// Nothing in this class sets it true.
	/// </summary>
	public bool levelLoaded;
	/// <summary>
	/// Holds an absolute Time.time deadline: the end of the six-second count-in first, then the end
	/// of the match.
	/// </summary>
	private float timer;
	/// <summary>
	/// Absolute Time.time deadline for the current card turn; it is read only in CARD matches.
	/// </summary>
	private float turnTimer;
	/// <summary>
	/// Index into players for whose card turn it is. -1 means no turn has been chosen yet;
	/// NextPlayerTurn indexes with it directly, so it must be 0 to 4 there.
	/// </summary>
	private int playerTurnID;

	/// <summary>
	/// Found by the name "turnTimer" in Start. All children of its parent form the turn bar, and
	/// their renderers are switched together.
	/// </summary>
	private GameObject turnTimeObj;
	public GameObject gameOverBoxesCARD;
	public GameObject gameOverBoxesSURVIVAL;
	/// <summary>
	/// The results object spawned by GameOver. It is destroyed when everyone is ready again or when
	/// all seats empty.
	/// </summary>
	private GameObject gameOverBoxes;
	/// <summary>
	/// Three HUD windows. Window 0 shows the top of the pile, window 1 the card below it, and
	/// window 2 the card below that.
	/// </summary>
	private GameObject[] HUDgamecards;
	public Texture2D cardBackface;

	/// <summary>
	/// Each setting has a d_ twin. Start copies the field defaults into the twins before
	/// LoadSettings overwrites the fields, and the Reset button restores from the twins.
	/// </summary>
	public bool showAvatarsOnHUD = true;
	public bool d_showAvatarsOnHUD = true;
	/// <summary>
	/// Seconds per card turn. The options screen offers 5, 15 or 30; the turn bar scales against
	/// this value.
	/// </summary>
	private float turnTime = 15;
	private float d_turnTime = 15;
	/// <summary>
	/// Match length in seconds, offered as 60, 120 or 180. It is stored as a float but saved and
	/// loaded as a whole number.
	/// </summary>
	private float matchLength = 120;
	private float d_matchLength = 120;
	/// <summary>
	/// Offered as 0, 240, 480 or 600. Any other value gets no label on the options screen.
	/// </summary>
	public int respawnTime = 240;
	public int d_respawnTime = 240;
	public bool inGameHud = true;
	public bool d_inGameHud = true;
	/// <summary>
	/// Values 0 to 10 select playerAvatarPrefab1 to playerAvatarPrefab11 in MakeModel.
	/// </summary>
	private int modelType;
	/// <summary>
	/// col1, col2 and col3 go to materials 0, 1 and 2 of the preview avatar's "Bone" renderer, and
	/// into the saved CharacterProfile.
	/// </summary>
	private Color col1;
	private Color col2;
	private Color col3;
	private string charaName = "xyzzy";
	/// <summary>
	/// The MATCHING screen cycles this value. It decides turn handling, whether the Thing spawns,
	/// and how GameOver ranks players.
	/// </summary>
	public string gameStyle = "SURVIVAL"; //CARD, SURVIVAL, FEEDTHETHING  (Card game or Wario Land type thing)
	/// <summary>
	/// Two preview copies for the character editor, one facing the camera and one turned away.
	/// MakeModel replaces both together.
	/// </summary>
	private GameObject tempAvatar;
	private GameObject tempAvatarB;
	public GameObject playerAvatarPrefab1;
	public GameObject playerAvatarPrefab2;
	public GameObject playerAvatarPrefab3;
	public GameObject playerAvatarPrefab4;
	public GameObject playerAvatarPrefab5;
	public GameObject playerAvatarPrefab6;
	public GameObject playerAvatarPrefab7;
	public GameObject playerAvatarPrefab8;
	public GameObject playerAvatarPrefab9;
	public GameObject playerAvatarPrefab10;
	public GameObject playerAvatarPrefab11;
	/// <summary>
	/// Offered as 0, 200, 400, 600 or 800; saved and loaded with the other settings.
	/// </summary>
	public int pickupDelay = 200;
	public int d_pickupDelay = 200;
	
	//OPTIONS
	private Vector2 scrollVector = new Vector2(0,0);
	/// <summary>
	/// Takes the values "TOP", "KEY", "JOY" and "WAITFORSINPUT". ControlSetup draws nothing in
	/// WAITFORSINPUT, and nothing in this class moves it out of that state.
	/// </summary>
	public string controlState = "TOP";
	/// <summary>
	/// Index into sinputs of the device being rebound, chosen by the TOP menu buttons.
	/// </summary>
	private int targetSinput;
	
	/// <summary>
	/// Points to the 55th card MakeDeck builds. That card is never added to the deck.
	/// </summary>
	public Card deathCard;
		
	/// <summary>
	/// Deals a fixed 40 damage to the player in seat playerIndex. The seat must be filled, because
	/// the component is fetched without a null check.
	/// </summary>
	public void BulletDamage(int playerIndex, PlayerControl inflictingPlayer) {
		players[playerIndex].GetComponent<PlayerControl>().TakeDamage(40, inflictingPlayer);
	}
	
	/// <summary>
	/// Works in two tiers of distance. Players whose avatar is within shockwaveScale/2 of the
	/// centre are pushed outward; the closer they are, the more damage and push. For scale 8 the
	/// radius is 4. A player at distance 0.5 (under 8/8 = 1) gets 3x push and 3*damageScale. At 1.5
	/// (under 8/4 = 2) the tier is 2x. At 3 it is 1x.
	/// </summary>
	public void MakeShockwave(Vector3 shockwavePosition, PlayerControl ignorePlayer, float shockwaveScale, int damageScale) { //ignorePlayer = null if you want all players to try to block.
		GameObject wave = (GameObject)(Instantiate(shockwavePrefab));
		// The effect is drawn at z 0.4 whatever z was passed in, and flattened to 0.01 in height.
		// The distance checks still use the full 3D position that was passed in.
		wave.transform.position = new Vector3(shockwavePosition.x, shockwavePosition.y, 0.4f);
		wave.transform.localScale = new Vector3(shockwaveScale, 0.01f, shockwaveScale);
		for (int i = 0; i < players.Length; i++) {
			if (players[i] != null && Vector3.Distance( players[i].GetComponent<PlayerControl>().avatarObj.transform.position , shockwavePosition) < shockwaveScale/2) {
				Vector3 pushForce = new Vector3(0, 0, 0);
				// Points from the centre to the avatar. If the avatar sits exactly on the centre,
				// Unity's Normalize leaves a zero vector, so the push does nothing.
				pushForce = players[i].GetComponent<PlayerControl>().avatarObj.transform.position - shockwavePosition;
				pushForce.Normalize();
				
				// This starting value is always replaced by the tier chain below.
				int damageValue = 1*damageScale;
				if (Vector3.Distance( players[i].GetComponent<PlayerControl>().avatarObj.transform.position , shockwavePosition) < shockwaveScale/8) {
					pushForce *= 3;
					damageValue = 3*damageScale;
				}
				else if (Vector3.Distance( players[i].GetComponent<PlayerControl>().avatarObj.transform.position , shockwavePosition) < shockwaveScale/4) {
					pushForce *= 2;
					damageValue = 2*damageScale;
				}
				else {
					damageValue = 1*damageScale;
				}
                // When ignorePlayer is null, everyone in range takes damage.
                if (players[i].GetComponent<PlayerControl>() != ignorePlayer)
                {
                    // ignorePlayer is passed as the inflicting player, so damage from its own wave
                    // is credited to it.
                    players[i].GetComponent<PlayerControl>().TakeDamage(damageValue, ignorePlayer);
                }
				// The push is applied outside the damage check, so ignorePlayer is still knocked
				// back.
				players[i].GetComponent<PlayerControl>().PushForce(pushForce);
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Keeps this manager, with its seats, deck and settings, alive when other levels load.
		DontDestroyOnLoad(this);
		turnTimeObj = GameObject.Find("turnTimer");
		// Hides the card-turn bar until a CARD match begins.
		foreach (Transform child in turnTimeObj.transform.parent) {
			child.gameObject.renderer.enabled = false;
		}
		sinputs = new Sinput[inputManagerObjs.Length];
		for (int i = 0; i < inputManagerObjs.Length; i++) {
			sinputs[i] = inputManagerObjs[i].GetComponent<Sinput>();
		}
		// MakeDeck must run before ShuffleDeck, because ShuffleDeck reads the deck list that
		// MakeDeck creates.
		MakeDeck();
		ShuffleDeck();
		pile = new ArrayList();
		// Five seats, all empty until inputs join in MATCHING.
		players = new GameObject[5];
		for (int i = 0; i < players.Length; i++) {
			players[i] = null;
		}
		HUDgamecards = new GameObject[3];
		// The windows are looked up by child name under gameHUD, so renaming them in the scene
		// breaks this.
		HUDgamecards[0] = gameHUD.transform.Find("CardWindow1").gameObject;
		HUDgamecards[1] = gameHUD.transform.Find("CardWindow2").gameObject;
		HUDgamecards[2] = gameHUD.transform.Find("CardWindow3").gameObject;
		
		// Captures the inspector defaults before LoadSettings replaces them, so Reset returns to
		// these and not to the saved values.
		d_turnTime = turnTime;
		d_respawnTime = respawnTime;
		d_matchLength = matchLength;
		d_pickupDelay = pickupDelay;
		d_showAvatarsOnHUD = showAvatarsOnHUD;
		d_inGameHud = inGameHud;
		
		LoadSettings();
	}
	
	
	/// <summary>
	/// Writes the six settings on one line, each followed by "$", including the last. With defaults
	/// the line is "15$240$120$200$Y$Y$". LoadSettings reads the fields back in this same order and
	/// needs every terminator.
	/// </summary>
	private void SaveSettings() {
		// The path is relative, so the file lands in the process working directory.
		if (File.Exists("settings.savedata")) {
			File.Delete("settings.savedata");
		}
		string savedata = string.Empty;
		// Float ToString of whole numbers gives plain digits such as "15", which int.Parse in
		// LoadSettings accepts. Only the whole-number choices from the options screen round-trip
		// this way.
		savedata += turnTime.ToString();
		savedata += "$";
		savedata += respawnTime.ToString();
		savedata += "$";
		savedata += matchLength.ToString();
		savedata += "$";
		savedata += pickupDelay.ToString();
		savedata += "$";
		if (showAvatarsOnHUD == true)
		{
			savedata += "Y";
		}
		else
		{
			savedata += "N";
		}
		savedata += "$";
		if (inGameHud == true)
		{
			savedata += "Y";
		}
		else
		{
			savedata += "N";
		}
		savedata += "$";
		
		
		
		// No newline is written, so the whole record is the file's first line.
		StreamWriter writer = File.CreateText("settings.savedata");
		writer.Write(savedata);
		writer.Close();
	  
	}
	
	
	/// <summary>
	/// Reads only the first line, then copies characters one at a time until each "$". For example,
	/// "5$0$60$400$N$Y$" gives turnTime 5, respawnTime 0, matchLength 60, pickupDelay 400,
	/// showAvatarsOnHUD false and inGameHud true. Without a file, the inspector values stay.
	/// </summary>
	private void LoadSettings() {
		if (File.Exists("settings.savedata")) {
			string[] lines = File.ReadAllLines("settings.savedata");
			string savedata = string.Empty;
			if (lines.Length > 0) {
				savedata = lines[0];
			}
			int counter = 0;
			
			
			string turnTimeV = string.Empty;
			string respawnTimeV = string.Empty;
			string matchLengthV = string.Empty;
			string pickupDelayV = string.Empty;
			string showAvatarsOnHUDV = string.Empty;
			string inGameHudV = string.Empty;
			
			
			// If a "$" is missing, Substring runs past the end and throws
			// ArgumentOutOfRangeException. The settings read so far are then not applied, because
			// the assignments come after all the scans.
			while (savedata.Substring(counter, 1) != "$") {
				turnTimeV += savedata.Substring(counter, 1);
				counter++;			
			}
			// Steps over the "$" so the next field starts on its first character.
			counter++;
			
			while (savedata.Substring(counter, 1) != "$") {
				respawnTimeV += savedata.Substring(counter, 1);
				counter++;			
			}
			counter++;
			
			while (savedata.Substring(counter, 1) != "$") {
				matchLengthV += savedata.Substring(counter, 1);
				counter++;			
			}
			counter++;
			
			while (savedata.Substring(counter, 1) != "$") {
				pickupDelayV += savedata.Substring(counter, 1);
				counter++;			
			}
			counter++;
			
			while (savedata.Substring(counter, 1) != "$") {
				showAvatarsOnHUDV += savedata.Substring(counter, 1);
				counter++;			
			}
			counter++;
			
			while (savedata.Substring(counter, 1) != "$") {
				inGameHudV += savedata.Substring(counter, 1);
				counter++;			
			}
			counter++;
			
			// int.Parse throws FormatException on an empty or non-numeric field, for example
			// "15.5".
			turnTime = int.Parse(turnTimeV);
			respawnTime = int.Parse(respawnTimeV);
			matchLength = int.Parse(matchLengthV);
			pickupDelay = int.Parse(pickupDelayV);
			// Any text other than "Y" reads as false.
			if (showAvatarsOnHUDV == "Y")
			{
				showAvatarsOnHUD = true;
			}
			else
			{
				showAvatarsOnHUD = false;
			}
			if (inGameHudV == "Y")
			{
				inGameHud = true;
			}
			else
			{
				inGameHud = false;
			}
		}
	}
	
	//CHARACTER CREATE CODE
	
	private void MakeModel() {
		// Destroys the old previews first, so each call leaves exactly one pair.
		if (tempAvatar != null) {
			Destroy(tempAvatar);
		}
		if (tempAvatarB != null) {
			Destroy(tempAvatarB);
		}
		
		// Each value of modelType from 0 to 10 picks prefab number modelType+1, and both previews
		// use the same prefab.
		if (modelType == 0) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab1));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab1));
		}
		if (modelType == 1) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab2));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab2));
		}
		if (modelType == 2) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab3));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab3));
		}
		if (modelType == 3) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab4));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab4));
		}
		if (modelType == 4) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab5));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab5));
		}
		if (modelType == 5) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab6));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab6));
		}
		if (modelType == 6) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab7));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab7));
		}
		if (modelType == 7) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab8));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab8));
		}
		if (modelType == 8) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab9));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab9));
		}
		if (modelType == 9) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab10));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab10));
		}
		if (modelType == 10) {
			tempAvatar = (GameObject)(Instantiate(playerAvatarPrefab11));
			tempAvatarB = (GameObject)(Instantiate(playerAvatarPrefab11));
		}
		
		// The first copy turns 180 degrees about y at (0.5, 0, -5); the second stays unrotated at
		// (3, 0, -3), giving a front and a back view.
		tempAvatar.transform.eulerAngles = new Vector3(0, 180, 0);
		tempAvatar.transform.position = new Vector3(0.5f, 0, -5);
		tempAvatarB.transform.eulerAngles = new Vector3(0, 0, 0);
		tempAvatarB.transform.position = new Vector3(3, 0, -3);
		
		// The colours are set on the three materials of the renderer on the "Bone" child under the
		// armature path. Every avatar prefab needs this hierarchy and at least three materials.
		tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[0].SetColor("_Color", col1);
		tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[1].SetColor("_Color", col2);
		tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[2].SetColor("_Color", col3);
		
		tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[0].SetColor("_Color", col1);
		tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[1].SetColor("_Color", col2);
		tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[2].SetColor("_Color", col3);
	
	}
	
	/// <summary>
	/// Can run several times per frame, once per GUI event. The state blocks are separate if
	/// statements, not else-if. A button that changes GameState can therefore let a block further
	/// down draw in the same pass; New Match, for example, shows the MATCHING controls at once.
	/// </summary>
	void OnGUI() {
		if (GameState == "TITLE") {
			// Integer arithmetic places the buttons. At a height of 600, Screen.height/4*3 is 450,
			// and the rows follow at 490 and 530.
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/4*3, 200,30),"New Match")) {
				GameState = "MATCHING";
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = false;
				}
			}
			// MakeModel runs here so both previews exist before the CHARACTER block recolours them
			// in this same pass.
			if (GUI.Button (new Rect (Screen.width/2 - 210, Screen.height/4*3+40, 200,30),"Edit Characters")) {
				GameState = "CHARACTER";
				MakeModel();
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = false;
				}
			}
			if (GUI.Button (new Rect (Screen.width/2 + 10, Screen.height/4*3+40, 200,30),"Edit Options")) {
				GameState = "OPTION";
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = false;
				}
			}
			if (GUI.Button (new Rect (Screen.width/2 - 210, Screen.height/4*3+80, 200,30),"Control Setup")) {
				GameState = "CONTROL";
				// Always opens the control menu at its top level.
				controlState = "TOP";
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = false;
				}
			}
			if (GUI.Button (new Rect (Screen.width/2 + 10, Screen.height/4*3+80, 200,30),"Quit")) {
				Application.Quit();
			}
	
		}
		
		
		if (GameState == "OPTION") {
			// GUILayout needs this scroll view closed by EndScrollView at the end of the block.
			scrollVector = GUILayout.BeginScrollView(scrollVector);
			
			if (GUILayout.Button("Back")) {
				GameState = "TITLE";
				// The only place settings are written. Leaving options any other way does not save
				// them.
				SaveSettings();
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = true;
				}
			}
			GUILayout.Label(string.Empty);
			
			//turn time
			if (turnTime == 5) {
				GUILayout.Label("Turn Time (when Playing card): 5 Seconds");
			}
			else if (turnTime == 15) {
				GUILayout.Label("Turn Time (when Playing card): 15 Seconds");
			}
			else if (turnTime == 30) {
				GUILayout.Label("Turn Time (when Playing card): 30 Seconds");
			}		
			if (GUILayout.Button("5 Seconds")) {
				turnTime = 5;
			}	
			if (GUILayout.Button("15 Seconds")) {
				turnTime = 15;
			}
			if (GUILayout.Button("30 Seconds")) {
				turnTime = 30;
			}
			
			//respawn time
			GUILayout.Label(string.Empty);
			
			if (respawnTime == 0) {
				GUILayout.Label("Respawn Time: instant");
			}
			else if (respawnTime == 240) {
				GUILayout.Label("Respawn Time: shorter");
			}
			else if (respawnTime == 480) {
				GUILayout.Label("Respawn Time: longer");
			}	
			else if (respawnTime == 600) {
				GUILayout.Label("Respawn Time: longest");
			}	
			
			if (GUILayout.Button("instant")) {
				respawnTime = 0;
			}
			if (GUILayout.Button("shorter")) {
				respawnTime = 240;
			}
			if (GUILayout.Button("longer")) {
				respawnTime = 480;
			}
			if (GUILayout.Button("longest")) {
				respawnTime = 600;
			}
			
			//Match and Turn Timers
			GUILayout.Label(string.Empty);
			
			if (matchLength == 60) {
				GUILayout.Label("Match Time: 1 Minute");
			}
			else if (matchLength == 120) {
				GUILayout.Label("Match Time: 2 Minutes");
			}
			else if (matchLength == 180) {
				GUILayout.Label("Match Time: 3 Minutes");
			}	
			
			if (GUILayout.Button("1 Minute")) {
				matchLength = 60;
			}
			if (GUILayout.Button("2 Minutes")) {
				matchLength = 120;
			}
			if (GUILayout.Button("3 Minutes")) {
				matchLength = 180;
			}
			
			//Pickup delays
			GUILayout.Label(string.Empty);
			
			if (pickupDelay == 0) {
				GUILayout.Label("Pickup delay: none");
			}
			else if (pickupDelay == 200) {
				GUILayout.Label("Pickup delay: tiny");
			}
			else if (pickupDelay == 400) {
				GUILayout.Label("Pickup delay: short");
			}
			else if (pickupDelay == 600) {
				GUILayout.Label("Pickup delay: long");
			}	
			else if (pickupDelay == 800) {
				GUILayout.Label("Pickup delay: very long");
			}
			
			if (GUILayout.Button("none")) {
				pickupDelay = 0;
			}
			if (GUILayout.Button("tiny")) {
				pickupDelay = 200;
			}
			if (GUILayout.Button("short")) {
				pickupDelay = 400;
			}
			if (GUILayout.Button("long")) {
				pickupDelay = 600;
			}
			if (GUILayout.Button("very long")) {
				pickupDelay = 800;
			}
		
			
			//Hud options
			GUILayout.Label(string.Empty);
			
			// Toggles return the new state every pass, so assigning the result keeps the field in
			// step with the checkbox.
			showAvatarsOnHUD = GUILayout.Toggle(showAvatarsOnHUD, "Show Avatars on HUD? (turn off for performance boost)");
			
			inGameHud = GUILayout.Toggle(inGameHud, "Show card and health over your character?");

			// Restores the defaults captured in Start, not the values loaded from the file.
			if (GUILayout.Button("Reset")) {
				turnTime = d_turnTime;
				respawnTime = d_respawnTime;
				matchLength = d_matchLength;
				pickupDelay = d_pickupDelay;
				showAvatarsOnHUD = d_showAvatarsOnHUD;
				inGameHud = d_inGameHud;
			}
			
			
			
			GUILayout.Label(string.Empty);
			
			GUILayout.EndScrollView();
		}
		
		// Back asks each seated PlayerControl to UnmakeSelf. The seats themselves are not set to
		// null here.
		if (GameState == "MATCHING") {
			if (GUILayout.Button("Back")) {
				GameState = "TITLE";
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = true;
				}
				for (int i = 0; i < players.Length; i++) {
					if (players[i] != null) {
						players[i].GetComponent<PlayerControl>().UnmakeSelf();
					}
				}
			}
			
			// The else-if chain moves one step per press: CARD, then SURVIVAL, then FEEDTHETHING,
			// then back to CARD.
			if (gameStyle == "CARD") {
				if (GUILayout.Button("Game Type: Card")) {
					gameStyle = "SURVIVAL";
				}
			}
			else if (gameStyle == "SURVIVAL") {
				if (GUILayout.Button("Game Type: Survival")) {
					gameStyle = "FEEDTHETHING";
				}
			}
			else if (gameStyle == "FEEDTHETHING") {
				if (GUILayout.Button("Game Type: Feed the Thing")) {
					gameStyle = "CARD";
				}
			}
		}
		
		// CHARACTER CREATE
		
		if (GameState == "CHARACTER") {
			
			// Leaving the editor throws away the previews and returns every editor field to its
			// starting value.
			if (GUILayout.Button("Back")) {
				GameState = "TITLE";
				Destroy(tempAvatar);
				Destroy(tempAvatarB);
				charaName = "Xyzzy";
				col1 = Color.black;
				col2 = Color.black;
				col3 = Color.black;
				modelType = 0;
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = true;
				}
			}
			//Write name

			GUILayout.Label("Enter Name:");
			// TextField returns the edited string each pass, so the result has to be stored back.
			charaName = GUILayout.TextField(charaName);
			
			//char model
			if (GUILayout.Button("Change Model Type")) {
				// Cycles 0 to 10, then back to 0, and rebuilds the previews with the new prefab.
				modelType++;
				if (modelType > 10) {
					modelType = 0;
				}
				MakeModel();
			}
			//colour
			GUILayout.Label("Colour 1:");
			// Color is a struct, so sliders write single channels of the field directly. Alpha is
			// left unchanged.
			col1.r = GUILayout.HorizontalSlider(col1.r, 0, 1);
			col1.g = GUILayout.HorizontalSlider(col1.g, 0, 1);
			col1.b = GUILayout.HorizontalSlider(col1.b, 0, 1);
			GUILayout.Label("Colour 2:");
			col2.r = GUILayout.HorizontalSlider(col2.r, 0, 1);
			col2.g = GUILayout.HorizontalSlider(col2.g, 0, 1);
			col2.b = GUILayout.HorizontalSlider(col2.b, 0, 1);
			GUILayout.Label("Colour 3:");
			col3.r = GUILayout.HorizontalSlider(col3.r, 0, 1);
			col3.g = GUILayout.HorizontalSlider(col3.g, 0, 1);
			col3.b = GUILayout.HorizontalSlider(col3.b, 0, 1);
			
			// Recolours on every GUI pass, so slider moves show at once.
			tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[0].SetColor("_Color", col1);
			tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[1].SetColor("_Color", col2);
			tempAvatar.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[2].SetColor("_Color", col3);
			
			tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[0].SetColor("_Color", col1);
			tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[1].SetColor("_Color", col2);
			tempAvatarB.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer.materials[2].SetColor("_Color", col3);
				
			// Rotation follows the mouse. At x = 900 the back copy turns 90 degrees and the front
			// copy 270 degrees.
			tempAvatarB.transform.eulerAngles = new Vector3(0, Input.mousePosition.x / 10, 0);
			tempAvatar.transform.eulerAngles = new Vector3(0, 180 + Input.mousePosition.x / 10, 0);
			
			GUILayout.Label(string.Empty);
			
			if (GUILayout.Button("Random")) {
				col1.r = Random.Range(0f, 1f);
				col1.g = Random.Range(0f, 1f);
				col1.b = Random.Range(0f, 1f);
				col2.r = Random.Range(0f, 1f);
				col2.g = Random.Range(0f, 1f);
				col2.b = Random.Range(0f, 1f);
				col3.r = Random.Range(0f, 1f);
				col3.g = Random.Range(0f, 1f);
				col3.b = Random.Range(0f, 1f);
				// The integer Random.Range leaves out the upper bound, so this yields 0 to 10,
				// matching the prefabs.
				modelType = Random.Range(0, 11);
				MakeModel();
			}
			
			GUILayout.Label(string.Empty);
			//save
			if (GUILayout.Button("Save Character")) {
				// Looks up the "_Characters" object by name, so it must be in the scene. The new
				// profile is parented under it before RebuildProfiles runs.
				CharacterProfileManager manager = GameObject.Find("_Characters").GetComponent<CharacterProfileManager>();
				GameObject profile = new GameObject();
				profile.AddComponent<CharacterProfile>();
				profile.GetComponent<CharacterProfile>().charaName = charaName;
				profile.GetComponent<CharacterProfile>().colour1 = col1;
				profile.GetComponent<CharacterProfile>().colour2 = col2;
				profile.GetComponent<CharacterProfile>().colour3 = col3;
				profile.GetComponent<CharacterProfile>().modelType = modelType;
				

				profile.transform.parent = manager.gameObject.transform;
				
				manager.RebuildProfiles();
				
				
				//free up the title stuff again
				GameState = "TITLE";
				// Same teardown as Back: the previews are destroyed and the editor fields reset
				// for the next visit.
				Destroy(tempAvatar);
				Destroy(tempAvatarB);
				charaName = "Xyzzy";
				col1 = Color.black;
				col2 = Color.black;
				col3 = Color.black;
				modelType = 0;
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = true;
				}
			}
		}
		//END CHARACTER CREATE
		
		//CONTROL SETTINGS
		if (GameState == "CONTROL") {
			ControlSetup();
		}
		//END CONTROLS
		
	}
	
	/// <summary>
	/// TOP lists the devices and sets targetSinput. KEY and JOY list the bindings of that one
	/// device; JOY also lists the two axes.
	/// </summary>
	private void ControlSetup() {
		if (controlState == "TOP") {
			if (GUILayout.Button("Back")) {
				GameState = "TITLE";
				GameObject title = GameObject.Find("TitleGraphics");
				foreach (Transform child in title.transform) {
					child.gameObject.renderer.enabled = true;
				}
			}
			if (GUILayout.Button("Configure Keyboard")) {
				targetSinput = 0;
				controlState = "KEY";
				
			}
			if (GUILayout.Button("Configure Joystick1")) {
				targetSinput = 1;
				controlState = "JOY";
			}
			if (GUILayout.Button("Configure Joystick2")) {
				targetSinput = 2;
				controlState = "JOY";	
			}
			if (GUILayout.Button("Configure Joystick3")) {
				targetSinput = 3;
				controlState = "JOY";	
			}
			if (GUILayout.Button("Configure Joystick4")) {
				targetSinput = 4;
				controlState = "JOY";
			}
			if (GUILayout.Button("Configure Keyboard2")) {
				targetSinput = 5;
				controlState = "KEY";
			}
			
			// Resets every device, not just the selected one.
			if (GUILayout.Button("Reset All Inputs")) {
				for (int i = 0; i < sinputs.Length; i++) {
					sinputs[i].ResetSettings();
				}
			}
			
		}	
		else if (controlState == "KEY" || controlState == "JOY") {
			
			if (GUILayout.Button("Back")) {
				controlState = "TOP";
			}
			
			// controlState is passed before it changes to WAITFORSINPUT, so the Sinput receives
			// "KEY" or "JOY" and knows what kind of input to wait for.
			if (GUILayout.Button("Jump: " + sinputs[targetSinput].jumpKey)) {
				sinputs[targetSinput].SetKeyInterface("jumpKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Card1: " + sinputs[targetSinput].card1Key)) {
				sinputs[targetSinput].SetKeyInterface("card1Key", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Card2: " + sinputs[targetSinput].card2Key)) {
				sinputs[targetSinput].SetKeyInterface("card2Key", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Card3: " + sinputs[targetSinput].card3Key)) {
				sinputs[targetSinput].SetKeyInterface("card3Key", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Quit: " + sinputs[targetSinput].quitKey)) {
				sinputs[targetSinput].SetKeyInterface("quitKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Left: " + sinputs[targetSinput].leftKey)) {
				sinputs[targetSinput].SetKeyInterface("leftKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Right: " + sinputs[targetSinput].rightKey)) {
				sinputs[targetSinput].SetKeyInterface("rightKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Up: " + sinputs[targetSinput].upKey)) {
				sinputs[targetSinput].SetKeyInterface("upKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			if (GUILayout.Button("Down: " + sinputs[targetSinput].downKey)) {
				sinputs[targetSinput].SetKeyInterface("downKey", controlState);
				controlState = "WAITFORSINPUT";
			}
			
			// Reads controlState again. If a binding button was pressed earlier in this pass, it
			// is already WAITFORSINPUT and the axis buttons are skipped.
			if (controlState == "JOY") {
				
				if (GUILayout.Button("Horizontal Axis: " + sinputs[targetSinput].joyHorizontal)) {
					sinputs[targetSinput].SetAxisInterface("joyHorizontal", controlState);
					controlState = "WAITFORSINPUT";
				}
				
				if (GUILayout.Button("Vertical Axis: " + sinputs[targetSinput].joyVertical)) {
					sinputs[targetSinput].SetAxisInterface("joyVertical", controlState);
					controlState = "WAITFORSINPUT";
				}
				
			}
			
			// Resets only the device being edited.
			if (GUILayout.Button("Reset")) {
				sinputs[targetSinput].ResetSettings();
			}
			
		}
		
	}
	
	/// <summary>
	/// Advances matchmaking and matches on the fixed timestep. All deadlines are absolute Time.time
	/// values, so the timing does not depend on the tick rate.
	/// </summary>
	void FixedUpdate () {
		
		if (GameState == "TITLE") {
			hudCam.camera.enabled = false;
		}
		else {
		
			if (GameState == "MATCHING") {
				// The HUD card windows stay hidden while players join. They are shown again only
				// for CARD matches.
				gameText.GetComponent<TextMesh>().text = "Press Jump to Join!";
				hudCam.camera.enabled = true;
				HUDgamecards[0].renderer.enabled = false;
				HUDgamecards[1].renderer.enabled = false;
				HUDgamecards[2].renderer.enabled = false;
				
				// Each device that presses Jump takes the first empty seat, unless it already
				// controls a seat. With seats [A, null, B, null, null], a new device takes seat 1,
				// named "PlayerControl_2", with playerNumber 2.
				for (int i = 0; i < sinputs.Length; i++) {
					if (sinputs[i].GetKey("Jump")) {
						

						bool inputAlreadyUsed = false;
						for (int j = 0; j < players.Length; j++) {
							if (players[j] != null && players[j].GetComponent<PlayerControl>().sinput == sinputs[i]) {
								inputAlreadyUsed = true;
							}
						}
						if (inputAlreadyUsed == false) {
						
							bool seatFound = false;
							for (int j = 0; j < players.Length; j++) {
								// seatFound stops the scan after the first empty seat, so one
								// press fills one seat.
								if (players[j] == null && seatFound == false) {
									players[j] = (GameObject)(Instantiate(playerControlPrefab));
									players[j].GetComponent<PlayerControl>().sinput = sinputs[i];
									players[j].name = "PlayerControl_" + (j+1).ToString();
									players[j].GetComponent<PlayerControl>().playerNumber = j+1;
									seatFound = true;
								}
							}
						}
					}

				}
				// True only when at least one seat is filled and every filled seat is ready, so an
				// empty lobby never starts.
				bool allReady = false;
				for (int i = 0; i < players.Length; i++) {
					if (players[i] != null) {
						allReady = true;
					}
				}
				for (int i = 0; i < players.Length; i++) {
					if (players[i] != null && players[i].GetComponent<PlayerControl>().ready == false) {
						allReady = false;
					}
				}
				if (allReady) {
					levelLoaded = false;
					// Loads "CrossLevel" on top of the current scene, then waits in
					// INITIALISEMATCH until levelLoaded is set.
					Application.LoadLevelAdditive("CrossLevel");	
					GameState = "INITIALISEMATCH";	
				}
				
			}
			
			else if (GameState == "INITIALISEMATCH") {
					//wait for level to load
					if (levelLoaded) {
						for (int i = 0; i < players.Length; i++) {
							if (players[i] != null) {
								// Each player enters at a random x between -0.5 and 0.5, at y 0
								// and z 0.
								Vector3 respawnPos = new Vector3(Random.Range(-0.5f, 0.5f), 0, 0);
								players[i].GetComponent<PlayerControl>().EnterGame(respawnPos);
							}
							
						}
						GameState = "PLAYING";
						MatchState = "COUNTIN";
						// Cleared so the count-in end picks a new random first player.
						playerTurnID = -1;
						if (gameStyle == "CARD") {
							HUDgamecards[0].renderer.enabled = true;
							HUDgamecards[1].renderer.enabled = true;
							HUDgamecards[2].renderer.enabled = true;
						}
						// Six-second count-in.
						timer = Time.time + 6;
					}
			}
			
			else if (GameState == "PLAYING") {
				
				if (MatchState == "COUNTIN") {
					// The remaining time is rounded: 5.6 seconds left shows "Start in 6".
					gameText.GetComponent<TextMesh>().text = "Start in " + Mathf.Round(timer - Time.time).ToString();
					if (Time.time >= timer) {
						// Shuffles at every match start. Cards returned at the last GameOver or
						// teardown are mixed back in here.
						ShuffleDeck();
						MatchState = "ACTIVE";
						// Set for every style, but only CARD matches read it.
						turnTimer = Time.time + turnTime;
						// When every player left in the last tick of the count-in, no turn is
						// given and the empty match returns to matching below.
						bool seated = false;
						for (int i = 0; i < players.Length; i++) {
							if (players[i] != null) {
								seated = true;
							}
						}
						if (gameStyle == "CARD" && seated) {
							// Retries random slots until one holds a player.
							while (playerTurnID == -1) {
								playerTurnID = Random.Range(0, players.Length);
								if (players[playerTurnID] == null) {
									playerTurnID = -1;
								}
							}
							players[playerTurnID].GetComponent<PlayerControl>().playersTurn = true;
							foreach (Transform child in turnTimeObj.transform.parent) {
								child.gameObject.renderer.enabled = true;
							}
						}
						else if (gameStyle == "FEEDTHETHING") {
							theThing = (GameObject)(Instantiate(theThingPrefab));
							// The Thing spawns at z 30 with x and y random in -1 to 1. It is added
							// to the camera's tracked avatars, and every seated player gets a
							// reference to it.
							theThing.transform.position = new Vector3(Random.Range(1f, -1f), Random.Range(1f, -1f), 30);
							GameObject.Find("Main Camera").GetComponent<CamScript>().AddAvatar(theThing);
							for (int i = 0; i < players.Length; i++) {
								if (players[i] != null) {
									players[i].GetComponent<PlayerControl>().theThing = theThing;
								}
							}
						}
						// Deals into each empty hand slot from the front of the deck, seat by
						// seat, for every game style. If the deck runs out, later seats receive
						// fewer cards.
						for (int i = 0; i < players.Length; i++) {
							if (players[i] != null) {
								if (deck.Count > 0 && players[i].GetComponent<PlayerControl>().hand[0] == null) {
									players[i].GetComponent<PlayerControl>().hand[0] = (Card)deck[0];
									deck.RemoveAt(0);
								}
								if (deck.Count > 0 && players[i].GetComponent<PlayerControl>().hand[1] == null) {
									players[i].GetComponent<PlayerControl>().hand[1] = (Card)deck[0];
									deck.RemoveAt(0);
								}
								if (deck.Count > 0 && players[i].GetComponent<PlayerControl>().hand[2] == null) {
									players[i].GetComponent<PlayerControl>().hand[2] = (Card)deck[0];
									deck.RemoveAt(0);
								}
								players[i].GetComponent<PlayerControl>().ReapplyCardTextures();
							}
						}
						// From here, timer holds the end of the match.
						timer = Time.time + matchLength;
						
					}
					
				}
				else if (MatchState == "ACTIVE") {
					// Splits whole seconds into minutes and seconds, padded to two digits. 125
					// seconds left shows "2:05".
					int textTimer = (int)(Mathf.Round(timer - Time.time));
					int mins = 0;
					int secs = 0;
					while (textTimer >= 60) {
						textTimer -= 60;
						mins++;
					}
					secs = textTimer;
					string sectext = secs.ToString();
					if (sectext.Length == 1) {
						sectext = "0" + sectext;
					}
					string timertext = mins.ToString() + ":" + sectext;
					gameText.GetComponent<TextMesh>().text = timertext;
					
					if (gameStyle == "CARD") {
						Vector3 scale = new Vector3(8, 0.15f, 0.1f);
						// The bar width is 8 times the fraction of the turn left. With 7.5 of 15
						// seconds left, the width is 4 and the local x offset is 2.
						scale.x = ((turnTimer - Time.time)/turnTime)*8;
						turnTimeObj.transform.localScale = scale;
						turnTimeObj.transform.localPosition = new Vector3(scale.x/2, 0, 0);
						if (Time.time >= turnTimer) {
							// Running out of time costs 100 damage that cannot be blocked, and the
							// turn passes on. A player who has left takes no damage.
							if (players[playerTurnID] != null) {
								players[playerTurnID].GetComponent<PlayerControl>().TakeUnstoppableDamage(100);
							}
							NextPlayerTurn();
						}
					}
					// GameOver switches MatchState to GAMEOVER, so this runs once per match.
					if (Time.time >= timer) {
						GameOver();
					}
					
				}
				else if (MatchState == "GAMEOVER") {
					
					// Uses the same rule as the lobby: at least one seat filled, and every filled
					// seat ready.
					bool allReady = false;
					for (int i = 0; i < players.Length; i++) {
						if (players[i] != null) {
							allReady = true;
						}
					}
					for (int i = 0; i < players.Length; i++) {
						if (players[i] != null && players[i].GetComponent<PlayerControl>().ready == false) {
							allReady = false;
						}
					}
					
					if (allReady) {
						// Seats stay filled through GotoMatching, so the same players go straight
						// back to the lobby.
						Destroy(gameOverBoxes);
						if (theThing != null) {
							Destroy(theThing);
						}
						GameState = "MATCHING";
						for (int i = 0; i < players.Length; i++) {
							if (players[i] != null) {
								players[i].GetComponent<PlayerControl>().GotoMatching();
							}
						}
					}
				}
				
				
				
				//count how many players left... if none then back to matching
				int count = 0;
				// Runs on every PLAYING tick, whatever MatchState is. If every seat has emptied,
				// it tears down the level, HUD, pile and Thing, the way GameOver does, and returns
				// to MATCHING.
				for (int i = 0; i < players.Length; i++) {
					if (players[i] != null) {
						count++;
					}
				}
				if (count == 0) {
					Destroy(GameObject.Find("LevelContainer"));
					Destroy(gameOverBoxes);
					HUDgamecards[0].renderer.enabled = false;
					HUDgamecards[1].renderer.enabled = false;
					HUDgamecards[2].renderer.enabled = false;
					gameText.GetComponent<TextMesh>().text = string.Empty;
					foreach (Transform child in turnTimeObj.transform.parent) {
						child.gameObject.renderer.enabled = false;
					}
					// Returns the pile to the end of the deck so the next shuffle has every card
					// again.
					for (int i = 0; i < pile.Count; i++) {
						deck.Add(pile[i]);
					}
					pile = new ArrayList();
					// Empties the camera's tracked avatars along with the level.
					GameObject.Find("Main Camera").GetComponent<CamScript>().avatars = new GameObject[0];
					if (theThing != null) {
						Destroy(theThing);
					}
					GameState = "MATCHING";
				}
				
			}
		}
	}
	
	/// <summary>
	/// Called when the match clock runs out and by NextPlayerTurn when no living player can take a
	/// turn. It removes the level and HUD, returns the pile to the deck, spawns the results object,
	/// then ranks players and tells each PlayerControl its result.
	/// </summary>
	public void GameOver() {
		MatchState = "GAMEOVER";
		Destroy(GameObject.Find("LevelContainer"));
		HUDgamecards[0].renderer.enabled = false;
		HUDgamecards[1].renderer.enabled = false;
		HUDgamecards[2].renderer.enabled = false;
		gameText.GetComponent<TextMesh>().text = string.Empty;
		foreach (Transform child in turnTimeObj.transform.parent) {
			child.gameObject.renderer.enabled = false;
		}
		for (int i = 0; i < pile.Count; i++) {
			deck.Add(pile[i]);
		}
		pile = new ArrayList();
		
		if (gameStyle == "CARD") {
			gameOverBoxes = (GameObject)(Instantiate(gameOverBoxesCARD));
		}
		else if (gameStyle == "SURVIVAL") {
			gameOverBoxes = (GameObject)(Instantiate(gameOverBoxesSURVIVAL));
		}
		else if (gameStyle == "FEEDTHETHING") {
			// Feed the Thing reuses the survival results layout and the same score ranking.
			gameOverBoxes = (GameObject)(Instantiate(gameOverBoxesSURVIVAL));
		}
		GameObject.Find("Main Camera").GetComponent<CamScript>().avatars = new GameObject[0];
		
		//test for a winner
		if (gameStyle == "CARD") {
			// Finds the most lives held. Everyone with that many wins, those with none lose, and
			// the rest survive. With lives [3, 1, 3], two players win and one survives.
			int highlives = 0;
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().lives > highlives) {
					highlives = players[i].GetComponent<PlayerControl>().lives;
				}
			}
			// If nobody has lives left, 10000 makes sure nobody matches WIN, so everyone is marked
			// LOSE.
			if (highlives == 0) {
				highlives = 10000;
			}
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null) {
					if (players[i].GetComponent<PlayerControl>().lives == highlives) {
						players[i].GetComponent<PlayerControl>().GameOver("WIN");
					}
					else if (players[i].GetComponent<PlayerControl>().lives <= 0) {
						players[i].GetComponent<PlayerControl>().GameOver("LOSE");
					}
					else {
						players[i].GetComponent<PlayerControl>().GameOver("SURVIVE");
					}
				}
			}
		}
		else if (gameStyle == "SURVIVAL" || gameStyle == "FEEDTHETHING") {
			// Finds up to five distinct score levels, each the highest one strictly below the one
			// before. -999999 stands for "no such level". Scores [10, 7, 10, 3] give 10, 7 and 3;
			// the fourth and fifth levels stay at -999999.
			int highestscore = -999999;
			int secondscore = -999999;
			int thirdscore = -999999;
			int fourthscore = -999999;
			int fifthscore = -999999;
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().score > highestscore) {
					highestscore = players[i].GetComponent<PlayerControl>().score;
				}
			}
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().score > secondscore) {
					// The strict less-than makes tied players share one place instead of filling
					// two.
					if (players[i].GetComponent<PlayerControl>().score < highestscore) {
						secondscore = players[i].GetComponent<PlayerControl>().score;
					}
				}
			}
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().score > thirdscore) {
					if (players[i].GetComponent<PlayerControl>().score < secondscore) {
						thirdscore = players[i].GetComponent<PlayerControl>().score;
					}
				}
			}
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().score > fourthscore) {
					if (players[i].GetComponent<PlayerControl>().score < thirdscore) {
						fourthscore = players[i].GetComponent<PlayerControl>().score;
					}
				}
			}
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null && players[i].GetComponent<PlayerControl>().score > fifthscore) {
					if (players[i].GetComponent<PlayerControl>().score < fourthscore) {
						fifthscore = players[i].GetComponent<PlayerControl>().score;
					}
				}
			}
			// Debug output to the Unity console only.
			print("Scare1: " + highestscore.ToString());
			print("Scare2: " + secondscore.ToString());
			print("Scare3: " + thirdscore.ToString());
			print("Scare4: " + fourthscore.ToString());
			print("Scare5: " + fifthscore.ToString());
			
			for (int i = 0; i < players.Length; i++) {
				if (players[i] != null) {
					// Tied players all get the same place, and each writes the same PosNScore row,
					// so the last tied seat in array order is the one shown.
					if (players[i].GetComponent<PlayerControl>().score == highestscore) {
						players[i].GetComponent<PlayerControl>().GameOver("1");
						// The PosNScore text objects are found by name in the scene. They must
						// exist when GameOver runs, just after the results object is spawned.
						GameObject.Find("Pos1Score").GetComponent<TextMesh>().text = players[i].GetComponent<PlayerControl>().characterName + "  " + highestscore.ToString();
					}
					else if (players[i].GetComponent<PlayerControl>().score == secondscore) {
						players[i].GetComponent<PlayerControl>().GameOver("2");
						GameObject.Find("Pos2Score").GetComponent<TextMesh>().text = players[i].GetComponent<PlayerControl>().characterName + "  " + secondscore.ToString();
					}
					else if (players[i].GetComponent<PlayerControl>().score == thirdscore) {
						players[i].GetComponent<PlayerControl>().GameOver("3");
						GameObject.Find("Pos3Score").GetComponent<TextMesh>().text = players[i].GetComponent<PlayerControl>().characterName + "  " + thirdscore.ToString();
					}
					else if (players[i].GetComponent<PlayerControl>().score == fourthscore) {
						players[i].GetComponent<PlayerControl>().GameOver("4");
						GameObject.Find("Pos4Score").GetComponent<TextMesh>().text = players[i].GetComponent<PlayerControl>().characterName + "  " + fourthscore.ToString();
					}
					else if (players[i].GetComponent<PlayerControl>().score == fifthscore) {
						players[i].GetComponent<PlayerControl>().GameOver("5");
						GameObject.Find("Pos5Score").GetComponent<TextMesh>().text = players[i].GetComponent<PlayerControl>().characterName + "  " + fifthscore.ToString();
					}
				}
			}
			
			// Clears the rows for places no player reached.
			if (secondscore == -999999) {
				GameObject.Find("Pos2Score").GetComponent<TextMesh>().text = string.Empty;
			}
			if (thirdscore == -999999) {
				GameObject.Find("Pos3Score").GetComponent<TextMesh>().text = string.Empty;
			}
			if (fourthscore == -999999) {
				GameObject.Find("Pos4Score").GetComponent<TextMesh>().text = string.Empty;
			}
			if (fifthscore == -999999) {
				GameObject.Find("Pos5Score").GetComponent<TextMesh>().text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Clears the current player's turn, then steps forward through the seats, wrapping around,
	/// until it finds a filled seat with lives above 0. From seat 4, with seat 0 empty and seat 1
	/// alive, the turn goes to seat 1. playerTurnID must already be a valid seat index.
	/// </summary>
	public void NextPlayerTurn() {
		if (players[playerTurnID] != null) {
			players[playerTurnID].GetComponent<PlayerControl>().playersTurn = false;
		}
		bool found = false;
		int backcounter = 0;
		bool trouble = false;
		while (found == false) {
			playerTurnID ++;
			if (playerTurnID >= players.Length) {
				playerTurnID = 0;
			}
			if (players[playerTurnID] != null){
				found = true;
				if (players[playerTurnID].GetComponent<PlayerControl>().lives <= 0) {
					found = false;
				}
			}
			backcounter++;
			// After 11 failed steps, more than two laps of five seats, no one can play. The match
			// ends and no one is given the turn.
			if (backcounter > 10) {
				this.GameOver();
				found = true;
				trouble = true;
			}
		}
		if (!trouble) {
			players[playerTurnID].GetComponent<PlayerControl>().playersTurn = true;
		}
		// The turn deadline is reset even after GameOver, but nothing reads it once MatchState is
		// GAMEOVER.
		turnTimer = Time.time + turnTime;
	}
	
	/// <summary>
	/// With two cards on the pile, windows 0 and 1 show the newest and the one under it, and window
	/// 2 shows the card back.
	/// </summary>
	private void ReapplyHudCardTextures() {
		if (pile.Count > 0) {
			HUDgamecards[0].renderer.material.SetTexture("_MainTex", ((Card)pile[pile.Count-1]).cardTexture);
		}
		else {
			HUDgamecards[0].renderer.material.SetTexture("_MainTex", cardBackface);	
		
		}
		
		if (pile.Count > 1) {
			HUDgamecards[1].renderer.material.SetTexture("_MainTex", ((Card)pile[pile.Count-2]).cardTexture);
		}
		else {
			HUDgamecards[1].renderer.material.SetTexture("_MainTex", cardBackface);	
		
		}
		
		if (pile.Count > 2) {
			HUDgamecards[2].renderer.material.SetTexture("_MainTex", ((Card)pile[pile.Count-3]).cardTexture);
		}
		else {
			HUDgamecards[2].renderer.material.SetTexture("_MainTex", cardBackface);	
		}
	}
	
	/// <summary>
	/// Builds 55 Card objects under one container and pairs each with the texture of the same
	/// index. Indices 0 to 51 are spades, hearts, clubs and diamonds, 13 each, ace (number 1) to
	/// king (13). 52 and 53 are jokers and 54 is the death card. Only the first 54 go into the
	/// deck.
	/// </summary>
	private void MakeDeck() {
		Card[] tempdeck = new Card[55];
		GameObject newcontainer = new GameObject();
		newcontainer.name = "_CardObjContainer";
		for (int i = 0; i < tempdeck.Length; i++) {
			GameObject newcard = new GameObject();
			newcard.name = "card_" + i.ToString();
			newcard.AddComponent<Card>();
			newcard.transform.parent = newcontainer.transform;
			tempdeck[i] = newcard.GetComponent<Card>();
			tempdeck[i].cardTexture = cardTexs[i];
		}
		
		tempdeck[0].suit = "spades";
		tempdeck[0].number = 1;
		tempdeck[0].cvalue = "ace";
		tempdeck[1].suit = "spades";
		tempdeck[1].number = 2;
		tempdeck[1].cvalue = "2";
		tempdeck[2].suit = "spades";
		tempdeck[2].number = 3;
		tempdeck[2].cvalue = "3";
		tempdeck[3].suit = "spades";
		tempdeck[3].number = 4;
		tempdeck[3].cvalue = "4";
		tempdeck[4].suit = "spades";
		tempdeck[4].number = 5;
		tempdeck[4].cvalue = "5";
		tempdeck[5].suit = "spades";
		tempdeck[5].number = 6;
		tempdeck[5].cvalue = "6";
		tempdeck[6].suit = "spades";
		tempdeck[6].number = 7;
		tempdeck[6].cvalue = "7";
		tempdeck[7].suit = "spades";
		tempdeck[7].number = 8;
		tempdeck[7].cvalue = "8";
		tempdeck[8].suit = "spades";
		tempdeck[8].number = 9;
		tempdeck[8].cvalue = "9";
		tempdeck[9].suit = "spades";
		tempdeck[9].number = 10;
		tempdeck[9].cvalue = "10";
		tempdeck[10].suit = "spades";
		tempdeck[10].number = 11;
		tempdeck[10].cvalue = "jack";
		tempdeck[11].suit = "spades";
		tempdeck[11].number = 12;
		tempdeck[11].cvalue = "queen";
		tempdeck[12].suit = "spades";
		tempdeck[12].number = 13;
		tempdeck[12].cvalue = "king";
		
		tempdeck[13].suit = "hearts";
		tempdeck[13].number = 1;
		tempdeck[13].cvalue = "ace";
		tempdeck[14].suit = "hearts";
		tempdeck[14].number = 2;
		tempdeck[14].cvalue = "2";
		tempdeck[15].suit = "hearts";
		tempdeck[15].number = 3;
		tempdeck[15].cvalue = "3";
		tempdeck[16].suit = "hearts";
		tempdeck[16].number = 4;
		tempdeck[16].cvalue = "4";
		tempdeck[17].suit = "hearts";
		tempdeck[17].number = 5;
		tempdeck[17].cvalue = "5";
		tempdeck[18].suit = "hearts";
		tempdeck[18].number = 6;
		tempdeck[18].cvalue = "6";
		tempdeck[19].suit = "hearts";
		tempdeck[19].number = 7;
		tempdeck[19].cvalue = "7";
		tempdeck[20].suit = "hearts";
		tempdeck[20].number = 8;
		tempdeck[20].cvalue = "8";
		tempdeck[21].suit = "hearts";
		tempdeck[21].number = 9;
		tempdeck[21].cvalue = "9";
		tempdeck[22].suit = "hearts";
		tempdeck[22].number = 10;
		tempdeck[22].cvalue = "10";
		tempdeck[23].suit = "hearts";
		tempdeck[23].number = 11;
		tempdeck[23].cvalue = "jack";
		tempdeck[24].suit = "hearts";
		tempdeck[24].number = 12;
		tempdeck[24].cvalue = "queen";
		tempdeck[25].suit = "hearts";
		tempdeck[25].number = 13;
		tempdeck[25].cvalue = "king";
		
		tempdeck[26].suit = "clubs";
		tempdeck[26].number = 1;
		tempdeck[26].cvalue = "ace";
		tempdeck[27].suit = "clubs";
		tempdeck[27].number = 2;
		tempdeck[27].cvalue = "2";
		tempdeck[28].suit = "clubs";
		tempdeck[28].number = 3;
		tempdeck[28].cvalue = "3";
		tempdeck[29].suit = "clubs";
		tempdeck[29].number = 4;
		tempdeck[29].cvalue = "4";
		tempdeck[30].suit = "clubs";
		tempdeck[30].number = 5;
		tempdeck[30].cvalue = "5";
		tempdeck[31].suit = "clubs";
		tempdeck[31].number = 6;
		tempdeck[31].cvalue = "6";
		tempdeck[32].suit = "clubs";
		tempdeck[32].number = 7;
		tempdeck[32].cvalue = "7";
		tempdeck[33].suit = "clubs";
		tempdeck[33].number = 8;
		tempdeck[33].cvalue = "8";
		tempdeck[34].suit = "clubs";
		tempdeck[34].number = 9;
		tempdeck[34].cvalue = "9";
		tempdeck[35].suit = "clubs";
		tempdeck[35].number = 10;
		tempdeck[35].cvalue = "10";
		tempdeck[36].suit = "clubs";
		tempdeck[36].number = 11;
		tempdeck[36].cvalue = "jack";
		tempdeck[37].suit = "clubs";
		tempdeck[37].number = 12;
		tempdeck[37].cvalue = "queen";
		tempdeck[38].suit = "clubs";
		tempdeck[38].number = 13;
		tempdeck[38].cvalue = "king";
		
		tempdeck[39].suit = "diamonds";
		tempdeck[39].number = 1;
		tempdeck[39].cvalue = "ace";
		tempdeck[40].suit = "diamonds";
		tempdeck[40].number = 2;
		tempdeck[40].cvalue = "2";
		tempdeck[41].suit = "diamonds";
		tempdeck[41].number = 3;
		tempdeck[41].cvalue = "3";
		tempdeck[42].suit = "diamonds";
		tempdeck[42].number = 4;
		tempdeck[42].cvalue = "4";
		tempdeck[43].suit = "diamonds";
		tempdeck[43].number = 5;
		tempdeck[43].cvalue = "5";
		tempdeck[44].suit = "diamonds";
		tempdeck[44].number = 6;
		tempdeck[44].cvalue = "6";
		tempdeck[45].suit = "diamonds";
		tempdeck[45].number = 7;
		tempdeck[45].cvalue = "7";
		tempdeck[46].suit = "diamonds";
		tempdeck[46].number = 8;
		tempdeck[46].cvalue = "8";
		tempdeck[47].suit = "diamonds";
		tempdeck[47].number = 9;
		tempdeck[47].cvalue = "9";
		tempdeck[48].suit = "diamonds";
		tempdeck[48].number = 10;
		tempdeck[48].cvalue = "10";
		tempdeck[49].suit = "diamonds";
		tempdeck[49].number = 11;
		tempdeck[49].cvalue = "jack";
		tempdeck[50].suit = "diamonds";
		tempdeck[50].number = 12;
		tempdeck[50].cvalue = "queen";
		tempdeck[51].suit = "diamonds";
		tempdeck[51].number = 13;
		tempdeck[51].cvalue = "king";
		
		tempdeck[52].suit = "joker";
		tempdeck[52].number = 1;
		tempdeck[52].cvalue = "joker";
		
		tempdeck[53].suit = "joker";
		tempdeck[53].number = 2;
		tempdeck[53].cvalue = "joker";
		
		// The death card is kept in deathCard. Its cvalue appears in no case of PlaceCardOnPile,
		// so it is never a valid play.
		tempdeck[54].suit = "death";
		tempdeck[54].number = 1;
		tempdeck[54].cvalue = "death";
		deathCard = tempdeck[54];
		deck = new ArrayList();
		
		// Stops one short of the end, leaving the death card out of the deck.
		for (int i = 0; i < tempdeck.Length-1; i++) {
			deck.Add(tempdeck[i]);
		}
	}
	
	public bool PlaceCardOnPile(Card theCard, PlayerControl thePlayer) {
		// An empty pile, or one holding only 3s, behaves as if a 2 were on top, and almost
		// anything can be played on it.
		string top = "2";
		bool topFound = false;
		// Scans from the newest card down and skips 3s, so a 3 passes on the card beneath it. On
		// the pile [7, 3, 3] the top is 7.
		for (int i = pile.Count-1; i >= 0; i--) {
			// topFound stops the scan after the first hit, so older cards never overwrite the
			// top that was found.
			if (((Card)pile[i]).cvalue != "3" && !topFound) {
				top = ((Card)pile[i]).cvalue;
				topFound = true;
			}
		}
		
		
		bool valid = false;
		
		// The table works like this. The 2, 3, 10 and joker go on any top. The ace goes on
		// anything but a 9. A number card from 4 to 9 goes on a 2 or a 4, or on a number from 5 up
		// to its own value. Jacks, queens and kings go on a 2, on 4 to 8, or on a face card up to
		// their own rank. Any cvalue not listed is never valid. A top can never be a 10 or a
		// joker, because those burn the pile.
		switch (theCard.cvalue) {
			
			// An ace goes on anything but a 9.
			case "ace":
				switch (top) {
					case "ace":
						valid = true;
						break;
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
			
			case "2":
				switch (top) {
					case "ace":
						valid = true;
						break;
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
			case "3":
				switch (top) {
					case "ace":
						valid = true;
						break;
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
			
			
			// Number cards from 4 to 9 need a top that is a 2, a 4, or a number from 5 up to their
			// own value. A 5 is refused on a 6, for example.
			case "4":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			case "5":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			case "6":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			case "7":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			case "8":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			// A 9 goes on any number from 4 to 9 and on a 2, but not on an ace or a face card.
			case "9":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
				}
				break;
			
			
			
			case "10":
				switch (top) {
					case "ace":
						valid = true;
						break;
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
			// A jack, queen or king goes on a 2, on 4 to 8, or on a face card up to its own rank.
			// A queen goes on a jack but a jack does not go on a queen.
			case "jack":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
				}
				break;
			case "queen":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
				}
				break;
			case "king":
				switch (top) {
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
			
			case "joker":
				switch (top) {
					case "ace":
						valid = true;
						break;
					case "2":
						valid = true;
						break;
					case "4":
						valid = true;
						break;
					case "5":
						valid = true;
						break;
					case "6":
						valid = true;
						break;
					case "7":
						valid = true;
						break;
					case "8":
						valid = true;
						break;
					case "9":
						valid = true;
						break;
					case "jack":
						valid = true;
						break;
					case "queen":
						valid = true;
						break;
					case "king":
						valid = true;
						break;
				}
				break;
		}
		if (valid) {
			pile.Add(theCard);
			// A 10 or a joker burns the pile: every card, including the one just played, goes back
			// to the end of the deck, and the next play faces the empty-pile top of 2.
			if (theCard.cvalue == "10" || theCard.cvalue == "joker") {
				print("BUUUUURRRRRRRN");
				for (int i = 0; i < pile.Count; i++) {
					deck.Add(pile[i]);
				}
				pile = new ArrayList();
			}
			// Every valid play heals the player by 75, whether or not it burned the pile.
			thePlayer.AddHealth(75);
		}
		else {
			// A refused play sends the whole pile back to the deck and takes away the player's
			// hand as well.
			for (int i = 0; i < pile.Count; i++) {
				deck.Add(pile[i]);			
			}
			pile = new ArrayList();
			// Hand slots are set to null after their cards go back to the deck. Empty slots are
			// skipped.
			if (thePlayer.hand[0] != null) {
				deck.Add(thePlayer.hand[0]);
				thePlayer.hand[0] = null;
			}
			if (thePlayer.hand[1] != null) {
				deck.Add(thePlayer.hand[1]);
				thePlayer.hand[1] = null;
			}
			if (thePlayer.hand[2] != null) {
				deck.Add(thePlayer.hand[2]);
				thePlayer.hand[2] = null;
			}
			// The 50 damage has no source player.
			thePlayer.TakeDamage(50, null);
		}
		
		// Runs after both outcomes, so the HUD shows the new top or card backs after a burn or a
		// refusal.
		ReapplyHudCardTextures();
		return valid;
	}
	
	/// <summary>
	/// Appends to the end, so the card is drawn after every card already in the deck.
	/// </summary>
	public void AddCardToDeck(Card theCard) {
		deck.Add(theCard);
	}
	
	/// <summary>
	/// Takes from the front. Returns null when the deck is empty, so callers must allow for no
	/// card.
	/// </summary>
	public Card TakeCardFromDeck() {
		if (deck.Count > 0) {
			Card theCard = (Card)deck[0];
			deck.RemoveAt(0);
			return theCard;
		}
		else {
			return null;	
		}
	}
	
	/// <summary>
	/// Moves a randomly chosen remaining card into a new list until none are left. Every order is
	/// equally likely. The deck must already exist, so MakeDeck has to run first.
	/// </summary>
	private void ShuffleDeck() {
		ArrayList newdeck = new ArrayList();
		while (deck.Count > 0) {
			int randPos = Random.Range(0, deck.Count);
			newdeck.Add(deck[randPos]);
			deck.RemoveAt(randPos);
		}
		deck = newdeck;
	}
}
