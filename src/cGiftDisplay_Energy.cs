/*
 * Builds the localized caption for an energy gift entry. It picks a translation term by player
 * count and by whether the gift type is SEND, then fills in the [player] placeholder.
 */
using UnityEngine;

using ElneRex.Gifting;

public class cGiftDisplay_Energy : cGiftDisplay
{
	protected override string GetDisplayText(int actualPlayers, string playerName)
	{
		// A count of zero or below matches no branch, so this empty string is returned.
		string tReturnString = string.Empty;

		if (actualPlayers == 1)
		{
			if (m_GiftType == cGiftManager.eGiftType.SEND)
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_03");
				tReturnString = tReturnString.Replace("[player]", playerName);
			}
			else
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_04");
				tReturnString = tReturnString.Replace("[player]", playerName);
			}
		}
		else if (actualPlayers == 2)
		{
			if (m_GiftType == cGiftManager.eGiftType.SEND)
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_09");
				tReturnString = tReturnString.Replace("[player]", playerName);
			}
			else
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_10");
				tReturnString = tReturnString.Replace("[player]", playerName);
			}
		}
		else if (actualPlayers > 2)
		{
			if (m_GiftType == cGiftManager.eGiftType.SEND)
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_05");
				tReturnString = tReturnString.Replace("[player]", playerName);
				tReturnString = tReturnString.Replace("[number]", (actualPlayers - 1).ToString());
			}
			else
			{
				tReturnString = I2.Loc.LocalizationManager.GetTermTranslation("MENU_MESSAGES_06");
				tReturnString = tReturnString.Replace("[player]", playerName);
				tReturnString = tReturnString.Replace("[number]", (actualPlayers - 1).ToString());
			}
		}

		return tReturnString;
	}
}
