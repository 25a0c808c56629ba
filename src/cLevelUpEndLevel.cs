/*
 * On enable, reports the level about to load to the store manager as a five-digit zero-padded
 * string, e.g. 42 becomes "00042".
 */
using ElneRex;
using UnityEngine;

public class cLevelUpEndLevel : MonoBehaviour 
{
    void OnEnable()
    {
        int levelToLoad = Main.Get<cLevelManager>().m_LevelToLoad;
        string levelDisplay = levelToLoad.ToString("00000");

        ElneRex.Store.cFatStoreManager.GetInstance().LevelUpEndLevel(levelDisplay, false);
    }
}
