/*
 * Registry of element containers, grouped first by the generic type argument and then by element
 * index, with a list per index so several containers can share one index. SetVisibility and
 * GetVisibility look up a registered index and change or read the content instances of its
 * containers. Every public method first calls OnInitialise, which builds the registry only once,
 * so registration works even before the manager's own initialisation. OnDeinitialise drops the
 * registry, so the next call rebuilds it empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyUI
{
    public class cElementManager : cBaseManager
    {
        // Registered elements
        private Dictionary<Type, Dictionary<int, List<cElementContainer>>> m_ElementContainers;
        /// <summary>
        /// Guards OnInitialise so the registry is created once and later calls keep its contents.
        /// </summary>
        private bool m_OnInitialiseCompleted;

        protected override void OnInitialise()
        {
            if (m_OnInitialiseCompleted)
            {
                return;
            }

    
            // Separate lists for each type...
            m_ElementContainers = new Dictionary<Type, Dictionary<int, List<cElementContainer>>>();
            m_OnInitialiseCompleted = true;
        }

        protected override void OnDeinitialise()
        {
            m_ElementContainers = null;
            m_OnInitialiseCompleted = false;
        }

        public void RegisterContainer<T>(int elementIndex, T target)
            where T : cElementContainer
        {
            OnInitialise();

            // Create generic type dictionary if it doesn't exist
            if (!m_ElementContainers.ContainsKey(typeof(T)))
            {
                m_ElementContainers[typeof(T)] = new Dictionary<int, List<cElementContainer>>();
            }

            // Create dictionary destined to hold all elements with the same ID if it doesn't exist
            if (!m_ElementContainers[typeof(T)].ContainsKey(elementIndex))
            {
                m_ElementContainers[typeof(T)][elementIndex] = new List<cElementContainer>();
            }
            
            // There is no duplicate check: registering the same container twice adds it twice, and
            // each ReleaseContainer call removes one entry.
            m_ElementContainers[typeof(T)][elementIndex].Add(target);
        }

        public void ReleaseContainer<T>(int elementIndex, T target)
            where T : cElementContainer
        {
            OnInitialise();
            if (m_ElementContainers.ContainsKey(typeof(T)))
            {
                if (m_ElementContainers[typeof(T)].ContainsKey(elementIndex))
                {
                    // Releasing an unknown type, index or container does nothing; an index whose
                    // list becomes empty stays registered.
                    m_ElementContainers[typeof(T)][elementIndex].Remove(target);
                }
            }
        }

        public void SetVisibility<T>(int elementIndex, VisibilityState state)
        {
            OnInitialise();
            // Throws for an index never registered under typeof(T); an index with an empty list
            // passes and changes nothing.
            if (m_ElementContainers.ContainsKey(typeof(T)) == false || m_ElementContainers[typeof(T)].ContainsKey(elementIndex) == false)
            {
                throw new System.Exception("cElementManager::SetVisibility WARNING: Invalid operation; Element of type " + typeof(T) + " with ID #" + elementIndex + " is not registered");
            }

            List<cElementContainer> container = m_ElementContainers[typeof(T)][elementIndex];
            for (int i = 0; i < container.Count; ++i)
            {
                // Destroyed containers compare equal to null through Unity's object comparison and
                // are skipped with a warning.
                if (container[i] == null)
                {
                    Debug.LogWarning("Object of type " + typeof(T) + " with ID# " + elementIndex + " doesn't exist anymore");
                    continue;
                }

                // Containers whose content instance does not exist yet are skipped, so Show does
                // not create content.
                if (container[i].m_ContentInstance == null)
                {
                    Debug.LogWarning("cElementManager::SetVisibility ERROR: ContentInstance of " + container[i] + " is not defined");
                    continue;
                }

                // Toggle is decided per container from its own activeSelf; Show yields true and
                // any other state yields false.
                bool state1 = (state == VisibilityState.Toggle && !container[i].m_ContentInstance.activeSelf) || state == VisibilityState.Show;
                container[i].TrySetVisibility(state1);
            }
        }

        public bool GetVisibility<T>(int elementIndex)
        {
            OnInitialise();
            if (m_ElementContainers.ContainsKey(typeof(T)) == false || m_ElementContainers[typeof(T)].ContainsKey(elementIndex) == false)
            {
                throw new System.Exception("cElementManager::SetVisibility WARNING: Invalid operation; Element of type " + typeof(T) + " with ID #" + elementIndex + " is not registered");
            }

            List<cElementContainer> container = m_ElementContainers[typeof(T)][elementIndex];
            for (int i = 0; i < container.Count; ++i)
            {
                if (container[i] == null)
                {
                    continue;
                }

                if (container[i].m_ContentInstance == null)
                {
                    Debug.LogWarning("cElementManager::SetVisibility ERROR: ContentInstance of " + container[i] + " is not defined");
                    continue;
                }

                // Only the first container that has a content instance is read; the result is
                // false when none has one.
                return (container[i].m_ContentInstance.activeSelf);
            }

            return false;
        }
    }
}
