using UnityEngine;

using ElneRex.EasyEvent;

public class cRewardContainer : MonoBehaviour
{
	public InvokableListenerBehaviour m_OnBubblePopEvent;
	public int m_OnBubblePopEventFieldIndex;

	public void BubblePop()
	{
		m_OnBubblePopEvent.Invoke(m_OnBubblePopEventFieldIndex);
	}
}
