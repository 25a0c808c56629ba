using UnityEngine;
using ElneRex;
using ElneRex.EasyEvent;

namespace ElneRex
{
	/// <summary>
	/// Tracks the current, pending and previous context. Listeners are notified twice per change:
	/// once when it is triggered and once when it takes effect.
	/// </summary>
	public class cContextManager : cBaseListenerManager {

		public enum eState
		{
			ContextChanged,
			ContextChangeTriggered
		}

		#region MEMBERS

		public eState m_State { get; private set; }
		private int m_Context = -1;
		private int m_NewContext = -1;
		private int m_OldContext = -1;

		#endregion

		#region HELPERS

		public int GetNewContext()
		{
			return m_NewContext;
		}

		public bool IsLoadingScreenInvolved()
		{
			// While triggered, m_Context is still the source and m_NewContext the target.
			// Otherwise the change has been applied, so old to current is the transition just
			// made.
			if(m_State == eState.ContextChangeTriggered)
			{
				return IsLoadingScreenInvolved(m_Context, m_NewContext);
			}
			else //We are about to move back
			{
				return IsLoadingScreenInvolved(m_OldContext, m_Context);
			}
		}

		private bool IsLoadingScreenInvolved(int fromContext, int toContext)
		{
			cContextVisualRoot vR = m_VisualRoot as cContextVisualRoot;

			return (vR != null && vR.IsActiveInContext(fromContext, toContext));
		}

		public int GetOldContext()
		{
			return m_OldContext;
		}

		public int GetContext()
		{
			return m_Context;
		}

		/// <summary>
		/// Triggers the context change.
		/// </summary>
		/// <returns><c>true</c>, if context change involved a Loading Screen, <c>false</c> otherwise.</returns>
		/// <param name="contextID">Context ID.</param>
		public bool SetContext(int contextID)
		{
			//As we can use this VERY early on, esure we construct if not already
			OnInitialise();

			// Setting the current context again does nothing and notifies no listeners.
			if(m_Context == contextID)
			{
				return false;
			}
			
			m_NewContext = contextID;

			// Listeners see ContextChangeTriggered before m_Context moves, so GetContext still
			// returns the source here.
			OnContextTriggered();

			if(IsLoadingScreenInvolved(m_Context, m_NewContext))
			{
				//Pre change, send our tweenin complete evnet
				cContextVisualRoot vR = m_VisualRoot as cContextVisualRoot;
				// OnLoadingInDone unregisters itself, so the swap runs only once for each show.
				vR.m_OnLoadingShow.RegisterListener(OnLoadingInDone);
				vR.m_OnLoadingShow.Invoke(vR.m_OnLoadingShowFieldIndex);

				return true;
			}
			else
			{
				//Manual invokation
				OnContextChanged();

				return false;
			}
		}

		private void OnContextTriggered()
		{
			m_State = eState.ContextChangeTriggered;

			NotifyListeners();
		}

		private void OnContextChanged()
		{
			m_State = eState.ContextChanged;

			// The old value must be saved before m_Context is overwritten.
			m_OldContext = m_Context;
			m_Context = m_NewContext;

			NotifyListeners();
		}

		private void OnLoadingInDone()
		{
			//After our keyframe animation callback event, perform the following
			OnContextChanged();
			cContextVisualRoot vR = m_VisualRoot as cContextVisualRoot;
			vR.m_OnLoadingShow.UnregisterListener(OnLoadingInDone);
			// Hide is only started after the context has been swapped.
			vR.m_OnLoadingHide.Invoke(vR.m_OnLoadingHideFieldIndex);
		}

		#endregion
	}
}
