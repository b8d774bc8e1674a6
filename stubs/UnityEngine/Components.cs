// Stand-in for Unity (not Unity itself): renderers, materials, text, sound and box colliders,
// with no drawing: the console's `show` and `screen` print what they hold.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public string name;
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public string name;

		public AudioClip(string name) { this.name = name; }
	}

	public class Material : Object
	{
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Dictionary<string, Color> colours = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			textures = new Dictionary<string, Texture>(source.textures);
			colours = new Dictionary<string, Color>(source.colours);
		}

		public void SetTexture(string property, Texture texture) { textures[property] = texture; }

		public Texture GetTexture(string property)
		{
			Texture texture;
			textures.TryGetValue(property, out texture);
			return texture;
		}

		public void SetColor(string property, Color colour) { colours[property] = colour; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// materials is a plain array here, so writing an element changes the renderer, unlike
		/// Unity, whose materials getter returns a copy; material returns the first entry itself,
		/// where Unity gives an instance for this renderer.
		/// </summary>
		public Material[] materials = new Material[] { new Material() };

		public Material material { get { return materials[0]; } }
	}

	public class Camera : Behaviour
	{
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// Only writes a line to the console, where Unity plays the clip at that point.
			Engine.output.WriteLine("sound " + clip.name + " at " + position + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public class Collider : Component
	{
	}

	// An upright box: the object's rotation is not applied.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		// The nearest box that the ray enters within the distance; a ray that starts inside a box
		// does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Engine.scene) {
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				Vector3 scale = go.transform.localScale;
				Vector3 middle = go.transform.position + box.center;
				Vector3 half = new Vector3(box.size.x * scale.x, box.size.y * scale.y, box.size.z * scale.z) * 0.5f;
				float near = float.NegativeInfinity;
				float far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin[i];
					float d = ray.direction[i];
					float min = middle[i] - half[i];
					float max = middle[i] + half[i];
					if (System.Math.Abs(d) < 0.000001f) {
						if (o < min || o > max) {
							miss = true;
						}
					}
					else {
						float t1 = (min - o) / d;
						float t2 = (max - o) / d;
						near = System.Math.Max(near, System.Math.Min(t1, t2));
						far = System.Math.Min(far, System.Math.Max(t1, t2));
					}
				}
				if (!miss && near <= far && near >= 0 && near <= distance) {
					distance = near;
					hit.point = ray.origin + ray.direction * near;
					hit.collider = box;
					found = true;
				}
			}
			return found;
		}
	}
}
