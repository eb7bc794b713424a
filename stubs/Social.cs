// Stand-in for Unity's Social API and the Google Play Games plug-in (not their code, and no
// sign-in service): a local player signs in at once; scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Stays null until Activate sets it, so localUser and the calls below throw before that;
		/// in Unity, Social.Active has a default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class Player : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		readonly Player player = new Player();
		/// <summary>What was reported: each leaderboard's scores and each achievement's progress.</summary>
		public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		internal static void Reset()
		{
			Instance = new PlayGamesPlatform();
			UnityEngine.Social.Active = null;
		}

		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => player;

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!Scores.ContainsKey(board)) Scores[board] = new List<long>();
			Scores[board].Add(score);
			// The callback runs at once with success, where the real plug-in reports over the
			// network first.
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Progress[achievementID] = Math.Max(progress, Progress.TryGetValue(achievementID, out double p) ? p : 0);
			callback(true);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Scores.TryGetValue(leaderboardId, out List<long> scores);
			UnityEngine.Debug.Log("Leaderboard " + leaderboardId + ": " + string.Join(", ", (scores ?? new List<long>()).OrderByDescending(s => s)));
		}

		public void ShowAchievementsUI() =>
			UnityEngine.Debug.Log("Achievements unlocked: " + string.Join(", ", Progress.Where(p => p.Value >= 100).Select(p => p.Key)));
	}
}
