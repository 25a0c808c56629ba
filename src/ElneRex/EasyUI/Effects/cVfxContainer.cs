/*
 * Runs one effect instance. Initialisation goes ahead only when the current quality level equals
 * m_QualityLevel. Once its content is active and the first ParticleSystem under it is no longer
 * alive, it asks cFxManager, if one exists, to release it, passing m_DestroyOnFinish.
 */
using UnityEngine;

//----------------------------------------------------------------------
namespace ElneRex.EasyUI.Effects
{
	public class cVfxContainer : cElementContainer
	{
		public bool 				m_Attach;
		public int					m_QualityLevel;

		public bool 				m_DestroyOnFinish = true;
		ParticleSystem 				m_effect;

		//----------------------------------------------------------------------
		override protected void OnInitialise()
		{
			if( QualitySettings.GetQualityLevel() != m_QualityLevel ) {
				// Destroy(this) removes only this component, not its game object, and the return
				// skips base initialisation.
				GameObject.Destroy(this);
				return;
			}

			base.OnInitialise();
		}

		//----------------------------------------------------------------------
		void Update()
		{
			if( m_ContentTemplate == null || m_ContentInstance == null ) {
				return;
			}

			if( m_effect == null ) {
				m_effect = m_ContentInstance.GetComponentInChildren<ParticleSystem>();
			}

			if( m_ContentInstance.activeSelf && m_effect != null && !m_effect.IsAlive() ) {

				cFxManager manager = Main.GetIfExists<cFxManager>();
				if( manager != null ) {
					manager.ReleaseParticle(this, m_DestroyOnFinish);
				}
			}
		}

		//----------------------------------------------------------------------
		public void SetVisible()
		{
			TrySetVisibility( true );
		}

		//----------------------------------------------------------------------
	}
}
