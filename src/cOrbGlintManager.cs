/*
 * Counts a random delay down each frame and, when it runs out, plays the OrbGlint effect on a
 * random active orb gem, then draws a new delay between the min and max settings.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyUI.Effects;

public class cOrbGlintManager : MonoBehaviour
{
	/// <summary>
	/// Starts at zero, so the first glint is tried on the first frame.
	/// </summary>
	private float m_GlintDelay;

	public float m_MinGlintDelay = 1f;
	public float m_MaxGlintDelay = 5f;

	private void Update()
	{
		m_GlintDelay -= Time.deltaTime;

		if( m_GlintDelay <= 0f )
		{
			ShowGlint();
		}
	}

	private void ShowGlint()
	{
		cGem RandomGem = GetRandomIdleOrb();
		if( RandomGem != null )
		{
			Main.Get<cFxManager>().TriggerEffect( eEffects.OrbGlint, RandomGem.transform );
		}
		SetGlintDelay();
	}

	private void SetGlintDelay()
	{
		m_GlintDelay = Random.Range( m_MinGlintDelay, m_MaxGlintDelay );
	}

	private cGem GetRandomIdleOrb()
	{
		List<cGem> OrbList = new List<cGem>();
		Main.Get<cPuzzleManager>().GemManager.GetActiveGemsOfType( ref OrbList, cGem.eGemTypes.Orb );
		if( OrbList.Count <= 0 )
		{
			return null;
		}

		int RandomIndex = Random.Range( 0, OrbList.Count );

		return OrbList[ RandomIndex ];
	}
}
