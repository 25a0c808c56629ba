/*
 * Holds serialized string lists of names for tutorials, currencies, elements, contexts and Vfx,
 * Sfx and VO entries. It has no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex.EasyUI
{
	[System.Serializable]
	public class cEditorDataManager : MonoBehaviour 
	{

		[SerializeField]
		public List<string> 				m_Tutorials = new List<string>();

		[SerializeField]
		public List<string> 				m_Currencies = new List<string>();

		[SerializeField]
		public List<string> 				m_ElementNames = new List<string>();

		[SerializeField]
		public List<string> 				m_VfxNames = new List<string>();

		[SerializeField]
		public List<string> 				m_ContextNames = new List<string>();

		[SerializeField]
		public List<string>					m_SfxNames = new List<string>();

		[SerializeField]
		public List<string>					m_VONames = new List<string>();
	}
}
