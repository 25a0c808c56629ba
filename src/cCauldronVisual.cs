/*
 * Drives the cauldron's look for level events. It registers with the level objective while
 * enabled, tints the liquid per collected objective, and fires the Collected, Win, Lose or Reset
 * animator triggers. A missing animator or renderer is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cCauldronVisual : MonoBehaviour
{
	public Animator m_Animator;
	public Renderer m_LiquidRenderer;
	public List<Color> m_ObjectiveColours = new List<Color>();
	public Color m_DefaultColour = Color.white;

	void OnEnable()
	{
		Main.Get<cLevelObjective>().RegisterCauldronVisual(this);
	}

	void OnDisable()
	{
		cLevelObjective levelObjective = Main.GetIfExists<cLevelObjective>();
		if (levelObjective != null)
		{
			levelObjective.UnRegisterCauldronVisual(this);
		}
	}

	public void ObjectiveCollected(eLevelObjective objective, Transform sourceTransform)
	{
		// An objective past the end of the colour list keeps the current colour but still plays
		// the Collected trigger.
		if ((int)objective < m_ObjectiveColours.Count)
		{
			SetColour(m_ObjectiveColours[(int)objective]);
		}
		SetTrigger("Collected");
	}

	public void LevelWin()
	{
		SetTrigger("Win");
	}

	public void LevelLose()
	{
		SetTrigger("Lose");
	}

	public void ResetLevelProgress()
	{
		SetColour(m_DefaultColour);
		SetTrigger("Reset");
	}

	private void SetColour(Color colour)
	{
		if (m_LiquidRenderer != null)
		{
			m_LiquidRenderer.material.SetColor("_Color", colour);
		}
	}

	private void SetTrigger(string trigger)
	{
		if (m_Animator != null)
		{
			m_Animator.SetTrigger(trigger);
		}
	}
}
