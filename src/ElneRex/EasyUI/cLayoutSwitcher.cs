/*
 * Keeps one of two layout roots active to match the screen orientation reported by
 * cScreenOrientationHandler. It listens for orientation changes while enabled and applies the
 * current orientation as soon as it is enabled. Shared items are moved between a portrait parent
 * and a landscape parent on each change, keeping their scale and, for RectTransforms, their
 * anchored position and size.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex.EasyUI
{
    public class cLayoutSwitcher : MonoBehaviour
    {
        /// <summary>
        /// Either layout may be null; only the assigned ones are toggled.
        /// </summary>
        public Transform _PortraitLayout;
        public Transform _LandscapeLayout;

        // Set of items that must be shared between different containers
        [System.Serializable]
        public class SharedItem
        {
            /// <summary>
            /// Object moved to m_PortraitParent or m_LandscapeParent when the orientation changes.
            /// </summary>
            public GameObject m_Target;
            public Transform m_PortraitParent;
            public Transform m_LandscapeParent;
        }

        public List<SharedItem> m_SharedItems;


        void OnEnable()
        {
            Main.Get<cScreenOrientationHandler>().RegisterListener(OnOrientationChanged, cBaseListenerManager.ePriority.NORMAL);
            OnOrientationChanged();
        }

        void OnDisable()
        {
            var _instance = Main.GetIfExists<cScreenOrientationHandler>();
            if (_instance)
            {
                _instance.UnregisterListener(OnOrientationChanged, cBaseListenerManager.ePriority.NORMAL);
            }
        }

        private void SetSharedItemsParent(ScreenOrientation orientation)
        {
            if (m_SharedItems == null)
            {
                return;
            }

            for (int i = 0; i < m_SharedItems.Count; ++i)
            {
                if (m_SharedItems[i].m_Target == null)
                {
                    continue;
                }

                // Layout values are captured before reparenting and written back afterwards, so
                // the item keeps the same local layout under its new parent.
                Vector3 refPosition = Vector3.zero;
                Vector3 refSize = Vector3.zero;

                var rect = m_SharedItems[i].m_Target.GetComponent<RectTransform>();
                if (rect != null)
                {
                    refPosition = rect.anchoredPosition;
                    refSize = rect.sizeDelta;
                }

                var refScale = m_SharedItems[i].m_Target.transform.localScale;

                // Any orientation other than Portrait selects the landscape parent;
                // OnOrientationChanged passes LandscapeLeft for every landscape case.
                m_SharedItems[i].m_Target.transform.SetParent(orientation == ScreenOrientation.Portrait ? m_SharedItems[i].m_PortraitParent : m_SharedItems[i].m_LandscapeParent);
                // Local position and rotation are reset; for a RectTransform the anchored position
                // restored below then overrides the position.
                m_SharedItems[i].m_Target.transform.localPosition = Vector3.zero;
                m_SharedItems[i].m_Target.transform.localRotation = Quaternion.identity;
                m_SharedItems[i].m_Target.transform.localScale = refScale;

                if (rect != null)
                {
                    rect.anchoredPosition = refPosition;
                    rect.sizeDelta = refSize;
                }
            }
        }

        private void OnOrientationChanged()
        {
            // In both branches the target layout is activated before the shared items are moved
            // into it, and the other layout is deactivated last.
            if (Main.Get<cScreenOrientationHandler>().IsLandscape())
            {
                if (_LandscapeLayout != null)
                {
                    _LandscapeLayout.gameObject.SetActive(true);
                }

                SetSharedItemsParent(ScreenOrientation.LandscapeLeft);

                if (_PortraitLayout != null)
                {
                    _PortraitLayout.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_PortraitLayout != null)
                {
                    _PortraitLayout.gameObject.SetActive(true);
                }

                SetSharedItemsParent(ScreenOrientation.Portrait);

                if (_LandscapeLayout != null)
                {
                    _LandscapeLayout.gameObject.SetActive(false);
                }
            }
        }
    }
}
