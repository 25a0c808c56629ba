/*
 * Holds serializable settings for the Unity inspector: worlds hold levels, and each level holds
 * arrays of score and item entries by name. It also pairs textures with Soomla IDs or currency
 * names. cCurrencyIcons picks one of three textures by a size enum from cFatStoreManager.
 */
using UnityEngine;
using System;
using Soomla;
using Soomla.Store; 
using Soomla.Highway;
using ElneRex.Store;
using ElneRex.SocialUtilities;
using ElneRex.UI;

namespace ElneRex.Store
{
	[System.Serializable]
	public class cLevelUpScores
	{ //for storing score changes depending on us leveling up AND/OR replay a level
        public string m_ScoreName = string.Empty;
    }
	
	[System.Serializable]
	public class cLevelUpItems
	{ //for storing item  changes depending on us leveling up AND/OR replay a level
		/// <summary>
		/// Item entries pair a score name with a Soomla item ID, so a collected count can be tied
		/// to a store item.
		/// </summary>
		public string m_ScoreName = string.Empty;
        public string m_SoomlaItemID = string.Empty;
    }
	
	[System.Serializable]
	public class cLevelUpLevels
	{
		
		[Tooltip("Scores are for simple scores per level (e.g. run scores")]
		public cLevelUpScores[] m_Scores = null;
		[Tooltip("Items are for things you can collected in a level which might count towards overall totals - e.g. gems collected (which will then be added to your total")]
		public cLevelUpItems[] m_Items = null;
		public string m_LevelName = string.Empty;			
	}
	
	[System.Serializable]
	public class cLevelUpWorlds
	{	
        /// <summary>
        /// Null until set, so callers walking worlds, levels, scores or items should check each
        /// array before looping.
        /// </summary>
        public cLevelUpLevels[] m_Levels = null;
        public string m_WorldName = string.Empty;
    }

    [System.Serializable]
    public class cIAPIcons
    {
        public Texture2D m_Icon = null;
        public string m_SoomlaID = string.Empty;

        public string GetSoomlaID() { return m_SoomlaID; }
        public Texture2D GetTexture() { return m_Icon; }
        /// <summary>
        /// This overload gives the same texture as GetTexture() through an out parameter, so
        /// callers can use either form.
        /// </summary>
        public void GetTexture(out Texture2D tex) { tex = m_Icon; }
    }

    [System.Serializable]
    public class cCurrencyIcons
    {
        [Tooltip("This should match the currency type name used in soomla")]
        public string m_CurrencyName = string.Empty;
        public Texture2D m_IconSmall = null;
        public Texture2D m_IconMedium = null;
        public Texture2D m_IconLarge = null;

        public string GetCurrencyName() { return m_CurrencyName; }
        /// <summary>
        /// Each size maps to its own field through the matching getter, so the medium size returns
        /// m_IconMedium.
        /// </summary>
        public Texture2D GetCurrencyIcon(cFatStoreManager.eCurrencyIconSizes iconSize)
        {
            switch(iconSize)
            {
                case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_SMALL: { return GetIconSmall(); }
                case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_MEDIUM: { return GetIconMedium(); }
                case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_LARGE: { return GetIconLarge(); }
            }

            // Reached only when the size matches none of the three cases, such as an integer cast
            // to the enum.
            return null;
        }
   
        public Texture2D GetIconSmall() { return m_IconSmall; }
        public Texture2D GetIconMedium() { return m_IconMedium; }
        public Texture2D GetIconLarge() { return m_IconLarge; }
    }
}
