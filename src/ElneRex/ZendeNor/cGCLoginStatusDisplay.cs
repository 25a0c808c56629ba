using UnityEngine;
using TMPro;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// Shows the login state on a legacy Unity text, a TextMeshPro text, or both.
	/// </summary>
	public class cGCLoginStatusDisplay : MonoBehaviour
	{
		void Start()
		{
		}

		void Update()
		{
			DoUpdate();
		}

		void DoUpdate()
		{
		}

		public void ForceImmediateRefresh()
		{
			// Make sure timer check will happen having just been called
			m_Timer = m_CheckFrequency;
			
			DoUpdate();
		}

		/// <summary>
		/// Shows the logged-out label and clears the flag, so later state changes are compared
		/// against what is actually on screen.
		/// </summary>
		void SetupDefault()
		{
			SetText(m_NotLoggedInText);
			m_IsLoggedIn = false;
		}

		/// <summary>
		/// Either, both or neither text component may be assigned; each one that is set gets the
		/// same text.
		/// </summary>
		void SetText(string text)
		{
			if (m_TMProLoginTextComponent != null)
			{
				m_TMProLoginTextComponent.text=text;
			}
			
			if (m_UnityLoginTextComponent != null)
			{
				m_UnityLoginTextComponent.text=text;
			}
		}
		
		float m_Timer;
		public UnityEngine.UI.Text m_UnityLoginTextComponent;
		public TextMeshProUGUI m_TMProLoginTextComponent;

		bool m_IsLoggedIn;

		public float m_CheckFrequency = 0.5f; // How often we should check for login status change
		
		// Pick your own status labels (e.g. translate them)
		public string m_NotLoggedInText = "Log In";
		public string m_LoggedInText = "Log Out";
		public string m_LoggingInText = "Logging In";
	}
}
