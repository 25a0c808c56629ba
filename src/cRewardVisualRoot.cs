/*
 * Runs the reward screen. On initialise it builds one scaled clone of a reward container for each
 * configured size. It then restores the current flask (index, reward group, group index) from the
 * backup manager. SetRewardContainer lays reward instances into the animated container and starts
 * its animate-in event. Invoke offers three actions: 0 restores the flask, 1 pops every
 * container's bubbles, and 2 picks a random flask. Registration with the reward manager follows
 * enable and disable.
 */
using System;
using System.Collections.Generic;
using ElneRex.EasyUI;
using UnityEngine;

using CoreText;
using ElneRex.EasyEvent;
using com.ElneRex;
using ElneRex;

public class cRewardVisualRoot : cBaseVisualRoot, IInvokable
{
    [Serializable]
    public class FixedReward
    {
        public int m_PuzzleLevel;
        public cRewardBase m_RewardTemplate;
        public int m_StickerID;
    }

    public cRewardAnimatedContainer m_RewardAnimatedContainer;
    public cRewardContainer m_RewardContainer;
    public TMPro.TextMeshProUGUI m_BannerText;

    public Transform m_NewStickerPopupRoot;
    public Transform m_StoreStickerQueueRoot;

    public InvokableListenerBehaviour m_OnEnableEvent;
    public int m_OnEnableEventFieldIndex;

    public InvokableListenerBehaviour m_OnRewardsAwardedEvent;
    public int m_OnRewardsAwardedEventFieldIndex;

    private float[] m_RewardContainerSlots;
    public List<float> m_RewardContainerSizes;
    private List<cRewardContainer> m_RewardContainers;
    [SerializeField]
    public List<FixedReward> m_FixedRewards;


    public cFlaskBars m_FlaskBars;
    private int m_CurrentFlaskGroup;
    private int m_CurrentFlaskGroupIndex;

    /// <summary>
    /// Adds one clone of the template per entry in `m_RewardContainerSizes`, appending to any
    /// existing list. Each clone is scaled by its size in x and y with z kept at 1, and its
    /// particles by size/128, so size 64 halves start size. A failed attempt does not advance `i`,
    /// so the same size is retried. After 100 failures the loop stops.
    /// </summary>
    private void CreateRewardContainers()
    {
        if (m_RewardContainers == null)
            m_RewardContainers = new List<cRewardContainer>();

        //I have no idea why, but prevent crazy loop with this.
        for (int i = 0, deadlock = 0; i < m_RewardContainerSizes.Count && deadlock < 100; )
        {
            try
            {
                cRewardContainer container = Instantiate(m_RewardContainer);
                m_RewardContainers.Add(container);

                container.transform.SetParent(transform);
                SyncRectTransform(container.GetComponent<RectTransform>(), m_RewardContainer.GetComponent<RectTransform>());

                Vector3 scale = Vector3.one * m_RewardContainerSizes[m_RewardContainers.Count - 1];
                scale.z = 1;

                container.transform.localScale = scale;
                container.name = "RewardContainer" + (m_RewardContainers.Count - 1);

                ScaleParticles(container.transform, m_RewardContainerSizes[m_RewardContainers.Count - 1] / 128);
                i++;
            }
            catch
            {
                deadlock++;
                continue;
            }
        }
    }

    /// <summary>
    /// Multiplies the start size of every active particle system under the root, the root included.
    /// </summary>
    private void ScaleParticles(Transform root, float relativeSize)
    {
        ParticleSystem[] systems = root.gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].startSize *= relativeSize;
        }
    }

    /// <summary>
    /// Instances without a template are skipped. Each placed instance is offset by 15 units per
    /// index on all three axes: index 2 sits at (30, 30, 30). The null checks only log, so a null
    /// reference is then thrown and caught by the outer handler. Any failure ends the call after
    /// logging, and the animate-in event does not fire.
    /// </summary>
    public void SetRewardContainer(List<cRewardBase> instances, Vector3 position)
    {
        try
        {
            if (m_RewardAnimatedContainer == null)
            {
                Debug.LogError("No Reward Animated Container");
            }
            m_RewardAnimatedContainer.gameObject.SetActive(true);
            m_RewardAnimatedContainer.Clear();
            m_RewardAnimatedContainer.m_TargetRewards = instances;
            m_RewardAnimatedContainer.transform.position = position;

            for (int i = 0; i < instances.Count; i++)
            {
                if (instances[i].m_Template == null)
                    continue;

                if (m_RewardAnimatedContainer.m_AnimatedContainer == null)
                {
                    Debug.LogError("No Reward Animated Container");
                }
                instances[i].transform.SetParent(m_RewardAnimatedContainer.m_AnimatedContainer, false);


                RectTransform instanceRect = instances[i].GetComponent<RectTransform>();
                RectTransform instanceTemplateRect = instances[i].m_Template.GetComponent<RectTransform>();

                if (instanceRect == null || instanceTemplateRect == null)
                {
                    Debug.LogError("instance rect or instance template rect is null");
                }
                SyncRectTransform(instances[i].GetComponent<RectTransform>(), instances[i].m_Template.GetComponent<RectTransform>());
                instances[i].transform.localPosition = (Vector3.one * 15) * i;
            }

            m_RewardAnimatedContainer.m_AnimateInEvent.Invoke(m_RewardAnimatedContainer.m_AnimateInEventFieldIndex);
        }
        catch
        {
            Debug.LogError("An error occured when trying to set the reward container");
            return;
        }
    }

    /// <summary>
    /// The flask index starts at -1 before the containers exist. Invoke(0) then restores the saved
    /// flask or generates the first one.
    /// </summary>
    protected override void OnInitialise()
    {
        m_CurrentFlaskIndex = -1;
        CreateRewardContainers();
        Invoke(0); //RestoreFlask
    }

    protected override void OnDeinitialise()
    {
    }

    private void OnDisable()
    {
        cRewardManager manager = Main.GetIfExists<cRewardManager>();
        if (manager != null)
            manager.UnregisterVisualRoot(this);
    }

    private int m_StarsUsed;
    private int m_RewardsFinished;


    /// <summary>
    /// Counters and the random bubble amount are reset on each enable, before the enable event
    /// fires and the root registers.
    /// </summary>
    private void OnEnable()
    {
        m_StarsUsed = 0;
        m_RewardsFinished = 0;
        Main.Get<cRewardManager>().ResetRandomBubbleAmountBeforeReward();
        m_OnEnableEvent.Invoke(m_OnEnableEventFieldIndex);
        Main.Get<cRewardManager>().RegisterVisualRoot(this);
    }

    public int m_CurrentFlaskIndex { get; private set; }

    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Restore Flask");
        reference.Add("Pop All the Bubbles");
        reference.Add("Generate New Flask");
    }

    /// <summary>
    /// Asks for the reward at the next flask index, then backs up the predicted group and group
    /// index right away.
    /// </summary>
    public void PredictNewFlaskReward(out cRewardManager.eRewardGroup group, out int index)
    {
        group = Main.Get<cRewardManager>().PredicateNextReward(m_CurrentFlaskIndex + 1, out index);
        Main.Get<cBackupManager>().BackupFlaskGroup((int)group);
        Main.Get<cBackupManager>().BackupFlaskGroupIndex(index);
    }

    /// <summary>
    /// The group index is written straight into its field through `out`. The current flask index is
    /// backed up before the bars are set up.
    /// </summary>
    public void GenerateNewFlask()
    {
        cRewardManager.eRewardGroup group;
        PredictNewFlaskReward(out group, out m_CurrentFlaskGroupIndex);
        m_CurrentFlaskGroup = (int)group;
        Main.Get<cBackupManager>().BackupFlaskIndex(m_CurrentFlaskIndex);
        m_FlaskBars.InitialiseFlask(m_CurrentFlaskIndex, (cRewardManager.eRewardGroup)m_CurrentFlaskGroup, m_CurrentFlaskGroupIndex);
    }

    public void Invoke(int index)
    {
        switch (index)
        {
            // A saved index of -1 means nothing is stored, so generation starts from flask 0. A
            // group of -1, or one at or past `Count`, falls through to case 2. Otherwise the bars
            // are rebuilt from the saved values.
            case 0:
                m_CurrentFlaskIndex = Main.Get<cBackupManager>().RestoreFlaskIndex();
                m_CurrentFlaskGroup = Main.Get<cBackupManager>().RestoreFlaskGroup();
                m_CurrentFlaskGroupIndex = Main.Get<cBackupManager>().RestoreFlaskGroupIndex();
                if (m_CurrentFlaskIndex == -1)
                {
                    m_CurrentFlaskIndex = 0;
                    GenerateNewFlask();
                }
                else if (m_CurrentFlaskGroup == -1 || m_CurrentFlaskGroup >= (int)cRewardManager.eRewardGroup.Count) //end level
                {
                    //I can't fathom why but to remain in the right condition we must invoke this. Take a look at cRewardContainer.RewardsAreFinished.
                    Invoke(2);
                }
                else
                {
                    m_FlaskBars.InitialiseFlask(m_CurrentFlaskIndex, (cRewardManager.eRewardGroup)m_CurrentFlaskGroup, m_CurrentFlaskGroupIndex);
                }
                break;
            case 1:
                for (int i = 0; i < m_RewardContainers.Count; i++)
                {
                    m_RewardContainers[i].BubblePop();
                }
                break;
            case 2:
                // The integer Range excludes its maximum, so 3 overrides give 0, 1 or 2.
                m_CurrentFlaskIndex = UnityEngine.Random.Range(0, m_FlaskBars.m_CapOverrides.Count);
                GenerateNewFlask();
                break;
        }
    }
    public ElneRex.cContextMask _StarContainerContextMask;

}
