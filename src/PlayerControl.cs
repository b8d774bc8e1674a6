/*
 * Runs one seated player each fixed step as a three-state machine in playerState: MATCHING picks a
 * profile and marks ready, PLAYING moves the avatar, plays and picks up cards and counts down
 * respawns, and GAMEOVER waits for a fresh ready. EnterGame, GameOver and GotoMatching switch
 * states from outside. EnterGame must follow Start, which looks up the master, characters and
 * camera it uses. Presses are edge-detected against lastKeys, which FixedUpdate refreshes as its
 * final step, and cards move between hand and the master's deck or pile.
 */
using UnityEngine;

/// <summary>
/// One seated player, driven by its Sinput in FixedUpdate: picks a character in matching, runs an
/// avatar in a match, and keeps its HUD panel (Card1 to Card3, HealthBar and the TextMesh).
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public Sinput sinput;
	public int playerNumber;
	public bool ready;
	public bool playersTurn;
	public GameObject theThing;
	/// <summary>
	/// Slot i answers to action Card(i+1) and shows on hudCards[i]; null is an empty slot.
	/// </summary>
	public Card[] hand = new Card[3];
	public int health = 100;
	public int maxHealth = 100;
	public int lives = 3;
	public int score;
	public string characterName = string.Empty;
	public GameObject avatarObj;
	
	private string playerState = "MATCHING"; //MATCHING, PLAYING, GAMEOVER
	private string result = string.Empty;
	private int profileNumber;
	private Vector3 spawnPosition;
	private Vector3 motion;
	private float facing = 1;
	private bool guarding;
	private bool knockedOut;
	/// <summary>
	/// Fixed steps left before a knocked-out player respawns, loaded from master.respawnTime in
	/// Hurt.
	/// </summary>
	private int respawnCounter;
	
	// A press is a key held now and not in the frame before. All start as held, so the press that
	// seated the player does not count.
	private string[] actions = new string[] {"Jump", "Card1", "Card2", "Card3", "Quit", "Left", "Right", "Up", "Down"};
	private bool[] lastKeys = new bool[] {true, true, true, true, true, true, true, true, true};
	
	private GameObject[] hudCards;
	private GameObject healthBar;
	private GameObject hudAvatar;
	private TextMesh infoText;
	private MasterScript master;
	private CharacterProfileManager characters;
	private CamScript cam;
	
	public PlayerControl ()
	{
	}
	
	void Start () {
		// Everything is looked up by exact name, so _MasterObj, _Characters, Main Camera and the
		// children Card1 to Card3 and HealthBar must exist.
		master = GameObject.Find("_MasterObj").GetComponent<MasterScript>();
		characters = GameObject.Find("_Characters").GetComponent<CharacterProfileManager>();
		cam = GameObject.Find("Main Camera").GetComponent<CamScript>();
		infoText = GetComponent<TextMesh>();
		hudCards = new GameObject[3];
		hudCards[0] = transform.Find("Card1").gameObject;
		hudCards[1] = transform.Find("Card2").gameObject;
		hudCards[2] = transform.Find("Card3").gameObject;
		healthBar = transform.Find("HealthBar").gameObject;
		//each player's panel sits beside the one before it
		transform.position = new Vector3(playerNumber*4-12, -8, 0);
		ReapplyCardTextures();
	}
	
	/// <summary>
	/// Unknown actions give false; repeated asks within one step agree, since lastKeys changes only
	/// at the end of FixedUpdate.
	/// </summary>
	private bool Pressed(string action){
		for (int i = 0; i < actions.Length; i++){
			if (actions[i] == action){
				return sinput.GetKey(action) && lastKeys[i] == false;
			}
		}
		return false;
	}
	
	void FixedUpdate () {
		if (playerState == "MATCHING"){
			if (ready == false){
				if (Pressed("Left")){
					profileNumber--;
					if (profileNumber < 0){
						profileNumber = characters.profiles.Length-1;
					}
				}
				if (Pressed("Right")){
					profileNumber++;
					if (profileNumber >= characters.profiles.Length){
						profileNumber = 0;
					}
				}
				characterName = characters.profiles[profileNumber].charaName;
				if (Pressed("Jump")){
					ready = true;
				}
			}
			infoText.text = "P" + playerNumber.ToString() + " " + characterName;
		}else if (playerState == "PLAYING"){
			if (knockedOut){
				respawnCounter--;
				// Once lives reach 0 this never holds again, so the player stays out while the
				// counter keeps falling.
				if (respawnCounter <= 0 && lives > 0){
					knockedOut = false;
					health = maxHealth;
					motion = new Vector3(0, 0, 0);
					avatarObj.SetActive(true);
					avatarObj.transform.position = spawnPosition;
					cam.AddAvatar(avatarObj);
				}
			}else{
				MoveAvatar();
				for (int i = 0; i < hand.Length; i++){
					if (hand[i] != null && Pressed("Card" + (i+1).ToString())){
						PlayCard(i);
					}
				}
				PickUpCards();
			}
			// The float cast keeps the ratio fractional: health 40 of 100 scales the bar to 0.4
			// instead of integer 0.
			healthBar.transform.localScale = new Vector3((float)health/maxHealth, 1, 1);
			infoText.text = "P" + playerNumber.ToString() + " " + characterName + "\nHealth " + health.ToString() + " Lives " + lives.ToString() + " Score " + score.ToString();
			if (playersTurn){
				infoText.text += "\nYOUR TURN";
			}
		}else if (playerState == "GAMEOVER"){
			if (Pressed("Jump")){
				ready = true;
			}
			infoText.text = "P" + playerNumber.ToString() + " " + result;
		}
		if (ready){
			infoText.text += " READY";
		}
		if (Pressed("Quit")){
			UnmakeSelf();
		}
		for (int i = 0; i < actions.Length; i++){
			lastKeys[i] = sinput.GetKey(actions[i]);
		}
	}
	
	/// <summary>
	/// Moves 0.1 per step while Left or Right is held and remembers the facing for shots; holding
	/// Down sets guarding, which TakeDamage checks.
	/// </summary>
	private void MoveAvatar(){
		Vector3 pos = avatarObj.transform.position;
		guarding = sinput.GetKey("Down");
		if (sinput.GetKey("Left")){
			pos.x -= 0.1f;
			facing = -1;
		}
		if (sinput.GetKey("Right")){
			pos.x += 0.1f;
			facing = 1;
		}
		//fall until the ground (layer 0) is under the feet
		motion.y -= 0.01f;
		RaycastHit hit = new RaycastHit();
		// The ray starts 0.5 above the feet and reaches 0.5 - motion.y, this step's fall below
		// them: at motion.y = -0.05 it is 0.55 long, so the avatar lands instead of sinking. Mask
		// 1 sees layer 0 only.
		if (motion.y <= 0 && Physics.Raycast(new Ray(pos + new Vector3(0, 0.5f, 0), new Vector3(0, -1, 0)), out hit, 0.5f-motion.y, 1)){
			pos.y = hit.point.y;
			motion.y = 0;
			if (Pressed("Jump")){
				motion.y = 0.2f;
			}
		}
		pos += motion;
		motion.x *= 0.9f;
		avatarObj.transform.position = pos;
	}
	
	/// <summary>
	/// In CARD style a card plays only on the player's own turn, which then passes; off turn the
	/// card stays. Otherwise a card within 2 units of theThing on both axes feeds it for a point,
	/// else becomes a bullet; either way it returns to the deck.
	/// </summary>
	private void PlayCard(int slot){
		Vector3 pos = avatarObj.transform.position;
		if (master.gameStyle == "CARD"){
			if (playersTurn){
				master.PlaceCardOnPile(hand[slot], this);
				hand[slot] = null;
				master.NextPlayerTurn();
			}
		}else if (theThing != null && Mathf.Abs(theThing.transform.position.x-pos.x) < 2 && Mathf.Abs(theThing.transform.position.y-pos.y) < 2){
			//feed the thing
			master.AddCardToDeck(hand[slot]);
			hand[slot] = null;
			score++;
		}else{
			GameObject bullet = new GameObject();
			bullet.name = "Bullet";
			bullet.transform.position = pos + new Vector3(0, 1, 0);
			BulletScript bulletScript = bullet.AddComponent<BulletScript>();
			float aim = 0;
			if (sinput.GetKey("Up")){
				aim = 1;
			}
			if (sinput.GetKey("Down")){
				aim = -1;
			}
			bulletScript.shootDirection = new Vector3(facing, aim, 0);
			bulletScript.bulletOwner = playerNumber;
			//the thrown card goes back to the deck so none is lost
			master.AddCardToDeck(hand[slot]);
			hand[slot] = null;
		}
		ReapplyCardTextures();
	}
	
	private void PickUpCards(){
		GameObject pickup = GameObject.Find("DeckPickup");
		// && binds tighter than ||, so this returns when there is no pickup or all three slots are
		// full.
		if (pickup == null || hand[0] != null && hand[1] != null && hand[2] != null){
			return;
		}
		Vector3 pos = avatarObj.transform.position;
		DeckPickupScript deckPickup = pickup.GetComponent<DeckPickupScript>();
		// Needs wait at 0 and the avatar within 1 unit sideways and 2 vertically: at x = 3.2
		// beside a pickup at 4 the gap is 0.8. All empty slots fill at once.
		if (deckPickup.wait == 0 && Mathf.Abs(pickup.transform.position.x-pos.x) < 1 && Mathf.Abs(pickup.transform.position.y-pos.y) < 2){
			for (int i = 0; i < hand.Length; i++){
				if (hand[i] == null){
					hand[i] = master.TakeCardFromDeck();
				}
			}
			deckPickup.wait = master.pickupDelay;
			ReapplyCardTextures();
		}
	}
	
	/// <summary>
	/// modelType picks one of the eleven avatar prefabs, and the Find chain below must match that
	/// prefab's bone hierarchy, whose Bone needs three materials for the three profile colours.
	/// </summary>
	public void EnterGame(Vector3 position){
		health = maxHealth;
		lives = 3;
		score = 0;
		ready = false;
		knockedOut = false;
		spawnPosition = position;
		motion = new Vector3(0, 0, 0);
		CharacterProfile profile = characters.profiles[profileNumber];
		GameObject[] avatarPrefabs = new GameObject[] {master.playerAvatarPrefab1, master.playerAvatarPrefab2, master.playerAvatarPrefab3,
			master.playerAvatarPrefab4, master.playerAvatarPrefab5, master.playerAvatarPrefab6, master.playerAvatarPrefab7,
			master.playerAvatarPrefab8, master.playerAvatarPrefab9, master.playerAvatarPrefab10, master.playerAvatarPrefab11};
		avatarObj = (GameObject)(Instantiate(avatarPrefabs[profile.modelType]));
		Renderer bone = avatarObj.transform.Find("AvatarAnim").Find("Armature").Find("Bone_000").Find("Bone_001").Find("Bone").gameObject.renderer;
		bone.materials[0].SetColor("_Color", profile.colour1);
		bone.materials[1].SetColor("_Color", profile.colour2);
		bone.materials[2].SetColor("_Color", profile.colour3);
		avatarObj.transform.position = position;
		//layers 8 to 12, as the bullet masks expect
		avatarObj.layer = 7+playerNumber;
		
		if (master.showAvatarsOnHUD){
			//layer 5 is in no bullet mask
			hudAvatar = (GameObject)(Instantiate(avatarObj));
			hudAvatar.layer = 5;
			hudAvatar.transform.parent = transform;
			hudAvatar.transform.localPosition = new Vector3(-1, 0, 0);
		}
		// Copies of the panel cards and health bar ride above the avatar's 2-unit-tall box, each
		// given its panel original as targetObj.
		if (master.inGameHud){
			for (int i = 0; i < hudCards.Length; i++){
				GameObject cardCopy = (GameObject)(Instantiate(hudCards[i]));
				cardCopy.AddComponent<CopyTexture>().targetObj = hudCards[i];
				cardCopy.transform.parent = avatarObj.transform;
				cardCopy.transform.localPosition = new Vector3(i*0.5f-0.5f, 2.5f, 0);
			}
			GameObject healthCopy = (GameObject)(Instantiate(healthBar));
			healthCopy.AddComponent<CopyScale>().targetObj = healthBar;
			healthCopy.transform.parent = avatarObj.transform;
			healthCopy.transform.localPosition = new Vector3(0, 2.2f, 0);
		}
		
		cam.AddAvatar(avatarObj);
		playerState = "PLAYING";
		ReapplyCardTextures();
	}
	
	/// <summary>
	/// guarding is whether Down was held at the last MoveAvatar; TakeUnstoppableDamage ignores it
	/// and credits nobody.
	/// </summary>
	public void TakeDamage(int amount, PlayerControl source){
		if (guarding == false){
			Hurt(amount, source);
		}
	}
	
	public void TakeUnstoppableDamage(int amount){
		Hurt(amount, null);
	}
	
	/// <summary>
	/// Ignored outside PLAYING and while knocked out. Health 15 taking 20 clamps to 0 and lives
	/// drop 3 to 2; the source scores unless it is this player, and the avatar hides until the
	/// respawn count ends.
	/// </summary>
	private void Hurt(int amount, PlayerControl source){
		if (playerState != "PLAYING" || knockedOut){
			return;
		}
		health -= amount;
		if (health <= 0){
			health = 0;
			knockedOut = true;
			lives--;
			if (source != null && source != this){
				source.score++;
			}
			avatarObj.SetActive(false);
			cam.RemoveAvatar(avatarObj);
			respawnCounter = master.respawnTime;
		}
	}
	
	public void AddHealth(int amount){
		health += amount;
		if (health > maxHealth){
			health = maxHealth;
		}
	}
	
	/// <summary>
	/// A push of (5, 0, 0) adds 0.5 to motion.x, which MoveAvatar applies and then shrinks to 0.45,
	/// 0.405 and so on.
	/// </summary>
	public void PushForce(Vector3 force){
		motion += force*0.1f;
	}
	
	public void ReapplyCardTextures(){
		for (int i = 0; i < hand.Length; i++){
			if (hand[i] != null){
				hudCards[i].renderer.material.SetTexture("_MainTex", hand[i].cardTexture);
			}else{
				hudCards[i].renderer.material.SetTexture("_MainTex", master.cardBackface);
			}
		}
	}
	
	/// <summary>
	/// Clearing ready makes GAMEOVER wait for a fresh Jump press; the avatar stays until
	/// GotoMatching destroys it.
	/// </summary>
	public void GameOver(string matchResult){
		result = matchResult;
		ready = false;
		playerState = "GAMEOVER";
		infoText.text = "P" + playerNumber.ToString() + " " + result;
	}
	
	public void GotoMatching(){
		if (avatarObj != null){
			Destroy(avatarObj);
		}
		if (hudAvatar != null){
			Destroy(hudAvatar);
		}
		ready = false;
		playersTurn = false;
		knockedOut = false;
		theThing = null;
		playerState = "MATCHING";
	}
	
	/// <summary>
	/// If it is this player's turn, the turn passes first; held cards go back to the deck so none
	/// leave the game with the player.
	/// </summary>
	public void UnmakeSelf(){
		if (playersTurn){
			master.NextPlayerTurn();
		}
		for (int i = 0; i < hand.Length; i++){
			if (hand[i] != null){
				master.AddCardToDeck(hand[i]);
				hand[i] = null;
			}
		}
		if (avatarObj != null){
			cam.RemoveAvatar(avatarObj);
			Destroy(avatarObj);
		}
		if (hudAvatar != null){
			Destroy(hudAvatar);
		}
		Destroy(gameObject);
	}
}
