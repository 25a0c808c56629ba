using UnityEngine;

namespace ElneRex.UI {
public class cDisableOnDevice : MonoBehaviour {

	public bool m_DisableOnAndroid;
	public bool m_DisableOniOS;

	void Awake () {

		if(m_DisableOnAndroid) 
			gameObject.SetActive(false);

	}

}
}//EOF namespace
