// Stand-in for Unity's RectTransformUtility (the engine is not in this build); see README.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 p = rect.position;
			Rect r = rect.rect;
			Vector3 s = rect.lossyScale;
			float left = p.x + r.x * s.x;
			float bottom = p.y + r.y * s.y;
			return screenPoint.x >= left && screenPoint.x <= left + r.width * s.x && screenPoint.y >= bottom && screenPoint.y <= bottom + r.height * s.y;
		}
	}
}
