// Stand-in for Unity's Physics, Ray, RaycastHit (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 origin = ray.origin;
			Vector3 dir = ray.direction;
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || (DefaultRaycastLayers & (1 << go.layer)) == 0)
				{
					continue;
				}
				// Only BoxCollider components are tested in this stub, unlike Unity's
				// Physics.Raycast, which also hits sphere, capsule, mesh and other colliders.
				foreach (Component c in go.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					float t;
					if ((object)box != null && box.enabled && HitBox(box, origin, dir, out t) && t <= best)
					{
						best = t;
						found = true;
						hitInfo.m_Collider = box;
						hitInfo.point = origin + dir * t;
						hitInfo.distance = t;
					}
				}
			}
			return found;
		}

		static bool HitBox(BoxCollider box, Vector3 origin, Vector3 dir, out float t)
		{
			Transform tr = box.transform;
			Vector3 o = tr.InverseTransformPoint(origin);
			Vector3 d = tr.InverseTransformPoint(origin + dir) - o;
			Vector3 min = box.center - box.size * 0.5f;
			Vector3 max = box.center + box.size * 0.5f;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			if (tmin > tmax || tmin < 0f)
			{
				return false;
			}
			t = tmin;
			return true;
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Transform transform
		{
			get { return (object)m_Collider == null ? null : m_Collider.transform; }
		}

		public Vector3 point { get; set; }
		public float distance { get; set; }
	}
}
