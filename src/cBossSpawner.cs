using UnityEngine;

using ElneRex;

// Scene object where the boss character of a boss level appears.
public class cBossSpawner : MonoBehaviour
{
	private GameObject	m_Boss;

	void Start()
	{
		Main.Get<cPuzzleManager>().BossManager.RegisterSpawner(this);
	}

	void OnDestroy()
	{
		cPuzzleManager puzzleManager = Main.GetIfExists<cPuzzleManager>();
		if (puzzleManager)
		{
			puzzleManager.BossManager.UnregisterSpawner(this);
		}
	}

	public void Init()
	{
		if (m_Boss)
		{
			Destroy(m_Boss);
		}
		m_Boss = Main.Get<cPuzzleManager>().BossManager.TryCreateBoss(this);
	}
}
