// Stand-in for the Play Games plug-in: signing in succeeds, achievements and best scores are kept per
// id, the overlays only log that they opened, saved games are files. Callbacks are answered at once.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform ());

		private bool authenticated;
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();
		public ISavedGameClient SavedGame { get; set; }

		public static void InitializeInstance (PlayGamesClientConfiguration config)
		{
			Instance.SavedGame = config.savedGames ? new SavedGameClient () : null;
		}

		public static void Activate () => Social.Active = Instance;

		public bool IsAuthenticated () => authenticated;

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			callback (true);
		}

		public void SignOut () => authenticated = false;

		public void ShowAchievementsUI () => Debug.Log ("Play Games: achievements opened");
		public void ShowLeaderboardUI () => Debug.Log ("Play Games: leaderboards opened");

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated) achievements[achievementID] = Math.Max (progress, achievements.GetValueOrDefault (achievementID));
			callback (authenticated);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (authenticated) scores[board] = Math.Max (score, scores.GetValueOrDefault (board));
			callback (authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

	public class PlayGamesClientConfiguration
	{
		internal bool savedGames;

		public class Builder
		{
			private readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration ();

			public Builder EnableSavedGames ()
			{
				config.savedGames = true;
				return this;
			}

			public Builder RequireGooglePlus () => this;
			public PlayGamesClientConfiguration Build () => config;
		}
	}
}
