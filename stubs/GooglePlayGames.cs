// Stand-in for the Google Play Games plug-in, a sign-in service: signed out unless a test sets canSignIn.
// It keeps each board's best score, each achievement's progress and the last board or list shown; a
// report while signed out fails.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public bool canSignIn;
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public string shown;
		readonly LocalUser user = new LocalUser();

		public ILocalUser localUser => user;

		public static PlayGamesPlatform Activate () {
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated () => user.authenticated;

		public void Authenticate (ILocalUser who, Action<bool> callback) {
			user.SetAuthenticated(canSignIn);
			callback(canSignIn);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			if (IsAuthenticated()) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
			callback(IsAuthenticated());
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			if (IsAuthenticated()) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
			callback(IsAuthenticated());
		}

		public void ShowLeaderboardUI (string board) {
			if (IsAuthenticated()) shown = board;
		}

		public void ShowAchievementsUI () {
			if (IsAuthenticated()) shown = "achievements";
		}
	}
}
