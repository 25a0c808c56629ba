/*
 * Runs automated playthroughs of a puzzle level and logs statistics about them. While m_AIActive
 * is set, Update drives the puzzle behaviours, the level objective, the game board and the move
 * manager through up to ten steps per frame. OnLevelSuccess and OnNoMoves record the outcome of
 * each game and decrement m_GamesLeft, then either reset the level or, after the last game, log
 * the totals in TestComplete. Callers count moves and shuffles through MoveMade and Shuffle. The
 * AI play styles can be written to or read from XML attributes.
 */
using UnityEngine;
using ElneRex;
using System;
using System.Xml;
using System.Diagnostics;

/// <summary>
/// A serialisable wrapper, so a single Material can be set as a nested field in the inspector.
/// </summary>
[System.Serializable]
public class cMagicMirrorMaterialSettings
{
    public Material m_Material;
}

public class cAIManager : cBaseManager
{
    public bool m_AIActive = false;
    int m_Moves = 0;
    System.DateTime m_StartTime;
    bool m_Updating = false;
    private bool m_stop = false;
    public int m_GamesLeft { get; private set; }
    public cAIManagerSettings m_ManagerSettings;

    protected override void OnInitialise()
    {
        // The AI starts switched off, and the flag is copied into the puzzle manager and its match
        // manager's autoplay so all three agree.
        m_AIActive = false;
        Main.Get<cPuzzleManager>().AIActive = m_AIActive;
        Main.Get<cPuzzleManager>().MatchManager.m_AutoPlay = m_AIActive;

        // The start time taken here is what TestComplete measures against for the total and
        // per-game times.
        m_StartTime = System.DateTime.Now;

        // Each per-objective minimum starts at the 10000 sentinel so the first failed game
        // replaces it, and TestComplete can skip objectives no game ever reported.
        for (int i = 0; i < (int)eLevelObjective.Count; i++)
        {
            minObjectivesRemaining[i] = 10000;
        }
    }

    private void Update()
    {
        ForceUpdate();
    }

    private void ForceUpdate()
    {
        // m_Updating blocks a nested call while the stepping loop is running.
        if (m_AIActive && !m_Updating)
        {
            m_Updating = true;

            // The loop stops as soon as a game finishes. With m_GamesLeft = 3, the snapshot is 3;
            // once OnLevelComplete drops it to 2, the test 2 >= 3 fails. The loop also ends after
            // 10 steps, on m_stop, or when there is no game board.
            int counter = m_GamesLeft; 
            int runBehavourUpdate = 0; 

            while(m_GamesLeft > 0 && m_GamesLeft >= counter && !m_stop && runBehavourUpdate < 10 && 
            	Main.Get<cGameBoard>() != null)
            {
                // The behaviours are queried again on every step, so objects created or removed by
                // a level reset in the previous step are picked up.
                cPuzzleBehaviour[] objects = FindObjectsOfType<cPuzzleBehaviour>();

                for (int i = 0; i < objects.Length; ++i)
                {
                    objects[i].OnUpdate();
                }

                Main.Get<cLevelObjective>().Update();
                Main.Get<cGameBoard>().Update();

                Main.Get<cPuzzleManager>().MoveManager.Update();

                runBehavourUpdate++;
            }

            m_Updating = false;
        }
    }

    public void ResetProgress()
    {
        m_Moves = 0;
    }

    public void OnLevelSuccess()
    {
        OnLevelComplete(true);
    }

    public void OnNoMoves()
    {
        OnLevelComplete(false);
    }

    private void OnLevelComplete(bool won)
    {
        // Results that arrive once the run is over are ignored, so the counters and the summary
        // are not touched again.
        if (m_GamesLeft <= 0)
            return;

        cPuzzleManager puzzleManager = Main.Get<cPuzzleManager>();

        if (won)
        {
        	// On a win, the score and the move count feed running sums, maxima and minima;
        	// TestComplete divides the sums by passed to get the averages.
        	int score = puzzleManager.ScoreManager.GetCurrentScore(true);
            avgScore += score;

            maxScore = Math.Max(maxScore, score);
            minScore = Math.Min(minScore, score);

            passed++;
            avgMovesTaken += m_Moves;
            maxMovesTaken = Math.Max(maxMovesTaken, m_Moves);
            minMovesTaken = Math.Min(minMovesTaken, m_Moves);
        }
        else
        {
        	// On a boss level, a failed game adds the boss health left instead of per-objective
        	// counts, and the per-objective arrays stay untouched.
        	if(Main.Get<cLevelObjective>().IsBossLevel())
            {
                totalObjectivesRemaining += Main.Get<cLevelObjective>().GetBossHealth();
            }
            else
            {
                int thisGameObjectivesRemaining = 0;
                for (int i = 0; i < (int)eLevelObjective.Count; ++i)
                {
                    int remainingObjective = Main.Get<cLevelObjective>().GetRemainingObjective( (eLevelObjective)i );
                    objectivesRemaining[i] += remainingObjective;
                    // For example, two failed games leaving 3 and 5 of one objective give a sum of
                    // 8 and a minimum of 3, reported as 8 / 2 = 4 on average.
                    minObjectivesRemaining[i] = Mathf.Min(minObjectivesRemaining[i], remainingObjective);
                    thisGameObjectivesRemaining += remainingObjective;
                }
                totalObjectivesRemaining += thisGameObjectivesRemaining;
                minTotalObjectivesRemaining = Mathf.Min(minTotalObjectivesRemaining, thisGameObjectivesRemaining);
            }

            failed++;
        }

        m_GamesLeft--;

        // The last game triggers the summary; any earlier game resets the level so the next one
        // can start.
        if (m_GamesLeft <= 0)
            TestComplete();
        else
            puzzleManager.ResetLevelProgress(true);
    }

    public void MoveMade()
    {
        m_Moves++;
    }

    public void Shuffle()
    {
        avgShuffles++;
    }

    private void TestComplete()
    {
        double diff = System.DateTime.Now.Subtract(m_StartTime).TotalMilliseconds;

        // This is at least 1 here, because TestComplete is only reached after a game has added to
        // passed or failed.
        int totalAttempts = passed + failed;

        UnityEngine.Debug.Log("Simulation Complete in: " + (diff / 1000.0).ToString());
        UnityEngine.Debug.Log("Average Game Time: " + (diff / 1000.0 / totalAttempts).ToString());
        if(passed > 0 )
            UnityEngine.Debug.Log("Average Attempts: " + ((float)totalAttempts / (float)passed).ToString());
        else
            UnityEngine.Debug.Log("Average Attempts: not passed");
        UnityEngine.Debug.Log("Passed: " + passed.ToString());
        UnityEngine.Debug.Log("Failed: " + failed.ToString());

        if (passed > 0)
        {
            // Integer division truncates, so 25 moves over 2 passes is logged as 12.
            UnityEngine.Debug.Log("Avg Moves Taken: " + (avgMovesTaken / passed).ToString());
            UnityEngine.Debug.Log("Max Moves Taken: " + maxMovesTaken.ToString());
            UnityEngine.Debug.Log("Min Moves Taken: " + minMovesTaken.ToString());

            UnityEngine.Debug.Log("Average Score: " + (avgScore / passed).ToString());
            UnityEngine.Debug.Log("Max Score: " + maxScore.ToString());
            UnityEngine.Debug.Log("Min Score: " + minScore.ToString());
        }

        if ( failed > 0 )
        {
            // The boss check uses the level that is loaded when the summary runs, not a value
            // stored per game.
            if(Main.Get<cLevelObjective>().IsBossLevel())
            {
                if (totalObjectivesRemaining > 0)
                {
                    UnityEngine.Debug.Log("Average boss health remaining: " + (totalObjectivesRemaining / (failed)).ToString());
                }
            }
            else
            {
                if (totalObjectivesRemaining > 0)
                {
                    UnityEngine.Debug.Log("Average objectives remaining: " + (totalObjectivesRemaining / (failed)).ToString());
                    UnityEngine.Debug.Log("Min objectives remaining: " + minTotalObjectivesRemaining.ToString());
                }

                for (int i = 0; i < (int)eLevelObjective.Count; ++i)
                {
                    if (objectivesRemaining[i] > 0)
                    {
                        UnityEngine.Debug.Log(((eLevelObjective)i).ToString() + " Remaining: " + (objectivesRemaining[i] / (failed)).ToString());
                    }

                    // A value still at the 10000 sentinel means no failed game reported this
                    // objective.
                    if (minObjectivesRemaining[i] < 10000)
                    {
                        UnityEngine.Debug.Log("Min " + ((eLevelObjective)i).ToString() + " Remaining: " + minObjectivesRemaining[i].ToString());
                    }
                }
            }
        }

        UnityEngine.Debug.Log("Total Shuffles: " + avgShuffles.ToString());
        // avgShuffles holds a running total, not an average, so it is divided by the attempts here
        // using integer division.
        UnityEngine.Debug.Log("Avg Shuffles: " + (avgShuffles / totalAttempts).ToString());
    }

    /// <summary>
    /// The minimums start high so the first result replaces them; the maximums and sums start at
    /// zero.
    /// </summary>
    int minScore = 1000000000;
    int maxScore;
    long avgScore;

    int passed;
    int failed;

    int avgMovesTaken;
    int maxMovesTaken;
    int minMovesTaken = 100000000;

    int avgShuffles;

    int totalObjectivesRemaining;

    /// <summary>
    /// Both arrays are indexed by casting eLevelObjective values to int, with one slot per value
    /// below Count.
    /// </summary>
    int[] objectivesRemaining = new int[(int)eLevelObjective.Count];
    int[] minObjectivesRemaining = new int[(int)eLevelObjective.Count];
    int minTotalObjectivesRemaining = 10000;

    //export AI settings
    public void ExportAISettings(XmlDocument xmlData, XmlNode rootNode)
    {
        // Each play style becomes one attribute on an "ai" element, named playstyle0, playstyle1
        // and so on, holding the enum's integer value.
        XmlNode aiSettingsNode = xmlData.CreateElement("ai");
        
        for (int i = 0; i < m_ManagerSettings.m_AIPlayStyles.Count; i++)
        {
            XmlAttribute playstlyeAttribute = xmlData.CreateAttribute("playstyle" + i);
            playstlyeAttribute.Value = ((int)m_ManagerSettings.m_AIPlayStyles[i]).ToString();

            aiSettingsNode.Attributes.Append(playstlyeAttribute);
        }

        rootNode.AppendChild( aiSettingsNode );
    }

    public void ImportAISettings(XmlDocument xmlData)
    {
        // The absolute path expects the "ai" element directly under a "root" document element, as
        // ExportAISettings places it when given that root.
        XmlNode aiSettingsNode = xmlData.DocumentElement.SelectSingleNode("/root/ai");

        // The list is cleared first, so a document with no "ai" node leaves no play styles.
        m_ManagerSettings.m_AIPlayStyles.Clear();

        if (aiSettingsNode == null)
            return;

        // Every attribute is parsed in document order, whatever its name; int.Parse throws on a
        // value that is not an integer.
        for (int i = 0; i < aiSettingsNode.Attributes.Count; i++)
        {
            m_ManagerSettings.m_AIPlayStyles.Add( (eAIPlayStyle)(int.Parse( aiSettingsNode.Attributes[i].InnerText ) ));
        }
    }
}
