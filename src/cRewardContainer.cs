using UnityEngine;

using ElneRex.EasyEvent;

public class cRewardContainer : MonoBehaviour
{
	public InvokableListenerBehaviour m_OnBubblePopEvent;
	public int m_OnBubblePopEventFieldIndex;

	// a tapped bubble pops only when the player can pay for it
	public void BubblePop()
	{
		if (ElneRex.Main.Get<cRewardManager>().GetVisualRoot()._StarContainerContextMask.GetActiveObject().GetComponent<cStarsContainerHandler>().CanIAffordToPopABubble())
		{
			m_OnBubblePopEvent.Invoke(m_OnBubblePopEventFieldIndex);
		}
	}
}
