/*
 * Rescales a UI element to follow screen orientation, using the nearest CanvasScaler on itself or
 * a parent. It recomputes on enable and on each orientation change from cScreenOrientationHandler.
 * It also recomputes in Update when m_ScaleType is edited or the scaler search is still pending.
 * OnOrientationChanged blends reference width and aspect-based width by the scaler's match value
 * and picks a scale for each ScaleType. SetScale applies that scale and widens the offsets, so the
 * element's scaled size stays the same.
 */
using UnityEngine;
using UnityEngine.UI;
using ElneRex;

namespace ElneRex.EasyUI
{
	public class cEasyCanvasScaler : MonoBehaviour
	{
		public enum ScaleType
		{
			Width,
			Height,
			Unified
		}

		private CanvasScaler				m_SystemScaler = null;
		/// <summary>
		/// Set when the first scaler search fails; a second failed search destroys this component.
		/// </summary>
		private bool						m_ScaleDirty = false;
		
		public ScaleType					m_ScaleType = ScaleType.Width;
		/// <summary>
		/// The last applied type, compared in Update to notice changes made in the inspector.
		/// </summary>
		private ScaleType					m_ScaleTypeInternal = ScaleType.Width;

		void OnEnable()
		{
			Main.Get<cScreenOrientationHandler>().RegisterListener( OnOrientationChanged, cBaseListenerManager.ePriority.HIGH );
			OnOrientationChanged();
		}

		private void UnregisterListener()
		{
			cScreenOrientationHandler orientationHandler = Main.GetIfExists<cScreenOrientationHandler>();

			if ( orientationHandler != null )
			{
				orientationHandler.UnregisterListener( OnOrientationChanged, cBaseListenerManager.ePriority.HIGH );
			}
		}

		void OnDisable()
		{
			UnregisterListener();
		}

		void Update()
		{
			// Retries every frame while the scaler is still missing.
			if ( m_ScaleDirty || m_ScaleType != m_ScaleTypeInternal )
			{
				m_ScaleTypeInternal = m_ScaleType;
				OnOrientationChanged();
			}
		}

		bool SetCanvasScalerInParents( Transform root )
		{
			// Cached after the first hit, so later calls skip the walk up the hierarchy.
			if ( m_SystemScaler != null ) return true;

			if ( root == null )
			{
				if ( m_ScaleDirty )
				{
					Object.Destroy( this );
				}
				else
				{
					m_ScaleDirty = true;
				}
				return false;
			}

			// Checks root first, then each parent in turn.
			m_SystemScaler = root.GetComponent<CanvasScaler>();
			
			if ( m_SystemScaler != null )
			{
				m_ScaleDirty = false;
				return true;
			}

			return SetCanvasScalerInParents( root.parent );
		}

		void OnOrientationChanged()
		{
			if ( !SetCanvasScalerInParents( transform ) ) return;

			// magicNumber = (refY * aspect)^match * refX^(1 - match). Example: for a 1920x1080
			// reference, aspect 1.5 and match 0.5 it is sqrt(1620 * 1920) ≈ 1763.6; match 0 gives
			// 1920 and match 1 gives 1620.
			float magicNumber = Mathf.Pow( m_SystemScaler.referenceResolution.y * Main.Get<cScreenOrientationHandler>().GetAspect(), m_SystemScaler.matchWidthOrHeight)
				* Mathf.Pow( m_SystemScaler.referenceResolution.x, ( 1.0f - m_SystemScaler.matchWidthOrHeight ) );

			switch ( m_ScaleType )
			{
				case ScaleType.Width:
					// Continuing the example, Width gives 1763.6 / 1080 ≈ 1.63, Height gives 1920
					// / 1763.6 ≈ 1.09, and Unified keeps 1.
					SetScale( magicNumber / m_SystemScaler.referenceResolution.y, magicNumber );
					break;
				case ScaleType.Height:
					SetScale( m_SystemScaler.referenceResolution.x / magicNumber, magicNumber );
					break;
				case ScaleType.Unified:
					SetScale( 1.0f, magicNumber );
					break;
			}
		}

		void SetScale( float scale, float magicNumber )
		{
			// A root transform is left untouched.
			if ( transform.parent == null )return;
			
			transform.localScale = Vector3.one * scale;
			
			// Half the extra local size on each side, e.g. magicNumber 1000 and scale 0.5 give
			// (2000 - 1000) * 0.5 = 500; the vertical offset is that value divided by the aspect.
			float diff = ((magicNumber / scale) - magicNumber ) * 0.5f;
			// Set offsets in local space
			Vector2 localRight = new Vector2( diff, diff / Main.Get<cScreenOrientationHandler>().GetAspect() );
			Vector2 localLeft = new Vector2( -localRight.x, -localRight.y );
			
			RectTransform rectT = GetComponent<RectTransform>();
			
			RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
			
			// Convert to parent space
			if ( parentRect != null )
			{
				// Offsets are scaled by the parent's anchor span.
				Vector2 parentLocalScale = parentRect.anchorMax - parentRect.anchorMin;
				
				localRight.x *= parentLocalScale.x;
				localRight.y *= parentLocalScale.y;
				localLeft.x *= parentLocalScale.x;
				localLeft.y *= parentLocalScale.y;
			}
			
			// Convert from local to parent space
			Vector2 deltaLeft = localLeft - rectT.offsetMin;
			
			Vector2 deltaRight = localRight - rectT.offsetMax;
			
			Vector2 localScale = rectT.anchorMax - rectT.anchorMin;
			
			deltaLeft.x *= localScale.x;
			deltaLeft.y *= localScale.y;
			
			deltaRight.x *= localScale.x;
			deltaRight.y *= localScale.y;
			
			rectT.offsetMin += deltaLeft;
			rectT.offsetMax += deltaRight;
		}

	}
}
