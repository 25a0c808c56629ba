/*
 * Keeps a pool of collected-cobweb pieces as its children and plays the first inactive one from a
 * cleared tile. If every piece is busy, it credits the cobweb objective straight away.
 */
using UnityEngine;

using ElneRex;

public class cCobwebManager : MonoBehaviour
{
	public cCollectedCobweb		m_CollectedCobwebTemplate;
	public int					m_PoolSize = 10;

	void Start()
	{
		// Nothing is pooled when no template is set, and each copy is hidden by Init until it is
		// used.
		for (int i = 0; i < m_PoolSize && m_CollectedCobwebTemplate; ++i)
		{
			GameObject newObject = (GameObject)Instantiate(m_CollectedCobwebTemplate.gameObject);
			newObject.name += i;
			newObject.transform.SetParent(transform);
			newObject.GetComponent<cCollectedCobweb>().Init();
		}
	}

	public void TriggerCollectedCobweb(cTile tile)
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			cCollectedCobweb cobweb = transform.GetChild(i).GetComponent<cCollectedCobweb>();
			if (cobweb && !cobweb.gameObject.activeSelf)
			{
				cobweb.TriggerCollected(eLevelObjective.Cobwebs, tile.gameObject, 0.0f, Vector3.zero);
				return;
			}
		}
		Main.Get<cLevelObjective>().CobwebCollected();
	}

	public bool AreAnyCollectedCobwebsActive()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}
}
