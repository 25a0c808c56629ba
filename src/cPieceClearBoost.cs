/*
 * Flies a boost effect from the active wand to one target gem, then acts on the gem. The effect
 * follows a position curve, is pushed sideways by an offset curve, and fades its trail colour over
 * time. ActivateBoost fixes the endpoints and the sideways direction, copies the trail material
 * and picks a random trail colour. Update advances time and repositions and recolours the effect
 * until the last key time of the position curve passes. ReachedTarget then either clears the gem,
 * or puts a same-type gem on its tile and turns the target into an auto-collected ClearAllOfColour
 * piece.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyUI.Effects;

public class cPieceClearBoost : MonoBehaviour
{
	public	bool				m_ClearColour			= false;
	public	AnimationCurve		m_PositionCurve;
	public	AnimationCurve		m_OffsetCurve;
	public	AnimationCurve		m_FadeCurve;
	private Vector3				m_StartPosition			= Vector3.zero;
	private Vector3				m_EndPosition			= Vector3.zero;
	private Vector3				m_OffsetDirection		= Vector3.one;
	public	float				m_OffsetZ				= -2f;

	private float				m_ActiveTime			= 0;
	private float				m_CurveLength			= 0;

	private cGem				m_TargetGem;
	private Material			m_FadeMaterial;

	public	List<Color>			m_Colours				= new List<Color>();
	private Color				m_StartColour			= Color.white;
	public	int					m_EndEffect				= 0;

	public void ActivateBoost(cGem gem)
	{
		if (gem == null)
		{
			return;
		}

		m_TargetGem			= gem;
		m_StartPosition		= GetWandPosition();
		m_EndPosition		= gem.transform.position;
		m_ActiveTime		= 0;
		
		// The flight ends at the time of the position curve's last key.
		m_CurveLength		= m_PositionCurve.keys[m_PositionCurve.length - 1].time;

		// Zeroing z before normalising keeps the sideways offset in the board plane. For example,
		// a direction of (1,0,0) gives a cross product of (0,1,0). If start and end coincide, the
		// offset is zero.
		Vector3 direction	= m_EndPosition - m_StartPosition;
		direction.z			= 0;
		direction.Normalize();
		m_OffsetDirection	= Vector3.Cross(Vector3.forward, direction);

		UpdatePosition();

		TrailRenderer trail = gameObject.GetComponent<TrailRenderer>();
		if (trail != null)
		{
			// A per-instance copy of the material lets UpdateColour change this trail's colour
			// without touching the shared material.
			m_FadeMaterial	= Instantiate(trail.material);

			if (m_FadeMaterial)
			{
				trail.material = m_FadeMaterial;
			}
		}

		if (m_Colours.Count > 0)
		{
			// The integer Random.Range excludes its maximum, so any index of the list can be
			// chosen.
			m_StartColour	= m_Colours[Random.Range(0, m_Colours.Count)];
		}

		UpdateColour();

		if (m_ClearColour)
		{
			ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.Boost_ColourTrigger, transform);
		}
		else
		{
			ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.Boost_SingleTrigger, transform);
		}

		gameObject.SetActive(true);
	}
	
	void Update()
	{
		UpdateTimers();
		UpdatePosition();
		UpdateColour();
	}

	private void UpdateTimers()
	{
		m_ActiveTime			+= Time.deltaTime;
		// The comparison is strictly greater than. ReachedTarget hides the object, which stops
		// further updates.
		if (m_ActiveTime > m_CurveLength)
		{
			ReachedTarget();
		}
	}

	private void UpdatePosition()
	{
		float unit				= m_PositionCurve.Evaluate(m_ActiveTime);
		Vector3 position		= Vector3.Lerp(m_StartPosition, m_EndPosition, unit);
		float offset			= m_OffsetCurve.Evaluate(m_ActiveTime);
		position				+= m_OffsetDirection * offset;
		// Depth comes from the start point plus m_OffsetZ, not from the lerp toward the gem.
		position.z				= m_StartPosition.z + m_OffsetZ;
		transform.position		= position;
	}

	private void UpdateColour()
	{
		if (m_FadeMaterial == null)
		{
			return;
		}

		float unit				= m_FadeCurve.Evaluate(m_ActiveTime);
		// A fade curve value of 0 gives black and a value of 1 gives the chosen start colour.
		Color color				= Color.Lerp(Color.black, m_StartColour, unit);

		m_FadeMaterial.SetColor("_Trail_Colour", color);
	}

	private Vector3	GetWandPosition()
	{
		// Returns the first active object with this tag, or the origin if none is active.
		GameObject[] wands		= GameObject.FindGameObjectsWithTag("The Wand");
		for (int i = 0; i < wands.Length; i++)
		{
			if (wands[i].activeSelf)
			{
				return wands[i].transform.position;
			}
		}

		return Vector3.zero;
	}

	private void ReachedTarget()
	{
		ElneRex.Main.Get<cFxManager>().TriggerEffectFeedback(m_EndEffect, transform);
		if (m_ClearColour)
		{
			cPuzzleManager puzzleManager	= ElneRex.Main.Get<cPuzzleManager>();

			// Change the gem back to what it was
			cGem newGem						= puzzleManager.GemManager.GetGem(m_TargetGem.m_GemColour, m_TargetGem.m_Type, false).GetComponent<cGem>();
			ElneRex.Main.Get<cGameBoard>().SpawnSpecificGemOnTile(m_TargetGem.m_Tile, newGem, false);

			// Change it into a clear colour piece
			cGem.eGemColour gemColour	= m_TargetGem.m_GemColour;
			cGemSettings settings		= puzzleManager.GemManager.m_GemSettings[(int)gemColour];
			settings.m_GemType			= cGem.eGemTypes.ClearAllOfColour;
			m_TargetGem.Init(settings);
			// The colour is read before Init and written back after it.
			m_TargetGem.m_GemColour		= gemColour;
		
			// Fire off the effect
			ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.Boost_ColourHit, transform);

			// Set it so it will clear it after a small delay
			m_TargetGem.SetAutoCollect(0.1f);
		}
		else
		{
			// Just clear the gem
			ElneRex.Main.Get<cPuzzleManager>().GemManager.ClearGem(m_TargetGem, cGemManager.eClearGem.Collect);

			// Fire off the effect
			ElneRex.Main.Get<cFxManager>().TriggerEffect(eEffects.Boost_SingleHit, transform);
		}

		Finished();
	}

	private void Finished()
	{
		gameObject.SetActive(false);
	}
}
