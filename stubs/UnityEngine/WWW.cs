// Stand-in of the Unity engine's WWW download.
namespace UnityEngine {

	public class WWW {
		public string text = "", error;
		public bool isDone = true;
		public WWW(string url) { }
		public static string EscapeURL(string value) { return value; }
	}
}
