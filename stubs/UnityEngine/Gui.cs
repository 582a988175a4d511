// Stand-in for the Unity engine's GUI elements (UnityEngine, Unity 4 API); nothing is drawn, the
// host reads what they hold.
namespace UnityEngine {
	public class GUIElement : Behaviour {
	}

	public sealed class GUITexture : GUIElement {
		public Texture texture { get; set; }
	}

	public sealed class GUI {
		internal static void BeginFrame() {
		}
	}
}
