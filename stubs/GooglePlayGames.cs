// Stand-in for the Google Play Games plugin. There is no account service: signing in always
// succeeds, and the leaderboards are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		// The best score reported to each leaderboard id.
		public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
		readonly PlayGamesLocalUser usuario = new PlayGamesLocalUser();

		public static void Activate() => UnityEngine.Social.Active = Instance;
		public ILocalUser localUser => usuario;

		public void Authenticate(Action<bool> callback, bool silent) {
			usuario.authenticated = true;
			callback(true);
		}

		// Answers whether it took the score: not while signed out.
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (usuario.authenticated && score > leaderboards.GetValueOrDefault(board, long.MinValue))
				leaderboards[board] = score;
			callback(usuario.authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; set; }
	}
}
