// Stand-in for Unity's Camera (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.s_GameObjects)
				{
					if (go.m_Destroyed || !go.activeInHierarchy)
					{
						continue;
					}
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if ((object)cam == null || !cam.m_Enabled)
						{
							continue;
						}
						if (go.m_Tag == "MainCamera")
						{
							return cam;
						}
						// Falls back to the first enabled camera without the tag, whereas Unity's
						// Camera.main returns null when no camera is tagged MainCamera.
						if ((object)first == null)
						{
							first = cam;
						}
					}
				}
				return first;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * hh * aspect, (position.y / Screen.height * 2f - 1f) * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeight(local.z);
			return new Vector3((local.x / (hh * aspect) + 1f) * 0.5f * Screen.width, (local.y / hh + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
