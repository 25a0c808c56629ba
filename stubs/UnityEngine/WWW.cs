// Stand-in for Unity's WWW (the engine is not in this build); see README. Never contacts the network.
namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
		}

		public bool isDone { get { return true; } }
		public int bytesDownloaded { get { return 0; } }
		public AssetBundle assetBundle { get { return null; } }
	}
}
