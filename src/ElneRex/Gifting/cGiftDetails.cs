/*
 * Serializable record pairing a gift identifier with the social player it concerns, both set by
 * the constructor.
 */
using UnityEngine;

namespace ElneRex.Gifting
{
	[System.Serializable]
	public class cGiftDetails
	{
		public ZendeNor.cSocialPlayer m_SocialPlayer;
		public string m_GiftID;

		//----------------------------------------------------------------------
		public cGiftDetails(string giftId, ZendeNor.cSocialPlayer player) {
			m_GiftID = giftId;
			m_SocialPlayer = player;
		}
	}
}
