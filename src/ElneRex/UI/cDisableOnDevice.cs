/*
 * Hides its GameObject at Awake on Android or iOS when that platform's flag is set; other
 * platforms leave it active.
 */
using UnityEngine;

namespace ElneRex.UI {
public class cDisableOnDevice : MonoBehaviour {

	public bool m_DisableOnAndroid;
	public bool m_DisableOniOS;

	void Awake () {

		if((m_DisableOnAndroid && Application.platform == RuntimePlatform.Android) || (m_DisableOniOS && Application.platform == RuntimePlatform.IPhonePlayer)) 
			gameObject.SetActive(false);

	}

}
}//EOF namespace
