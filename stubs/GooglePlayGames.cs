// Stand-in for the sign-in and leaderboard service, which is not rebuilt here: sign-in succeeds, and
// each leaderboard keeps its best reported score while the program runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }
		Dictionary<string, long> bestScores = new Dictionary<string, long>();
		string defaultLeaderboard;

		public ILocalUser localUser { get; } = new LocalUser();

		public static void Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
		}

		public void ReportScore(long score, string leaderboard, Action<bool> callback)
		{
			bestScores[leaderboard] = Math.Max(score, bestScores.GetValueOrDefault(leaderboard));
			callback(true);
		}

		public void SetDefaultLeaderboardForUI(string leaderboard) => defaultLeaderboard = leaderboard;

		public void ShowLeaderboardUI() => Console.WriteLine("leaderboard " + defaultLeaderboard + ": " + bestScores.GetValueOrDefault(defaultLeaderboard));
	}
}

namespace GooglePlayGames.BasicApi
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
