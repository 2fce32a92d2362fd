// Stand-in for UnityEngine's Application (Unity 4 API subset used by the game).
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
		public static bool isEditor { get; internal set; }
		public static bool isWebPlayer { get; internal set; }
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool runInBackground { get; set; }
		public static bool isLoadingLevel { get { return EngineHost.s_PendingScenes.Count > 0; } }

		// Like Unity, the level is built at the end of the frame; its scripts wake up at the start of the next one.
		public static void LoadLevelAdditive(string name) { EngineHost.s_PendingScenes.Add(name); }

		public static void Quit()
		{
			EngineHost.Quit();
			EngineHost.s_QuitRequested = true;
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
