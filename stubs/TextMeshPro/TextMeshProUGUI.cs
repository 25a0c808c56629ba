// Stand-in for TextMesh Pro's TextMeshProUGUI (not in this build); see README.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
