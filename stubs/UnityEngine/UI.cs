// A stand-in for Unity's UI: the images, texts and input fields the scripts read and write.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
