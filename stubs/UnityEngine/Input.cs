// Stand-in for Unity (not Unity itself): input, screen, time and application, answered from the
// text console in Engine.cs.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> pressed = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		// Key names as Unity writes them: "space", "left", "z", "joystick 1 button 0".
		public static bool GetKey(string name) { return held.Contains(name) || pressed.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
	}

	public static class Application
	{
		public static void Quit() { Engine.quit = true; }

		// Builds the level that the host registered under that name into the running scene.
		public static void LoadLevelAdditive(string name) { Engine.levels[name](); }
	}
}
