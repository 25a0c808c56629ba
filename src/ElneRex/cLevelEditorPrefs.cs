/*
 * Sets the context manager to m_Context when the scene object starts.
 */
using UnityEngine;

namespace ElneRex
{
    public class cLevelEditorPrefs : MonoBehaviour
    {
        public int m_Context;
        public int m_LastEditedLevel;

        // Use this for initialization
        void Start()
        {
            Main.Get<cContextManager>().SetContext(m_Context);
        }
    }
}
