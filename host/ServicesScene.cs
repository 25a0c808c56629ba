using System.Collections.Generic;
using System.IO;
using System.Text;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using ElneRex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The services MainScene runs beside play: the app's platform objects, audio with its clip pools and music, the effect
	// templates, a settings panel, and the analytics, sound and music events on the level's own event lists.
	public static class ServicesScene
	{
		public const int SETTINGS_POPUP = 36;
		public const int EFFECT_ELEMENT = 37;
		public const int CLICK_SOUND = 1;
		public const string BACKGROUND_SPRITE = "UI/SettingsBackground";

		public static void Build(GameObject root, GameObject puzzleScreen, GameObject map)
		{
			EffectProbe.s_Raised = 0;
			EffectProbe.s_Released = 0;

			// Platform: the native plugin's object with the version XML, quality, screen orientation and a canvas that follows it.
			GameObject app = Scene.Add("RalsaTro", root);
			app.AddComponent<cATSSetup>();
			app.AddComponent<RalsaTro>().m_VersionXML = Resources.Load<TextAsset>("Version");
			Scene.Add("QualityManager", root).AddComponent<cQualityManager>();
			Scene.Add("ScreenOrientationHandler", root).AddComponent<cScreenOrientationHandler>();
			Canvas(root);

			// Audio: the clip pools, and the music player that picks the level's track.
			Scene.Add("AudioManager", root).AddComponent<cAudioManager>();
			GameObject audio = Scene.Add("Audio", root);
			cSfxVisualRoot sfx = audio.AddComponent<cSfxVisualRoot>();
			sfx.m_originalAudioSource = Scene.Add("SfxSource", audio).AddComponent<AudioSource>();
			sfx.m_SFXClips = new List<cSfxAudioClip>();
			sfx.m_SFXClips.Add(Sound("gem_teleport"));
			sfx.m_SFXClips.Add(Sound("click_1", "click_2"));
			cVoiceOverVisualRoot voiceOver = audio.AddComponent<cVoiceOverVisualRoot>();
			voiceOver.m_VoiceOverClips = new List<cSfxAudioClip>();
			voiceOver.m_VoiceOverClips.Add(Sound("vo_well_done"));
			// the level's music is picked each time the puzzle shows
			GameObject music = Scene.Add("Music", root);
			music.AddComponent<AudioSource>().loop = true;
			cLevelMusicSetter setter = music.AddComponent<cLevelMusicSetter>();
			cContextMap inPuzzle = music.AddComponent<cContextMap>();
			inPuzzle.m_Context = 1 << Scene.PUZZLE;
			inPuzzle.m_HideWhenInactive = true;
			string[] tracks = { "music_normal", "music_ingredient", "music_boss", "music_bonus" };
			for (int i = 0; i < tracks.Length; ++i)
			{
				setter.m_Music.Add(Clip(tracks[i]));
			}

			// Effects: the templates TriggerEffectFeedback makes; a match raises the first.
			cVfxVisualRoot vfx = Scene.Add("Effects", root).AddComponent<cVfxVisualRoot>();
			vfx.m_VFXTemplates = new List<cVfxContainer>();
			vfx.m_VFXTemplates.Add(Effect("MatchedVfx", 1));
			cFxManager fx = root.transform.Find("FxManager").GetComponent<cFxManager>();
			cEasyEvent matched = new cEasyEvent();
			matched.m_Type = eEasyEventType.TriggerEffect;
			matched.m_Index = 0;
			fx.m_Effects[(int)eEffects.Matched].m_EventList.m_Events.Add(matched);

			// The level's events: results and a voice-over on a win, results when the out-of-moves popup is left (retry, map or
			// declining the lifeline), bonus music once the objectives are met; a collect button on the win popup and a quit
			// button on the puzzle screen, both back to the map.
			Scene.AddEvents(root.transform.Find("OnLevelSuccess"), Scene.Log(eLogEvent.Results), Scene.Event(eEventType.Audio_PlayVoiceOver, 0));
			Transform lose = root.transform.Find("LosePopup").GetComponent<cElementContainer>().m_ContentTemplate.transform;
			string[] giveUp = { "RetryButton", "MapButton", "DeclineButton" };
			for (int i = 0; i < giveUp.Length; ++i)
			{
				Scene.AddEvents(lose.Find(giveUp[i]), Scene.Log(eLogEvent.Results));
			}
			Scene.AddEvents(root.transform.Find("OnObjectiveCompleted"), Scene.Event(eEventType.Audio_SwitchToBonusMusic, 0));
			GameObject win = root.transform.Find("WinPopup").GetComponent<cElementContainer>().m_ContentTemplate;
			Scene.Button(win, "CollectButton", Scene.Show(PuzzleScene.WIN_POPUP, false), Scene.Log(eLogEvent.CollectClicked), Scene.SetContext(Scene.MAP));
			Scene.Button(puzzleScreen, "QuitButton", Scene.Log(eLogEvent.QuitLevel), Scene.SetContext(Scene.MAP));

			Settings(root, map);
		}

		// The settings panel: music and sound toggles with their labels, the version, a background loaded from Resources,
		// a ReplayKit button that Android hides; its buttons click.
		static void Settings(GameObject root, GameObject map)
		{
			Resources.Register(BACKGROUND_SPRITE, new Sprite());
			GameObject settings = Scene.Template("Settings");
			cLoadResource background = Scene.Add("Background", settings).AddComponent<cLoadResource>();
			background.m_Image = background.gameObject.AddComponent<Image>();
			background.m_ResourcePath = BACKGROUND_SPRITE;
			Toggle(settings, "MusicToggle", cAudioToggleController.Type.Music, cDynamicLabel.eDynamicVariable.MusicToggle);
			Toggle(settings, "SoundToggle", cAudioToggleController.Type.Sound, cDynamicLabel.eDynamicVariable.SoundToggle);
			Scene.Label(settings, "Version", cDynamicLabel.eDynamicVariable.PerforceVersion);
			Scene.Add("ReplayButton", settings).AddComponent<cDisableOnDevice>().m_DisableOnAndroid = true;
			Scene.Button(settings, "CloseButton", Scene.Show(SETTINGS_POPUP, false), Scene.Event(eEventType.Audio_PlaySound, CLICK_SOUND));
			Scene.Popup(root, "SettingsPopup", SETTINGS_POPUP, settings, 1 << Scene.MAP);
			Scene.Button(map, "SettingsButton", Scene.Show(SETTINGS_POPUP, true), Scene.Event(eEventType.Audio_PlaySound, CLICK_SOUND));
		}

		static void Toggle(GameObject parent, string name, cAudioToggleController.Type type, cDynamicLabel.eDynamicVariable variable)
		{
			GameObject toggle = Scene.Add(name, parent);
			toggle.AddComponent<cAudioToggleController>().m_Type = type;
			Scene.Label(toggle, "Label", variable);
		}

		// A canvas scaled for the screen, and a layout with a portrait and a landscape part sharing the logo.
		static void Canvas(GameObject root)
		{
			GameObject canvas = Scene.Add("Canvas", root);
			CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
			scaler.referenceResolution = new Vector2(1080f, 1920f);
			scaler.matchWidthOrHeight = 0.5f;
			GameObject panel = Scene.Add("Panel", canvas);
			panel.AddComponent<RectTransform>();
			panel.AddComponent<cEasyCanvasScaler>();
			GameObject layout = Scene.Add("Layout", panel);
			cLayoutSwitcher switcher = layout.AddComponent<cLayoutSwitcher>();
			switcher._PortraitLayout = Scene.Add("Portrait", layout).transform;
			switcher._LandscapeLayout = Scene.Add("Landscape", layout).transform;
			cLayoutSwitcher.SharedItem logo = new cLayoutSwitcher.SharedItem();
			logo.m_Target = Scene.Add("Logo", switcher._PortraitLayout.gameObject);
			logo.m_PortraitParent = switcher._PortraitLayout;
			logo.m_LandscapeParent = switcher._LandscapeLayout;
			switcher.m_SharedItems = new List<cLayoutSwitcher.SharedItem>();
			switcher.m_SharedItems.Add(logo);
		}

		static AudioClip Clip(string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}

		// A pool entry played in sequence.
		static cSfxAudioClip Sound(params string[] clips)
		{
			cSfxAudioClip sound = new cSfxAudioClip();
			for (int i = 0; i < clips.Length; ++i)
			{
				sound.m_AudioClips.Add(Clip(clips[i]));
			}
			return sound;
		}

		// An effect for the quality level: blank particles, released when they have finished.
		static cVfxContainer Effect(string name, int quality)
		{
			GameObject template = Scene.Template(name);
			template.AddComponent<EffectProbe>();
			cVfxContainer effect = template.AddComponent<cVfxContainer>();
			effect.m_QualityLevel = quality;
			effect.m_VisibleOnStart = true;
			effect.m_ElementIndex = EFFECT_ELEMENT;
			effect.m_ContentTemplate = Scene.Template(name + "Particles");
			effect.m_ContentTemplate.AddComponent<ParticleSystem>();
			return effect;
		}

		// Turns the device: width and height swap.
		public static void Turn()
		{
			Screen.SetResolution(Screen.height, Screen.width, true);
			Screen.orientation = Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}

		// The platform settings, the screen's layout, the music track, what the audio sources played and the effects
		// raised and released since the last call.
		public static void Print(TextWriter output)
		{
			RalsaTro app = RalsaTro.GetInstance();
			output.WriteLine("version: P4 " + app.GetP4Version() + ", " + app.GetBundleVersion() + ", package " + app.GetAndroidPackage());
			output.WriteLine("quality: level " + QualitySettings.GetQualityLevel() + ", LOD " + Shader.globalMaximumLOD + ", " + Application.targetFrameRate + " fps");
			cLayoutSwitcher layout = Object.FindObjectOfType<cLayoutSwitcher>();
			output.WriteLine("screen: " + Screen.width + "x" + Screen.height + ", layout " + (layout._PortraitLayout.gameObject.activeSelf ? "Portrait" : "Landscape") + ", logo under " + layout.m_SharedItems[0].m_Target.transform.parent.name + ", scale " + Object.FindObjectOfType<cEasyCanvasScaler>().transform.localScale.x);
			cLevelMusicSetter music = cLevelMusicSetter.GetInstance();
			AudioSource track = music.GetComponent<AudioSource>();
			output.WriteLine("music: " + (track.clip != null ? track.clip.name : "none") + (track.mute ? " (muted)" : ""));
			StringBuilder played = new StringBuilder();
			AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
			for (int i = 0; i < sources.Length; ++i)
			{
				for (int j = 0; j < sources[i].played.Count; ++j)
				{
					played.Append(' ').Append(sources[i].played[j].name);
				}
				sources[i].played.Clear();
			}
			output.WriteLine("played:" + (played.Length > 0 ? played.ToString() : " nothing"));
			output.WriteLine("effects: raised " + EffectProbe.s_Raised + ", released " + EffectProbe.s_Released + (EffectProbe.s_Raised > 0 ? ", last " + EffectProbe.s_Last : ""));
			EffectProbe.s_Raised = 0;
			EffectProbe.s_Released = 0;
		}
	}

	// Notes when an effect is raised and released, as the screen would show it.
	public class EffectProbe : MonoBehaviour
	{
		public static int s_Raised;
		public static int s_Released;
		public static string s_Last = string.Empty;

		void Start()
		{
			++s_Raised;
			s_Last = name + " at (" + transform.position.x + ", " + transform.position.y + ")";
		}

		void OnDestroy()
		{
			++s_Released;
		}
	}
}
