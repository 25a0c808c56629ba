/*
 * Shows a ticket count by switching each toggle's on and off objects: the first numTickets toggles
 * are turned on and the rest off.
 */
using UnityEngine;
using System;

public class cStickerBookPetTicketController : MonoBehaviour
{
	[Serializable]
	public class cTicketToggle
	{
		public GameObject m_On;
		public GameObject m_Off;
	}
	public cTicketToggle[] m_Tickets;
	
	public void UpdateNumberOfTickets(int numTickets)
	{
		// Counts below zero or above the number of toggles are ignored, leaving the display
		// unchanged.
		if(numTickets < 0 || numTickets > m_Tickets.Length)
		{
			return;
		}
		
		if(numTickets == 0)
		{
			for(int i = 0, len=m_Tickets.Length; i < len; ++i)
			{
				m_Tickets[i].m_On.SetActive(false);
				m_Tickets[i].m_Off.SetActive(true);
			}
		}
		else
		{
			int len = m_Tickets.Length;
			for(int i = 0; i < numTickets; ++i)
			{
				m_Tickets[i].m_On.SetActive(true);
				m_Tickets[i].m_Off.SetActive(false);
			}
			// For 2 of 4 tickets, toggles 0 and 1 are on and toggles 2 and 3 are off.
			for(int i = numTickets; i < len; ++i)
			{
				m_Tickets[i].m_On.SetActive(false);
				m_Tickets[i].m_Off.SetActive(true);
			}
		}
	}
}
