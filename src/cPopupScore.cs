/*
 * Positions a score popup and shows its text while the object's Animation plays, then deactivates
 * the object once playback stops. Init must run first, because Update reads the components it
 * caches.
 */
using UnityEngine;
using ElneRex;

using TMPro;

public class cPopupScore : MonoBehaviour
{
    TextMeshProUGUI m_Text;
    Animation m_Animation;
    int m_DirtyCounter = 0;
    string m_Score = string.Empty;

    public void Init()
    {
        m_Text = gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        m_Animation = gameObject.GetComponent<Animation>();
    }

    void Update()
    {
        if (!m_Animation.isPlaying)
        {
            gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        // The text is rewritten for two frames after each trigger, counted by m_DirtyCounter.
        if (m_Animation.isPlaying && m_DirtyCounter < 2)
        {
            m_Text.text = m_Score;
            m_DirtyCounter++;
        }
    }

    public void TriggerPopupScore(int score, Color topColour, Color bottomColour, Vector3 position)
    {
        Vector3 newPosition = position;
        newPosition.z = -10;
        m_Score = score.ToString();
        // Only sets text, colours and position; LateUpdate writes the text only while the
        // Animation is playing.
        m_DirtyCounter = 0;

        VertexGradient Gradient = new VertexGradient(topColour, topColour, bottomColour, bottomColour);

        m_Text.colorGradient = Gradient;

        transform.position = newPosition;
    }
}
