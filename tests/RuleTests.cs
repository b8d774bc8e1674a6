/*
 * Each test starts through Game, then calls the scripts' methods or sets their fields directly and
 * checks the result, reaching branches the console jobs rarely hit.
 */
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
	public RuleTests()
	{
		Game.ClearSaves();
	}

	[Fact]
	public void PlaceCardOnPileSeesThroughThreesBurnsOnTensAndReturnsTheHandOnAnInvalidPlay()
	{
		Game.Start(Game.JoinTwo);
		MasterScript master = Game.Master();
		PlayerControl player = Game.Player(1);
		// A 3 is accepted and shown on top of the 7, but the next play is still checked against
		// the 7 beneath.
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("7"), player));
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("3"), player));
		Assert.Contains("texture 3,", Game.Then("show CardWindow1\n"));
		player.hand[1] = Game.MakeCard("king");
		// Refused: the play returns false, clears the hand slot set just before and leaves the
		// pile showing a card back.
		Assert.False(master.PlaceCardOnPile(Game.MakeCard("4"), player));
		Assert.Null(player.hand[1]);
		Assert.Contains("texture card back,", Game.Then("show CardWindow1\n"));
		// From here a 9, a 5, a joker and a queen are accepted, while a king and a death card are
		// refused.
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("9"), player));
		Assert.False(master.PlaceCardOnPile(Game.MakeCard("king"), player));
		Assert.False(master.PlaceCardOnPile(Game.MakeCard("death"), player));
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("5"), player));
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("joker"), player));
		Assert.Contains("texture card back,", Game.Then("show CardWindow1\n"));
		Assert.True(master.PlaceCardOnPile(Game.MakeCard("queen"), player));
	}

	[Fact]
	public void TurnsSkipPlayersWithoutLivesAndEndTheMatchWhenNoneHasAny()
	{
		Game.Start(Game.Card);
		Game.Player(2).lives = 0;
		Game.Master().NextPlayerTurn();
		Game.Master().NextPlayerTurn();
		Assert.True(Game.Player(1).playersTurn);
		Assert.False(Game.Player(2).playersTurn);
		Game.Player(1).lives = 0;
		Game.Master().NextPlayerTurn();
		string output = Game.Then("frames 1\nscreen\n");
		Assert.Contains("text PlayerControl_1: P1 LOSE\n", output);
		Assert.Null(GameObject.Find("LevelContainer"));
	}

	[Fact]
	public void CardGameOverGivesTheMostLivesAWinAndNoLivesALoss()
	{
		// Options set a 1-minute match and instant respawn; three unstoppable 100-point hits take
		// player 2's lives, and 3000 frames, 60 seconds, end the match.
		Game.Start("frames 1\nclick Edit Options\nclick 30 Seconds\nclick 1 Minute\nclick instant\nclick Back\n" + Game.Card);
		for (int i = 0; i < 3; i++) {
			Game.Player(2).TakeUnstoppableDamage(100);
			Game.Then("frames 2\n");
		}
		string output = Game.Then("frames 3000\nscreen\n");
		Assert.Contains("text PlayerControl_1: P1 WIN\n", output);
		Assert.Contains("text PlayerControl_2: P2 LOSE\n", output);
	}

	[Fact]
	public void GuardBlocksOnlyStoppableDamageAndAKnockOutScoresOnlyAnotherPlayer()
	{
		Game.Start(Game.Survival + "hold s\nframes 1\n");
		PlayerControl one = Game.Player(1);
		PlayerControl two = Game.Player(2);
		// Holding s guards, so the 40 stoppable damage is blocked while the 60 unstoppable lands,
		// leaving 40.
		one.TakeDamage(40, two);
		Assert.Equal(100, one.health);
		one.TakeUnstoppableDamage(60);
		Assert.Equal(40, one.health);
		Game.Then("release s\nframes 1\n");
		// Healing caps at 100; knocking oneself out costs a life but scores nothing and drops the
		// avatar from the camera's list, while knocking out player 2 scores 1.
		one.AddHealth(75);
		Assert.Equal(100, one.health);
		one.TakeDamage(100, one);
		one.TakeUnstoppableDamage(100);
		Assert.Equal(2, one.lives);
		Assert.Equal(0, one.score);
		Assert.Single(GameObject.Find("Main Camera").GetComponent<CamScript>().avatars);
		two.TakeDamage(100, one);
		Assert.Equal(1, one.score);
	}

	[Fact]
	public void DeckPickupFillsEmptySlotsOnlyAfterItsWait()
	{
		Game.Start(Game.Survival + "press z\npress x\nhold d\nframes 40\nrelease d\nframes 1\n");
		PlayerControl player = Game.Player(1);
		Assert.NotNull(player.hand[0]);
		Assert.NotNull(player.hand[1]);
		Assert.Contains("renderer on", Game.Then("show Plane\n"));
		// After z empties slot 0, the pickup refills it only after more than 100 and at most 210
		// frames.
		Game.Then("press z\nframes 100\n");
		Assert.Null(player.hand[0]);
		Game.Then("frames 110\n");
		Assert.NotNull(player.hand[0]);
	}

	[Fact]
	public void SinputAnswersAnAxisPastHalfWayAndNothingForAnEmptyBinding()
	{
		Game.Start("frames 1\n");
		Sinput pad = GameObject.Find("Sinput_Joystick1").GetComponent<Sinput>();
		// -0.4 on axis 1 is not Left, 0.6 on axis 2 reads as Up and -0.6 on axis 1 as Left.
		Game.Then("axis joystick 1 axis 1 -0.4\naxis joystick 1 axis 2 0.6\n");
		Assert.False(pad.GetKey("Left"));
		Assert.True(pad.GetKey("Up"));
		Assert.False(pad.GetKey("Down"));
		Game.Then("axis joystick 1 axis 1 -0.6\n");
		Assert.True(pad.GetKey("Left"));
		Assert.False(pad.GetKey("Right"));
		Assert.False(GameObject.Find("Sinput_Keyboard").GetComponent<Sinput>().GetKey("Left"));
	}
}
