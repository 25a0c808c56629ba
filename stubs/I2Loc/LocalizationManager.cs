// Stand-in for I2 Localization's LocalizationManager (not in this build); see README. Terms come from Resources/I2Languages.txt (TERM=Text).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> s_Terms;

		static Dictionary<string, string> Terms
		{
			get
			{
				if (s_Terms == null)
				{
					s_Terms = new Dictionary<string, string>();
					TextAsset table = Resources.Load<TextAsset>("I2Languages");
					if (table != null)
					{
						foreach (string line in table.text.Split('\n'))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
							{
								s_Terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
							}
						}
					}
				}
				return s_Terms;
			}
		}

		public static string GetTermTranslation(string Term, bool FixForRTL = true)
		{
			string translation;
			return TryGetTermTranslation(Term, out translation, FixForRTL) ? translation : Term;
		}

		/// <summary>
		/// FixForRTL is ignored here, while the I2 call applies right-to-left fixing when it is
		/// set.
		/// </summary>
		public static bool TryGetTermTranslation(string Term, out string Translation, bool FixForRTL = true)
		{
			return Terms.TryGetValue(Term, out Translation);
		}
	}
}
