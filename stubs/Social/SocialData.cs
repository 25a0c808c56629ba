// Stand-in for what the social services (Facebook, Game Center, Google Play, the game's backend) would answer:
// they are not rebuilt; their answers are read from social.json beside this file, or from the file named by SOCIAL_DATA.
// The file: "signedIn" (Facebook), "googlePlay", "gameCenter" (signed in there), "player" {id, name, scores},
// "friends" [{id, name, highestLevel, scores {leaderboard: score}}], "invitable" [{id, name}],
// "received" [{id, sender, item, type SEND|REQUEST}] (the app requests waiting for the player).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Social
{
	public static class SocialData
	{
		public class Person
		{
			public string Id;
			public string Name;
			public int HighestLevel;
			public Dictionary<string, int> Scores = new Dictionary<string, int>();
		}

		public class Request
		{
			public string Id;
			public string Sender;
			public string Item;
			public string Type;
		}

		static bool s_Loaded;
		static bool s_SignedIn;
		static bool s_GooglePlay;
		static bool s_GameCenter;
		static Person s_Player;
		static List<Person> s_Friends;
		static List<Person> s_Invitable;
		static List<Request> s_Received;

		public static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SOCIAL_DATA");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Social", "social.json") : path;
			}
		}

		// Reads the file again; the answers below read it on first use.
		public static void Reload()
		{
			string path = FilePath;
			JsonElement root = JsonDocument.Parse(File.Exists(path) ? File.ReadAllText(path) : "{}").RootElement;
			s_SignedIn = Flag(root, "signedIn");
			s_GooglePlay = Flag(root, "googlePlay");
			s_GameCenter = Flag(root, "gameCenter");
			JsonElement player;
			s_Player = root.TryGetProperty("player", out player) ? ReadPerson(player) : new Person();
			s_Friends = ReadPeople(root, "friends");
			s_Invitable = ReadPeople(root, "invitable");
			s_Received = new List<Request>();
			JsonElement received;
			if (root.TryGetProperty("received", out received))
			{
				foreach (JsonElement r in received.EnumerateArray())
				{
					Request request = new Request();
					request.Id = Text(r, "id");
					request.Sender = Text(r, "sender");
					request.Item = Text(r, "item");
					request.Type = Text(r, "type");
					if (string.IsNullOrEmpty(request.Id))
					{
						request.Id = "request_" + (s_Received.Count + 1);
					}
					s_Received.Add(request);
				}
			}
			s_Loaded = true;
		}

		static void Load()
		{
			if (!s_Loaded)
			{
				Reload();
			}
		}

		static bool Flag(JsonElement root, string name)
		{
			JsonElement value;
			return root.TryGetProperty(name, out value) && value.GetBoolean();
		}

		static string Text(JsonElement e, string name)
		{
			JsonElement value;
			return e.TryGetProperty(name, out value) ? value.GetString() : null;
		}

		static Person ReadPerson(JsonElement e)
		{
			Person person = new Person();
			person.Id = Text(e, "id");
			person.Name = Text(e, "name");
			JsonElement value;
			if (e.TryGetProperty("highestLevel", out value))
			{
				person.HighestLevel = value.GetInt32();
			}
			if (e.TryGetProperty("scores", out value))
			{
				foreach (JsonProperty score in value.EnumerateObject())
				{
					person.Scores[score.Name] = score.Value.GetInt32();
				}
			}
			return person;
		}

		static List<Person> ReadPeople(JsonElement root, string name)
		{
			List<Person> people = new List<Person>();
			JsonElement list;
			if (root.TryGetProperty(name, out list))
			{
				foreach (JsonElement e in list.EnumerateArray())
				{
					people.Add(ReadPerson(e));
				}
			}
			return people;
		}

		// Whether the player is signed in to Facebook: as the file says, until the game signs in or out.
		public static bool SignedIn
		{
			get
			{
				Load();
				return s_SignedIn;
			}
			set
			{
				Load();
				s_SignedIn = value;
			}
		}

		// Signed in to Google Play Games: as the file says, until the game signs in or out.
		public static bool GooglePlaySignedIn
		{
			get
			{
				Load();
				return s_GooglePlay;
			}
			set
			{
				Load();
				s_GooglePlay = value;
			}
		}

		// Signed in to Game Center (the game never asks it to sign in).
		public static bool GameCenterSignedIn
		{
			get
			{
				Load();
				return s_GameCenter;
			}
		}

		// The signed-in player as Facebook and the backend know them.
		public static Person Player
		{
			get
			{
				Load();
				return s_Player;
			}
		}

		// Facebook friends who play, with their highest level and scores from the backend.
		public static List<Person> Friends
		{
			get
			{
				Load();
				return s_Friends;
			}
		}

		// Facebook friends who do not play yet; their id is the invite token.
		public static List<Person> Invitable
		{
			get
			{
				Load();
				return s_Invitable;
			}
		}

		// The app requests waiting for the player: gifts (SEND) and requests for gifts (REQUEST).
		public static List<Request> Received
		{
			get
			{
				Load();
				return s_Received;
			}
		}
	}
}
