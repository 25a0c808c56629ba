/*
 * Hands m_FacebookLikeButton to the map manager on enable, retrying on later enables until a map
 * manager exists, then registering only once.
 */
using UnityEngine;

public class cRegisterAsFacebookLikeButton : MonoBehaviour 
{
	public GameObject m_FacebookLikeButton;

	bool m_Registered;

	void OnEnable()
	{
		if(! m_Registered)
		{
			cMapManager MapManager = ElneRex.Main.GetIfExists<cMapManager>();

			if(MapManager != null)
			{
				MapManager.SetFacebookLikeButton(m_FacebookLikeButton);
				m_Registered = true;
			}
		}
	}
}
