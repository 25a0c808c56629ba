/*
 * Shows a live game value in whichever outputs are assigned: a legacy Text, a TextMeshPro text or
 * an easy-button label. The value is chosen by _Variable and prefixed by _Caption. OnEnable
 * subscribes to the manager whose changes matter for that variable, and OnDisable unsubscribes;
 * the callbacks mark the label dirty and rebuild it. Update also calls DoRefresh every
 * m_LazyUpdateTimer seconds, but DoRefresh only rebuilds when forced, dirty or m_AlwaysUpdate is
 * set. SetTextInternal passes the built string through a localisation lookup unless
 * m_bDoNotTranslate is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElneRex;
using ElneRex.EasyEvent;
using System.Text;


public class cDynamicLabel : MonoBehaviour 
{
	/// <summary>
	/// Picks which game value the label shows; None has no case of its own in DoRefresh and falls
	/// to the default, which shows only the caption.
	/// </summary>
	public enum eDynamicVariable
	{
        None = 0,
		PreparedLevelID,
		Score,
		Moves,
		BossHealth,
		CurrencyValue,
		CurrencyTimer,
		HighScore,
		InverseCurrencyValue,
		MusicToggle,
		SoundToggle,
		HighlightedStickerCount,
		PerforceVersion,
		HighlightedMailCount,
		SuggestedMoves,
		PreparedLevelTitleAndID
	}

	//INTERFACE/////////////////////////////////////////////////////////

	[SerializeField]
	public Text _TargetTextObject = null;

	[SerializeField]
	public TextMeshProUGUI _TargetTMProTextObject = null;

	[SerializeField]
	public ElneRex.EasyEvent.cEasyButtonContainer _ButtonText = null;

	[SerializeField]
	public string _Caption = null;

	[SerializeField]
	public eDynamicVariable _Variable = eDynamicVariable.None;

	/// <summary>
	/// Passed to the currency manager to choose which currency CurrencyValue, InverseCurrencyValue
	/// and CurrencyTimer read.
	/// </summary>
	[SerializeField]
	public int _VariableIndex = 0;

    /// <summary>
    /// Set by Refresh and the listener callbacks so the next DoRefresh rebuilds the text; DoRefresh
    /// clears it once past its early exit.
    /// </summary>
    private bool m_Dirty = false;

    /// <summary>
    /// Seconds left before Update's next DoRefresh attempt; it starts at zero, so the first Update
    /// already tries.
    /// </summary>
    private float _LazyUpdate = 0.0f;
	public float m_LazyUpdateTimer = 0.2f;
	/// <summary>
	/// When true, every lazy tick rebuilds the text. OnEnable forces it off for listener-driven
	/// variables and on for SuggestedMoves, and leaves other variables as set in the inspector.
	/// </summary>
	public bool m_AlwaysUpdate = false;

	public bool m_bDoNotTranslate = false;
	/// <summary>
	/// Receives the output of TryGetTermTranslation.
	/// </summary>
	private string m_Translation = string.Empty;

	//MONO//////////////////////////////////////////////////////////////

    private void OnEnable()
    {
		// Only listener-backed variables subscribe here; SuggestedMoves has no listener and is
		// kept current by forcing a rebuild on every lazy tick.
		switch(_Variable)
		{
			case eDynamicVariable.HighlightedStickerCount:
				Main.Get<cStickerManager>().RegisterListener(OnHighlightedStickerCountChanged);
				m_AlwaysUpdate = false;
				break;

			case eDynamicVariable.CurrencyValue:
			case eDynamicVariable.InverseCurrencyValue:
				Main.Get<cCurrencyManager>().RegisterListener(OnCurrencyChange);
			m_AlwaysUpdate = false;
				break;

			case eDynamicVariable.MusicToggle:
			case eDynamicVariable.SoundToggle:				
				Main.Get<cAudioManager>().RegisterListener(OnAudioToggle);
				m_AlwaysUpdate = false;
					break;

			case eDynamicVariable.SuggestedMoves:
				m_AlwaysUpdate = true;
				break;

		}

		// Refresh marks the label dirty, so it is filled in immediately rather than waiting for a
		// notification.
		Refresh();
	}


    private void OnDisable()
    {
		switch(_Variable)
		{
			case eDynamicVariable.HighlightedStickerCount:
				// GetIfExists plus a null check lets OnDisable skip unregistering when the manager
				// is unavailable.
				cStickerManager stickerManager = ElneRex.Main.GetIfExists<cStickerManager>();
				if ( stickerManager != null )
				{
					stickerManager.UnregisterListener(OnHighlightedStickerCountChanged);
				}
				break;

			case eDynamicVariable.CurrencyValue:
			case eDynamicVariable.InverseCurrencyValue:
				cCurrencyManager currencyManager = ElneRex.Main.GetIfExists<cCurrencyManager>();
				if ( currencyManager != null )
				{
					currencyManager.UnregisterListener(OnCurrencyChange);
				}
				break;

			case eDynamicVariable.MusicToggle:
			case eDynamicVariable.SoundToggle:
				cAudioManager audioManager = ElneRex.Main.GetIfExists<cAudioManager>();
				if ( audioManager != null )
				{
					audioManager.UnregisterListener(OnAudioToggle);
				}
				break;
		}
    }


    private void OnHighlightedStickerCountChanged()
    {
        Refresh();
    }


    /// <summary>
    /// Replaces the caption and rebuilds. With bForceUpdate false, the text only changes now if the
    /// label is dirty or always-updating; otherwise the new caption appears on the next refresh.
    /// </summary>
    public void SetText(string label, bool bForceUpdate)
    {
		_Caption = label;

        DoRefresh(bForceUpdate);
	}


    /// <summary>
    /// Writes the label to every assigned target. The label is translated by reference before each
    /// text target is set, so the button container receives the translated string only when a Text
    /// or TMP target is also assigned.
    /// </summary>
    private void SetTextInternal(string label)
    {
		if (_TargetTextObject != null)
		{
			SetTranslation(ref label);
			_TargetTextObject.text = label;
		}
		if (_TargetTMProTextObject != null)
		{
			SetTranslation(ref label);
			_TargetTMProTextObject.text = label;
		}
		if (_ButtonText != null)
		{
			_ButtonText.m_ButtonLabel_EN = label;
			_ButtonText.SetLabel();
		}
	}


	/// <summary>
	/// Replaces label with its translation when it names a known localisation term. Null or empty
	/// labels and unknown terms are left unchanged, and m_bDoNotTranslate skips the lookup
	/// altogether.
	/// </summary>
	private void SetTranslation(ref string label)
	{
		if (!m_bDoNotTranslate)
		{
			if (!string.IsNullOrEmpty(label) && I2.Loc.LocalizationManager.TryGetTermTranslation(label, out m_Translation, false))
			{
				label = m_Translation;
			}
		} 
	}


	//Adjusts the RectTransform width of the text to its longest line
	private void AdjustRectTransformHorizontally(TextMeshProUGUI source)
	{
		float longestLineLength = 0;
		TMP_TextInfo info = _TargetTMProTextObject.GetTextInfo(_TargetTMProTextObject.text);
		for (int count = 0; count < info.lineCount; count++)
		{
			longestLineLength = Mathf.Max(longestLineLength, info.lineInfo[count].lineLength);
		}

		Vector2 newSizeDelta = _TargetTMProTextObject.rectTransform.sizeDelta;
		newSizeDelta.x = longestLineLength;
		if (_TargetTMProTextObject.enableWordWrapping == false )
		{
			_TargetTMProTextObject.rectTransform.sizeDelta = newSizeDelta;
		}
		else
		{
			_TargetTMProTextObject.rectTransform.sizeDelta = _TargetTMProTextObject.rectTransform.sizeDelta * 1.1f;
			_TargetTMProTextObject.rectTransform.sizeDelta = _TargetTMProTextObject.rectTransform.sizeDelta / 1.1f;
		}
	}

    /// <summary>
    /// Formats seconds as mm:ss under one hour and h:mm:ss otherwise, and returns empty for -1. For
    /// example, 3725 gives i = 1, minutes (3725/60)%60 = 2 and seconds 5, so "1:02:05"; 125 gives
    /// "02:05".
    /// </summary>
    private string SecsToTime(long secs)
    {
		if( secs == -1 )
		{
			return string.Empty;
		}

        long i = secs / (60 * 60);

        if (i == 0)
        {
            return string.Format("{0:00}:{1:00}", ((secs / (60)) % 60), (secs) % 60);
        }
        else
        {
            return string.Format("{0}:{1:00}:{2:00}", i, ((secs / (60)) % 60), (secs) % 60);
        }
    }


	//////////////////////////////////////////////////////////////////////


    void OnCurrencyChange()
    {
        m_Dirty = true;
        DoRefresh();
    }


    void OnAudioToggle()
    {
        m_Dirty = true;
        DoRefresh();
    }


    private void DoRefresh(bool bForceUpdate = false)
    {
        // Skips the rebuild unless it is forced, dirty or always-updating, and also skips it when
        // no output target is assigned.
        if ((!bForceUpdate && !m_Dirty && !m_AlwaysUpdate) || (_TargetTextObject == null && _TargetTMProTextObject == null && _ButtonText == null))
        {
            return;
        }

        string _Value = string.Empty;
		// Cleared before the switch, so a manager lookup that returns early still leaves the label
		// clean until the next notification or Refresh.
		m_Dirty = false;

        switch (_Variable)
        {
			//Variables for Widget text

            case eDynamicVariable.CurrencyTimer:
				cCurrencyManager currencyManager = ElneRex.Main.GetIfExists<cCurrencyManager>();
				if (currencyManager == null)
				{
					return;
				}
				// A timer of -1 means none is running, so the translated caption is shown. A
				// running countdown is shown untranslated so the time string is never looked up as
				// a term; the flag keeps whichever value was set last.
				int iTime = (int)currencyManager.GetTimer(_VariableIndex);
				if( iTime == -1 )
				{
					m_bDoNotTranslate = false;
					SetTextInternal(_Caption);
				}
				else
				{
					m_bDoNotTranslate = true;
					SetTextInternal(string.Format("{0}",SecsToTime(iTime)));
				}
            // Returns directly, so the caption is never prefixed to the countdown.
            return;

            case eDynamicVariable.CurrencyValue:
				cCurrencyManager currencyManager2 = ElneRex.Main.GetIfExists<cCurrencyManager>();
				if (currencyManager2 == null)
				{
					return;
				}
				_Value = string.Format("{0}", currencyManager2.GetValue(_VariableIndex));
                break;

			case eDynamicVariable.InverseCurrencyValue:
				cCurrencyManager currencyManager3 = ElneRex.Main.GetIfExists<cCurrencyManager>();
				if (currencyManager3 == null)
				{
					return;
				}
				// Shows how much room is left below the cap, e.g. cap 5 and value 3 gives "2".
				_Value = string.Format("{0}", currencyManager3.GetCap(_VariableIndex) - currencyManager3.GetValue(_VariableIndex));
                break;

			//Variables for Puzzle scene

			case eDynamicVariable.PreparedLevelID:
				cLevelManager levelManager = ElneRex.Main.GetIfExists<cLevelManager>();
				if (levelManager == null)
				{
					return;
				}
				_Value = string.Format("{0}", levelManager.m_LevelToLoad);
                break;

			case eDynamicVariable.PreparedLevelTitleAndID:
				cLevelManager levelManager3 = ElneRex.Main.GetIfExists<cLevelManager>();
				if (levelManager3 == null)
				{
					return;
				}

				// Builds a translated prefix, a space and the level number. The result still
				// passes through SetTranslation, which leaves it unchanged unless the whole string
				// matches a term.
				string preLabelName = I2.Loc.LocalizationManager.GetTermTranslation("MENU_PRE_CHAL_01",false);
				StringBuilder n2 = new StringBuilder();
				n2.Append(preLabelName);
				n2.Append(" ");
				n2.Append(levelManager3.m_LevelToLoad.ToString());
                _Value = n2.ToString();
                break;

			case eDynamicVariable.Score:
				cPuzzleManager puzzleManager = ElneRex.Main.GetIfExists<cPuzzleManager>();
				if (puzzleManager == null)
				{
					return;
				}
				// The n0 format adds group separators and drops decimals, e.g. 12345 shows as
				// "12,345" in an English culture.
				_Value = string.Format("{0:n0}", puzzleManager.ScoreManager.GetCurrentScore(true));
                break;

			case eDynamicVariable.HighScore:
				cBackupManager backupManager = ElneRex.Main.GetIfExists<cBackupManager>();
				if (backupManager == null)
				{
					return;
				}
                _Value = string.Format("{0:n0}", backupManager.RestoreHighScore(Main.Get<cPuzzleManager>().m_LastPlayedLevel));
                break;

			case eDynamicVariable.Moves:
				cLevelObjective levelObjective = ElneRex.Main.GetIfExists<cLevelObjective>();
				if (levelObjective == null)
				{
					return;
				}
                _Value = string.Format("{0:n0}", levelObjective.GetMovesRemaining());
                break;

			case eDynamicVariable.BossHealth:
				cLevelObjective levelObjective2 = ElneRex.Main.GetIfExists<cLevelObjective>();
				if (levelObjective2 == null)
				{
					return;
				}
                _Value = string.Format("{0:n0}", levelObjective2.GetBossHealth());
                break;

			case eDynamicVariable.MusicToggle:
				cAudioManager audioManager = ElneRex.Main.GetIfExists<cAudioManager>();
				if (audioManager == null)
				{
					return;
				}
				// The caption is cleared for good, so the value is only the term key;
				// SetTextInternal then translates that key into the on or off text.
				_Caption = string.Empty;
				if (audioManager.IsMuted(cAudioToggleController.Type.Music))
                {
					_Value = "MENU_OFF_02";
                }
                else
                {
					_Value = "MENU_ON_01";
                }
                break;

			case eDynamicVariable.SoundToggle:
				cAudioManager audioManager2 = ElneRex.Main.GetIfExists<cAudioManager>();
				if (audioManager2 == null)
				{
					return;
				}
				_Caption = string.Empty;
				if (audioManager2.IsMuted(cAudioToggleController.Type.Sound))
				{
					_Value = "MENU_OFF_02";
                }
                else
				{
					_Value = "MENU_ON_01";
                }
                break;

			case eDynamicVariable.HighlightedStickerCount:
                // Uses Get rather than GetIfExists, so the sticker manager must exist here, as
                // OnEnable also assumes.
                _Value = ElneRex.Main.Get<cStickerManager>().GetStickerHighlightedCount().ToString();
                break;

			case eDynamicVariable.SuggestedMoves:
				cPuzzleManager puzzleManager2 = ElneRex.Main.GetIfExists<cPuzzleManager>();
				if (puzzleManager2 == null)
				{
					return;
				}
				cMatchManager matchManager = puzzleManager2.MatchManager;
				if (matchManager == null)
				{
					return;
				}
				_Caption = string.Empty;
				if (matchManager.m_bHintEnabled)
				{
					_Value ="MENU_ON_01";
				}
				else
				{
					_Value ="MENU_OFF_02";
                }
                break;

			//Global variables
			case eDynamicVariable.PerforceVersion:
				// Produces two lines: "P4-" followed by the version number, then the bundle
				// version.
				StringBuilder n = new StringBuilder();
				n.Append("P4-");
				n.Append( RalsaTro.GetInstance().GetP4Version().ToString() );
				n.AppendLine();
				n.Append( RalsaTro.GetInstance().GetBundleVersion() );
                _Value = n.ToString();
				break;

			case eDynamicVariable.HighlightedMailCount:

				// Sums the unprocessed request and send gifts only when there are gifts to show;
				// otherwise the value is "0".
				if( ElneRex.Gifting.cGiftManager.GetInstance().AreThereGiftsToShow() )
				{
					int giftsToDeal = ElneRex.Gifting.cGiftManager.GetInstance().GetNumberOfUnprocessedGifts(ElneRex.Gifting.cGiftManager.eGiftType.REQUEST, null);
					giftsToDeal += ElneRex.Gifting.cGiftManager.GetInstance().GetNumberOfUnprocessedGifts(ElneRex.Gifting.cGiftManager.eGiftType.SEND, null);
					_Value = giftsToDeal.ToString();
				}
				else
				{
					_Value = "0";
				}

				break;

			default:
				SetTextInternal(_Caption);
				return;
		}

		// An empty value clears the text rather than showing the caption alone.
		if ( _Value != string.Empty)
		{
			SetTextInternal(string.Format("{0}{1}", _Caption, _Value));
		}
		else
		{
			SetTextInternal(string.Empty);
		}
	}

	//PUBLIC////////////////////////////////////////////////////////////

    public void Refresh()
    {
        // Marks the label dirty, so the DoRefresh call that follows always rebuilds unless no
        // target is assigned.
        m_Dirty = true;
        DoRefresh();
    }


    ///////////////////////////////////////////////////////////////


    private bool LazyUpdate(float refreshTime)
    {
        // Counts down by frame time and returns true once per refreshTime seconds, then resets.
        // With 0.2 at 60 fps, that is about every 12 frames.
        _LazyUpdate -= Time.deltaTime;

        if (_LazyUpdate <= 0)
        {
            _LazyUpdate = refreshTime;
            return true;
        }

        return false;
    }


    public void Update()
    {
        // Throttles DoRefresh. Even on a tick, DoRefresh still exits early unless the label is
        // dirty or always-updating.
        if(!LazyUpdate(m_LazyUpdateTimer))
		{
			return;
		}

		//Make sure that this variable value refreshes at the time of screen update
		DoRefresh();
    }
}
