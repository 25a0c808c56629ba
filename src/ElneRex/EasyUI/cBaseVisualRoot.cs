/*
 * Base for UI roots that report to a manager. Awake and OnDestroy call overridable hooks.
 * RegisterManager records the manager type and registers this root with that manager. OnDisable
 * uses the recorded type to tell the manager, if one exists, that this visual was disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ElneRex;
using System;

namespace ElneRex.EasyUI
{
	public class cBaseVisualRoot : MonoBehaviour
	{

		private Type 						m_ManagerType = null;

		void Awake()
		{
			OnInitialise();
		}

		void OnDestroy()
		{
			OnDeinitialise();
		}

		protected virtual void OnDisable()
		{
			if ( m_ManagerType != null )
			{
				// Only a manager that already exists is told; nothing is looked up when
				// RegisterManager was never called.
				cBaseManager manager = Main.GetIfExists( m_ManagerType );
				if ( manager ) manager.VisualDisabled( this );
			}
		}

		protected void RegisterManager<T>() where T: cBaseManager
		{
			m_ManagerType = typeof( T );
			Main.Get<T>().RegisterVisualRoot( this );
		}

		protected void UnregisterManager<T>() where T: cBaseManager
		{
			cBaseManager manager = Main.GetIfExists( typeof(T) );
			if ( manager ) manager.UnregisterVisualRoot( this );
		}

		protected virtual void OnDeinitialise()
		{

		}

		protected virtual void OnInitialise()
		{

		}
		
		/// <summary>
		/// Copies scale, position and the full RectTransform layout from template to instance;
		/// rotation is not copied.
		/// </summary>
		public static void SyncRectTransform( RectTransform instance, RectTransform template )
		{
			instance.transform.localScale = template.transform.localScale;
			instance.transform.localPosition = template.transform.localPosition;
			
			instance.anchorMax = template.anchorMax;
			instance.anchorMin = template.anchorMin;
			instance.offsetMax = template.offsetMax;
			instance.offsetMin = template.offsetMin;
			instance.pivot = template.pivot;
		}

	}
}
