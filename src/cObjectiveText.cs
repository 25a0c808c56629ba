#if UNITY_4
using UI = UnityEngine.GUI;
#elif UNITY_5
    using UI = UnityEngine.UI;
#endif

using UnityEngine;
using ElneRex;
using ElneRex.EasyUI;
using TMPro;

public class cObjectiveText : MonoBehaviour 
{
    public RectTransform m_FinishedTick;
    public TextMeshProUGUI m_Text;
    public eLevelObjective m_objective;
    cLevelObjective m_LevelObjective;
    int m_Remaining = -1;


    void Update()
    {
        UpdateObjective();

        if (m_Text == null || m_LevelObjective == null)
            return;

        if(m_LevelObjective.IsBossLevel())
        {
            m_Text.text = "";
            return;
        }

        int newRemaining = m_LevelObjective.GetRemainingObjective(m_objective);

        // Only when it changes
        if (newRemaining != m_Remaining)
        {
            SetRemaining(newRemaining);
        }
    }

    void SetRemaining(int nRemaining)
    {
        m_Remaining = Mathf.Max(0, nRemaining);

        m_FinishedTick.gameObject.SetActive(m_Remaining == 0);
        m_Text.gameObject.SetActive(m_Remaining > 0);
        m_Text.SetText("{0}", m_Remaining);
    }

    void UpdateObjective()
    {
        if (m_LevelObjective != null)
            return;
        m_LevelObjective = Main.GetIfExists<cLevelObjective>();
    }
}
