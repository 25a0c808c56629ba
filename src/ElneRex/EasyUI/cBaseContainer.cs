/*
 * Base for UI components that build one content object from a template. Awake and OnDestroy
 * forward to the overridable OnInitialise and OnDeinitialise. CreateInstance clones
 * m_ContentTemplate under this transform and copies the template's local transform and
 * RectTransform layout onto the clone. It then calls OnInstanceCreated for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElneRex.EasyUI
{
	public class cBaseContainer : MonoBehaviour
	{
		public GameObject m_ContentInstance { get; protected set; }


		public bool 						m_DisplayDynamicObjects = false;

		public int 							m_ElementIndex = 0;

		public bool 						m_VisibleOnStart = false;

		public GameObject					m_ContentTemplate = null;

		protected virtual void OnInitialise()
		{

		}

		protected virtual void OnDeinitialise()
		{

		}

		protected virtual void OnInstanceCreated()
		{

		}

		void Awake()
		{
			OnInitialise();
		}

		void OnDestroy()
		{
			OnDeinitialise();
		}

		public void CreateInstance()
		{

			// Only one instance is made; later calls return without change.
			if ( m_ContentInstance != null ) return;
			
			if ( m_ContentTemplate == null )
			{
				Debug.LogWarning(this.transform + ": Content Template hasn't been set");
				return;
			}

			m_DisplayDynamicObjects = true;
			// Every existing child is destroyed before the clone is added; Destroy takes effect
			// later in the frame, so indexing by i still visits all children.
			for ( int i = 0; i < transform.childCount; ++i )
			{
				GameObject.Destroy(transform.GetChild(i).gameObject);
			}

			m_ContentInstance = (GameObject)GameObject.Instantiate(m_ContentTemplate);
			// SetParent keeps world placement by default, so the template's local scale, rotation
			// and position are copied back afterwards.
			m_ContentInstance.transform.SetParent( this.transform );
			m_ContentInstance.transform.localScale = m_ContentTemplate.transform.localScale;
			m_ContentInstance.transform.localRotation = m_ContentTemplate.transform.localRotation;
			m_ContentInstance.transform.localPosition = m_ContentTemplate.transform.localPosition;

			RectTransform instance = m_ContentInstance.GetComponent<RectTransform>();
			if ( instance != null )
			{
				// The clone has a RectTransform only if the template has one, so template is
				// present here; anchors, offsets and pivot are copied so the clone lays out like
				// the template.
				RectTransform template = m_ContentTemplate.GetComponent<RectTransform>();

				instance.anchorMax = template.anchorMax;
				instance.anchorMin = template.anchorMin;
				instance.offsetMax = template.offsetMax;
				instance.offsetMin = template.offsetMin;
				instance.pivot = template.pivot;
			}

			OnInstanceCreated();
		}
		
	}
}
