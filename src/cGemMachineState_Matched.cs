/*
 * Handles a gem leaving the matched state. It triggers matches on neighbouring gems and fires the
 * gem manager's matched events. It plays the animation for the gem's type and reports the match to
 * the gem's tile. Frozen gems skip the events and animation. Orbs and rune stones notify the tile
 * as a neighbour match; other non-frozen gems notify it as matched on the tile.
 */
using UnityEngine;
using ElneRex;

public class cGemMachineState_Matched : cGemMachineStateBase
{
	public cGemMachineState_Matched( eGemStates state ) : base( state )
	{}

	public override void OnExit(cGem gem)
	{
		base.OnExit(gem);

		gem.TriggerMatchesNextTo();

		if (!gem.IsFrozen())
		{
			GetPuzzleManager().GemManager.TriggerMatchedEvents(gem);
            PlayMatchedAnim(gem);
		}

		if(gem.Tile != null)
		{
			if (gem.IsAnOrb() || gem.IsARuneStone())
			{
				gem.Tile.MatchedNextTo();
			}
			else if(!gem.IsFrozen())
			{
				gem.Tile.MatchedOn();
			}
		}
	}

    void PlayMatchedAnim(cGem gem)
    {
        // Animations are skipped under AI, but collected-gem handling below still runs.
        if (!GetPuzzleManager().AIActive)
        {
            switch (gem.m_Type)
            {
                case cGem.eGemTypes.RowClear:
                    if (!gem.IsInAnimPlaying("Gem.Gem Line Clear Horizontal"))
                    {
                        // Each line-clear type plays its own directional animation only if it is
                        // not already playing. This guard also stops a second glow component from
                        // being added while the animation runs.
                        gem.SetScreenMaskSwitch(false);
                        gem.PlayAnim("Gem.Gem Line Clear Horizontal");
                        TriggerGlowAnimation(gem);
                    }
                    break;

                case cGem.eGemTypes.ColumnClear:
                    if (!gem.IsInAnimPlaying("Gem.Gem Line Clear Vertical"))
                    {
                        gem.SetScreenMaskSwitch(false);
                        gem.PlayAnim("Gem.Gem Line Clear Vertical");
                        TriggerGlowAnimation(gem);
                    }
                    break;

                case cGem.eGemTypes.DiagonalClear:
                    if (!gem.IsInAnimPlaying("Gem.Gem Line Clear Diagonal"))
                    {
                        gem.SetScreenMaskSwitch(false);
                        gem.PlayAnim("Gem.Gem Line Clear Diagonal");
                        TriggerGlowAnimation(gem);
                    }
                    break;
                default:
                    if (!gem.IsInAnimPlaying("Gem.Gem Matched"))
                    {
                        // Colour-clear gems play no matched animation here; rune stones use their
                        // own matched animation.
                        if (gem.m_Type != cGem.eGemTypes.ClearAllOfColour && gem.m_Type != cGem.eGemTypes.DoubleClearColour)
                        {
                            if (gem.IsARuneStone())
                            {
                                gem.PlayAnim("Gem.Rune Matched");
                            }
                            else
                            {
                                gem.PlayAnim("Gem.Gem Matched");
                            }
                        }
                    }
                    break;
            }
        }

        TriggerCollectedGems(gem);

    }

    void TriggerGlowAnimation(cGem gem)
    {
        // A new glow component is added on every call. It fades from black to the gem's glow
        // colour.
        var glow = gem.gameObject.AddComponent<cGemGlowAnim>();
        glow.InitGlow(gem.m_GemGlow, Color.black, gem.m_GlowColour);
    }

    void TriggerCollectedGems(cGem gem)
    {
		// A gem still sliding to a combine tile is not reported as collected.
		if(gem.m_MatchedCombineTimer <= 0.0f)
		{
	        if (Main.Get<cLevelObjective>().AreWeCollectingThisGem(gem))
	        {
	            GetPuzzleManager().GemManager.TriggerCollectedGemAtGem(gem);
	        }
		}
    }
	
	
}
