/*
 * Button whose label shows the ReplayKit state and whose Invoke toggles recording. Update polls
 * the app instance every m_CheckFrequency seconds. It writes the unavailable, recording or
 * not-recording text into the sibling button container's English label and refreshes it.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex.EasyEvent;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cReplayKitButtonToggle : InvokableListenerBehaviour
{
	public float m_CheckFrequency = 0.5f; // seconds

	public string m_NotRecording = "?Off?";
	public string m_Recording = "?On?";
	public string m_Unavailable = "?Unavailable?";

	public bool m_AskForMicrophonePermissions = true;

	float m_Timer;
	cEasyButtonContainer m_EasyButtonContainer;

	void Start()
	{
		m_EasyButtonContainer = GetComponent< cEasyButtonContainer >();

		SetupDefault();

		ForceImmediateRefresh();
	}

	void Update()
	{
		DoUpdate();
	}

	void DoUpdate()
	{
		m_Timer += Time.deltaTime;
		if( m_Timer >= m_CheckFrequency )
		{
			// The timer resets only when the app instance exists, so polling retries every frame
			// until it does.
			ElneRex.RalsaTro app = ElneRex.RalsaTro.GetInstance();

			if( app != null )
			{
				m_Timer = 0.0f;

				// Poll ReplayKit availability
				if( !app.IsReplayKitAvailable() )
				{
					SetText( m_Unavailable );
				}
				// Poll ReplayKit recording state
				else if( app.IsReplayKitRecording() )
				{
					SetText( m_Recording );
				}
				else
				{
					SetText( m_NotRecording );
				}
			}
		}
	}

	public void ForceImmediateRefresh()
	{
		// Setting the timer to the full period makes this DoUpdate poll at once.
		m_Timer = m_CheckFrequency;
		DoUpdate();
	}

	void SetupDefault()
	{
		SetText( m_NotRecording );
	}

	void SetText(string text)
	{
		if(m_EasyButtonContainer)
		{
			m_EasyButtonContainer.m_ButtonLabel_EN = text;
			m_EasyButtonContainer.SetLabel();
		}
	}

	public override void GetInvokeDescriptions( List< string > reference )
	{
		reference.Add("Toggle Replay Kit Recording");
	}

	public override void Invoke (int index)
	{
		// Passes the microphone-permission setting along with the toggle request.
		ElneRex.RalsaTro.GetInstance().ToggleReplayKit( m_AskForMicrophonePermissions );
	}
}
