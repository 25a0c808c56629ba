/*
 * Gives managers one shared lifecycle. On Start, a manager asks Main for an existing instance of
 * its own runtime type and destroys its GameObject if that instance is a different one. Otherwise
 * it runs its one-time initialisation. Registering a visual root also initialises first, so
 * OnInitialise has run before OnVisualRootRegistered fires, even when registration comes before
 * Start. Destruction runs OnDeinitialise and then hands the manager to Main.Drop.
 */
using UnityEngine;
using ElneRex.EasyUI;

namespace ElneRex
{
    public class cBaseManager : MonoBehaviour
    {
        public enum VisibilityState
        {
            Hide = 0,
            Show = 1,
            Toggle = 2,
        }

        protected cBaseVisualRoot m_VisualRoot;
        private bool m_Initialised;

        public void RegisterVisualRoot(cBaseVisualRoot visual)
        {
            Initialise();

            // Only the first registered root is kept, but every registration still calls
            // OnVisualRootRegistered.
            if (m_VisualRoot == null)
            {
                m_VisualRoot = visual;
            }

            OnVisualRootRegistered();
        }

        public void UnregisterVisualRoot(cBaseVisualRoot visual)
        {
            if (m_VisualRoot == visual)
            {
                m_VisualRoot = null;
            }
        }

        void OnDestroy()
        {
            OnDeinitialise();
            Main.Drop(this);
        }

        private void Initialise()
        {
            // The flag makes OnInitialise run once, whether RegisterVisualRoot or Start calls it
            // first.
            if (!m_Initialised)
            {
                OnInitialise();
                m_Initialised = true;
            }
        }

        void Start()
        {
            cBaseManager existing = Main.GetIfExists(GetType());

            if (existing != null && existing != this)
            {
                Destroy(gameObject);
                return;
            }

            Initialise();
        }

        public void VisualDisabled(cBaseVisualRoot sourceRoot)
        {
            // Disable notices from any root other than the one kept are ignored.
            if (sourceRoot == m_VisualRoot)
            {
                OnVisualDisable();
            }
        }

        protected virtual void OnDeinitialise()
        {
        }

        protected virtual void OnInitialise()
        {
        }

        protected virtual void OnVisualDisable()
        {
        }

        protected virtual void OnVisualRootRegistered()
        {
        }
    }
}
