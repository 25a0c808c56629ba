/*
 * Moves from a start point towards a target transform over the travel time, following the target
 * if it moves, and destroys itself on arrival or as soon as the target is gone.
 */
using UnityEngine;

public class cClearColourEffectNode : MonoBehaviour
{
	public float m_TravelTime = 0.25f;

	private Vector3 m_StartPosition;
	private Transform m_Target;
	private float m_Timer;

	public void Init(Vector3 startPosition, Transform target)
	{
		m_StartPosition = startPosition;
		m_Target = target;
		m_Timer = 0.0f;
		transform.position = startPosition;
	}

	void Update()
	{
		m_Timer += Time.deltaTime;
		float t = Mathf.Clamp01(m_Timer / m_TravelTime);

		if (m_Target)
		{
			transform.position = Vector3.Lerp(m_StartPosition, m_Target.position, t);
		}

		if (t >= 1.0f || !m_Target)
		{
			Destroy(gameObject);
		}
	}
}
