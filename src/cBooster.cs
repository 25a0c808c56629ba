/*
 * Applies a booster effect when the event fires: Trigger switches on the inherited m_Type and
 * passes m_Index (and m_Switch for currency types) to managers fetched through ElneRex.Main.Get.
 * Currency types change a currency value or its cap. Toggle types hand the source's cRewardBooster
 * component to the booster manager. Lifeline types either add moves or start a gem change. None
 * does nothing, and types without a case only write a log line.
 */
using UnityEngine;

using System.Collections.Generic;

using ElneRex.EasyEvent;

[System.Serializable]
public class cBooster : cBaseEvent<eBoosterType>
{
    public cBooster() { }

    public override void Trigger( IEventContainer source, int sourceContainerIndex )
    {
        switch( m_Type )
        {
            case eBoosterType.None:
                break;

            case eBoosterType.PetCurrencyModify:
                {
                    ElneRex.Main.Get<cCurrencyManager>().ModifyValue( m_Index, m_Switch, string.Empty );
                    break;
                }

            case eBoosterType.PetCurrencyCapModify:
                {
                    ElneRex.Main.Get<cCurrencyManager>().ModifyMaxValueCount( m_Index, m_Switch );
                    break;
                }

            case eBoosterType.ToggleInGameClearRow:
            case eBoosterType.ToggleInGameClearColumn:
            case eBoosterType.ToggleInGameClearColour:
            case eBoosterType.ToggleInGameShuffle:
            case eBoosterType.ToggleInGameClearPiece:
                {
                    // The source's object must be a Component whose GameObject carries a
                    // cRewardBooster. All five toggle types share this one call, so the booster
                    // manager gets only the component, not the type.
                    ElneRex.Main.Get<cBoosterManager>().ToggleInGameBoost( ((Component)source.GetObject()).GetComponent<cRewardBooster>() );
                    break;
                }

            case eBoosterType.LifelineExtraMoves:
                {
                    // Among the lifelines, only extra moves records a use through
                    // IncreaseBoostUses here; the other lifeline cases rely on StartGemChange
                    // alone.
                    ElneRex.Main.Get<cLevelObjective>().AddMoves( m_Index );
                    ElneRex.Main.Get<cLevelObjective>().ResetCauldronVisual();
                    ElneRex.Main.Get<cBoosterManager>().IncreaseBoostUses(m_Type);
                    break;
                }

            case eBoosterType.LifelineSpecial:
                {
                    // Each gem lifeline builds a new list of the special gem types the change may
                    // use. This case uses three line clears, the bomb and rainbow cases use one
                    // type each, and all three use the booster manager's lifeline delay.
                    List<cGem.eGemTypes> lGemTypes = new List<cGem.eGemTypes>();
                    lGemTypes.Add( cGem.eGemTypes.ColumnClear );
                    lGemTypes.Add( cGem.eGemTypes.RowClear );
                    lGemTypes.Add( cGem.eGemTypes.DiagonalClear );

                    ElneRex.Main.Get<cPuzzleManager>().GemManager.StartGemChange( m_Index, lGemTypes, ElneRex.Main.Get<cBoosterManager>().GetLifelineSpecialsDelay());
                    break;
                }

            case eBoosterType.LifelineBomb:
                {
                    List<cGem.eGemTypes> lGemTypes = new List<cGem.eGemTypes>();
                    lGemTypes.Add( cGem.eGemTypes.Bomb );

                    ElneRex.Main.Get<cPuzzleManager>().GemManager.StartGemChange( m_Index, lGemTypes, ElneRex.Main.Get<cBoosterManager>().GetLifelineSpecialsDelay());
                    break;
                }

            case eBoosterType.LifelineRainbow:
                {
                    List<cGem.eGemTypes> lGemTypes = new List<cGem.eGemTypes>();
                    lGemTypes.Add( cGem.eGemTypes.ClearAllOfColour );

                    ElneRex.Main.Get<cPuzzleManager>().GemManager.StartGemChange( m_Index, lGemTypes, ElneRex.Main.Get<cBoosterManager>().GetLifelineSpecialsDelay());
                    break;
                }

            default:
                {
                    Debug.Log( "Adding " + m_Index + " ingame boosters of type " + m_Type );
                    break;
                }
        }
    }
}
