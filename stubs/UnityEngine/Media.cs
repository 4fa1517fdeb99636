// Stand-in of the Unity engine's rendering, sound and platform calls: nothing is drawn or heard,
// values are kept, and what a player would see of a link or a log is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Getting a colour that was never set gives all zeros here.
	/// </summary>
	public class Material {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }
		public void SetColor(string property, Color color) { colors[property] = color; }
		public Color GetColor(string property) { return colors.GetValueOrDefault(property); }
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material(material);
			return copy;
		}
	}

	public class ParticleSystem : Component {
		public Color startColor;
		public float duration = 1;
		public void Play() { }
	}

	public class AudioSource : Behaviour {
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true here until Stop is called; in Unity it turns false by itself once a
		/// clip that does not loop has finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Sprite : Object { }

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
	}

	public static class Screen {
		public static int width, height;
		public static bool fullScreen;
		public static void SetResolution(int width, int height, bool fullScreen) {
			Screen.width = width;
			Screen.height = height;
			Screen.fullScreen = fullScreen;
		}
	}

	public static class Application {
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
