/*
 * Keeps a UI element's anchored position across sessions, restoring it in Awake and saving it on
 * disable, keyed by the object's name.
 */
using UnityEngine;

public class cPersistentRectTransform : MonoBehaviour
{
	void Awake()
	{
		GetComponent<RectTransform>().anchoredPosition = ElneRex.Main.Get<cBackupManager>().RestoreVector2(transform.name);
	}
	
	void OnDisable()
	{
		cBackupManager backupMgr = ElneRex.Main.GetIfExists<cBackupManager>();

		if( backupMgr != null )
			backupMgr.BackupVector2(transform.name, GetComponent<RectTransform>().anchoredPosition);
	}
}
