// Stand-in for TextMesh Pro's TMP_TextInfo (not in this build); see README.
namespace TMPro
{
	public class TMP_TextInfo
	{
		public bool containsMissingCharacters;
		public int lineCount;
		public TMP_LineInfo[] lineInfo;
	}
}
