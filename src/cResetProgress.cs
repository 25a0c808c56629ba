using UnityEngine;
using ElneRex;
using Soomla.Sync;
using ElneRex.EasyEvent;

public class cResetProgress : MonoBehaviour, IInvokable 
{
	public void GetInvokeDescriptions( System.Collections.Generic.List< string > reference )
	{
		reference.Add("Reset Game Progress");
	}
	
	/// <summary>
	/// Order matters: the save file is deleted and then reloaded clean, sync state is cleared, and
	/// only after that is local data wiped.
	/// </summary>
	public void Invoke( int index = -1 )
	{
		//Using a save file at the moment
		if(ElneRex.SaveData.cSaveDataManager.GetInstance() != null)
		{
			ElneRex.SaveData.cSaveDataManager.GetInstance().DeleteSave();

			//Now recreate a new clean save file
			ElneRex.SaveData.cSaveDataManager.GetInstance().LoadSaveGame();
		}

		// Clear soomla sync state
		SoomlaSync.ResetState();

		cPuzzleManager PuzzleManager = ElneRex.Main.GetIfExists<cPuzzleManager>();

		if( PuzzleManager != null )
			PuzzleManager.Reset();

		cBackupManager Backup = ElneRex.Main.Get<cBackupManager>();

		//Keep soundtrack prefs
		const int SOUND_TRACK_COUNT = 2;

		bool[] SoundTrackBackup = new bool[SOUND_TRACK_COUNT];

		for( int i=0 ; i<SOUND_TRACK_COUNT ; i++ )
		{
			SoundTrackBackup[i] = Backup.GetAudioTrack(i);
		}

		Backup.DeleteLocalData();

		//Keep soundtrack prefs
		for( int i=0 ; i<SOUND_TRACK_COUNT ; i++ )
		{
			Backup.SetAudioTrack( i , SoundTrackBackup[i] );
		}

		//force audio to be checked on reset
		ElneRex.Main.Get<cAudioManager>().OnTrackToggleChanged();

		// The managers are reset after local data is wiped, so they start from the cleared state.
		ElneRex.Main.Get<cCurrencyManager>().ResetProgress();
		ElneRex.Main.Get<cMapManager>().ResetProgress();
		ElneRex.Main.Get<cPetManager>().ResetProgress();
		ElneRex.Main.Get<cStickerManager>().ResetProgress();
	}
}
