using System.Xml;

/// <summary>
/// This game's counts, the totals of all games and the best score (kept in prefs through
/// AppManager), the badges they earn, and the loaded leaderboard and promo data.
/// </summary>
public static class GlobalData {

	// This game's counts.
	public static int scoreVal;
	public static int scoreDistanceVal;
	public static int scorePickupVal;
	public static int scoreKillVal;
	public static int magicVal;

	public static XmlNode xmlLeaderboardData;
	public static XmlNode xmlPromoData;

	const string scoreBestVal_PlayerPrefName = "scoreBestVal";
	const string scoreDistanceVal_PlayerPrefName = "scoreDistanceVal_ValTotal";
	const string scorePickupVal_PlayerPrefName = "scorePickupVal_ValTotal";
	const string scoreKill_PlayerPrefName = "scoreKill_ValTotal";
	const string bossVal_PlayerPrefName = "bossVal_ValTotal";
	const string weaponVal_PlayerPrefName = "weaponVal_ValTotal";
	const string magicVal_PlayerPrefName = "magicVal_ValTotal";
	const string timePlayed_PlayerPrefName = "timePlayedValTotal";
	// The last tick given to a badge; each new badge gets the next, so badges sort in the order earned.
	const string badgeTick_PlayerPrefName = "badgeTick";

	public static int scoreBestVal { get { return AppManager.GetPlayerPref_int(scoreBestVal_PlayerPrefName); } }

	public static int scoreDistanceVal_ValTotal { get { return AppManager.GetPlayerPref_int(scoreDistanceVal_PlayerPrefName); } }
	public static int scorePickupVal_ValTotal { get { return AppManager.GetPlayerPref_int(scorePickupVal_PlayerPrefName); } }
	public static int scoreKill_ValTotal { get { return AppManager.GetPlayerPref_int(scoreKill_PlayerPrefName); } }
	public static int bossVal_ValTotal { get { return AppManager.GetPlayerPref_int(bossVal_PlayerPrefName); } }
	public static int weaponVal_ValTotal { get { return AppManager.GetPlayerPref_int(weaponVal_PlayerPrefName); } }
	public static int magicVal_ValTotal { get { return AppManager.GetPlayerPref_int(magicVal_PlayerPrefName); } }
	public static int timePlayedValTotal { get { return AppManager.GetPlayerPref_int(timePlayed_PlayerPrefName); } }

	public static void ResetBadgeValOnNewGame() {
		scoreVal = 0;
		scoreDistanceVal = 0;
		scorePickupVal = 0;
		scoreKillVal = 0;
		magicVal = 0;
	}

	/// <summary>
	/// Adds this game's counts to the totals, and one more game played.
	/// </summary>
	public static void AddBageValToPlayerPref() {
		AddToPlayerPref(scoreDistanceVal_PlayerPrefName, scoreDistanceVal);
		AddToPlayerPref(scorePickupVal_PlayerPrefName, scorePickupVal);
		AddToPlayerPref(scoreKill_PlayerPrefName, scoreKillVal);
		AddToPlayerPref(magicVal_PlayerPrefName, magicVal);
		AddToPlayerPref(timePlayed_PlayerPrefName, 1);
	}

	static void AddToPlayerPref(string key, int val) {
		AppManager.SetPlayerPref_int(key, AppManager.GetPlayerPref_int(key) + val);
	}

	/// <summary>
	/// True when this game's score beats the best, which it then becomes.
	/// </summary>
	public static bool CheckIfIsNewHighSCore() {
		if (scoreVal <= scoreBestVal) return false;

		AppManager.SetPlayerPref_int(scoreBestVal_PlayerPrefName, scoreVal);
		return true;
	}

	// Each returns the name of a badge the total newly reaches, else empty (thresholds as the badges
	// screen states them).
	public static string CheckIfDistanceReward(int total) { return CheckReward("Distance", total, 1000, 5000, 20000); }
	public static string CheckIfPickupReward(int total) { return CheckReward("Pickup", total, 25, 100, 500); }
	public static string CheckIfKillReward(int total) { return CheckReward("Kills", total, 30, 100, 500); }
	public static string CheckINumBossReward(int total) { return CheckReward("Boss", total, 1, 3, 10); }
	public static string CheckIWeaponReward(int total) { return CheckReward("Weapons", total, 10, 25, 50); }
	public static string CheckIMagicReward(int total) { return CheckReward("Magic", total, 10, 50, 100); }
	public static string CheckINumGamePlayedReward(int total) { return CheckReward("TimesPlayed", total, 10, 50, 100); }
	public static string CheckIBigScoreReward(int total) { return CheckReward("Score", total, 2000, 10000, 50000); }

	static readonly string[] badgeLevels = { "Bronze", "Silver", "Gold" };

	/// <summary>
	/// Stores every level reached and not yet earned, and names the highest of them.
	/// </summary>
	static string CheckReward(string category, int total, params int[] thresholds) {
		string gained = string.Empty;
		for (int i = 0; i < badgeLevels.Length; i++) {
			string badgeName = "badge_" + category + "_" + badgeLevels[i];
			if (total >= thresholds[i] && AppManager.GetPlayerPref_int(badgeName) <= 0) {
				int tick = AppManager.GetPlayerPref_int(badgeTick_PlayerPrefName) + 1;
				AppManager.SetPlayerPref_int(badgeTick_PlayerPrefName, tick);
				AppManager.SetPlayerPref_int(badgeName, tick);
				gained = badgeName;
			}
		}
		return gained;
	}
}
