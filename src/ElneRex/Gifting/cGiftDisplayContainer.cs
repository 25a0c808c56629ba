/*
 * Fills a layout container with cGiftDisplay rows for received gifts and gift requests, grouped by
 * gift id and split into rows of at most m_MaxGiftsPerItem gifts. SetupItems rebuilds everything
 * when the object is enabled, when gifts finish downloading and on logout. While not connected to
 * Facebook, it hides every row and shows the login item. Each gift id in m_GiftTypesToProcess owns
 * one contiguous block in the send list and one in the request list, in settings order. Blocks
 * only grow: rows are instantiated from the templates when needed and are hidden, never destroyed,
 * when not.
 */
namespace ElneRex.Gifting
{
    using System;
    using System.Collections.Generic;
    using cFacebookManager = ElneRex.ZendeNor.cFacebookManager;
    using cSocialPlayerManager = ElneRex.ZendeNor.cSocialPlayerManager;

    using UnityEngine;

    /// <summary>
    /// Pairs one gift id with the templates for its sent-gift rows and its request rows; SetupItems
    /// skips any entry that is missing the id or either template.
    /// </summary>
    [System.Serializable]
    public class cGiftDisplaySettings
    {
        [Tooltip("Display template if this is for your receiving a gift")]
        public GameObject m_GiftDisplayTemplate;
        [Tooltip("Display template if this is you receiving a request for a gift")]
        public GameObject m_GiftDisplayTemplate_Request;
        [Tooltip("IDs which should be processed (e.g. energy_gift_01). They will be split into their own groups, but put these in priority order")]
        public string m_GiftTypeId = string.Empty;
    }

    public class cGiftDisplayContainer : MonoBehaviour
    {
        public GameObject m_Container;
        public GameObject m_FacebookLoginItem;
        public GameObject m_InviteFriendsItem;

        [Tooltip("List the IDs which should be processed (e.g. energy_gift_01) alog with their display templates. They will be split into their own groups, but put these in priority order")]
        public cGiftDisplaySettings[] m_GiftTypesToProcess;
        /// <summary>
        /// Rows per gift id are the unprocessed gift count divided by this value, rounded up.
        /// </summary>
        public int m_MaxGiftsPerItem = 5;

        List<cGiftDisplay> m_GiftDisplayItems = new List<cGiftDisplay>();
        List<cGiftDisplay> m_GiftDisplayItemsRequest = new List<cGiftDisplay>();
        /// <summary>
        /// Counts how many rows each type-and-id pair owns, keyed like SEND:energy_gift_01, which
        /// also gives the length of each block when computing the next block's offset.
        /// </summary>
        Dictionary<string, int> m_OwnedItemCounts = new Dictionary<string, int>();

        /// <summary>
        /// On first enable this runs before Start, so the first setup happens here, and only when
        /// both managers exist.
        /// </summary>
        void OnEnable()
        {
            if (cSocialPlayerManager.GetInstance() == null)
            {
                return;
            }

            if (cGiftManager.GetInstance() == null)
            {
                return;
            }
            SetupItems();
        }

        void Start()
        {
            // The events are static, so the matching removals in OnDestroy stop a destroyed
            // container from being called.
            cGiftManager.OnGiftsDownloaded += SetupItems;
	        cFacebookManager.OnFBLogout += SetupItems;
        }

        void OnDestroy()
        {
            cGiftManager.OnGiftsDownloaded -= SetupItems;
	        cFacebookManager.OnFBLogout -= SetupItems;
        }

        void SetupItems()
        {
            if (cSocialPlayerManager.GetInstance().IsConnetedToFacebook() == false)
            {
                int countGiftItems = m_GiftDisplayItems.Count;
                for (int i = 0; i < countGiftItems; ++i)
                {
                    m_GiftDisplayItems[i].Reset();
                    m_GiftDisplayItems[i].gameObject.SetActive(false);
                }

                countGiftItems = m_GiftDisplayItemsRequest.Count;
                for (int i = 0; i < countGiftItems; ++i)
                {
                    m_GiftDisplayItemsRequest[i].Reset();
                    m_GiftDisplayItemsRequest[i].gameObject.SetActive(false);
                }

                if (m_FacebookLoginItem != null)
                {
                    m_FacebookLoginItem.gameObject.SetActive(true);
                }

                if (m_InviteFriendsItem != null)
                {
                    m_InviteFriendsItem.gameObject.SetActive(false);
                }

                return;
            }

            if (m_FacebookLoginItem != null)
            {
                m_FacebookLoginItem.gameObject.SetActive(false);
            }

            if (m_InviteFriendsItem != null)
            {
                m_InviteFriendsItem.gameObject.SetActive(true);
            }

            if (m_Container == null)
            {
                return;
            }

            // now do the gifts
            int iNumGiftTypesToProcess = m_GiftTypesToProcess.Length;

            // These are running totals of the rows that earlier gift ids own in each list. They
            // restart at zero on every call, so the blocks are found again in settings order.
            int giftItemsOffsetIndex = 0;
            int requestItemsOffsetIndex = 0;
            for (int i = 0; i < iNumGiftTypesToProcess; ++i)
            {
                if (string.IsNullOrEmpty(m_GiftTypesToProcess[i].m_GiftTypeId) || m_GiftTypesToProcess[i].m_GiftDisplayTemplate == null || m_GiftTypesToProcess[i].m_GiftDisplayTemplate_Request == null)
                {
                    continue;
                }

                SetupItemType(cGiftManager.eGiftType.SEND, m_GiftTypesToProcess[i].m_GiftTypeId, ref m_GiftDisplayItems, ref giftItemsOffsetIndex, m_GiftTypesToProcess[i].m_GiftDisplayTemplate);
                SetupItemType(cGiftManager.eGiftType.REQUEST, m_GiftTypesToProcess[i].m_GiftTypeId, ref m_GiftDisplayItemsRequest, ref requestItemsOffsetIndex, m_GiftTypesToProcess[i].m_GiftDisplayTemplate_Request);
            }
        }

        /// <summary>
        /// Shows the rows for one gift id in one list, with itemsOffsetIndex pointing at the start
        /// of this id's block. For 12 unprocessed gifts and m_MaxGiftsPerItem of 5, iItems is 3. If
        /// the block already owns 4 rows, none are created and the fourth is hidden, and the rows
        /// take gifts 0 to 4, 5 to 9 and 10 to 11.
        /// </summary>
        void SetupItemType(cGiftManager.eGiftType giftType, string giftTypeId, ref List<cGiftDisplay> giftDisplayList, ref int itemsOffsetIndex, GameObject displayTemplate)
        {
            int iNumReceivedGifts = cGiftManager.GetInstance().GetNumberOfUnprocessedGifts(giftType, giftTypeId);

            int iItems = (int)Math.Ceiling((float)iNumReceivedGifts / (float)m_MaxGiftsPerItem);

            // make sure they are instantiated
            string ownedKey = giftType.ToString() + ":" + giftTypeId;
            int itemListCount;
            m_OwnedItemCounts.TryGetValue(ownedKey, out itemListCount);
            for (; itemListCount < iItems; ++itemListCount)
            {
                GameObject newDisplay = (GameObject)GameObject.Instantiate(displayTemplate);
                // Passing false keeps the template's local layout values instead of preserving its
                // world position.
                newDisplay.GetComponent<RectTransform>().SetParent(m_Container.transform, false);
                // Inserting at the end of this block shifts later ids' rows to the right, keeping
                // every block contiguous; the template needs a cGiftDisplay component because
                // SetupGiftType is called on it next.
                giftDisplayList.Insert(itemsOffsetIndex + itemListCount, newDisplay.GetComponent<cGiftDisplay>());
                giftDisplayList[itemsOffsetIndex + itemListCount].SetupGiftType(giftType);
            }
            m_OwnedItemCounts[ownedKey] = itemListCount;

            // set them all to inactive if we need to
            if (itemListCount > iItems)
            {
                for (int i = iItems + itemsOffsetIndex; i < itemListCount + itemsOffsetIndex; ++i)
                {
                    giftDisplayList[i].Reset();
                    giftDisplayList[i].gameObject.SetActive(false);
                }
            }

            int allGiftsIndex = 0;
            int giftsListCount = giftDisplayList.Count;
            // With zero gifts, iItems is 0, so no row is filled and every owned row stays hidden
            // by the step above.
            for (int i = itemsOffsetIndex; i < itemsOffsetIndex + iItems && i < giftsListCount; ++i)
            {
                giftDisplayList[i].gameObject.SetActive(true);
                giftDisplayList[i].Reset();

                for (int j = 0; j < m_MaxGiftsPerItem; ++j)
                {
                    // allGiftsIndex continues across rows, so the second row starts with the gift
                    // after the last one placed in the first row.
                    string giftId = cGiftManager.GetInstance().GetGiftIdAtIndex(allGiftsIndex, giftType, giftTypeId);

                    giftDisplayList[i].AddGift(giftId, cGiftManager.GetInstance().GetPlayerAtIndex(allGiftsIndex, giftType, giftTypeId));
                    ++allGiftsIndex;

                    if (allGiftsIndex == iNumReceivedGifts)
                    {
                        break;
                    }
                }
                giftDisplayList[i].SetupDisplay();

                if (allGiftsIndex == iNumReceivedGifts)
                {
                    break;
                }
            }

            // Advances by owned rows, hidden ones included, so the next id's block starts after
            // this whole block.
            itemsOffsetIndex = itemsOffsetIndex + itemListCount;
        }
    }
}
