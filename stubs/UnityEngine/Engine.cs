// Stand-in for the Unity host (not Unity itself): the scene, the frame loop and the text console
// that takes the place of the screen and the input devices. See README.md for the commands.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> toDestroy = new List<GameObject>();
		internal static bool quit;
		internal static TextWriter output = System.Console.Out;
		static int frameCount;
		static string unclicked;
		static List<string> lastFrame = new List<string>();
		public static Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();

		// Starts afresh: an empty scene at time 0, no input, no levels.
		public static void Reset()
		{
			scene.Clear();
			toDestroy.Clear();
			levels.Clear();
			quit = false;
			frameCount = 0;
			Time.time = 0;
			Input.held.Clear();
			Input.pressed.Clear();
			Input.axes.Clear();
			Input.mousePosition = new Vector3(0, 0, 0);
			lastFrame.Clear();
		}

		// Takes an object and its children out of the scene, to be handed to the scripts as a prefab.
		public static GameObject MakePrefab(GameObject go)
		{
			scene.Remove(go);
			go.inScene = false;
			foreach (Transform child in go.transform) {
				MakePrefab(child.gameObject);
			}
			return go;
		}

		static bool Runs(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.inScene && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
		}

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours) {
				MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null || !Runs(b)) {
					continue;
				}
				if (message == "Start") {
					if (b.started) {
						continue;
					}
					b.started = true;
				}
				try {
					method.Invoke(b, null);
				}
				catch (TargetInvocationException e) {
					System.Console.Error.WriteLine(e.InnerException);
				}
			}
		}

		// One frame of 0.02 s: Start where due, then FixedUpdate, Update and OnGUI.
		static void Frame()
		{
			// Each frame advances time by one fixed step and runs FixedUpdate exactly once, unlike
			// Unity, where frame length varies and FixedUpdate may run zero or several times per
			// frame.
			Time.time = frameCount * Time.deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in scene) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) {
						behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			// Only these messages are sent; Awake, OnEnable, LateUpdate and the collision
			// messages, which Unity sends, never run here.
			Send(behaviours, "Start");
			Send(behaviours, "FixedUpdate");
			Send(behaviours, "Update");
			// OnGUI runs once for the console's click, typing or slider, then once more to repaint.
			for (int pass = 0; pass < 2; pass++) {
				GUI.drawn = new List<string>();
				GUI.sliders = 0;
				Send(behaviours, "OnGUI");
				GUI.slideIndex = -1;
				GUI.typed = null;
				if (GUI.click != null) {
					unclicked = GUI.click;
					GUI.click = null;
				}
			}
			lastFrame = GUI.drawn;
			foreach (GameObject go in toDestroy.ToArray()) {
				Remove(go);
			}
			toDestroy.Clear();
			Input.pressed.Clear();
			frameCount++;
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Transform child in go.transform) {
				Remove(child.gameObject);
			}
			if (go.transform.parent != null && !go.transform.parent.gameObject.destroyed) {
				go.transform.parent.children.Remove(go.transform);
			}
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		// Reads console commands, one a line, until quit, Application.Quit or the end of the input.
		public static void Run(TextReader input, TextWriter writer)
		{
			output = writer;
			string line;
			while (!quit && (line = input.ReadLine()) != null) {
				line = line.Trim();
				int space = line.IndexOf(' ');
				string command = space < 0 ? line : line.Substring(0, space);
				string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
				int last = rest.LastIndexOf(' ');
				if (line == string.Empty || line.StartsWith("#")) {
					continue;
				}
				if (command == "frames") {
					int count = int.Parse(rest);
					for (int i = 0; i < count && !quit; i++) {
						Frame();
					}
				}
				else if (command == "click") {
					GUI.click = rest;
					unclicked = null;
					Frame();
					if (unclicked != null) {
						writer.WriteLine("nothing to click: " + rest);
					}
				}
				else if (command == "type") {
					GUI.typed = rest;
					Frame();
				}
				else if (command == "slide") {
					GUI.slideIndex = int.Parse(rest.Substring(0, last));
					GUI.slideValue = Number(rest.Substring(last + 1));
					Frame();
				}
				else if (command == "press") {
					Input.pressed.Add(rest);
					Frame();
				}
				else if (command == "hold") {
					Input.held.Add(rest);
				}
				else if (command == "release") {
					Input.held.Remove(rest);
				}
				else if (command == "axis") {
					Input.axes[rest.Substring(0, last)] = Number(rest.Substring(last + 1));
				}
				else if (command == "mouse") {
					Input.mousePosition = new Vector3(Number(rest.Substring(0, last)), Number(rest.Substring(last + 1)), 0);
				}
				else if (command == "screen") {
					foreach (string drawn in lastFrame) {
						writer.WriteLine(drawn);
					}
					foreach (GameObject go in scene) {
						TextMesh mesh = go.GetComponent<TextMesh>();
						if (mesh != null && go.activeInHierarchy && mesh.text != string.Empty) {
							writer.WriteLine("text " + go.name + ": " + mesh.text.Replace("\n", " | "));
						}
					}
				}
				else if (command == "show") {
					Show(rest, writer);
				}
				else if (command == "quit") {
					break;
				}
				else {
					writer.WriteLine("unknown command: " + line);
				}
			}
			writer.Flush();
		}

		static void Show(string name, TextWriter writer)
		{
			bool any = false;
			foreach (GameObject go in scene) {
				if (go.name != name) {
					continue;
				}
				any = true;
				Renderer r = go.renderer;
				writer.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", scale " + go.transform.localScale + ", layer " + go.layer + ", renderer " + (r == null ? "none" : r.enabled ? "on" : "off"));
				if (r != null) {
					for (int i = 0; i < r.materials.Length; i++) {
						Texture texture = r.materials[i].GetTexture("_MainTex");
						Color colour;
						bool coloured = r.materials[i].colours.TryGetValue("_Color", out colour);
						writer.WriteLine("  material " + i + ": texture " + (texture == null ? "none" : texture.name) + ", colour " + (coloured ? colour.ToString() : "none"));
					}
				}
				TextMesh mesh = go.GetComponent<TextMesh>();
				if (mesh != null) {
					writer.WriteLine("  text: " + mesh.text.Replace("\n", " | "));
				}
			}
			if (!any) {
				writer.WriteLine("no object named " + name);
			}
		}
	}
}
