/*
 * Acts as a fork condition on a currency value. SolveCondition is true only when the value is
 * positive and above the last value it reported, and it then remembers that value. For example, 3
 * after 2 gives true, and a second 3 gives false.
 */
using UnityEngine;
using ElneRex.EasyEvent;
using System.Text;
using ElneRex;

public class cTimerHandler : MonoBehaviour, IForkable
{

	public int m_TimerIndex;

	private float m_LateUpdate;

	private int m_LastDisplayedAwards;

	public string m_CurrencyName;

	public string GetForkDescription()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("Is ").Append(m_CurrencyName).Append(" Changed?");
		return stringBuilder.ToString();
	}

	public bool SolveCondition()
	{
		int value = Main.Get<cCurrencyManager>().GetValue(m_TimerIndex);
		if (value > 0 && value > m_LastDisplayedAwards)
		{
			m_LastDisplayedAwards = value;
			return true;
		}
		return false;
	}
}
