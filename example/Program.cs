// The host's part of the game: what Unity's scene, prefabs and the level "CrossLevel" would hold,
// built in code with blank placeholder art; then the stand-in's loop runs on standard input.
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		// Build must come first: the first frame's Start calls find _MasterObj, _Characters and
		// Main Camera by name, and Build registers the CrossLevel builder that is looked up later.
		SceneBuilder.Build();
		Engine.Run(System.Console.In, System.Console.Out);
	}
}

public static class SceneBuilder
{
	/// <summary>
	/// A null parent leaves the new object at the root of the scene.
	/// </summary>
	static GameObject Make (string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}
	
	/// <summary>
	/// Adds a Renderer holding the given number of blank materials, each a distinct Material;
	/// avatar bones ask for 3 because EnterGame colours materials 0, 1 and 2.
	/// </summary>
	static GameObject MakeShown (string name, GameObject parent, int materials)
	{
		GameObject go = Make(name, parent);
		Renderer r = go.AddComponent<Renderer>();
		r.materials = new Material[materials];
		for (int i = 0; i < materials; i++) {
			r.materials[i] = new Material();
		}
		return go;
	}
	
	static GameObject MakeText (string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<TextMesh>();
		return go;
	}
	
	/// <summary>
	/// keys needs at least nine entries in the order jump, card 1 to 3, quit, left, right, up,
	/// down, the same order as PlayerControl's actions; an empty key or axis name leaves that
	/// binding unused.
	/// </summary>
	static Sinput MakeInput (string name, int joystick, string[] keys, string horizontal, string vertical)
	{
		Sinput s = Make(name, null).AddComponent<Sinput>();
		s.joystickNumber = joystick;
		s.jumpKey = keys[0];
		s.card1Key = keys[1];
		s.card2Key = keys[2];
		s.card3Key = keys[3];
		s.quitKey = keys[4];
		s.leftKey = keys[5];
		s.rightKey = keys[6];
		s.upKey = keys[7];
		s.downKey = keys[8];
		s.joyHorizontal = horizontal;
		s.joyVertical = vertical;
		return s;
	}
	
	/// <summary>
	/// The preset's name doubles as its charaName, which the matching panel shows; modelType
	/// indexes the eleven avatar prefabs in EnterGame, so it must lie in 0 to 10.
	/// </summary>
	static CharacterProfile MakePreset (string name, GameObject parent, Color c1, Color c2, Color c3, int modelType)
	{
		CharacterProfile p = Make(name, parent).AddComponent<CharacterProfile>();
		p.charaName = name;
		p.colour1 = c1;
		p.colour2 = c2;
		p.colour3 = c3;
		p.modelType = modelType;
		return p;
	}
	
	public static void Build ()
	{
		GameObject masterObj = Make("_MasterObj", null);
		MasterScript master = masterObj.AddComponent<MasterScript>();
		
		// Blank card faces, named after their card in MakeDeck's order.
		string[] suits = new string[] {"spades", "hearts", "clubs", "diamonds"};
		string[] values = new string[] {"ace", "2", "3", "4", "5", "6", "7", "8", "9", "10", "jack", "queen", "king"};
		// Indices 0 to 51 hold the four suits of thirteen, 52 and 53 the jokers, 54 death.
		master.cardTexs = new Texture2D[55];
		for (int i = 0; i < 52; i++) {
			// i = 14 gives values[1] and suits[1], so "2 of hearts"; i = 51 gives "king of
			// diamonds".
			master.cardTexs[i] = new Texture2D(values[i % 13] + " of " + suits[i / 13]);
		}
		master.cardTexs[52] = new Texture2D("joker 1");
		master.cardTexs[53] = new Texture2D("joker 2");
		master.cardTexs[54] = new Texture2D("death");
		master.cardBackface = new Texture2D("card back");
		
		master.gameText = MakeText("GameText", null);
		master.gameHUD = Make("GameHUD", null);
		MakeShown("CardWindow1", master.gameHUD, 1);
		MakeShown("CardWindow2", master.gameHUD, 1);
		MakeShown("CardWindow3", master.gameHUD, 1);
		master.hudCam = Make("HUDCamera", null);
		master.hudCam.AddComponent<Camera>();
		
		// MakePrefab takes each of these out of the scene, so they serve only as templates for the
		// scripts to copy and their own behaviours never run.
		master.shockwavePrefab = Engine.MakePrefab(MakeShown("Shockwave", null, 1));
		master.theThingPrefab = Engine.MakePrefab(MakeShown("TheThing", null, 1));
		master.gameOverBoxesCARD = Engine.MakePrefab(MakeShown("GameOverBoxesCard", null, 1));
		GameObject survivalBoxes = MakeShown("GameOverBoxesSurvival", null, 1);
		for (int i = 1; i <= 5; i++) {
			// Score lines stack one unit apart downward, Pos1Score at y = -1 to Pos5Score at y =
			// -5; they are made before MakePrefab so it takes them out along with their parent.
			MakeText("Pos" + i + "Score", survivalBoxes).transform.localPosition = new Vector3(0, -i, 0);
		}
		master.gameOverBoxesSURVIVAL = Engine.MakePrefab(survivalBoxes);
		
		GameObject[] avatars = new GameObject[11];
		for (int i = 0; i < 11; i++) {
			avatars[i] = Make("Avatar" + (i + 1), null);
			BoxCollider box = avatars[i].AddComponent<BoxCollider>();
			// A box centred at y = 1 with height 2 spans y 0 to 2, so the feet sit at the avatar's
			// origin.
			box.center = new Vector3(0, 1, 0);
			box.size = new Vector3(1, 2, 1);
			// AvatarAnim, Armature, Bone_000, Bone_001, Bone is the exact path EnterGame follows
			// with Find; renaming any link breaks the colouring there.
			GameObject bone = Make("Bone_001", Make("Bone_000", Make("Armature", Make("AvatarAnim", avatars[i]))));
			MakeShown("Bone", bone, 3);
			Engine.MakePrefab(avatars[i]);
		}
		master.playerAvatarPrefab1 = avatars[0];
		master.playerAvatarPrefab2 = avatars[1];
		master.playerAvatarPrefab3 = avatars[2];
		master.playerAvatarPrefab4 = avatars[3];
		master.playerAvatarPrefab5 = avatars[4];
		master.playerAvatarPrefab6 = avatars[5];
		master.playerAvatarPrefab7 = avatars[6];
		master.playerAvatarPrefab8 = avatars[7];
		master.playerAvatarPrefab9 = avatars[8];
		master.playerAvatarPrefab10 = avatars[9];
		master.playerAvatarPrefab11 = avatars[10];
		
		GameObject player = Make("PlayerControl", null);
		player.AddComponent<PlayerControl>();
		player.AddComponent<TextMesh>();
		// PlayerControl.Start finds Card1 to Card3 and HealthBar by these names, and the TextMesh
		// above carries the panel text.
		MakeShown("Card1", player, 1).transform.localPosition = new Vector3(0, 0, 0);
		MakeShown("Card2", player, 1).transform.localPosition = new Vector3(1, 0, 0);
		MakeShown("Card3", player, 1).transform.localPosition = new Vector3(2, 0, 0);
		MakeShown("HealthBar", player, 1).transform.localPosition = new Vector3(0, 1, 0);
		master.playerControlPrefab = Engine.MakePrefab(player);
		
		// Slot 0 the keyboard, 1 to 4 joysticks 1 to 4, 5 the second keyboard.
		master.inputManagerObjs = new GameObject[6];
		master.inputManagerObjs[0] = MakeInput("Sinput_Keyboard", 0, new string[] {"space", "z", "x", "c", "escape", "a", "d", "w", "s"}, "", "").gameObject;
		for (int j = 1; j <= 4; j++) {
			string pad = "joystick " + j;
			// For j = 2 this binds jump to "joystick 2 button 0", quit to button 7 and left-right
			// to "joystick 2 axis 1"; the direction keys stay empty so only the axes move.
			master.inputManagerObjs[j] = MakeInput("Sinput_Joystick" + j, j, new string[] {pad + " button 0", pad + " button 1", pad + " button 2", pad + " button 3", pad + " button 7", "", "", "", ""}, pad + " axis 1", pad + " axis 2").gameObject;
		}
		master.inputManagerObjs[5] = MakeInput("Sinput_Keyboard2", 0, new string[] {"return", "j", "k", "l", "backspace", "left", "right", "up", "down"}, "", "").gameObject;
		
		GameObject timerBar = Make("TurnTimerBar", null);
		MakeShown("turnTimer", timerBar, 1);
		MakeShown("TurnTimerFrame", timerBar, 1);
		
		GameObject title = Make("TitleGraphics", null);
		MakeShown("TitleLogo", title, 1).AddComponent<LookAtMouse>();
		MakeShown("TitleBackground", title, 1);
		
		GameObject characters = Make("_Characters", null);
		CharacterProfileManager manager = characters.AddComponent<CharacterProfileManager>();
		manager.originals = new GameObject[] {
			MakePreset("Red", characters, new Color(1, 0, 0), new Color(1, 1, 1), new Color(0, 0, 0), 0).gameObject,
			MakePreset("Blue", characters, new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 0, 0), 1).gameObject
		};
		
		GameObject mainCamera = Make("Main Camera", null);
		mainCamera.AddComponent<Camera>();
		// The camera starts tracking no avatars; PlayerControl adds and removes them with
		// AddAvatar and RemoveAvatar.
		mainCamera.AddComponent<CamScript>().avatars = new GameObject[0];
		
		SoundController audio = Make("_Audio", null).AddComponent<SoundController>();
		audio.allSFX = new AudioClip[] {new AudioClip("sfx 0"), new AudioClip("sfx 1"), new AudioClip("sfx 2"), new AudioClip("sfx 3")};
		
		// Only the builder is stored under the name; none of the level's objects exist until that
		// entry is invoked.
		Engine.levels["CrossLevel"] = BuildCrossLevel;
	}
	
	// The floor's top is y = 0, under the spawn points; the deck pickup stands to the right.
	static void BuildCrossLevel ()
	{
		GameObject level = Make("LevelContainer", null);
		level.AddComponent<LevelScript>();
		// The floor box spans x -15 to 15 and y -1 to 0. MoveAvatar's ground ray only hits layer
		// 0, so the floor must stay on that layer.
		BoxCollider floor = MakeShown("Floor", level, 1).AddComponent<BoxCollider>();
		floor.center = new Vector3(0, -0.5f, 0);
		floor.size = new Vector3(30, 1, 4);
		GameObject pickup = MakeShown("DeckPickup", level, 1);
		pickup.AddComponent<DeckPickupScript>();
		// PickUpCards finds this object by the name DeckPickup and needs the avatar within 1 unit
		// of x = 4.
		pickup.transform.position = new Vector3(4, 0, 0);
		MakeShown("Plane", Make("WaitBar", pickup), 1);
	}
}
