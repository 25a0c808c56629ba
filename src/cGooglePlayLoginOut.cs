/*
 * Keeps a button label reading Login or Logout to match the Google Play sign-in state, and toggles
 * that state when invoked. Start caches the required button container, shows the login text, then
 * forces an immediate check. Update adds frame time to m_Timer and, once it has reached
 * m_CheckFrequency, polls the services manager and rewrites the label.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.ZendeNor;
using UnityEngine;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cGooglePlayLoginOut : InvokableListenerBehaviour
{
    public float m_CheckFrequency = 2f;
    public string m_LogOut = "Logout";
    public string m_LogIn = "Login";

    private float m_Timer = 0;
    private cEasyButtonContainer m_EasyButtonContainer;
    /// <summary>
    /// Last known sign-in state; it keeps its old value when the services manager is missing.
    /// </summary>
    private bool m_IsLoggedIn = false;

    void Start()
    {
        m_EasyButtonContainer = GetComponent<cEasyButtonContainer>();
        CheckLoginStatus();
        SetupDefault();
        ForceImmediateRefresh();
    }

    void Update()
    {
        DoUpdate();
    }

    private void DoUpdate()
    {
        m_Timer += Time.deltaTime;
        if (m_Timer >= m_CheckFrequency)
        {
            CheckLoginStatus();

            if (m_IsLoggedIn)
            {
                SetText(m_LogOut);
            }
            else
            {
                SetText(m_LogIn);
            }
        }
    }

    public void ForceImmediateRefresh()
    {
        // Setting the timer to the threshold makes DoUpdate poll and relabel straight away.
        m_Timer = m_CheckFrequency;
        DoUpdate();
    }

    private void SetupDefault()
    {
        SetText(m_LogIn);
    }

    private void SetText(string text)
    {
        if (m_EasyButtonContainer)
        {
            m_EasyButtonContainer.m_ButtonLabel_EN = text;
            m_EasyButtonContainer.SetLabel();
        }
    }

    private void CheckLoginStatus()
    {
        cGoogleServicesManager manager = cGoogleServicesManager.GetInstance();
        if (manager != null)
        {
            m_IsLoggedIn = manager.IsLoggedIn();
        }
    }

    /////////////////////////////////////////////////////

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Toggle Google Play Login");
    }

    /// <summary>
    /// Re-reads the sign-in state first so the toggle acts on the current state. It then flips the
    /// cached flag without waiting for the manager; the next poll replaces it with whatever the
    /// manager reports.
    /// </summary>
    public override void Invoke(int index)
    {
        CheckLoginStatus();

        cGoogleServicesManager manager = cGoogleServicesManager.GetInstance();
        if (manager != null)
        {
            if (m_IsLoggedIn)
            {
                manager.DoLogOutButtonAction();
                m_IsLoggedIn = false;
            }
            else
            {
                manager.DoLogInButtonAction();
                m_IsLoggedIn = true;
            }
        }
    }
}
