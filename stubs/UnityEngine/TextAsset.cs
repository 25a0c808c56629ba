// Stand-in for Unity's TextAsset (UnityEngine is not in this build); see README.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		internal string m_Text;

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get
			{
				if (m_Text == null)
				{
					m_Text = new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF');
				}
				return m_Text;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
