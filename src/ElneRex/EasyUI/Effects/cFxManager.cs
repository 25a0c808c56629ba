/*
 * Spawns visual effects at a transform and releases them, but does nothing while the puzzle
 * manager reports AIActive. Effect instances come from the base manager's m_VisualRoot, cast to
 * cVfxVisualRoot, either by template or by index. Each instance is placed at the source's world
 * position with unit scale and identity rotation, optionally parented to the source, and then
 * activated. The enum overload instead fires an event list configured in m_Effects. Instances are
 * later destroyed or only deactivated through ReleaseParticle, or destroyed all at once under a
 * node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElneRex.EasyEvent;

namespace ElneRex.EasyUI.Effects
{
    [System.Serializable]
    public class cEffectEntry
    {
        /// <summary>
        /// Event list fired by TriggerEffect(eEffects, ...); the entry's position in m_Effects is
        /// the enum value it answers to.
        /// </summary>
        public cEasyEventList m_EventList;
    }

    [System.Serializable]
    public class cFxManager : cBaseManager
    {
        [SerializeField]
        public List<cEffectEntry> m_Effects;

        public void TriggerEffect(cVfxContainer template, Transform sourceRoot)
        {
            if (Main.Get<cPuzzleManager>().AIActive)
            {
                return;
            }

            if (template == null)
            {
                return;
            }

            // Only a template built for the current quality level is spawned; any other template
            // is ignored silently.
            if (QualitySettings.GetQualityLevel() != template.m_QualityLevel)
            {
                return;
            }

            cVfxContainer instance = (m_VisualRoot as cVfxVisualRoot).GetEffect(template);
            Transform source = sourceRoot;
            if (instance.m_Attach)
            {
                // Parenting happens before the transform is set, so the position written below
                // lands on the source whether or not the instance is attached.
                instance.transform.SetParent(source);
            }

            instance.transform.localScale = Vector3.one;
            instance.transform.position = source.position;
            instance.transform.rotation = Quaternion.identity;
            instance.gameObject.SetActive(true);
        }

        public void TriggerEffect(eEffects effect, Transform transform)
        {
            if (Main.Get<cPuzzleManager>().AIActive)
            {
                return;
            }

            // The event list targets the first child when there is one, otherwise the transform
            // itself; the enum value is cast straight to an index into m_Effects.
            if (transform.childCount > 0 && transform.GetChild(0))
            {
                m_Effects[(int)effect].m_EventList.Invoke(transform.GetChild(0));
            }
            else
            {
                m_Effects[(int)effect].m_EventList.Invoke(transform);
            }
        }

        public cVfxContainer TriggerEffectFeedback(int effectIndex, Transform sourceRoot)
        {
            // GetIfExists lets this run when no puzzle manager is present, whereas TriggerEffect
            // uses Get.
            cPuzzleManager instancePuzzleManager = Main.GetIfExists<cPuzzleManager>();
            if (instancePuzzleManager && instancePuzzleManager.AIActive)
            {
                return null;
            }

            cVfxVisualRoot root = m_VisualRoot as cVfxVisualRoot;
            if (root == null)
            {
                return null;
            }

            cVfxContainer instance = root.GetEffect(effectIndex);
            if (instance == null)
            {            
                return null;
            }   

            // The instance passes if any cVfxContainer on its GameObject matches the current
            // quality level, not only the one returned by GetEffect.
            bool containsQualityMatchingEffect = false;
            Component[] components = instance.gameObject.GetComponents<cVfxContainer>();
            for (int i = 0; i < components.Length; ++i)
            {
                cVfxContainer curInstance = components[i] as cVfxContainer;
                if (curInstance && curInstance.m_QualityLevel == QualitySettings.GetQualityLevel())
                {
                    containsQualityMatchingEffect = true;
                }
            }

            // The instance is deactivated before the quality check, so a rejected instance is left
            // inactive and null is returned.
            instance.gameObject.SetActive(false);
            if (!containsQualityMatchingEffect)
            {
                return null;
            }   

            // Particle systems are stopped and deactivated here and restarted only after the
            // instance has been moved and reactivated, so every trigger replays them from the
            // start at the new position.
            ParticleSystem[] PS = instance.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < PS.Length; ++i)
            {
                PS[i].Stop();
                PS[i].gameObject.SetActive(false);
            }

            Transform source = sourceRoot;
            if (instance.m_Attach)
            {
                instance.transform.parent = source;
            }

            instance.transform.localScale = Vector3.one;
            instance.transform.position = source.position;
            instance.transform.rotation = Quaternion.identity;
            instance.gameObject.SetActive(true);

            for (int i = 0; i < PS.Length; ++i)
            {
                PS[i].gameObject.SetActive(true);
                PS[i].Play();
            }

            // When the source's parent carries a cGem flagged as teleported, the freshly shown
            // instance is hidden again and the gem's orb-effects flag is cleared; the instance is
            // still returned.
            if (effectIndex == 113 && source.parent) // an orb
            {
                cGem gem = source.parent.GetComponent<cGem>();
                if (gem && gem.m_bWasTeleported)
                {
                    gem.m_bOrbEffects = false;
                    instance.gameObject.SetActive(false);
                }
            }

            return instance;
        }

        public void ReleaseParticle(cVfxContainer source, bool DestroyOnFinish)
        {
            // true destroys the effect's GameObject; false only deactivates it and leaves it in
            // the scene.
            if (DestroyOnFinish)
            {
                GameObject.Destroy(source.gameObject);
            }
            else
            {
                source.gameObject.SetActive(false);
            }
        }

        public void ReleaseAllParticlesOnObject(GameObject node)
        {
            cVfxVisualRoot root = m_VisualRoot as cVfxVisualRoot;
            if (root == null)
            {
                return;
            }

            // includeInactive is true, so hidden effects are destroyed too; a cVfxContainer on the
            // node itself is included, which destroys the node.
            cVfxContainer[] effects = node.GetComponentsInChildren<cVfxContainer>(true);
            for (int i = 0; i < effects.Length; ++i)
            {
                if (effects[i])
                {
                    GameObject.Destroy(effects[i].gameObject);
                }
            }
        }
    }
}
