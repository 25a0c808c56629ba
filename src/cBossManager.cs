/*
 * Keeps the list of boss spawners and creates the boss object for a boss level. A spawner is
 * initialised once when it first registers, and ResetProgress initialises every live spawner
 * again. TryCreateBoss maps the level's boss type to a Resources path, loads and instantiates that
 * prefab under the spawner, and initialises each cBoss component inside it. Any missing step
 * returns null rather than a partial boss.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cBossManager : cBaseManager
{
    /// <summary>
    /// These paths are relative to a Resources folder, because SpawnBossAtSpawner loads them with
    /// Resources.Load.
    /// </summary>
    public string m_TownBossPath = "BossCharacters/Boss_Dragon_Town";
    public string m_ForestBossPath = "BossCharacters/Boss_Dragon_Forest";
    public string m_SwampBossPath = "BossCharacters/Boss_Dragon_Swamp";
    public string m_IceBossPath = "BossCharacters/Boss_Dragon_Ice";
    public string m_CystalBossPath = "BossCharacters/Boss_Dragon_Crystal";
    public string m_ChinaBossPath = "BossCharacters/Boss_Dragon_China";
    public string m_BeachBossPath = "BossCharacters/Boss_Dragon_Beach";
    public string m_LavaBossPath = "BossCharacters/Boss_Dragon_Lava";

    private List<cBossSpawner> m_Spawners = new List<cBossSpawner>();

    public void ResetProgress()
    {
         for(int i = 0; i < m_Spawners.Count; ++i)
         {
            // A spawner whose object was destroyed compares equal to null under Unity's equality,
            // so it is skipped.
            if(m_Spawners[i] != null)
            {
                m_Spawners[i].Init();
            }
         }
    }

    public void RegisterSpawner(cBossSpawner spawner)
    {
        // A repeated registration returns early, so a spawner is neither listed twice nor
        // initialised again.
        if(m_Spawners.Contains(spawner))
        {
            return;
        }

        m_Spawners.Add(spawner);
        spawner.Init();
    }

    public void UnregisterSpawner(cBossSpawner spawner)
    {
        if(m_Spawners == null)
        {
            return;
        }

        m_Spawners.Remove(spawner);
    }

    public GameObject TryCreateBoss(cBossSpawner spawner)
    {
        if(spawner == null)
        {
            return null;
        }

        if(!Main.Get<cLevelObjective>().IsBossLevel())
        {
            return null;
        }

        string fullPath = GetBossTemplatePath();

        return SpawnBossAtSpawner(fullPath, spawner);
    }

    private string GetBossTemplatePath()
    {
    	cBossSettings bossSettings = Main.Get<cLevelObjective>().GetBossSettings();

        if( bossSettings == null )
        {
        	return string.Empty;
        }

        // A boss type with no case here gives an empty path, which makes SpawnBossAtSpawner return
        // null.
        switch( bossSettings.m_Type )
        {
            case eBoss.Potion_Master:
            	return m_TownBossPath;
            case eBoss.Forest_Troll:
            	return m_ForestBossPath;
            case eBoss.Swamp_Monster:
            	return m_SwampBossPath;
            case eBoss.Yeti:
            	return m_IceBossPath;
            case eBoss.Chrystal_Golem:
                return m_CystalBossPath;
            case eBoss.China:
                return m_ChinaBossPath;
            case eBoss.Beach:
                return m_BeachBossPath;
            case eBoss.Lava:
                return m_LavaBossPath;
            default:
            	return string.Empty;
        }
    }

    private GameObject SpawnBossAtSpawner(string templateNode, cBossSpawner spawner)
    {
    	if(templateNode.Length == 0)
		{
			return null;
		}

		Object template = Resources.Load(templateNode);

		if(template == null)
		{
			return null;
		}

		// The "as" cast yields null when the loaded asset is not a GameObject, which is handled
		// just below.
		var newObject = Instantiate(template) as GameObject;

		if(newObject == null)
		{
			return null;
		}

		newObject.transform.parent = spawner.transform;
		newObject.transform.localPosition = Vector3.zero;
		// The boss sits at the spawner's origin, turned 180 degrees about the vertical axis
		// relative to it.
		newObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

        if(spawner)
        {
            // Passing true includes inactive children, so a cBoss on a disabled child is
            // initialised too.
            var scripts = newObject.GetComponentsInChildren<cBoss>(true);

            for(int i = 0; i < scripts.Length; ++i)
            {
                var bossPlayer = scripts[i];

                bossPlayer.Init();
            }
        }
    
		return newObject;
    }
}
