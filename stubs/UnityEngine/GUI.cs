// Stand-in for Unity's immediate-mode GUI (not Unity itself): each frame records what was drawn
// as text lines; clicks, typing and slider values come from the console in Engine.cs.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		internal static List<string> drawn = new List<string>();
		internal static string click;
		internal static string typed;
		internal static int slideIndex = -1;
		internal static float slideValue;
		internal static int sliders;

		/// <summary>
		/// Position is ignored and a click matches by text alone, unlike Unity, which hits the
		/// button by its Rect.
		/// </summary>
		public static bool Button(Rect position, string text) { return Clicked("button: " + text, text); }

		internal static bool Clicked(string line, string text)
		{
			drawn.Add(line);
			if (click == text) {
				click = null;
				return true;
			}
			return false;
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return GUI.Clicked("button: " + text, text); }

		public static void Label(string text)
		{
			if (text != string.Empty) {
				GUI.drawn.Add("label: " + text);
			}
		}

		public static string TextField(string text)
		{
			if (GUI.typed != null) {
				text = GUI.typed;
				GUI.typed = null;
			}
			GUI.drawn.Add("field: " + text);
			return text;
		}

		public static float HorizontalSlider(float value, float left, float right)
		{
			if (GUI.slideIndex == GUI.sliders) {
				value = System.Math.Min(System.Math.Max(GUI.slideValue, left), right);
			}
			GUI.drawn.Add("slider " + GUI.sliders + ": " + value.ToString("F3", CultureInfo.InvariantCulture));
			GUI.sliders++;
			return value;
		}

		public static bool Toggle(bool value, string text)
		{
			if (GUI.click == text) {
				GUI.click = null;
				value = !value;
			}
			GUI.drawn.Add("toggle: [" + (value ? "x" : " ") + "] " + text);
			return value;
		}

		/// <summary>
		/// Unity can return a moved scroll position; this stub never does.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }

		public static void EndScrollView()
		{
		}
	}
}
