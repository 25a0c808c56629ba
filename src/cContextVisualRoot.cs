/*
 * A visual root that registers the context manager while initialised and lists the context
 * transitions it belongs to, with invokable hooks for showing and hiding loading.
 */
using System;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;

public class cContextVisualRoot : cBaseVisualRoot
{
	[Serializable]
	public class TransitionInfo
	{
		public int m_PreviousContext;
		public int m_NextContext;
	}

	public InvokableListenerBehaviour m_OnLoadingShow;
	public int m_OnLoadingShowFieldIndex;
	public InvokableListenerBehaviour m_OnLoadingHide;
	public int m_OnLoadingHideFieldIndex;
	public List<TransitionInfo> m_LoadingTransitions = new List<TransitionInfo>();

	protected override void OnInitialise()
	{
		RegisterManager<cContextManager>();
	}

	protected override void OnDeinitialise()
	{
		UnregisterManager<cContextManager>();
	}

	public bool IsActiveInContext(int fromContext, int toContext)
	{
		// Only the exact from-to pair matches; a transition listed the other way round does not
		// count.
		return m_LoadingTransitions.Exists(item => item.m_PreviousContext == fromContext && item.m_NextContext == toContext);
	}
}
