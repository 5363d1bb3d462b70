// Stand-in for Unity's UI package (UnityEngine.UI): the two components the scripts read, with their text.
namespace UnityEngine.UI {
	public class InputField : MonoBehaviour {
		public string text = string.Empty;
	}
	public class Text : MonoBehaviour {
		public string text = string.Empty;
	}
}
