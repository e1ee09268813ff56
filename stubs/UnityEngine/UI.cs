// Stand-in for Unity's UI, which cannot run here: the fields that the scripts set and a host shows.
namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
	}
}

namespace UnityEngine.UI {
	public class Text : EventSystems.UIBehaviour {
		public string text = "";
		public int fontSize = 14;
		public Color color = Color.white;
	}

	public class Image : EventSystems.UIBehaviour {
		public Sprite sprite;
	}

	public class Button : EventSystems.UIBehaviour {
	}
}
