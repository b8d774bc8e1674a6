/*
 * Each test drives the whole program through Game.Start and Game.Then with console scripts and
 * checks drawn screen text, save files and live scene objects. xUnit makes a new instance per
 * test, so the constructor deletes both save files first; a later Game.Start inside one test keeps
 * them, which is how settings, profiles and bindings are checked across restarts.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test a job of the design, each from the start as a user runs it.
public class JobTests
{
	public JobTests()
	{
		Game.ClearSaves();
	}

	[Fact]
	public void TitleShowsItsMenuAndQuitEnds()
	{
		string output = Game.Start("frames 1\nscreen\nclick Quit\nscreen\n");
		Assert.Contains("button: New Match\nbutton: Edit Characters\nbutton: Edit Options\nbutton: Control Setup\nbutton: Quit\n", output);
		// Split gives two parts only when its text occurs once: the first screen lists the menu
		// and the second, after Quit, draws no Quit button.
		Assert.Equal(2, output.Split("button: Quit").Length);
	}

	[Fact]
	public void OptionsChangeTheirLabelsResetAndAreSavedForTheNextStart()
	{
		string output = Game.Start("frames 1\nclick Edit Options\nclick 30 Seconds\nclick longest\nclick 3 Minutes\nclick very long\nclick Show Avatars on HUD? (turn off for performance boost)\nscreen\n");
		Assert.Contains("label: Turn Time (when Playing card): 30 Seconds\n", output);
		Assert.Contains("label: Respawn Time: longest\n", output);
		Assert.Contains("label: Match Time: 3 Minutes\n", output);
		Assert.Contains("label: Pickup delay: very long\n", output);
		Assert.Contains("toggle: [ ] Show Avatars on HUD?", output);
		output = Game.Then("click Reset\nscreen\n");
		Assert.Contains("label: Turn Time (when Playing card): 15 Seconds\nbutton: 5 Seconds", output);
		Assert.Contains("label: Respawn Time: shorter\n", output);
		Assert.Contains("label: Match Time: 2 Minutes\n", output);
		Assert.Contains("label: Pickup delay: tiny\n", output);
		Assert.Contains("toggle: [x] Show Avatars on HUD?", output);
		Game.Then("click 5 Seconds\nclick instant\nclick 1 Minute\nclick none\nclick Show card and health over your character?\nclick Back\n");
		// After Back the file holds one $-ended field per setting in click order: 5, 0 for
		// instant, 60 for 1 Minute, 0 for none, Y for the avatar toggle Reset left on, N for the
		// toggle just turned off.
		Assert.Equal("5$0$60$0$Y$N$", File.ReadAllText("settings.savedata"));
		output = Game.Start("frames 1\nclick Edit Options\nscreen\n");
		Assert.Contains("label: Turn Time (when Playing card): 5 Seconds\n", output);
		Assert.Contains("label: Respawn Time: instant\n", output);
		Assert.Contains("label: Match Time: 1 Minute\n", output);
		Assert.Contains("label: Pickup delay: none\n", output);
		Assert.Contains("toggle: [ ] Show card and health over your character?", output);
	}

	[Fact]
	public void CharacterEditorColoursPreviewsSavesAndTheNextStartCanPickIt()
	{
		string output = Game.Start("frames 1\nclick Edit Characters\ntype Zed\nslide 0 1\nslide 5 0.5\nshow Bone\n");
		// Slider 0 at 1 sets material 0's red and slider 5 at 0.5 sets material 1's blue; three
		// parts from Split means each line appears exactly twice.
		Assert.Equal(3, output.Split("material 0: texture none, colour (1.000, 0.000, 0.000, 0.000)").Length);
		Assert.Equal(3, output.Split("material 1: texture none, colour (0.000, 0.000, 0.500, 0.000)").Length);
		Game.Then("click Save Character\nclick Edit Characters\ntype Nope\nclick Back\n");
		// Only the saved Zed is written, not the unsaved Nope; slider values are stored as
		// four-digit thousandths, so 1 becomes 1000 and 0.5 becomes 0500.
		Assert.Equal("|$Zed$0$1000$0000$0000$0000$0000$0500$0000$0000$0000$", File.ReadAllText("profiles.savedata"));
		// On the next start, pressing a steps player 1's profile choice to the saved Zed.
		output = Game.Start(Game.JoinTwo + "press a\nframes 1\nscreen\n");
		Assert.Contains("text PlayerControl_1: P1 Zed", output);
	}

	[Fact]
	public void ControlSetupCapturesBindingsThatPlayersThenUse()
	{
		string output = Game.Start("frames 1\nclick Control Setup\nclick Configure Keyboard\nclick Jump: space\nscreen\npress q\nscreen\n");
		// 14 is the length of the Reset button line with its newline, so the search starts after
		// the first screen's Reset: once clicked, Jump no longer reads space, and q becomes its
		// binding.
		Assert.DoesNotContain("button: Jump: space", output.Substring(output.IndexOf("button: Reset\n") + 14));
		Assert.Contains("button: Jump: q\n", output);
		// Joystick bindings are captured the same way: a button press for Card1, and an axis
		// pushed to -1 for the horizontal axis.
		output = Game.Then("click Back\nclick Configure Joystick1\nclick Card1: joystick 1 button 1\npress joystick 1 button 5\nclick Horizontal Axis: joystick 1 axis 1\naxis joystick 1 axis 4 -1\nframes 1\naxis joystick 1 axis 4 0\nscreen\n");
		Assert.Contains("button: Card1: joystick 1 button 5\n", output);
		Assert.Contains("button: Horizontal Axis: joystick 1 axis 4\n", output);
		output = Game.Then("click Reset\nscreen\n");
		Assert.Contains("button: Card1: joystick 1 button 1\n", output);
		Assert.Contains("button: Horizontal Axis: joystick 1 axis 1\n", output);
		Game.Then("click Back\nclick Back\nclick New Match\npress space\nframes 1\n");
		Assert.Null(GameObject.Find("PlayerControl_1"));
		Game.Then("press q\nframes 1\n");
		Assert.Equal("Sinput_Keyboard", Game.Player(1).sinput.gameObject.name);
		output = Game.Then("click Back\nclick Control Setup\nclick Reset All Inputs\nclick Configure Keyboard\nscreen\n");
		Assert.Contains("button: Jump: space\n", output);
	}

	[Fact]
	public void MatchingSeatsPicksReadiesAndStartsTheLevel()
	{
		string output = Game.Start(Game.JoinTwo + "press d\npress left\nframes 1\nscreen\n");
		Assert.Contains("text GameText: Press Jump to Join!", output);
		Assert.Contains("text PlayerControl_1: P1 Blue\n", output);
		Assert.Contains("text PlayerControl_2: P2 Blue\n", output);
		// Space now readies player 1, and three Game Type clicks step the type round to Survival
		// again.
		output = Game.Then("press space\nframes 1\nclick Game Type: Survival\nclick Game Type: Feed the Thing\nclick Game Type: Card\nscreen\n");
		Assert.Contains("text PlayerControl_1: P1 Blue READY", output);
		Assert.Null(GameObject.Find("PlayerControl_3"));
		Assert.Contains("button: Game Type: Survival", output);
		Game.Then("click Back\nframes 1\n");
		Assert.Null(GameObject.Find("PlayerControl_1"));
		Assert.Null(GameObject.Find("PlayerControl_2"));
		// Backspace takes player 2 back out, so player 1 alone readies and after three frames the
		// count-in, level, deck pickup and avatar on layer 8 are in place.
		Game.Then("click New Match\npress space\npress return\nframes 2\npress backspace\nframes 1\n");
		Assert.Null(GameObject.Find("PlayerControl_2"));
		output = Game.Then("press space\nframes 3\nscreen\n");
		Assert.Contains("text GameText: Start in 6", output);
		Assert.NotNull(GameObject.Find("LevelContainer"));
		Assert.NotNull(GameObject.Find("DeckPickup"));
		Assert.Equal(8, Game.Player(1).avatarObj.layer);
	}

	[Fact]
	public void CardMatchPlaysOnTheTurnAndATimedOutTurnCostsALife()
	{
		Game.Start(Game.Card);
		PlayerControl[] players = new PlayerControl[] { Game.Player(1), Game.Player(2) };
		int turn = players[0].playersTurn ? 0 : 1;
		Assert.NotEqual(players[0].playersTurn, players[1].playersTurn);
		Card card = players[turn].hand[0];
		Assert.Contains("renderer on", Game.Then("show turnTimer\n"));
		// z plays player 1's first card and j player 2's, whichever holds the turn.
		Game.Then(turn == 0 ? "press z\n" : "press j\n");
		// A 10 or a joker leaves the pile showing the card back; any other card shows its own
		// texture.
		string shown = card.cvalue == "10" || card.cvalue == "joker" ? "card back" : card.cardTexture.name;
		Assert.Contains("texture " + shown + ",", Game.Then("show CardWindow1\n"));
		Assert.Null(players[turn].hand[0]);
		Assert.True(players[1 - turn].playersTurn);
		// 760 frames of 0.02 seconds is 15.2 seconds, just past the default 15-second turn, so the
		// waiting player times out, drops to 2 lives and the turn comes back.
		Game.Then("frames 760\n");
		Assert.Equal(2, players[1 - turn].lives);
		Assert.True(players[turn].playersTurn);
	}

	[Fact]
	public void CardMatchEndsWhenTheTurnIsLeftEmptyAndAnEmptyCountInReturnsToMatching()
	{
		// After 3800 more frames of timeouts, the player not holding the turn has no lives left.
		Game.Start(Game.Card + "frames 3800\n");
		int turn = Game.Player(1).playersTurn ? 1 : 2;
		Assert.Equal(0, Game.Player(3 - turn).lives);
		// Escape leaves player 1 and backspace player 2, so the player holding the turn leaves and
		// the other is shown as LOSE.
		string output = Game.Then((turn == 1 ? "press escape\n" : "press backspace\n") + "frames 800\nscreen\n");
		Assert.Contains("text PlayerControl_" + (3 - turn) + ": P" + (3 - turn) + " LOSE", output);
		// Card's only frames 300 line becomes 297, putting both players' leave on the count-in's
		// last ticks; the ten-second wait turns a hang into a failure.
		string leaveLastTick = Game.Card.Replace("frames 300\n", "frames 297\n") + "hold escape\nhold backspace\nframes 1\nrelease escape\nrelease backspace\nframes 2\nscreen\n";
		System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(() => Game.Start(leaveLastTick));
		Assert.True(run.Wait(10000));
		Assert.Contains("text GameText: Press Jump to Join!", run.Result);
	}

	[Fact]
	public void SurvivalHitsScoreTheThrowerRespawnAndRankByScore()
	{
		// Player 1 walks left for 30 frames, presses d, then z throws a card that hits player 2
		// down to 50.
		string output = Game.Start(Game.Survival + "hold a\nframes 30\nrelease a\npress d\npress z\nframes 20\n");
		Assert.Matches(@"sound sfx 3 at \(-?\d+\.\d\d, 1\.00, 0\.00\) volume 1500", output);
		Assert.Equal(50, Game.Player(2).health);
		Game.Then("press x\nframes 20\n");
		Assert.Equal(2, Game.Player(2).lives);
		Assert.Equal(1, Game.Player(1).score);
		Assert.False(Game.Player(2).avatarObj.active);
		Game.Then("frames 240\n");
		Assert.True(Game.Player(2).avatarObj.active);
		Assert.Equal(100, Game.Player(2).health);
		// 6000 frames is 120 seconds, past the default 2-minute match, so the ranking shows the
		// higher score first and player 2's label its 2 lives.
		output = Game.Then("frames 6000\nscreen\n");
		Assert.Contains("text Pos1Score: Red  1\n", output);
		Assert.Contains("text Pos2Score: Red  0\n", output);
		Assert.Contains("text PlayerControl_2: P2 2\n", output);
	}

	[Fact]
	public void FeedTheThingScoresAFedCard()
	{
		// Pressing z feeds player 1's first card to the thing, which the camera frames like an
		// avatar; it scores 1 and leaves the hand.
		Game.Start(Game.Feed + "press z\nframes 1\n");
		GameObject thing = GameObject.Find("TheThing(Clone)");
		Assert.Contains(thing, GameObject.Find("Main Camera").GetComponent<CamScript>().avatars);
		Assert.Equal(1, Game.Player(1).score);
		Assert.Null(Game.Player(1).hand[0]);
		Assert.Contains("text Pos1Score: Red  1\n", Game.Then("frames 6000\nscreen\n"));
	}

	[Fact]
	public void AfterAMatchJumpReturnsToMatchingAndAllQuittingEndsAMatch()
	{
		string output = Game.Start(Game.Feed + "frames 6000\npress space\nframes 1\nscreen\n");
		Assert.Contains("text PlayerControl_1: P1 1 READY", output);
		output = Game.Then("press return\nframes 2\nscreen\n");
		Assert.Contains("text GameText: Press Jump to Join!", output);
		Assert.Null(GameObject.Find("Avatar1(Clone)"));
		Assert.Null(GameObject.Find("GameOverBoxesSurvival(Clone)"));
		Game.Then(Game.ReadyTwo + "frames 310\npress escape\nframes 2\n");
		Assert.Null(GameObject.Find("PlayerControl_1"));
		Assert.NotNull(GameObject.Find("LevelContainer"));
		output = Game.Then("press backspace\nframes 2\nscreen\n");
		Assert.Contains("text GameText: Press Jump to Join!", output);
		Assert.Null(GameObject.Find("LevelContainer"));
	}

	[Fact]
	public void HudOptionsCopyCardsHealthAndAvatar()
	{
		Game.Start(Game.Survival + "press z\nframes 2\n");
		PlayerControl player = Game.Player(1);
		// At 50 damage the health bar over the avatar scales to 0.5; the emptied first slot shows
		// a card back, the second copies its card's texture, and the HUD avatar copy sits on layer
		// 5.
		player.TakeDamage(50, null);
		Game.Then("frames 2\n");
		Transform overCard = player.avatarObj.transform.Find("Card1(Clone)");
		Assert.Equal("card back", overCard.gameObject.renderer.material.GetTexture("_MainTex").name);
		Assert.Equal(player.hand[1].cardTexture, player.avatarObj.transform.Find("Card2(Clone)").gameObject.renderer.material.GetTexture("_MainTex"));
		Assert.Equal(0.5f, player.avatarObj.transform.Find("HealthBar(Clone)").localScale.x);
		Assert.Equal(5, player.transform.Find("Avatar1(Clone)(Clone)").gameObject.layer);
		Game.Start("frames 1\nclick Edit Options\nclick Show Avatars on HUD? (turn off for performance boost)\nclick Show card and health over your character?\nclick Back\n" + Game.Survival);
		Assert.Null(Game.Player(1).avatarObj.transform.Find("Card1(Clone)"));
		Assert.Null(Game.Player(1).transform.Find("Avatar1(Clone)(Clone)"));
	}

	[Fact]
	public void SceneHelpersFrameTheAvatarsTurnTheTitleAndReportTheLevel()
	{
		Game.Start("frames 1\n");
		Quaternion before = GameObject.Find("TitleLogo").transform.rotation;
		Game.Then("mouse 700 550\nframes 20\n");
		Assert.NotEqual(before.y, GameObject.Find("TitleLogo").transform.rotation.y);
		Game.Then("click New Match\npress space\npress return\nframes 2\n" + Game.ReadyTwo + "frames 100\n");
		Assert.True(Game.Master().levelLoaded);
		Vector3 camera = GameObject.Find("Main Camera").transform.position;
		float middle = (Game.Player(1).avatarObj.transform.position.x + Game.Player(2).avatarObj.transform.position.x) / 2;
		Assert.Equal(middle, camera.x, 2);
		Assert.Equal(-9.5f, camera.z, 2);
	}
}
