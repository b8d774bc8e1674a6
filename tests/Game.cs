/*
 * Start resets the static engine and rebuilds the scene, and Then sends more commands to that same
 * scene. Because engine, input and save files are shared, the assembly attribute keeps tests from
 * running in parallel.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs console commands against the scene that example/ builds, as `dotnet run --project example` does.
public static class Game
{
	public const string JoinTwo = "frames 1\nclick New Match\npress space\npress return\nframes 2\n";
	public const string ReadyTwo = "press space\npress return\nframes 3\n";
	/// <summary>
	/// No Game Type click plays Survival; each click steps the type, so Feed clicks once and Card
	/// twice.
	/// </summary>
	public const string Survival = JoinTwo + ReadyTwo + "frames 300\n";
	public const string Card = "frames 1\nclick New Match\nclick Game Type: Survival\nclick Game Type: Feed the Thing\npress space\npress return\nframes 2\n" + ReadyTwo + "frames 300\n";
	public const string Feed = "frames 1\nclick New Match\nclick Game Type: Survival\npress space\npress return\nframes 2\n" + ReadyTwo + "frames 300\n";

	public static void ClearSaves()
	{
		File.Delete("settings.savedata");
		File.Delete("profiles.savedata");
	}

	// A new start of the program: the files on disk stay.
	public static string Start(string commands)
	{
		Engine.Reset();
		SceneBuilder.Build();
		return Then(commands);
	}

	public static string Then(string commands)
	{
		StringWriter output = new StringWriter();
		StringWriter errors = new StringWriter();
		System.Console.SetError(errors);
		Engine.Run(new StringReader(commands), output);
		// Console errors are captured for the run, so any exception text written there fails the
		// calling test.
		Assert.DoesNotContain("Exception", errors.ToString());
		return output.ToString();
	}

	public static PlayerControl Player(int number)
	{
		// Find returns null for a missing or inactive player, so this throws then; tests that
		// expect no player call GameObject.Find themselves.
		return GameObject.Find("PlayerControl_" + number).GetComponent<PlayerControl>();
	}

	public static MasterScript Master()
	{
		return GameObject.Find("_MasterObj").GetComponent<MasterScript>();
	}

	public static Card MakeCard(string cvalue)
	{
		Card card = new GameObject().AddComponent<Card>();
		card.cvalue = cvalue;
		card.cardTexture = new Texture2D(cvalue);
		return card;
	}
}
