/*
 * Holds constant string keys for achievements and a leaderboard, so every caller uses the same
 * identifier text.
 */
using UnityEngine;

public static class GPGlib
{
	//achievements codes
	public const string achievement_proffesional_pilot = "ACHIEVEMENT_PROFESSIONAL_PILOT_ID";
	public const string achievement_beginner_pilot = "ACHIEVEMENT_BEGINNER_PILOT_ID";
	public const string achievement_fighter_pilot = "ACHIEVEMENT_FIGHTER_PILOT_ID";
	public const string achievement_newbie_pilot = "ACHIEVEMENT_NEWBIE_PILOT_ID";
	/// <summary>
	/// The only leaderboard key here; the other five constants name achievements.
	/// </summary>
	public const string leaderboard_highscore = "LEADERBOARD_HIGHSCORE_ID";
	public const string achievement_space_guardian = "ACHIEVEMENT_SPACE_GUARDIAN_ID";

}
