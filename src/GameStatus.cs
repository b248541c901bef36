/*
 * Holds the game's shared state as static fields, so every form and class reads and writes the
 * same values without passing an instance around; nothing here guards the order of access. Beside
 * it sit small constant holders for phase, search order and venue codes, and static bookkeeping
 * for the card-drop animation that Clear resets.
 */
using System;
using System.Windows.Forms;

namespace _52Pickup {
	public class GameStatus {
		public static bool debug1 = false;
		public static bool playNet;
		public static bool netEnabled = true;

		public static bool loggedIn;
		public static string iniFile;

		public static int trick1Score;
		public static int trick2Score;
		public static int selectedTrick; //1 or 2
		public static int player1Score;
		public static int player2Score;

		public static int leftTrickRunCount;
		public static int rightTrickRunCount;  

		public static int numberOfPlayers;

		/// <summary>
		/// Phase codes as plain ints from 1 to 6; the state field below is typed GameStates, so
		/// these constants are not stored in it directly.
		/// </summary>
		public const int JUST_OPENED = 1;
		public const int PLAYING = 2;
		public const int GAME_ENDING = 3;
		public const int GAME_OVER = 4;
		public const int GAME_CLOSING = 5;
		public const int TUTORIAL = 6;
		public static GameStates state;

		public static int numGamesPlayed;

		public static bool repeatingDeal;
		public static bool showingHelp;
		public static bool showingPlayPhraseHelp;
		public static bool showingInternetHelp;

		public static bool showingFirstTime;
		public static bool showingGameOverMessage;
		public static bool showingAboutScreen;

		public static string playerScoreFileName;
		public static string internetScoreFileName;
		public static string[] challengedRow;

		public static int venue;
		public static string internetNickname;
		public static string internetPassword;
		public static string playerLocation;

		public static string[,] pileLists;
		public static long lastDateTime;
		public static int internetProgress;

		public static string strLayoutChoice;
		public static string pileName;
		public static string prevLayoutChoice;
		public static string prevPileName;

		//this string is loaded every game start from the last game over message's :Message:
		public static string gameOverMessage;

		public static DateTime lastScoreCheckTime;
		public static System.Collections.Hashtable netFileTimeStamp;

		public static int highScore;
		public static int scoreID;   //for net game scores.  Comes only from the internet
		/// <summary>
		/// Starts as an empty string rather than null, unlike the other static strings, so
		/// comparisons and concatenation work before any score is loaded.
		/// </summary>
		public static string lastHighScorePlayer = "";
		public static string highScoreNetPlayer;
		public static int seedScoreToBeat;

		public static System.Collections.Queue internetResultsQueue;

		public static int tutorialPage;
		public static System.Drawing.Size surfaceSize;

		//animation stuff
		public static int CardsRemainingInAniDeal;
		public static int CardsArrivedInAniDeal;
		public static bool CancelAniDeal;

		public static bool hasUsersInFile;

		public static bool requestBackgroundRedraw;
		public static bool showingYesNoMsgBox;

		public static bool minimized;
	}

	internal class CardDropAnimationData {
		public static bool[] cardInMotion = new bool[26];
		public const int maxCards = 10;
		public static int waitInterval;
		public static DateTime lastDropTime;
		public static int numCardsInMotion;

		/// <summary>
		/// Returns the animation to idle with a zero wait and zero count, and sets lastDropTime to
		/// DateTime.MinValue so any elapsed-time check against it sees a very large gap.
		/// </summary>
		public static void Clear() {
			waitInterval = 0;
			lastDropTime = DateTime.MinValue;
			numCardsInMotion = 0;
			for (int i = 0; i < maxCards; i++) {
				cardInMotion[i] = false;
			}
		}
	}

	public struct SearchOrder {
		public const int ThrowOrder = 1;
		public const int PlaceOrder = 2;
	}

	/// <summary>
	/// Venue codes LOCAL 1 and INTERNET 2, kept as consts in a struct so they read like an enum but
	/// compare directly with int fields.
	/// </summary>
	public struct VENUES {
		public const int LOCAL = 1;
		public const int INTERNET = 2;
	}
}
