/*
 * Places one instance of a template under a descendant found by a path of names. GetPath records a
 * descendant's name path, leaf first, and GetRootInChildren follows such a path back down from
 * this transform. On enable the root is resolved once if unassigned and the template is
 * instantiated once. The instance is then parented under the root with the template's local scale
 * and position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex.EasyUI
{
    public class cPathElementContainer : MonoBehaviour
    {
        public Transform m_TemplateObject;
        public string[] m_Path;

        public Transform m_Root;
        private Transform m_InstanceObject;

        void OnEnable()
        {
            if (m_Root == null)
            {
                m_Root = GetRootInChildren(m_Path);
            }

            if (m_InstanceObject == null)
            {
                m_InstanceObject = GameObject.Instantiate(m_TemplateObject);
            }

            if (m_InstanceObject == null || m_Root == null)
            {
                return;
            }

            m_InstanceObject.parent = m_Root;
            m_InstanceObject.localScale = m_TemplateObject.localScale;
            m_InstanceObject.localPosition = m_TemplateObject.localPosition;
        }

        public string[] GetPath(Transform child)
        {
            List<string> path = new List<string>();
            // The walk stops at this transform or above the scene root; reaching null means the
            // child is not below this transform, and null is returned.
            while (child != transform && child != null)
            {
                path.Add(child.name);
                child = child.parent;
            }

            if (child == null)
            {
                return null;
            }

            return path.ToArray();
        }

        public Transform GetRootInChildren(string[] path)
        {
            Transform parent = transform;
            bool found = false;
            // Walks the path from its last entry, the name nearest this transform. Example: for
            // this/A/B, GetPath(B) gives ["B","A"], so A is found first, then B. The first child
            // with a matching name wins, and an empty path returns this transform.
            for (int i = path.Length - 1; i >= 0; --i)
            {
                found = false;
                for (int j = 0; j < parent.childCount; ++j)
                {
                    if (parent.GetChild(j).name == path[i])
                    {
                        parent = parent.GetChild(j);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return null;
                }
            }

            return parent;
        }
    }
}
