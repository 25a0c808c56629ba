/*
 * Polls the screen size every frame and notifies listeners when it changes, storing the new size
 * first so each change notifies once.
 */
using UnityEngine;

namespace ElneRex.EasyUI
{
	public class cScreenOrientationHandler : cBaseListenerManager
	{
		/// <summary>
		/// Both start at 0, so the first Update with a real screen size notifies.
		/// </summary>
		private int m_Width;
		private int m_Height;

		void Update()
		{
			if (Screen.width != m_Width || Screen.height != m_Height)
			{
				ForceNotifyListeners();
			}
		}

		public float GetAspect()
		{
			return (float)Screen.width / Screen.height;
		}

		public bool IsLandscape()
		{
			return Screen.width > Screen.height;
		}

		public void ForceNotifyListeners()
		{
			m_Width = Screen.width;
			m_Height = Screen.height;
			NotifyListeners();
		}
	}
}
