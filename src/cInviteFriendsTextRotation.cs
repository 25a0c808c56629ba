/*
 * Shows a different invite-friends message each time the object is enabled, cycling through
 * m_TextOptions in order. The index last shown is stored in PlayerPrefs, so the rotation carries
 * on across sessions.
 */
using ElneRex;
using UnityEngine;
using TMPro;
using I2.Loc;

public class cInviteFriendsTextRotation : MonoBehaviour 
{
    private const string m_InviteFriendsLastShownIndex_Key = "InviteFriends_LastEncText_Key";

    public TextMeshProUGUI m_TextToChange;
    public string[] m_TextOptions;

	void OnEnable ()
    {
        if (m_TextToChange == null)
        {
            Debug.LogError("Text to change for invite frinds text rotation is null");
            return;
        }

        if (!PlayerPrefs.HasKey(m_InviteFriendsLastShownIndex_Key))
        {
            PlayerPrefs.SetInt(m_InviteFriendsLastShownIndex_Key, -1);
        }

        // The stored index is advanced and wrapped. With three options, stored 2 becomes 3 and
        // wraps to 0, while the -1 seed becomes 0 for the first showing.
        int lastEncTextShown = PlayerPrefs.GetInt(m_InviteFriendsLastShownIndex_Key, -1);
        int textOptionsCount = m_TextOptions.Length;

        lastEncTextShown++;

        if (lastEncTextShown < 0)
        {
            lastEncTextShown = 0;
        }
        if (lastEncTextShown >= textOptionsCount)
        {
            lastEncTextShown = 0;
        }

        PlayerPrefs.SetInt(m_InviteFriendsLastShownIndex_Key, lastEncTextShown);

        // Each entry is a localisation term key, translated at display time.
        m_TextToChange.text = LocalizationManager.GetTermTranslation(m_TextOptions[lastEncTextShown], false);
    }
}
