// Stand-in for Unity's AssetBundle (the engine is not in this build); see README.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object[] LoadAllAssets()
		{
			return new Object[0];
		}
	}
}
