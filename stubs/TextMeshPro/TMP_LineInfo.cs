// Stand-in for TextMesh Pro's TMP_LineInfo (not in this build); see README.
namespace TMPro
{
	public struct TMP_LineInfo
	{
		public float lineLength;
	}
}
