// Stand-in for Unity's UI Text, which is the host's and not on these machines: only the text.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
