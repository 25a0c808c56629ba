// Stand-in for TextMesh Pro's TMP_Text (not in this build); see README. Keeps the text; draws nothing.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public bool enableWordWrapping = true;
		public VertexGradient colorGradient;
		public Color32 faceColor = new Color32(255, 255, 255, 255);
		public string text = string.Empty;

		public TMP_TextInfo textInfo { get { return GetTextInfo(text); } }

		public void SetText(string text, float arg0)
		{
			this.text = Regex.Replace(text, @"\{0(?::(\d+))?\}", delegate(Match m)
			{
				string decimals = m.Groups[1].Success ? m.Groups[1].Value : "0";
				return arg0.ToString("F" + decimals, CultureInfo.InvariantCulture);
			});
		}

		public void ForceMeshUpdate() { }

		public TMP_TextInfo GetTextInfo(string text)
		{
			string[] lines = (text ?? string.Empty).Split('\n');
			TMP_TextInfo info = new TMP_TextInfo();
			info.lineCount = lines.Length;
			info.lineInfo = new TMP_LineInfo[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				// Width here is a fixed 18 per character, and lines break only at newlines;
				// TextMesh Pro measures glyphs and wraps.
				info.lineInfo[i].lineLength = lines[i].Length * 18f;
			}
			return info;
		}
	}
}
