// Stand-in for the platform game services (Google Play Games / Game Center): achievement
// increments and best leaderboard scores are recorded, kept in <PlayerPrefs.Folder>/gameservices.txt
// by Save(); showing them writes Debug.Log lines.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Services
{
	public static class GameServices
	{
		private static Dictionary<string, long> m_Records;

		/// <summary>Achievement step counts under "achievement:ID", best scores under "leaderboard:ID".</summary>
		public static Dictionary<string, long> Records
		{
			get
			{
				if(m_Records == null)
				{
					m_Records = new Dictionary<string, long>();
					if(File.Exists(StoreFile))
						foreach(string line in File.ReadAllLines(StoreFile))
						{
							int tab = line.IndexOf('\t');
							if(tab > 0) m_Records[line.Substring(0, tab)] = long.Parse(line.Substring(tab + 1));
						}
				}
				return m_Records;
			}
		}

		public static void SignIn()
		{
			Debug.Log("GameServices: signed in");
		}

		public static void IncrementAchievement(string id, int steps)
		{
			long count;
			Records.TryGetValue("achievement:" + id, out count);
			// Counts grow without limit here, unlike Google Play Games, which stops an incremental
			// achievement at its total steps.
			Records["achievement:" + id] = count + steps;
		}

		public static void SubmitScore(string leaderboard, long score)
		{
			long best;
			// A higher score always replaces the best here, whereas a real leaderboard set so that
			// lower is better keeps the lowest.
			if(!Records.TryGetValue("leaderboard:" + leaderboard, out best) || score > best)
				Records["leaderboard:" + leaderboard] = score;
		}

		public static void ShowAchievements() { Show("achievement:"); }

		public static void ShowLeaderboards() { Show("leaderboard:"); }

		private static void Show(string prefix)
		{
			foreach(KeyValuePair<string, long> record in Records)
				if(record.Key.StartsWith(prefix)) Debug.Log(record.Key.Substring(prefix.Length) + ": " + record.Value);
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, long> record in Records) lines.Add(record.Key + "\t" + record.Value);
			File.WriteAllLines(StoreFile, lines);
		}

		private static string StoreFile { get { return Path.Combine(PlayerPrefs.Folder, "gameservices.txt"); } }
	}
}
