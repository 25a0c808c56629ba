/*
 * Fades a glow object's colour between two colours along the gem manager's glow curve, read in
 * seconds. Once the curve's last key time has passed, it hides the glow and removes itself.
 */
using UnityEngine;
using ElneRex;

public class cGemGlowAnim : MonoBehaviour
{
	private GameObject m_Glow;
	private Color m_StartColour;
	private Color m_EndColour;
	private AnimationCurve m_Curve;
	private float m_Timer;

	public void InitGlow(GameObject glow, Color startColour, Color endColour)
	{
		m_Glow = glow;
		m_StartColour = startColour;
		m_EndColour = endColour;
		m_Curve = Main.Get<cPuzzleManager>().GemManager.m_LineClearGemGlow;
		m_Timer = 0.0f;

		if (m_Glow == null)
		{
			// With no glow there is nothing to animate, so the component removes itself.
			Destroy(this);
			return;
		}

		m_Glow.SetActive(true);
		SetColour(m_Curve.Evaluate(0.0f));
	}

	void Update()
	{
		m_Timer += Time.deltaTime;
		SetColour(m_Curve.Evaluate(m_Timer));

		// An empty curve ends the animation on the first frame.
		if (m_Curve.length == 0 || m_Timer >= m_Curve[m_Curve.length - 1].time)
		{
			m_Glow.SetActive(false);
			Destroy(this);
		}
	}

	private void SetColour(float blend)
	{
		MeshRenderer glowRenderer = m_Glow.GetComponent<MeshRenderer>();
		if (glowRenderer)
		{
			glowRenderer.material.SetColor("_Colour", Color.Lerp(m_StartColour, m_EndColour, blend));
		}
	}
}
