/*
 * A collected piece that flies from the object it was taken from to an end position, bursting out
 * along a direction first, then deactivates. Subclasses choose the material, end point and trigger
 * effect through the virtual hooks, which TriggerCollected calls in order. While it flies, the
 * level objective counts it as an active piece for its objective, unless the objective is Count,
 * which stands for none.
 */
using UnityEngine;
using ElneRex;

public class cCollectedBase : MonoBehaviour
{
	public float m_FlyTime = 0.8f;
	public float m_BurstDistance = 0.75f;
	public AnimationCurve m_FlyCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

	[HideInInspector]
	public Vector3 m_EndPosition;

	protected eLevelObjective m_Objective = eLevelObjective.Count;
	protected GameObject m_StartObject;
	protected Material m_CollectedMaterial;

	private Vector3 m_StartPosition;
	private Vector3 m_Direction;
	private float m_Delay;
	private float m_Timer;

	public void Init()
	{
		gameObject.SetActive(false);
	}

	public virtual bool HasObjectBeenCollected(GameObject startObject)
	{
		// Searches its siblings under the same parent, so a start object already flying in another
		// piece counts as collected.
		cCollectedBase[] collected = transform.parent.GetComponentsInChildren<cCollectedBase>();
		for (int i = 0; i < collected.Length; ++i)
		{
			if (collected[i] != this && collected[i].m_StartObject == startObject)
			{
				return true;
			}
		}
		return false;
	}

	public void TriggerCollected(eLevelObjective objective, GameObject startObject, float delay, Vector3 direction)
	{
		m_Objective = objective;
		m_StartObject = startObject;
		m_Delay = delay;
		m_Direction = direction;
		m_Timer = 0.0f;

		gameObject.SetActive(true);
		m_StartPosition = startObject.transform.position;
		transform.position = m_StartPosition;

		SetMaterial(startObject);
		SetEndPos();

		if (m_Objective != eLevelObjective.Count)
		{
			Main.Get<cLevelObjective>().CollectedPieceActivated(m_Objective);
		}

		OnTriggered();

		// With the AI playing, the piece finishes at once with no flight.
		if (Main.Get<cPuzzleManager>().AIActive)
		{
			Finished();
		}
	}

	public virtual void OnTriggered()
	{
	}

	public virtual void SetEndPos()
	{
		m_EndPosition.z = m_StartPosition.z;
	}

	public virtual void SetMaterial(GameObject startObject)
	{
	}

	public void SetCollectedMaterial()
	{
		MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
		if (m_CollectedMaterial != null && meshRenderer != null)
		{
			meshRenderer.material = m_CollectedMaterial;
		}
	}

	public virtual void Finished()
	{
		if (m_Objective != eLevelObjective.Count)
		{
			Main.Get<cLevelObjective>().CollectedPieceDeactivated(m_Objective);
		}
		m_StartObject = null;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (m_Delay > 0.0f)
		{
			m_Delay -= Time.deltaTime;
			return;
		}

		m_Timer += Time.deltaTime;
		float t = Mathf.Clamp01(m_Timer / m_FlyTime);
		float progress = m_FlyCurve.Evaluate(t);

		// The nested lerps form a quadratic Bezier curve with the burst point as control; for
		// example, progress 0.5 gives start times 0.25, plus burst times 0.5, plus end times 0.25.
		Vector3 burst = m_StartPosition + m_Direction * m_BurstDistance;
		Vector3 a = Vector3.Lerp(m_StartPosition, burst, progress);
		Vector3 b = Vector3.Lerp(burst, m_EndPosition, progress);
		transform.position = Vector3.Lerp(a, b, progress);

		if (t >= 1.0f)
		{
			Finished();
		}
	}
}
