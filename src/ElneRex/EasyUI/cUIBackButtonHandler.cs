/*
 * Singleton registry that offers a back-button press to registered listeners, newest first,
 * stopping at the first that handles it; false means nobody did.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyUI
{
	public class cUIBackButtonHandler : MonoBehaviour
	{
		/// <summary>
		/// Set by the latest Awake and null before any runs, so GetInstance can return null.
		/// </summary>
		private static cUIBackButtonHandler m_Instance = null;

		private List<IUIBackButtonListener> m_BackButtons = new List<IUIBackButtonListener>();

		public static cUIBackButtonHandler GetInstance()
		{
			return m_Instance;
		}

		void Awake()
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public void RegisterBackButton(IUIBackButtonListener button)
		{
			// Removing first moves a re-registered listener to the end, making it the first one
			// asked.
			m_BackButtons.Remove(button);
			m_BackButtons.Add(button);
		}

		public void DeRegisterBackButton(IUIBackButtonListener button)
		{
			m_BackButtons.Remove(button);
		}

		public bool BackButtonPressed()
		{
			for (int i = m_BackButtons.Count - 1; i >= 0; --i)
			{
				if (m_BackButtons[i].BackButtonPressed())
				{
					return true;
				}
			}
			return false;
		}
	}
}
