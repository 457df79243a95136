// Stand-in for Unity Ads (UnityEngine.Advertisements): no network; ready once initialised, it keeps the
// game ID it was last given and counts the ads shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static string gameId { get; internal set; }
		public static int shownCount { get; internal set; }

		public static void Initialize (string gameId, bool testMode) { Advertisement.gameId = gameId; }

		public static bool IsReady () { return gameId != null; }

		public static void Show () { shownCount++; }
	}
}
