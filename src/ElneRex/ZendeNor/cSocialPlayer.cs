/*
 * Keeps one player's social and leaderboard state: the linked accounts per service type, a history
 * of scores per leaderboard, an all-time highscore per leaderboard, and a small game-data record
 * that is synced through a string-keyed dictionary. The constructor has the player manager fill
 * the score dictionaries, so only leaderboards known to the manager at that moment exist for this
 * player. Score getters return 0 and setters do nothing for any other leaderboard name. The
 * SetScore and SetHighscore methods only raise scores, raise extra data and lower ranks, while the
 * Force methods overwrite. MoveAlongWeeklyScores ages the histories by week, and two nested
 * comparers sort players by a history score or a highscore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

namespace ElneRex.ZendeNor
{
    /// <summary>
    /// One leaderboard entry. A value of -1 in AdditionalData or NativeRank counts as unset:
    /// SetScore lets any other value replace -1, and a new score entry starts at score 0 with both
    /// fields at -1.
    /// </summary>
    [System.Serializable]
    public class cSocialPlayerScores
    {
        int m_Score;
        int m_AdditionalData = -1;
        int m_NativeRank = -1;

        public int Score
        {
            get { return m_Score; }
            set { m_Score = value; }
        }

        public int AdditionalData
        {
            get { return m_AdditionalData; }
            set { m_AdditionalData = value; }
        }

        public int NativeRank
        {
            get { return m_NativeRank; }
            set { m_NativeRank = value; }
        }
    }

    /// <summary>
    /// Progress data exchanged through GetDataForSync and UpdateDataFromSync. Both methods use the
    /// same dictionary key, so renaming it breaks reading of data written under the old key.
    /// </summary>
    [System.Serializable]
    public class cSocialPlayerGameData
    {
        const string m_HighestLevelKey = "HighestLevel";
        public int m_HighestLevel = 0;

        /// <summary>
        /// Rules for UpdateHighestLevel. With a stored level of 5 and an incoming 3, ALWAYS gives
        /// 3, ONLY_IF_LARGER keeps 5 and ONLY_IF_SMALLER gives 3.
        /// </summary>
        public enum eUpdateDataRules : int
        {
            ALWAYS = 0,
            ONLY_IF_LARGER,
            ONLY_IF_SMALLER
        }

        public void ClearData()
        {
            m_HighestLevel = 0;
        }

        /// <summary>
        /// A null source leaves the current level unchanged.
        /// </summary>
        public void CopyData(cSocialPlayerGameData copy)
        {
            if (copy != null)
            {
                m_HighestLevel = copy.m_HighestLevel;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every call and stores the level as a boxed int.
        /// </summary>
        public Dictionary<string, object> GetDataForSync()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(m_HighestLevelKey, m_HighestLevel);
            return dict;
        }

        /// <summary>
        /// A dictionary without the key leaves the data untouched, and a null dictionary throws.
        /// Convert.ToInt32 accepts other numeric types, such as a long or double produced by
        /// deserialization, and throws if the value cannot be converted. By default the larger
        /// level wins, so a local 12 against a remote 9 stays 12. Only when the Facebook manager
        /// reports that remote data should win a conflict is the 9 written.
        /// </summary>
        public void UpdateDataFromSync(Dictionary<string, object> dict)
        {
            if (dict.ContainsKey(m_HighestLevelKey))
            {
                int val = System.Convert.ToInt32(dict[m_HighestLevelKey]);
                eUpdateDataRules updateRule = eUpdateDataRules.ONLY_IF_LARGER;
                if (cFacebookManager.GetInstance().ShouldConflictAcceptRemoteData())
                {
                    updateRule = eUpdateDataRules.ALWAYS;
                }
                UpdateHighestLevel(val, updateRule);
            }
        }

        public int GetHighestLevel()
        {
            return m_HighestLevel;
        }

        /// <summary>
        /// An enum value outside the three cases falls through the switch and changes nothing.
        /// </summary>
        public void UpdateHighestLevel(int value, eUpdateDataRules updateRule)
        {
            switch (updateRule)
            {
                case (eUpdateDataRules.ALWAYS):
                    m_HighestLevel = value;
                    break;
                case (eUpdateDataRules.ONLY_IF_LARGER):
                    if (value > m_HighestLevel)
                    {
                        m_HighestLevel = value;
                    }
                    break;
                case (eUpdateDataRules.ONLY_IF_SMALLER):
                    if (value < m_HighestLevel)
                    {
                        m_HighestLevel = value;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A player who may be linked to several social services at once, with one account for each
    /// service type.
    /// </summary>
    public class cSocialPlayer : System.IComparable
    {
        /// <summary>
        /// The week up to which the score histories have been shifted. It starts at 0, and
        /// MoveAlongWeeklyScores reads it but never writes it.
        /// </summary>
        int m_LastProcessedWeek;
        /// <summary>
        /// The key is the service type, so each service can hold at most one account for this
        /// player.
        /// </summary>
        Dictionary<eSocialType, cSocialPlayerData> m_PlayerData = new Dictionary<eSocialType, cSocialPlayerData>();
        /// <summary>
        /// Score history per leaderboard name. Index 0 is the current week and higher indexes are
        /// older weeks, because MoveAlongWeeklyScores copies slot i-1 into slot i. The list lengths
        /// are set by the manager.
        /// </summary>
        Dictionary<string, List<cSocialPlayerScores>> m_PlayerScores = new Dictionary<string, List<cSocialPlayerScores>>();
        /// <summary>
        /// One all-time entry per leaderboard, kept apart from the weekly history and updated by
        /// SetHighscore.
        /// </summary>
        Dictionary<string, cSocialPlayerScores> m_PlayerHighscores = new Dictionary<string, cSocialPlayerScores>();
        cSocialPlayerGameData m_PlayerGameData = new cSocialPlayerGameData();

        /// <summary>
        /// Returns -1 for any argument, including the same instance. Score ordering goes through
        /// the comparers returned by SortByLeaderboardScore and SortByAllTimeHighscore.
        /// </summary>
        int System.IComparable.CompareTo(System.Object obj)
        {
            return -1;
        }

        /// <summary>
        /// The first account is linked before the manager builds the leaderboards. The manager
        /// fills both score dictionaries by ref, so this player's leaderboard set is fixed by
        /// whatever the manager holds at this point.
        /// </summary>
        public cSocialPlayer(eSocialType socialType, string id, string firstName, string lastName, Texture2D avatar)
        {
            AddSocialAccount(socialType, id, firstName, lastName, avatar);

            cSocialPlayerManager.GetInstance().BuildLeaderboards(ref m_PlayerScores, ref m_PlayerHighscores);
        }

        /// <summary>
        /// Keeps the linked accounts and the last processed week. It clears the game data, then
        /// resets every history slot and every highscore to score 0 with extra data and rank -1. It
        /// uses the Force methods because the SetScore checks would never lower a score. Only
        /// entries change, never the collections, so enumerating the dictionaries while doing this
        /// does not throw.
        /// </summary>
        public void ResetAllData()
        {
            m_PlayerGameData.ClearData();
            foreach (KeyValuePair<string, List<cSocialPlayerScores>> pair in m_PlayerScores)
            {
                int size = pair.Value.Count;
                for (int i = 0; i < size; i++)
                {
                    ForceScoreUpdate(0, pair.Key, i);
                }
            }
            foreach (KeyValuePair<string, cSocialPlayerScores> pair in m_PlayerHighscores)
            {
                ForceHighScoreUpdate(0, pair.Key);
            }
        }

        public cSocialPlayerGameData GetPlayerGameData()
        {
            return m_PlayerGameData;
        }

        public int GetLastProcessedWeek()
        {
            return m_LastProcessedWeek;
        }

        public void SetLastProcessedWeek(int week)
        {
            m_LastProcessedWeek = week;
        }

        /// <summary>
        /// Returns a comparer for List.Sort that orders players by the score in one history slot.
        /// The Optional attributes let callers omit the index and the tie rule.
        /// </summary>
        public static IComparer<cSocialPlayer> SortByLeaderboardScore(string leaderboardName, [Optional, DefaultParameterValue(0)] int historyIndex, [Optional, DefaultParameterValue(cSocialPlayerManager.eEqualResult.ME_FIRST)] cSocialPlayerManager.eEqualResult equalResolver, bool descending = true)
        {
            return new SortByLeaderboardScoreHelper(leaderboardName, historyIndex, equalResolver, descending);
        }

        /// <summary>
        /// Same as SortByLeaderboardScore, but compares the all-time highscore, so there is no
        /// history index.
        /// </summary>
        public static IComparer<cSocialPlayer> SortByAllTimeHighscore(string leaderboardName, [Optional, DefaultParameterValue(cSocialPlayerManager.eEqualResult.ME_FIRST)] cSocialPlayerManager.eEqualResult equalResolver, bool descending = true)
        {
            return new SortByAllTimeHighscoreHelper(leaderboardName, equalResolver, descending);
        }

        /// <summary>
        /// Adds the social account.
        /// </summary>
        /// <param name="socialType">Social type.</param>
        /// <param name="id">Identifier.</param>
        /// <param name="firstName">First name.</param>
        /// <param name="lastName">Last name.</param>
        /// <param name="avatar">Avatar.</param>
        public void AddSocialAccount(eSocialType socialType, string id, string firstName, string lastName, Texture2D avatar)
        {
            // A second account for a service type already linked is ignored, along with its new
            // names and avatar. Dictionary.Add would otherwise throw on the duplicate key.
            if (IsConnectedToSocialService(socialType) == true)
            {
                // All ready added, just return.
                return;
            }
            // After linking, each account's ID is offered to every other linked account through
            // ResolveAdditionalIDs.
            m_PlayerData.Add(socialType, new cSocialPlayerData(id, firstName, lastName, avatar, false));
            ResolveAdditionalIDs();
        }

        /// <summary>
        /// String.Compare with two arguments compares culture-sensitively, and 0 means equal. Every
        /// linked account whose primary ID matches receives the UID, and nothing happens when none
        /// matches.
        /// </summary>
        public void AddSoomlaUID(string socialId, string soomlaUID)
        {
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                if (String.Compare(pair.Value.ID, socialId) == 0)
                {
                    pair.Value.AddSoomlaUID(soomlaUID);
                }
            }
        }

        /// <summary>
        /// Offers the ID to every account whose own primary ID differs, so an account is never
        /// given its own ID. Whether a repeated ID is stored twice is decided by AddAdditionalId.
        /// </summary>
        public void AddAdditionalSocialID(string socialId)
        {
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                if (String.Compare(pair.Value.ID, socialId) != 0)
                {
                    pair.Value.AddAdditionalId(socialId);
                }
            }
        }

        /// <summary>
        /// Returns the list held by the account's data rather than a new one, or null when the
        /// service is not linked, so callers must check for null.
        /// </summary>
        public List<string> GetAdditionalIDsForService(eSocialType socialType)
        {
            if (IsConnectedToSocialService(socialType))
            {
                return m_PlayerData[socialType].AdditionalIDs;
            }
            return null;
        }

        /// <summary>
        /// Gathers every primary ID first, then passes each one to AddAdditionalSocialID. With
        /// accounts A and B linked, A receives B's ID and B receives A's. Each call repeats this
        /// for IDs that were already spread.
        /// </summary>
        public void ResolveAdditionalIDs()
        {
            List<string> ids = new List<string>();
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                ids.Add(pair.Value.ID);
            }
            foreach (string id in ids)
            {
                AddAdditionalSocialID(id);
            }
        }

        /// <summary>
        /// Removes the social account.
        /// </summary>
        /// <param name="socialType">Social type.</param>
        public void RemoveSocialAccount(eSocialType socialType)
        {
            // Can't remove social self.
            if (socialType == eSocialType.SOCIAL_SELF)
            {
                // The SOCIAL_SELF entry can never be removed this way.
                return;
            }

            // We can remove it!
            if (IsConnectedToSocialService(socialType))
            {
                // The removed account's ID stays in the other accounts' lists of additional IDs.
                m_PlayerData.Remove(socialType);
            }
        }

        /// <summary>
        /// Determines whether this instance is connected to social service the specified socialType.
        /// </summary>
        /// <returns><c>true</c> if this instance is connected to social service the specified socialType; otherwise, <c>false</c>.</returns>
        /// <param name="socialType">Social type.</param>
        public bool IsConnectedToSocialService(eSocialType socialType)
        {
            // Only the presence of the key is checked; the stored data object is not inspected.
            if (m_PlayerData.ContainsKey(socialType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first account, in dictionary enumeration order, whose primary ID matches, or
        /// null. Additional IDs are not searched.
        /// </summary>
        public cSocialPlayerData GetPlayerDataForID(string id)
        {
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                if (String.Compare(id, pair.Value.ID) == 0)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the player data.
        /// </summary>
        /// <param name="playerData">Player data.</param>
        /// <param name="playerScores">Player scores.</param>
        /// <param name="playerHighscores">Player highscores.</param>
        public void GetAllPlayerData(out Dictionary<eSocialType, cSocialPlayerData> playerData, out Dictionary<string, List<cSocialPlayerScores>> playerScores, out Dictionary<string, cSocialPlayerScores> playerHighscores)
        {
            // Hands out the live dictionaries, not copies, so a caller that changes them changes
            // this player.
            playerData = m_PlayerData;
            playerScores = m_PlayerScores;
            playerHighscores = m_PlayerHighscores;
        }

        /// <summary>
        /// Adds the player data to player.
        /// </summary>
        /// <param name="playerData">Player data.</param>
        public void AddPlayerDataToPlayer(Dictionary<eSocialType, cSocialPlayerData> playerData)
        {
            // Adds only service types not yet linked and keeps the existing ones. The added data
            // objects are then shared with the source dictionary. Unlike AddSocialAccount, this
            // does not call ResolveAdditionalIDs.
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in playerData)
            {
                if (IsConnectedToSocialService(pair.Key) == false)
                {
                    m_PlayerData.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is connected to social service the specified socialTypes.
        /// </summary>
        /// <returns><c>true</c> if this instance is connected to social service the specified socialTypes; otherwise, <c>false</c>.</returns>
        /// <param name="socialTypes">Social types.</param>
        public bool IsConnectedToSocialService(eSocialType[] socialTypes)
        {

            // True if any of the given types is linked. An empty array returns false and a null
            // array throws.
            for (int i = 0; i < socialTypes.Length; i++)
            {
                if (m_PlayerData.ContainsKey(socialTypes[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the number of social services.
        /// </summary>
        /// <returns>The number of social services.</returns>
        public int GetNumberOfSocialServices()
        {
            return m_PlayerData.Count;
        }

        /// <summary>
        /// Updates the avatar.
        /// </summary>
        /// <param name="force">If set to <c>true</c> force.</param>
        public void UpdateAvatar(bool force)
        {
            // See if we're connected to Facebook.
            if (IsConnectedToSocialService(eSocialType.SOCIAL_FACEBOOK))
            {
                // Without force, a request is made only while the account has no avatar. The
                // account's data object is passed to the Facebook manager's GetAvatar.
                if (m_PlayerData[eSocialType.SOCIAL_FACEBOOK].Avatar == null || force == true)
                {
                    cFacebookManager.GetInstance().GetAvatar(m_PlayerData[eSocialType.SOCIAL_FACEBOOK]);
                }
            }
        }

        /// <summary>
        /// Checks for identifier.
        /// </summary>
        /// <returns><c>true</c>, if for identifier was checked, <c>false</c> otherwise.</returns>
        public bool CheckForID(string id)
        {
            // Checks primary IDs only. CheckForAdditionalID searches the lists of additional IDs.
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                if (String.Compare(pair.Value.ID, id) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks for additional identifier.
        /// </summary>
        /// <returns><c>true</c>, if for additional identifier was checked, <c>false</c> otherwise.</returns>
        public bool CheckForAdditionalID(string id)
        {
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                // ContainsAdditionalId is asked on each linked account, and the first hit returns
                // true.
                if (pair.Value.ContainsAdditionalId(id) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the avatar.
        /// </summary>
        /// <returns><c>true</c>, if get avatar was gotten, <c>false</c> otherwise.</returns>
        /// <param name="socialType">Social type.</param>
        /// <param name="avatar">Out Ref.</param>
        public bool GetAvatar(eSocialType socialType, ref Texture2D avatar)
        {
            // A linked account without an avatar falls back to the manager's default texture when
            // one exists. So true can mean the default texture; HasAvatar tells whether a real
            // avatar exists. On every false return, avatar is left as the caller passed it.
            if (IsConnectedToSocialService(socialType))
            {
                if (m_PlayerData[socialType].Avatar == null)
                {
                    if (cSocialPlayerManager.GetInstance().HasDefaultTexture())
                    {
                        avatar = cSocialPlayerManager.GetInstance().GetDefaultTexture();
                        return true;
                    }
                    return false;
                }
                else
                {
                    avatar = m_PlayerData[socialType].Avatar;
                    return true;
                }
            }
            else
            {
                return false;
            }
                
        }

        /// <summary>
        /// Unlike GetAvatar, this never counts the default texture.
        /// </summary>
        public bool HasAvatar(eSocialType socialType)
        {
            if (IsConnectedToSocialService(socialType))
            {
                if (m_PlayerData[socialType].Avatar != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        /// <param name="socialType">Social type.</param>
        public string GetId(eSocialType socialType)
        {
            // An unlinked service yields string.Empty rather than null, and so do the name getters
            // below.
            if (IsConnectedToSocialService(socialType))
            {
                return m_PlayerData[socialType].ID;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the first name.
        /// </summary>
        /// <returns>The first name.</returns>
        /// <param name="socialType">Social type.</param>
        public string GetFirstName(eSocialType socialType)
        {
            // Same rule as GetId: string.Empty when the service is not linked.
            if (IsConnectedToSocialService(socialType))
            {
                return m_PlayerData[socialType].FirstName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        /// <returns>The last name.</returns>
        /// <param name="socialType">Social type.</param>
        public string GetLastName(eSocialType socialType)
        {
            // Same rule as GetId: string.Empty when the service is not linked.
            if (IsConnectedToSocialService(socialType))
            {
                return m_PlayerData[socialType].LastName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <returns>The full name.</returns>
        /// <param name="socialType">Social type.</param>
        public string GetFullName(eSocialType socialType)
        {
            // Returns the account's FullName property, not a join of the first and last names done
            // here.
            if (IsConnectedToSocialService(socialType))
            {
                return m_PlayerData[socialType].FullName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the score.
        /// </summary>
        /// <returns>The score.</returns>
        public int GetScore(string leaderboardName, int historyIndex = 0)
        {
            // An unknown leaderboard or an index outside the list returns 0, which looks the same
            // as a real score of 0.
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                if (m_PlayerScores[leaderboardName].Count > historyIndex && historyIndex >= 0)
                {
                    return m_PlayerScores[leaderboardName][historyIndex].Score;
                }
            }
            return 0;
        }

        /// <summary>
        /// Alias of GetHighscore.
        /// </summary>
        public int GetScore_Highscore(string leaderboardName)
        {
            return GetHighscore(leaderboardName);
        }

        /// <summary>
        /// Returns 0 for an unknown leaderboard or index, while an existing entry with no rank yet
        /// returns -1.
        /// </summary>
        public int GetRank(string leaderboardName, int historyIndex = 0)
        {
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                if (m_PlayerScores[leaderboardName].Count > historyIndex && historyIndex >= 0)
                {
                    return m_PlayerScores[leaderboardName][historyIndex].NativeRank;
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets the highscore.
        /// </summary>
        /// <returns>The highscore.</returns>
        public int GetHighscore(string leaderboardName)
        {
            // Returns 0 when the leaderboard is not in this player's highscores.
            if (m_PlayerHighscores.ContainsKey(leaderboardName) == true)
            {
                return m_PlayerHighscores[leaderboardName].Score;
            }
            return 0;
        }

        /// <summary>
        /// Sets the score.
        /// </summary>
        /// <returns><c>true</c>, if score was set, <c>false</c> otherwise.</returns>
        public bool SetScore(int score, string leaderboardName, int historyIndex = 0, int additionalData = -1, int nativeRank = -1, bool updateHighscore = true, bool ignoreIfWeeklyLeaderboard = false)
        {
            // Will check to see if the score is larger than the previous score, nativeRank is less than previous nativeRank, and additionalData is larger than previous.
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                // An unknown leaderboard or an out-of-range index returns false and changes
                // nothing.
                if (m_PlayerScores[leaderboardName].Count > historyIndex && historyIndex >= 0)
                {
                    // Non-weekly boards always accept writes. On a weekly board the entry is
                    // written only when ignoreIfWeeklyLeaderboard is false. The result of
                    // GetLeaderboardMode is dereferenced directly.
                    bool allowUpdateForWeeklyLeaderboard = false;

                    bool isWeeklyLeaderboard = cSocialPlayerManager.GetInstance().GetLeaderboardMode(leaderboardName).IsWeeklyTournament;
                    if (isWeeklyLeaderboard == true)
                    {
                        if (ignoreIfWeeklyLeaderboard == false)
                        {
                            allowUpdateForWeeklyLeaderboard = true;
                        }
                    }
                    // Each field is judged on its own. Take a stored score 100 and rank 7, and a
                    // call with score 90 and rank 5. The score stays 100, the rank becomes 5, and
                    // the method returns true.
                    bool shouldUpdateHighscore = false;
                    int prevScore = m_PlayerScores[leaderboardName][historyIndex].Score;
                    int prevAdditionalData = m_PlayerScores[leaderboardName][historyIndex].AdditionalData;
                    int prevNativeRank = m_PlayerScores[leaderboardName][historyIndex].NativeRank;
                    if (score > prevScore)
                    {
                        if (isWeeklyLeaderboard == false || allowUpdateForWeeklyLeaderboard == true)
                        {
                            m_PlayerScores[leaderboardName][historyIndex].Score = score;
                        }
                        shouldUpdateHighscore = true;
                    }
                    // Higher extra data wins, and any value other than -1 replaces an unset -1.
                    if ((additionalData > prevAdditionalData) || (prevAdditionalData == -1 && additionalData != -1))
                    {
                        if (isWeeklyLeaderboard == false || allowUpdateForWeeklyLeaderboard == true)
                        {
                            m_PlayerScores[leaderboardName][historyIndex].AdditionalData = additionalData;
                        }
                        shouldUpdateHighscore = true;
                    }
                    // A lower rank is better. -1 never replaces a rank, while any real rank
                    // replaces an unset -1.
                    if ((nativeRank < prevNativeRank && nativeRank != -1) || (prevNativeRank == -1 && nativeRank != -1))
                    {
                        if (isWeeklyLeaderboard == false || allowUpdateForWeeklyLeaderboard == true)
                        {
                            m_PlayerScores[leaderboardName][historyIndex].NativeRank = nativeRank;
                        }
                        shouldUpdateHighscore = true;
                    }
                    // The flag is set by an improvement even when the weekly write was skipped, so
                    // the highscore may still change. SetHighscore gets the incoming values and
                    // applies its own checks, so a score of 90 never lowers a highscore of 100.
                    if (shouldUpdateHighscore == true && updateHighscore)
                    {
                        SetHighscore(score, leaderboardName, additionalData, nativeRank);
                    }

                    // Check if new highscore.
                    if(shouldUpdateHighscore == true && allowUpdateForWeeklyLeaderboard == true)
                    {
                        // The manager is told of a new weekly highscore only for the current-week
                        // slot of a weekly board, and only when the write was allowed.
                        if(historyIndex == 0 && isWeeklyLeaderboard == true)
                        {
                            cSocialPlayerManager.GetInstance().SetHasReceivedNewWeeklyHighscore(this, score);
                        }
                    }

                    // Reports whether any field improved, not whether it was written.
                    return shouldUpdateHighscore;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the score from external source.
        /// </summary>
        /// <returns><c>true</c>, if score from external source was set, <c>false</c> otherwise.</returns>
        public bool SetScoreFromExternalSource(int score, string leaderboardName, int historyIndex = 0, int additionalData = -1, int nativeRank = -1, bool updateHighscore = true, bool ignoreIfWeeklyLeaderboard = false)
        {
            // If player is me, then use default highscore.
            if (cSocialPlayerManager.GetInstance().GetMe() == this)
            {
                // The local player goes through SetScore, so the weekly rules and the highscore
                // notice apply to it. Every other player is written directly below.
                return SetScore(score, leaderboardName, historyIndex, additionalData, nativeRank, updateHighscore, ignoreIfWeeklyLeaderboard);
            }

            // Will check to see if the score is larger than the previous score, nativeRank is less than previous nativeRank, and additionalData is larger than previous.
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                if (m_PlayerScores[leaderboardName].Count > historyIndex && historyIndex >= 0)
                {
                    // Differs from SetScore: there is no weekly-mode check, and the method returns
                    // true for any valid slot, even when nothing improved.
                    int prevScore = m_PlayerScores[leaderboardName][historyIndex].Score;
                    int prevAdditionalData = m_PlayerScores[leaderboardName][historyIndex].AdditionalData;
                    int prevNativeRank = m_PlayerScores[leaderboardName][historyIndex].NativeRank;

                    bool shouldUpdateHighscore = false;
                    if (score > prevScore)
                    {
                        m_PlayerScores[leaderboardName][historyIndex].Score = score;
                        shouldUpdateHighscore = true;
                    }
                    if ((additionalData > prevAdditionalData) || (prevAdditionalData == -1 && additionalData != -1))
                    {
                        m_PlayerScores[leaderboardName][historyIndex].AdditionalData = additionalData;
                        shouldUpdateHighscore = true;
                    }
                    if ((nativeRank < prevNativeRank && nativeRank != -1) || (prevNativeRank == -1 && nativeRank != -1))
                    {
                        m_PlayerScores[leaderboardName][historyIndex].NativeRank = nativeRank;
                        shouldUpdateHighscore = true;
                    }
                    // The highscore is updated with the incoming values, and SetHighscore's own
                    // checks decide what is kept.
                    if (shouldUpdateHighscore == true && updateHighscore == true)
                    {
                        SetHighscore(score, leaderboardName, additionalData, nativeRank);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Forces the score update.
        /// </summary>
        public void ForceScoreUpdate(int score, string leaderboardName, int historyIndex = 0, int additionalData = -1, int nativeRank = -1)
        {
            // Overwrites all three fields, even with lower values, and leaves the highscore
            // untouched. An unknown board or index is ignored.
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                if (m_PlayerScores[leaderboardName].Count > historyIndex && historyIndex >= 0)
                {
                    m_PlayerScores[leaderboardName][historyIndex].Score = score;
                    m_PlayerScores[leaderboardName][historyIndex].AdditionalData = additionalData;
                    m_PlayerScores[leaderboardName][historyIndex].NativeRank = nativeRank;
                }
            }                
        }

        /// <summary>
        /// Alias of SetHighscore.
        /// </summary>
        public bool SetScore_Highscore(int score, string leaderboardName, int additionalData = -1, int nativeRank = -1)
        {
            return SetHighscore(score, leaderboardName, additionalData, nativeRank);
        }

        /// <summary>
        /// Sets the highscore.
        /// </summary>
        /// <returns><c>true</c>, if highscore was set, <c>false</c> otherwise.</returns>
        public bool SetHighscore(int score, string leaderboardName, int additionalData = -1, int nativeRank = -1)
        {
            // Stricter than SetScore for the unset value. Extra data must be strictly larger, and
            // a rank must be smaller than the stored one. With a stored rank of -1, an incoming 4
            // fails 4 < -1, so the rank stays -1.
            if (m_PlayerHighscores.ContainsKey(leaderboardName) == true)
            {
                bool shouldUpdateHighscore = false;
                int prevScore = m_PlayerHighscores[leaderboardName].Score;
                int prevAdditionalData = m_PlayerHighscores[leaderboardName].AdditionalData;
                int prevNativeRank = m_PlayerHighscores[leaderboardName].NativeRank;

                if (score > prevScore)
                {
                    m_PlayerHighscores[leaderboardName].Score = score;
                    shouldUpdateHighscore = true;
                }
                if (additionalData > prevAdditionalData)
                {
                    m_PlayerHighscores[leaderboardName].AdditionalData = additionalData;
                    shouldUpdateHighscore = true;
                }
                if (nativeRank < prevNativeRank && nativeRank != -1)
                {
                    m_PlayerHighscores[leaderboardName].NativeRank = nativeRank;
                    shouldUpdateHighscore = true;
                }

                return shouldUpdateHighscore;
            }
            return false;
        }

        /// <summary>
        /// Forces the high score update.
        /// </summary>
        public void ForceHighScoreUpdate(int score, string leaderboardName, int additionalData = -1, int nativeRank = -1)
        {
            // Overwrites without comparing. An unknown leaderboard name is ignored.
            if (m_PlayerHighscores.ContainsKey(leaderboardName) == true)
            {
                m_PlayerHighscores[leaderboardName].Score = score;
                m_PlayerHighscores[leaderboardName].AdditionalData = additionalData;
                m_PlayerHighscores[leaderboardName].NativeRank = nativeRank;
            }
        }

        /// <summary>
        /// Fills the caller's dictionary, keyed by the enum name from ToString. Dictionary.Add
        /// throws if the caller's dictionary already holds one of those names.
        /// </summary>
        public void GetConnectedServicesIDs(ref Dictionary<string, string> dict, bool useEncryption, bool includeFacebookID)
        {
            foreach (KeyValuePair<eSocialType, cSocialPlayerData> pair in m_PlayerData)
            {
                // SOCIAL_SELF, and any type whose numeric value is 0, are never written.
                if (pair.Key == eSocialType.SOCIAL_SELF || (int)pair.Key == 0)
                {
                    continue;
                }

                // The SOCIAL_FACEBOOK entry is skipped when includeFacebookID is true and written
                // when it is false.
                if (pair.Key == eSocialType.SOCIAL_FACEBOOK && includeFacebookID == true)
                {
                    continue;
                }

                if (useEncryption == true)
                {
                    // The ID is passed through the manager's AES helper before it is stored;
                    // without useEncryption the raw ID is stored.
                    string encryptedData = cSocialPlayerManager.GetInstance().GetSimplerAESEncryption().Encrypt(pair.Value.ID);
                    dict.Add(pair.Key.ToString(), encryptedData);
                }
                else
                {
                    dict.Add(pair.Key.ToString(), pair.Value.ID);
                }
            }
        }

        /// <summary>
        /// Moves the along scores a step.
        /// </summary>
        /// <param name="currentWeek">Current week.</param>
        public void MoveAlongWeeklyScores(string leaderboardName, int currentWeek)
        {
            // Shifts the history once for each week from m_LastProcessedWeek up to currentWeek, so
            // a gap of zero or less does nothing. With size 3, last week 4 and current week 6,
            // [a,b,c] becomes [0,a,b] and then [0,0,a]. The method never updates
            // m_LastProcessedWeek, so a later call with the same stored week shifts again.
            if (m_PlayerScores.ContainsKey(leaderboardName) == true)
            {
                int size = m_PlayerScores[leaderboardName].Count;
                for (int lastWeek = m_LastProcessedWeek; currentWeek > lastWeek; lastWeek++)
                {
                    // Walks backwards so that each slot is copied before it is overwritten. Field
                    // values are copied, so every slot keeps its own entry object.
                    for (int i = size - 1; i > 0; i--)
                    {
                        m_PlayerScores[leaderboardName][i].Score = m_PlayerScores[leaderboardName][i - 1].Score;
                        m_PlayerScores[leaderboardName][i].AdditionalData = m_PlayerScores[leaderboardName][i - 1].AdditionalData;
                        m_PlayerScores[leaderboardName][i].NativeRank = m_PlayerScores[leaderboardName][i - 1].NativeRank;
                    }
                    // Slot 0 goes back to the unset state for the new week: score 0 with extra
                    // data and rank -1.
                    m_PlayerScores[leaderboardName][0].Score = 0;
                    m_PlayerScores[leaderboardName][0].AdditionalData = -1;
                    m_PlayerScores[leaderboardName][0].NativeRank = -1;
                }
            }
        }

        /// <summary>
        /// Sort By Leaderboard Score helper.
        /// </summary>
        class SortByLeaderboardScoreHelper : IComparer<cSocialPlayer>
        {
            /// <summary>
            /// The field initializers are replaced on every construction, because the constructor
            /// assigns all four fields.
            /// </summary>
            int m_SortHistoryIndex;
            string m_SortLeaderboardName = "Main";
            cSocialPlayerManager.eEqualResult m_SortEqualResolver = cSocialPlayerManager.eEqualResult.ME_FIRST;
            bool m_SortDescending = true;

            public SortByLeaderboardScoreHelper(string leaderboardName, [Optional, DefaultParameterValue(0)] int historyIndex, [Optional, DefaultParameterValue(cSocialPlayerManager.eEqualResult.ME_FIRST)] cSocialPlayerManager.eEqualResult equalResolver, bool descending = true)
            {
                m_SortLeaderboardName = leaderboardName;
                m_SortHistoryIndex = historyIndex;
                m_SortEqualResolver = equalResolver;
                m_SortDescending = descending;
            }

            /// <summary>
            /// The same instance compares equal before any score is read. Descending swaps the
            /// operands: for x with 50 and y with 80, 80.CompareTo(50) is 1, so x sorts after y.
            /// </summary>
            int IComparer<cSocialPlayer>.Compare(cSocialPlayer x, cSocialPlayer y)
            {
                if (x == y)
                {
                    return 0;
                }

                int r1 = x.GetScore(m_SortLeaderboardName, m_SortHistoryIndex);
                int r2 = y.GetScore(m_SortLeaderboardName, m_SortHistoryIndex);
                int c = 0;

                // Check if descending
                if (m_SortDescending)
                {
                    c = r2.CompareTo(r1);
                }
                else
                {
                    c = r1.CompareTo(r2);
                }

                // Check for what to do with two of equal points
                if (c == 0)
                {
                    // On a tie, ME_FIRST returns -1 when x is the local player and 1 otherwise, so
                    // for two tied players who are not the local player the result depends on
                    // argument order. ME_LAST mirrors this, and any other rule returns 0.
                    switch (m_SortEqualResolver)
                    {
                        case cSocialPlayerManager.eEqualResult.ME_FIRST:
                            {
                                if (x == cSocialPlayerManager.GetInstance().GetMe())
                                {
                                    return -1;
                                }
                                return 1;
                            }
                        case cSocialPlayerManager.eEqualResult.ME_LAST:
                            {
                                if (x == cSocialPlayerManager.GetInstance().GetMe())
                                {
                                    return 1;
                                }
                                return -1;
                            }
                        default:
                            return c;
                    }
                }

                return c;
            }
        }

        /// <summary>
        /// Sort By All Time Highscore helper.
        /// </summary>
        class SortByAllTimeHighscoreHelper : IComparer<cSocialPlayer>
        {
            /// <summary>
            /// Same initializer pattern as the score helper; the constructor always replaces these
            /// values.
            /// </summary>
            string m_SortLeaderboardName = "Main";
            cSocialPlayerManager.eEqualResult m_SortEqualResolver = cSocialPlayerManager.eEqualResult.ME_FIRST;
            bool m_SortDescending = true;

            public SortByAllTimeHighscoreHelper(string leaderboardName, [Optional, DefaultParameterValue(cSocialPlayerManager.eEqualResult.ME_FIRST)] cSocialPlayerManager.eEqualResult equalResolver, bool descending = true)
            {
                m_SortLeaderboardName = leaderboardName;
                m_SortEqualResolver = equalResolver;
                m_SortDescending = descending;
            }

            /// <summary>
            /// Same logic as the score comparer, but reads GetHighscore, which is 0 when the
            /// leaderboard is absent.
            /// </summary>
            int IComparer<cSocialPlayer>.Compare(cSocialPlayer x, cSocialPlayer y)
            {
                if (x == y)
                {
                    return 0;
                }

                int r1 = x.GetHighscore(m_SortLeaderboardName);
                int r2 = y.GetHighscore(m_SortLeaderboardName);
                int c = 0;

                // Check if descending
                if (m_SortDescending)
                {
                    c = r2.CompareTo(r1);
                }
                else
                {
                    c = r1.CompareTo(r2);
                }

                // Check for what to do with two of equal points
                if (c == 0)
                {
                    // Tie handling matches the score comparer: the result depends on whether x is
                    // the local player, and any other rule gives 0.
                    switch (m_SortEqualResolver)
                    {
                        case cSocialPlayerManager.eEqualResult.ME_FIRST:
                            {
                                if (x == cSocialPlayerManager.GetInstance().GetMe())
                                {
                                    return -1;
                                }
                                return 1;
                            }
                        case cSocialPlayerManager.eEqualResult.ME_LAST:
                            {
                                if (x == cSocialPlayerManager.GetInstance().GetMe())
                                {
                                    return 1;
                                }
                                return -1;
                            }
                        default:
                            return c;
                    }
                }

                return c;
            }
        }
    }
}
