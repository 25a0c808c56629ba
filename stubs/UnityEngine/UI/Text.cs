// Stand-in for Unity's Text (the engine is not in this build); see README.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
	}
}
