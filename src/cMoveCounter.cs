/*
 * Drives a chained digit display that shows the level's remaining moves. Each frame it polls
 * cLevelObjective. When the count differs from the last value it chose a speed and passes the new
 * number to the lowest digit, m_Units, which handles carrying into the higher digits.
 */
using UnityEngine;
using ElneRex;


public class cMoveCounter : MonoBehaviour 
{
    public cMoveCounterNumber m_Units;

    void Update()
    {
        int remainingMoves = Main.Get<cLevelObjective>().GetMovesRemaining();

        // If we have a new Update Number
        if (remainingMoves != m_TargetNumber)
        {
            // If this is the first move
            if (remainingMoves == Main.Get<cLevelObjective>().GetTotalMoves())
            {
                // A count equal to the total means the level has just started, so the digits jump
                // straight there instead of rolling.
                m_Units.SetNumber(remainingMoves, true);
            }
            // If the number has gone down
            else if (remainingMoves < m_TargetNumber)
            {
                if (Main.Get<cLevelObjective>().HasEverythingBeenCollected())
                {
                    // Once every objective is collected, falling moves tick down at the faster
                    // m_IncreaseSpeed.
                    m_Units.SetSpeed(m_IncreaseSpeed);
                }
                else
                {
                    m_Units.SetSpeed(m_NormalSpeed);
                }
            }
            // Otherwise it must have gone up
            else
            {
                m_Units.SetSpeed(m_IncreaseSpeed);
            }
            m_TargetNumber = remainingMoves;
            m_Units.SetNumber(m_TargetNumber);
        }
    }

    void TestUpdate()
    {
        // Test Code
        if(!m_Units.IsAnimating())
        {
            // Cycles through the six entries of numbers, setting the next one whenever the digits
            // stop moving.
            int NumberToSet = numbers[currentNumber];
            ++currentNumber;
            if (currentNumber >= 6)
            {
                currentNumber = 0;
            }
                
          m_Units.SetNumber(NumberToSet); 
        }
    }

    private int m_TargetNumber = 0;
    private int currentNumber = 0;
    private int[] numbers = new int[] {5, 0, 10, 15, 20, 5 };
    public float m_IncreaseSpeed = 7f;
    public float m_NormalSpeed = 1f;
}
