/*
 * Constant web endpoints plus two static settings that can change at run time: the local user file
 * name and the seconds between high-score fetches.
 */
using System.Windows.Forms;


namespace _52Pickup {
	//herein are settings for net users to change
	public class InternetSettings {
		public const string CompanyURL = "http://cardgame.example/";
		public const string NetAddress = "http://cardgame.example/cgi-bin/52Pickup";
		public const string ScoreBoards = "http://cardgame.example/52Pickup/highs";
		public const string HelpPage = "http://cardgame.example/52Pickup/help";
		public static string LocalUserFile = "users.xml";
		public static int HighScoreAccessInterval = 0; //seconds
	}

}
