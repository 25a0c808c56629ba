// Stand-in for Unity's MaskableGraphic (the engine is not in this build); see README.
namespace UnityEngine.UI
{
	public class MaskableGraphic : Graphic
	{
	}
}
