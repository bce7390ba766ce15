// Stand-in for the Google Play Games plugin: a local player who signs in at once until SignOut,
// and a leaderboard and achievements that print what they get and call back true.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public struct PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		static PlayGamesPlatform sInstance;

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance => sInstance ??= new PlayGamesPlatform();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { sInstance = new PlayGamesPlatform(); }

		/// <summary>Makes the platform Social.Active.</summary>
		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Console.WriteLine("Play Games signed in");
			callback(true);
		}

		public void SignOut() {
			authenticated = false;
			Console.WriteLine("Play Games signed out");
		}

		public void ShowLeaderboardUI() { Console.WriteLine("Play Games leaderboard shown"); }
		public void ShowAchievementsUI() { Console.WriteLine("Play Games achievements shown"); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine($"Play Games achievement '{achievementID}' at {progress}");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine($"Play Games score {score} on '{board}'");
			callback(true);
		}
	}
}
