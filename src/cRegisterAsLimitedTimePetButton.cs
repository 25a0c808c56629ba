/*
 * Hands m_LimitedTimePetButton to the map manager on enable, retrying on later enables until a map
 * manager exists, then registering only once.
 */
using UnityEngine;

public class cRegisterAsLimitedTimePetButton : MonoBehaviour 
{
	public GameObject m_LimitedTimePetButton;
	
	bool m_Registered;
	
	void OnEnable()
	{
		if(! m_Registered)
		{
			cMapManager MapManager = ElneRex.Main.GetIfExists<cMapManager>();
			
			if(MapManager != null)
			{
				MapManager.SetLimitedTimePetButton(m_LimitedTimePetButton);
				m_Registered = true;
			}
		}
	}
}
