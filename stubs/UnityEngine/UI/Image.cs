// Stand-in for Unity's Image (the engine is not in this build); see README.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}
}
