// Stand-in for the Play Games sign-in plug-in: the local user signs in at once; achievements and
// scores are kept in memory while signed in, and the UIs print what is there.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public sealed class PlayGamesPlatform : ISocialPlatform
	{
		readonly PlayGamesClient client = new PlayGamesClient ();

		/// <summary>Makes a new platform the active one.</summary>
		public static void Activate ()
		{
			Social.Active = new PlayGamesPlatform ();
		}

		public ILocalUser localUser {
			get { return client; }
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (client.authenticated && progress >= 100.0) {
				client.unlocked.Add (achievementID);
			}
			callback (client.authenticated);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (client.authenticated) {
				long best;
				if (!client.scores.TryGetValue (board, out best) || score > best) {
					client.scores [board] = score;
				}
			}
			callback (client.authenticated);
		}

		public void ShowAchievementsUI ()
		{
			Debug.Log ("[play games] achievements: " + string.Join (", ", client.unlocked));
		}

		public void ShowLeaderboardUI (string board)
		{
			long best;
			client.scores.TryGetValue (board, out best);
			Debug.Log ("[play games] leaderboard " + board + ": " + best);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>The signed-in player and what was reported for them.</summary>
	internal sealed class PlayGamesClient : ILocalUser
	{
		internal readonly SortedSet<string> unlocked = new SortedSet<string> ();
		internal readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Debug.Log ("[play games] signed in");
			callback (true);
		}
	}
}
