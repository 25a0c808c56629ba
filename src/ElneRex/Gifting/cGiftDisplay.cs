/*
 * Shows one group of received gifts or gift requests as a row of sender avatars plus name and
 * count text, and lets the player accept them all at once. A container fills it by calling Reset,
 * then AddGift for each gift, then SetupDisplay. The gift type set through SetupGiftType decides
 * what accepting does. Accepting sent gifts processes each one through cGiftManager and counts the
 * successes in m_NumItemsToGive, which GetValue exposes. Accepting requests sends a gift back to
 * every requester, deletes the requests and clears the display, while subclasses supply the label
 * text and any follow-up actions.
 */
namespace ElneRex.Gifting
{
    using System.Collections.Generic;
    using TMPro;
    using ElneRex.EasyEvent;

    using UIImage = UnityEngine.UI.Image;
    using Texture2D = UnityEngine.Texture2D;
    using UnityEngine;

    using cSocialPlayer = ElneRex.ZendeNor.cSocialPlayer;
    using cSocialPlayerManager = ElneRex.ZendeNor.cSocialPlayerManager;
    using eSocialType = ElneRex.ZendeNor.eSocialType;

    using I2.Loc;

    public class cGiftDisplay : InvokableListenerBehaviour, IValuable
    {
        /// <summary>
        /// Caps how many entries AddGift accepts; SetMaxGiftsPerItem can change it at run time.
        /// </summary>
        public int m_MaxItemsToDisplay = 5;
        /// <summary>
        /// Entries keep the order they were added in; an entry whose player is null stays in the
        /// list but is skipped when displaying, processing and replying, though AcceptRequests
        /// still deletes its request.
        /// </summary>
        protected List<cGiftDetails> m_PlayerIds = new List<cGiftDetails>();

        /// <summary>
        /// Avatar slots are filled left to right by valid senders only; slots beyond the number of
        /// valid senders are hidden by SetupDisplay.
        /// </summary>
        public List<UIImage> m_PlayerAvatars = new List<UIImage>();
        public TextMeshProUGUI m_PlayerNames;
        public TextMeshProUGUI m_NumberOfGifts;
        /// <summary>
        /// Zeroed by Reset, SetupDisplay and at the start of each accept path, so it only reflects
        /// the latest accept.
        /// </summary>
        protected int m_NumItemsToGive; // when accepting we need to count how many gifts we can receive

        /// <summary>
        /// Any value other than SEND is handled as a request when accepting.
        /// </summary>
        protected cGiftManager.eGiftType m_GiftType;

        [Tooltip("If you are accepting a request for a gift, a new message will be sent through FB containing a gift, specify the gift ID here (probably a soomla gift id)")]
        public string m_AcceptRequestSendGiftID = "energy_gift_01";
        [Tooltip("If you are accepting a request for a gift, a new message will be sent through FB containing a gift, specify the amount of that given here (probably just 1)")]
        public int m_AcceptRequestSendGiftAmount = 1;
        [Tooltip("If you are accepting a request for a gift, a new message will be sent through FB. Specify the title here")]
        public string m_AcceptRequestFBTitle = "MENU_FREE_GIFT_01";
        [Tooltip("If you are accepting a request for a gift, a new message will be sent through FB. Specify the body here")]
        public string m_AcceptRequestFBBody = "MENU_FREE_GIFT_02";

        /// <summary>
        /// When false, the title and body keys above are sent exactly as written instead of passing
        /// through cGiftManager.Translate.
        /// </summary>
        public bool m_UseTranslation = true;

        /// <summary>
        /// The order of these descriptions matches the indices handled by Invoke.
        /// </summary>
        public override void GetInvokeDescriptions(List<string> reference)
        {
            reference.Add("On Accept Pressed");
            reference.Add("Reset Num Gifts To Give");
        }

        /// <summary>
        /// Index 0 accepts according to m_GiftType and index 1 clears the display; any other index
        /// does nothing.
        /// </summary>
        public override void Invoke(int index)
        {
            switch (index)
            {
                case 0: //  OnAcceptPressed
                    {
                        if (m_GiftType == cGiftManager.eGiftType.SEND)
                        {
                            AcceptGifts();
                        }
                        else
                        {
                            AcceptRequests();
                        }
                        break;
                    }
                case 1: //  Reset Num Gifts To Give
                    {
                        Reset();
                        break;
                    }
            }
        }

        public string GetValueDescription()
        {
            return "Controlled by received gifts";
        }

        /// <summary>
        /// Reports the count from the latest AcceptGifts run, or zero after Reset, SetupDisplay or
        /// AcceptRequests.
        /// </summary>
        public float GetValue()
        {
            return m_NumItemsToGive;
        }

        public void SetMaxGiftsPerItem(int maxGifts)
        {
            m_MaxItemsToDisplay = maxGifts;
        }

        /// <summary>
        /// Clears the entries and the name text and nulls avatar sprites, but leaves avatar objects
        /// active and the gift count text unchanged; SetupDisplay sets those again.
        /// </summary>
        public void Reset()
        {
            m_NumItemsToGive = 0;
            m_PlayerIds.Clear();
            int playerIconsCount = m_PlayerAvatars.Count;
            for (int i = 0; i < playerIconsCount; i++)
            {
                m_PlayerAvatars[i].sprite = null;
            }
            if (m_PlayerNames != null)
            {
                m_PlayerNames.text = string.Empty;
            }
        }

        public void SetupGiftType(cGiftManager.eGiftType giftType)
        {
            m_GiftType = giftType;
        }

        public cGiftManager.eGiftType GetGiftType()
        {
            return m_GiftType;
        }

        /// <summary>
        /// With m_MaxItemsToDisplay at 5, the fifth AddGift succeeds and the sixth returns false
        /// without adding anything.
        /// </summary>
        public bool CanAddGift()
        {
            if (m_PlayerIds.Count >= m_MaxItemsToDisplay)
            {
                return false;
            }
            return true;
        }

        public bool AddGift(string giftID, cSocialPlayer player)
        {
            if (CanAddGift() == false) return false;

            m_PlayerIds.Add(new cGiftDetails(giftID, player));
            return true;
        }

        /// <summary>
        /// Builds the visible state from the entries added since the last Reset and hides the whole
        /// object when no entry has a player with a first name. Each valid entry takes the next
        /// free avatar slot, so with entries [null, Ann, Bob] and three slots, slot 0 is first
        /// hidden and then reused by Ann, Bob gets slot 1, slot 2 is hidden, and GetDisplayText
        /// receives 2 and Ann.
        /// </summary>
        public void SetupDisplay()
        {
            m_NumItemsToGive = 0;

            int iNumPlayerIDs = m_PlayerIds.Count;
            if (iNumPlayerIDs == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            int actualPlayers = 0;
            // Only the first valid player's name is stored here; later names never replace it.
            string lastPlayerName = string.Empty;
            string playerNameText = string.Empty;
            bool hasAddedFirstPlayerName = false;

            for (int i = 0; i < iNumPlayerIDs; ++i)
            {
                // A missing player hides the slot at the current position, which a later valid
                // entry may reactivate.
                if (m_PlayerIds[i].m_SocialPlayer == null)
                {
                    if (m_PlayerAvatars.Count > actualPlayers)
                    {
                        m_PlayerAvatars[actualPlayers].sprite = null;
                        m_PlayerAvatars[actualPlayers].gameObject.SetActive(false);
                    }
                    continue;
                }

                string firstName = m_PlayerIds[i].m_SocialPlayer.GetFirstName(eSocialType.SOCIAL_FACEBOOK);
                if (string.IsNullOrEmpty(firstName))
                {
                    if (m_PlayerAvatars.Count > actualPlayers)
                    {
                        m_PlayerAvatars[actualPlayers].sprite = null;
                        m_PlayerAvatars[actualPlayers].gameObject.SetActive(false);
                    }
                    continue;
                }

                if (hasAddedFirstPlayerName == false)
                {
                    lastPlayerName = firstName;
                    hasAddedFirstPlayerName = true;
                }

                // Valid players beyond the number of avatar slots still count toward actualPlayers
                // and the shown total, but they get no picture.
                if (m_PlayerAvatars.Count > actualPlayers)
                {
                    m_PlayerAvatars[actualPlayers].gameObject.SetActive(true);

                    // The texture is passed by ref, so GetAvatar can replace it; the checks below
                    // read whatever comes back.
                    Texture2D avatarPicture = new Texture2D(130, 130);

                    m_PlayerIds[i].m_SocialPlayer.GetAvatar(eSocialType.SOCIAL_FACEBOOK, ref avatarPicture);
                    // An 8 by 8 result is swapped for the manager's default texture, and if that
                    // is null the slot gets no sprite.
                    if (avatarPicture.width == 8 && avatarPicture.height == 8)
                    {
                        avatarPicture = cSocialPlayerManager.GetInstance().GetDefaultTexture();
                    }
                    if (avatarPicture != null)
                    {
                        // The sprite covers the whole texture, with its pivot at the center.
                        m_PlayerAvatars[actualPlayers].sprite = Sprite.Create(avatarPicture, new Rect(0, 0, avatarPicture.width, avatarPicture.height), new Vector2(0.5f, 0.5f));
                    }
                    else
                    {
                        m_PlayerAvatars[actualPlayers].sprite = null;
                    }
                }
                ++actualPlayers;
            }

            if (actualPlayers == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            else if (actualPlayers < m_PlayerAvatars.Count)
            {
                // Hides slots left over from an earlier, larger group.
                for (int i = actualPlayers; i < m_PlayerAvatars.Count; ++i)
                {
                    m_PlayerAvatars[i].gameObject.SetActive(false);
                }
            }

            // The base GetDisplayText logs an error and returns empty, so a subclass must override
            // it for any name text to show.
            playerNameText = GetDisplayText(actualPlayers, lastPlayerName);
            if (m_PlayerNames != null)
            {
                m_PlayerNames.text = playerNameText;
            }

            if (m_NumberOfGifts != null)
            {
                // Shows the count of valid senders, not of all entries.
                m_NumberOfGifts.text = actualPlayers.ToString();
            }

            if (actualPlayers == 0)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// override this with your specific implementation!
        /// </summary>
        protected virtual string GetDisplayText(int actualPlayers, string playerName)
        {
            Debug.LogError("You need to override GetDisplayText for your specific implementation!");
            return string.Empty;
        }

        /// <summary>
        /// Does nothing unless the gift manager exists. Entries without a player are not processed,
        /// only gifts for which ProcessGift returns true are counted, and the entries stay in the
        /// list afterwards. With three entries, one of them playerless and one failing ProcessGift,
        /// m_NumItemsToGive ends at 1 and AfterAcceptGifts runs; at 0 the hook is skipped.
        /// </summary>
        public void AcceptGifts()
        {
            if (cGiftManager.GetInstance() == null)
            {
                return;
            }

            // now get all the items
            int iNumPlayerIDs = m_PlayerIds.Count;

            // reset this just before we process the items
            m_NumItemsToGive = 0;
            for (int i = 0; i < iNumPlayerIDs; ++i)
            {
                if (m_PlayerIds[i].m_SocialPlayer == null)
                {
                    continue;
                }
                if (cGiftManager.GetInstance().ProcessGift(m_PlayerIds[i].m_GiftID) == true)
                {
                    ++m_NumItemsToGive;
                }
            }

            if (m_NumItemsToGive > 0)
            {
                AfterAcceptGifts();
            }
        }

        /// <summary>
        /// Perform any specific actions you need to, e.g. giving the player the items etc. This is called just after AcceptGifts is called above.
        /// </summary>
        protected virtual void AfterAcceptGifts()
        {
        }

        /// <summary>
        /// Collects the Facebook id of each entry that has a player and sends them all one SendGift
        /// call. It then deletes the request for every entry, playerless ones included, before
        /// clearing the display and calling AfterAcceptRequests.
        /// </summary>
        public void AcceptRequests()
        {
            if (cGiftManager.GetInstance() == null)
            {
                return;
            }

            m_NumItemsToGive = 0;

            // now send gifts back to who ever sent us the request
            int iNumPlayerIDs = m_PlayerIds.Count;

            List<string> giftsToSendTo = new List<string>();

            for (int i = 0; i < iNumPlayerIDs; ++i)
            {
                if (m_PlayerIds[i].m_SocialPlayer == null)
                {
                    continue;
                }
                giftsToSendTo.Add(m_PlayerIds[i].m_SocialPlayer.GetId(eSocialType.SOCIAL_FACEBOOK));
            }

            string giftTitle = m_AcceptRequestFBTitle;
            string giftBody = m_AcceptRequestFBBody;

            if (m_UseTranslation)
            {
                giftTitle = cGiftManager.Translate(m_AcceptRequestFBTitle, true);
                giftBody = cGiftManager.Translate(m_AcceptRequestFBBody, true);
            }

            // The reply goes out with type SEND, carrying m_AcceptRequestSendGiftAmount of the
            // configured gift id.
            cGiftManager.GetInstance().SendGift(giftsToSendTo, m_AcceptRequestSendGiftID, m_AcceptRequestSendGiftAmount, giftTitle, giftBody, cGiftManager.eGiftType.SEND);
            for (int i = 0; i < iNumPlayerIDs; ++i)
            {
                cGiftManager.GetInstance().DeleteRequestFromFB(m_PlayerIds[i].m_GiftID);
            }
            // Reset runs before the hook, so AfterAcceptRequests sees an empty list and an
            // m_NumItemsToGive of zero.
            Reset();
            AfterAcceptRequests();
        }

        /// <summary>
        /// Perform any specific actions you need to, e.g. giving the player the items etc. This is called just after AcceptRequests is called above.
        /// </summary>
        protected virtual void AfterAcceptRequests()
        {
        }
    }
}
