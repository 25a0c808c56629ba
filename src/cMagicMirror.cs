/*
 * Counts down matches made on or next to this tile. When none are left, it sends up to
 * m_GemsToSpawn gems of its colour and type to replace random gems of other colours, then resets.
 * The number of matches made so far selects a level, and that level's fill and distortion become
 * targets. Each frame Update eases the first child's shader toward those targets and advances a
 * cycling time value. While the puzzle AI is active, values snap straight to their targets and no
 * material or particle work runs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class cMagicMirrorLevelSettings
{
	public float m_LevelFillValue;
	public float m_LevelDistortion;
}

public class cMagicMirror : cSpecialTileBase
{
	public cGem.eGemColour m_GemColour;
	public cGem.eGemTypes m_GemType;
	public int m_GemsToSpawn = 4;
	public int m_MatchesRequired = 1;

	[HideInInspector]
	public List<cMagicMirrorLevelSettings> m_MagicMirrorLevels;

	public float m_FillSpeed = 0.1f;
	private float m_CurrentFillLevel;
	private float m_TargetFillLevel;

	public float m_DistortionSpeed = 0.1f;
	private float m_CurrentDistortion;
	private float m_TargetDistortion;

	public float m_TimeMultiplier = 1;
	public float m_TimeMax = 1;
	public float m_CurrentTime = 0;

	private int m_MatchesLeft;
	/// <summary>
	/// Starts at -1 so the 0.35 s window never blocks the first counted match.
	/// </summary>
	public float m_LastMatchTime = -1.0f;

	public override bool IsAMirror()
	{
		return true;
	}

	public override int GetMagicMirrorLevel()
	{
		// Counts the matches made so far; for example, 3 required with 1 left gives level 2.
		return m_MatchesRequired - m_MatchesLeft;
	}

	public void Initialise( cMagicMirrorSettings settings )
	{
		m_GemColour = settings.m_GemColour;
		m_GemType = settings.m_GemType;
		m_MatchesRequired = settings.m_MatchesRequired;
		TileReset();
	}

	private void Update()
	{
		UpdateFillLevel();
		UpdateDistortion();
		UpdateTime();
	}

	private void UpdateTime()
	{
		m_CurrentTime += UnityEngine.Time.deltaTime * m_TimeMultiplier;
		// Wraps by one period: with m_TimeMax 1, a value of 0.98 plus a 0.05 step becomes 1.03,
		// then 0.03.
		if( m_CurrentTime > m_TimeMax ) {
			m_CurrentTime -= m_TimeMax;
		}
		MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
		if( mesh && mesh.material ) {
			mesh.material.SetFloat( "_MaterialTime", m_CurrentTime );
		}
	}

	public override void MatchedNextTo()
	{
		ReduceMatchesLeft();
	}

	public override bool MatchedOn()
	{
		ReduceMatchesLeft();
		return false;
	}

	private void ReduceMatchesLeft()
	{
		// Calls closer than 0.35 s to the last counted match are ignored, so several hook calls
		// inside that window count as one.
		if( UnityEngine.Time.time - m_LastMatchTime < 0.35f ) {
			return;
		}

		m_MatchesLeft--;

		// SpawnGems ends with TileReset, so the count is back at m_MatchesRequired before
		// UpdateVisual runs below.
		if( m_MatchesLeft <= 0 ) {
			SpawnGems();
		}

		UpdateVisual();
		m_LastMatchTime = UnityEngine.Time.time;
	}

	public override void TileReset()
	{
		m_MatchesLeft = m_MatchesRequired;
		UpdateVisual();
	}

	private void SpawnGems()
	{
		TriggerMirrorSpawnEffect();

		for( int i = 0; i < m_GemsToSpawn; ++i ) {
			bool done = false;
			// Allows up to 11 random picks per gem, because fails runs from 10 down to 0; if no
			// pick qualifies, that gem is skipped.
			int fails = 10;
			do {
				int pool = ElneRex.Main.Get<cPuzzleManager>().GemManager.m_MainGemPool.Count;
				int randGem = UnityEngine.Random.Range( 0, pool );
				cGem gem = ElneRex.Main.Get<cPuzzleManager>().GemManager.m_MainGemPool[randGem];

				if( gem && gem.gameObject.activeSelf && gem.m_GemColour != m_GemColour && gem.CanMirrorReplaceGem() ) {

					// The new gem starts at the mirror's position and is set to replace the picked
					// gem's tile; a null from GetGem still ends the attempts for this gem.
					GameObject gemObject = ElneRex.Main.Get<cPuzzleManager>().GemManager.GetGem( m_GemColour, m_GemType, true );
					if( gemObject != null ) {
						cGem newGem = gemObject.GetComponent<cGem>();
						newGem.transform.position = this.transform.position;
						newGem.SetStateReplace( gem.Tile );
					}
					else {
						Debug.Log( "Ran Out of gems to spawn" );
					}
					done = true;
				}
				--fails;
			} while( done == false && fails >= 0 );
		}

		TileReset();
	}

	private void UpdateVisual()
	{
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == false ) {
			MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
			// Makes a fresh copy of the colour's material from the board's mirror settings on
			// every call, indexed by m_GemColour.
			Material material = Instantiate( ElneRex.Main.Get<cGameBoard>().m_MagicMirrorSettings[(int)this.m_GemColour].m_Material );
			if( mesh && material && mesh.material != material ) {
				mesh.material = material;
			}
		}

		m_TargetFillLevel = m_MagicMirrorLevels[GetMagicMirrorLevel()].m_LevelFillValue;
		m_TargetDistortion = m_MagicMirrorLevels[GetMagicMirrorLevel()].m_LevelDistortion;

		// The AI path jumps straight to the targets, because UpdateFillLevel and UpdateDistortion
		// do nothing while the AI is active.
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == true ) {
			m_CurrentFillLevel = m_TargetFillLevel;
			m_CurrentDistortion = m_TargetDistortion;
		}
		else {
			UpdateIdleEffect();
		}
	}

	private void UpdateFillLevel()
	{
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == true ) {
			return;
		}

		// Steps toward the target at m_FillSpeed per second and clamps so it never overshoots: 0.2
		// heading for 0.25 at 0.1/s over a 1 s frame gives 0.3, clamped to 0.25.
		if( m_CurrentFillLevel < m_TargetFillLevel ) {
			m_CurrentFillLevel += m_FillSpeed * UnityEngine.Time.deltaTime;
			m_CurrentFillLevel = Mathf.Min( m_CurrentFillLevel, m_TargetFillLevel );

			MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
			if( mesh && mesh.material ) {
				mesh.material.SetFloat( "_Fill_Level", m_CurrentFillLevel );
			}
		}
		else if( m_CurrentFillLevel > m_TargetFillLevel ) {
			m_CurrentFillLevel -= m_FillSpeed * UnityEngine.Time.deltaTime;
			m_CurrentFillLevel = Mathf.Max( m_CurrentFillLevel, m_TargetFillLevel );

			MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
			if( mesh && mesh.material ) {
				mesh.material.SetFloat( "_Fill_Level", m_CurrentFillLevel );
			}
		}
	}

	private void UpdateDistortion()
	{
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == true ) {
			return;
		}

		// Uses the same stepping and clamping as the fill level, at m_DistortionSpeed.
		if( m_CurrentDistortion < m_TargetDistortion ) {
			m_CurrentDistortion += m_DistortionSpeed * UnityEngine.Time.deltaTime;
			m_CurrentDistortion = Mathf.Min( m_CurrentDistortion, m_TargetDistortion );

			MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
			if( mesh && mesh.material ) {
				mesh.material.SetFloat( "_Distortion", m_CurrentDistortion );
			}
		}
		else if( m_CurrentDistortion > m_TargetDistortion ) {
			m_CurrentDistortion -= m_DistortionSpeed * UnityEngine.Time.deltaTime;
			m_CurrentDistortion = Mathf.Max( m_CurrentDistortion, m_TargetDistortion );

			MeshRenderer mesh = base.transform.GetChild( 0 ).GetComponent<MeshRenderer>();
			if( mesh && mesh.material ) {
				mesh.material.SetFloat( "_Distortion", m_CurrentDistortion );
			}
		}
	}

	private void UpdateIdleEffect()
	{
		// Releases the particles already on the mirror first, so the new level's idle effect
		// replaces the old one rather than adding to it.
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().ReleaseAllParticlesOnObject( this.gameObject );
		TriggerMirrorIdleEffect();
	}

	private void TriggerMirrorIdleEffect()
	{
		// Only levels 0 to 2 have idle effects; any higher level triggers no idle effect and no
		// change sound.
		switch( GetMagicMirrorLevel() ) {
			case 0:
				TriggerMirrorIdleEffectLow();
				break;
			case 1:
				TriggerMirrorIdleEffectMedium();
				break;
			case 2:
				TriggerMirrorIdleEffectHigh();
				break;
		}
	}

	private void TriggerMirrorIdleEffectHigh()
	{
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorIdleHigh, base.transform );
		TriggerMirrorChangeEffect();
	}

	private void TriggerMirrorIdleEffectMedium()
	{
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorIdleMedium, base.transform );
		TriggerMirrorChangeEffect();
	}

	private void TriggerMirrorIdleEffectLow()
	{
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorIdleLow, base.transform );
		TriggerMirrorChangeEffect();
	}

	private void TriggerMirrorSpawnEffect()
	{
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorEmit, base.transform );
	}

	private void TriggerMirrorChangeEffect()
	{
		// The update sound plays only after the board's initial spawn has finished, so resets
		// during setup stay silent.
		if( ElneRex.Main.Get<cGameBoard>().HasInitialSpawnFinished() == true ) {
			ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorUpdateSound, base.transform );
		}
	}
}
