// Stand-in for the platform sign-in and cloud-save service (Google Play Games app state / iCloud):
// sign-in succeeds locally; each slot's data is kept in <PlayerPrefs.Folder>/cloudsave<slot>.txt.
using System.IO;
using UnityEngine;

namespace Services
{
	public static class CloudSave
	{
		public static bool SignedIn;

		public static void SignIn()
		{
			SignedIn = true;
			Debug.Log("CloudSave: signed in");
		}

		public static void Write(int slot, string data)
		{
			File.WriteAllText(SlotFile(slot), data);
		}

		/// <summary>The slot's data, or null when nothing was saved there.</summary>
		public static string Read(int slot)
		{
			return File.Exists(SlotFile(slot)) ? File.ReadAllText(SlotFile(slot)) : null;
		}

		private static string SlotFile(int slot)
		{
			return Path.Combine(PlayerPrefs.Folder, "cloudsave" + slot + ".txt");
		}
	}
}
