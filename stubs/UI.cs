// Stands in for Unity's UI: a Text and a filled Image, drawn by the example as lines of the screen.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public float fillAmount = 1;
	}
}
