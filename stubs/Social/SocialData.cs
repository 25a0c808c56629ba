// Stand-in for what the social services (Facebook, Game Center, Google Play, the game's backend) would answer:
// they are not rebuilt; their answers are read from social.json beside this file, or from the file named by SOCIAL_DATA.
using System;
using System.IO;
using System.Text.Json;

namespace Social
{
	public static class SocialData
	{
		static JsonElement s_Root;
		static bool s_Loaded;
		static bool s_SignedIn;

		public static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SOCIAL_DATA");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Social", "social.json") : path;
			}
		}

		// The whole file, read once (again after Reload).
		public static JsonElement Root
		{
			get
			{
				if (!s_Loaded)
				{
					Reload();
				}
				return s_Root;
			}
		}

		public static void Reload()
		{
			s_Root = File.Exists(FilePath) ? JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.Clone() : JsonDocument.Parse("{}").RootElement.Clone();
			JsonElement signedIn;
			s_SignedIn = s_Root.TryGetProperty("signedIn", out signedIn) && signedIn.GetBoolean();
			s_Loaded = true;
		}

		// Whether the player is signed in to Facebook: as the file says, until the game signs in or out.
		public static bool SignedIn
		{
			get
			{
				if (!s_Loaded)
				{
					Reload();
				}
				return s_SignedIn;
			}
			set
			{
				s_SignedIn = value;
			}
		}
	}
}
