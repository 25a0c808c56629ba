/*
 * Checks each frame until the store manager exists and reports its initialisation done, then sets
 * the context manager to m_Context once.
 */
using UnityEngine;
using ElneRex.Store;

namespace ElneRex
{
    public class cScenePrefs : MonoBehaviour
    {
        public int m_Context;
        private bool m_InitComplete;

        void Start()
        {

        }

        void Update()
        {
            if (!m_InitComplete && cFatStoreManager.GetInstance() != null && cFatStoreManager.GetInstance().HasSoomlaBeenInitialised())
            {
                Main.Get<cContextManager>().SetContext(m_Context);
                m_InitComplete = true;
            }
        }
    }
}
