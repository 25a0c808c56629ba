// Stand-in for Unity's CanvasScaler (the engine is not in this build); see README.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
