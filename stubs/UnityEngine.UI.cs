// Stand-in for Unity's UI module (UnityEngine.UI): the text and the image colour that the scripts set.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Color color;
	}
}
