// Stand-in for Unity's AnimatorStateInfo (the engine is not in this build); see README.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		string m_Name;

		public AnimatorStateInfo(string name)
		{
			m_Name = name;
		}

		/// <summary>
		/// Matches only the exact stored name; Unity also accepts the layer-qualified path.
		/// </summary>
		public bool IsName(string name)
		{
			return m_Name == name;
		}
	}
}
