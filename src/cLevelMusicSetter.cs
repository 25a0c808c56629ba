/*
 * Keeps one persistent music player that picks a level track when the puzzle manager signals a
 * level start. Enabling stops the AudioSource and subscribes to the level-start event, and
 * destruction unsubscribes. The track comes from the level objective: slot 2 for boss levels, slot
 * 1 when collecting Ingredient1, and slot 0 otherwise. Slot 3 is the bonus track, so the list
 * needs four entries to cover every path.
 */
using UnityEngine;
using System.Collections.Generic;

public class cLevelMusicSetter : MonoBehaviour
{
    /*****************************************************/
    /*                 [ members ]                       */
    /*****************************************************/
    public List<AudioClip> m_Music = new List<AudioClip>();

    /*****************************************************/
    /*                 [ static ]                        */
    /*****************************************************/
    private static cLevelMusicSetter m_Instance = null;

    /*****************************************************/
    /*                 [ private ]                       */
    /*****************************************************/
    void Awake()
    {
        // Only the first instance is stored and survives scene loads; later ones only log an error
        // and stay alive.
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.LogError("You shouldn't have more that one cLevelMusicSetter script!");
        }
    }

    public static cLevelMusicSetter GetInstance()
    {
        return m_Instance;
    }

    void OnDestroy()
    {
        // GetIfExists lets teardown skip unsubscribing when the puzzle manager is already gone.
        cPuzzleManager Manager = ElneRex.Main.GetIfExists<cPuzzleManager>();
        if (Manager)
        {
            Manager.UnregisterListener(OnLevelStart, ElneRex.cBaseListenerManager.ePriority.NORMAL);
        }
    }

    void OnEnable()
    {
        AudioSource musicPlayer = gameObject.GetComponent<AudioSource>();

        // Without an AudioSource, nothing is stopped and no level-start subscription is made.
        if (musicPlayer == null)
        {
            return;
        }

        musicPlayer.Stop();
        ElneRex.Main.Get<cPuzzleManager>().RegisterListener(OnLevelStart, ElneRex.cBaseListenerManager.ePriority.NORMAL);
    }

    void OnLevelStart()
    {
        AudioSource musicPlayer = gameObject.GetComponent<AudioSource>();

        if (musicPlayer == null)
        {
            return;
        }

        AudioClip levelMusic = GetLevelMusic();
        // A null track, as on screens with no objective manager, returns without changing or
        // starting the clip.
        if (levelMusic == null)
        {
            return;
        }
        musicPlayer.clip = levelMusic;
        musicPlayer.Play();
    }

    private AudioClip GetLevelMusic()
    {
        cLevelObjective Obj = ElneRex.Main.GetIfExists<cLevelObjective>();
        if (Obj == null)
        {
            // no objective manager - menu probably
            return null;
        }

        // The boss check comes first, so a boss level that also collects Ingredient1 still gets
        // slot 2.
        if (Obj.IsBossLevel())
        {
            return m_Music[2];
        }
        if (Obj.AreWeCollectingThisObjective(eLevelObjective.Ingredient1))
        {
            return m_Music[1];
        }
        return m_Music[0];
    }

    public void StartBonusMusic()
    {
        AudioSource musicPlayer = gameObject.GetComponent<AudioSource>();
        if (musicPlayer == null)
        {
            return;
        }

        if (m_Music[3] != null)
        {
            musicPlayer.clip = m_Music[3];
            musicPlayer.Play();
        }
    }
}
