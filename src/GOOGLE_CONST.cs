/// <summary>
/// Holds the Google Play identifier strings and the thresholds that GameController and LevelLoader
/// compare stored counters against. LEADERBOARD.GetID maps a Level to its leaderboard constant
/// through a switch, and any level without a case returns string.Empty. The ACHIEVEMENT_TARGET
/// counts are tested with equality against PlayerPrefs counters (completed waves, deaths, restarts
/// and unlocked locations), so each achievement is reported on the call that reaches its exact
/// count. LUCKY is a limit on a ratio of deaths to completed waves.
/// </summary>
public static class GOOGLE_CONST
{
	public static class LEADERBOARD
	{
		// CONSTRUCTION
		public const string CONSTRUCTION = "YOUR_LEADERBOARD_ID_CONSTRUCTION";
		// SAWMILL
		public const string SAWMILL = "YOUR_LEADERBOARD_ID_SAWMILL";
		// AUTODUMP
		public const string AUTODUMP = "YOUR_LEADERBOARD_ID_AUTODUMP";
		// BACKSTREET
		public const string BACKSTREET = "YOUR_LEADERBOARD_ID_BACKSTREET";
		// GYM
		public const string GYM = "YOUR_LEADERBOARD_ID_GYM";

		public static string GetID(Level level){
			string returnVal = string.Empty;

			switch (level) {
			case Level.Construction:
				returnVal = CONSTRUCTION;
				break;
			case Level.Sawmill:
				returnVal = SAWMILL;
				break;
			case Level.Autodump:
				returnVal = AUTODUMP;
				break;
			case Level.Backstreet:
				returnVal = BACKSTREET;
				break;
			case Level.Gym:
				returnVal = GYM;
				break;
			default:
				break;
			}

			return returnVal;
		}
	}

	public static class ACHIEVEMENT
	{
		// LUCKY
		public const string LUCKY = "YOUR_ACHIEVEMENT_ID_LUCKY";
		// WUNDERKIND
		public const string WUNDERKIND = "YOUR_ACHIEVEMENT_ID_WUNDERKIND";
		// RESEARCHER
		public const string RESEARCHER = "YOUR_ACHIEVEMENT_ID_RESEARCHER";
		// DEATHSTREAK
		public const string DEATHSTREAK = "YOUR_ACHIEVEMENT_ID_DEATHSTREAK";
		// TIRELESS
		public const string TIRELESS = "YOUR_ACHIEVEMENT_ID_TIRELESS";
	}

	public static class ACHIEVEMENT_TARGET
	{
		public const float LUCKY = 0.75f;
		public const int WUNDERKIND = 50;
		public const int RESEARCHER = 5;
		public const int DEATHSTREAK = 100;
		public const int TIRELESS = 150;
	}
}
