using UnityEngine;

using ElneRex.EasyEvent;

public class cRewardBase : MonoBehaviour
{
	// the template this instance was cloned from
	public Transform m_Template;
	// fired when the reward is handed out (e.g. gives the currency)
	public InvokableListenerBehaviour m_OnAwardEvent;
	public int m_OnAwardEventFieldIndex;
	// a duplicate sticker that only counts towards the flask
	public bool m_ForFlask;

	public void RegisterTemplate(Transform template)
	{
		m_Template = template;
	}
}
