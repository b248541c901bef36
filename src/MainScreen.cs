/*
 * Runs the whole 52-pickup card game as one form, from a hand-built message loop and a static
 * game-state machine. Run pumps Windows messages and calls DoWork about 32 times a second; each
 * call draws a frame and moves the state held in the static GameStatus (front page, dealing,
 * playing, swiping, tutorial, game over). Mouse and key handlers turn clicks into pile, trick and
 * drawer-button actions. Every card move goes through AnimateCard, whose completion event updates
 * pile visibility, per-pile reference counts and scores. Internet calls are packed into Hashtables
 * and run one at a time on backgroundWorker1 through CallNetThread, and settings and local users
 * are kept in XML files.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;

namespace _52Pickup
{
	/// <summary>
	/// 52-Pickup card game
	/// </summary>
	public class MainScreen: Form
	{
		/// <summary>
		/// Per-card record of a score number in flight: which trick it belongs to (1 left, 2 right)
		/// and how many points it carries. Arrays of it are indexed by card index minus one.
		/// </summary>
		private struct AnimatingScoreData
		{
			public int trick;
			public int score;
		}

		/// <summary>
		/// Point member of MSG, laid out to match the Win32 POINT structure that the user32 message
		/// functions fill in.
		/// </summary>
		private struct POINTAPI 
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Passed by ref to PeekMessage, GetMessage, TranslateMessage and DispatchMessage. Every
		/// field is a 32-bit int, so the layout follows the 32-bit form of the Win32 MSG structure.
		/// </summary>
		private struct MSG 
		{
			public int hwnd;
			public int message;
			public int wParam;
			public int lParam;
			public int time;
			public POINTAPI pt;
			/// <summary>
			/// Run compares a message's wParam with this value to notice the window being restored
			/// while it waits in its minimized loop.
			/// </summary>
			public const int SC_RESTORE = 0xF120;
		}

		/// <summary>
		/// PM_NOREMOVE lets Run test for a message and then fetch it with GetMessage, which
		/// therefore never blocks; PM_REMOVE is used only to drain the queue once at start-up.
		/// </summary>
		private enum PeekMessageOption : int 
		{
			PM_NOREMOVE = 0x0000,
			PM_REMOVE   = 0x0001 
		}

		/// <summary>
		/// Frame rate of the game loop. Run divides the performance-counter frequency by it to get
		/// ticks per frame, and every StraightLineAnimation is built with it. With a 10,000,000 Hz
		/// counter, for example, one frame is 312,500 ticks, about 31 ms.
		/// </summary>
		private const int ANIMATION_HZ = 32;
		
		#region variable declarations
		/// <summary>
		/// Buttons of the front page, which is drawn and hit-tested only in the JUST_OPENED and
		/// NOT_PLAYING states.
		/// </summary>
		private DrawerButton[] frontPageButtons;
		private ButtonDrawer frontPageDrawer;
		private DrawerButton[] layoutButtons;
		/// <summary>
		/// Radio-style drawer for the eight layout icons; its selected button identifies the chosen
		/// layout through LayoutButtonToName.
		/// </summary>
		private RadiobuttonDrawer layoutButtonDrawer;
		/// <summary>
		/// Four buttons shown during play that choose which of inPlayButtonDrawers
		/// buttonDrawerManager has open.
		/// </summary>
		private DrawerButton[] inPlayOpenDrawerButtons;
		private ButtonDrawer inPlayOpenButtonDrawer;
		private DrawerButton[] playDrawerButtons;
		private DrawerButton[] highsDrawerButtons;
		private DrawerButton[] internetDrawerButtons;
		private DrawerButton[] helpDrawerButtons;
		/// <summary>
		/// Filled in LoadDrawers in a fixed order: 0 play, 1 high scores, 2 internet, 3 help. The
		/// UIOpen...Drawer methods rely on those indices.
		/// </summary>
		private ButtonDrawer[] inPlayButtonDrawers;
		private ButtonDrawerManager buttonDrawerManager;
		
		/// <summary>
		/// Created only by LoadFirstTimeDrawerButtons, after the settings file fails to load, and
		/// set to null by CloseFirstTimeScreen, so it is touched only while
		/// GameStatus.showingFirstTime is true.
		/// </summary>
		private DrawerButton[] firstTimeDrawerButtons;
		private ButtonDrawer firstTimeButtonDrawer;
		
		/// <summary>
		/// Two-way map between a layout file name and its radio button, filled in LoadDrawers. It
		/// is used both to preselect the saved layout and to read back the one the player picked.
		/// </summary>
		private System.Collections.Hashtable LayoutNameToButton;
		private System.Collections.Hashtable LayoutButtonToName;

	    private Draw52Pickup draw52Pickup;
		/// <summary>
		/// Reseeded in every StartGame from seedManager.GetSeed(), or with 5 in the tutorial. The
		/// layout and the deal both draw from it, so the same seed reproduces the same table.
		/// </summary>
		private Random m_random;
		private ScoreBoard localScoreBoard; // local highs
		private ScoreBoard netScoreBoard;	// internet highs
		private AnimationManager animations;
		private SeedManager seedManager;
		private HooverShaderData hooverShaderData;
		/// <summary>
		/// One entry per card, indexed by card index minus one. AnimateCard records where the
		/// card's current flight started and where it will land, and CardAnimationFinished reads
		/// and clears it.
		/// </summary>
		private AOActiveData[] aoActiveData = new AOActiveData[52];

		/// <summary>
		/// Points a card earned when it landed on a trick, keyed by card index minus one.
		/// CardAnimationFinished starts the falling score number from it once the card arrives.
		/// </summary>
		private AnimatingScoreData[] droppingTrickScore = new AnimatingScoreData[52];
		/// <summary>
		/// Points earned at each of a trick's 13 slots. CallTrick copies them into
		/// movingTrickScoreUp so each card carries its own points up to the total.
		/// </summary>
		private int[] leftTrickPointList = new int[13];
		private int[] rightTrickPointList = new int[13];

		/// <summary>
		/// Points each card carries when a trick is called. They are subtracted from the trick
		/// total and added to the player score as the card and its number land.
		/// </summary>
		private AnimatingScoreData[] movingTrickScoreUp = new AnimatingScoreData[52];

		/// <summary>
		/// The five card areas: the table layout, the left and right trick columns, the discard
		/// row, and the source stack used for the deal and swipe animations. Their IDs select the
		/// reference-count slots in AOActiveData.
		/// </summary>
		private ScreenPositions pileScreenPositions = new ScreenPositions(PILE_IDS.pile);
		private ScreenPositions leftTrickScreenPositions = new ScreenPositions(PILE_IDS.leftTrick);
		private ScreenPositions rightTrickScreenPositions = new ScreenPositions(PILE_IDS.rightTrick);
		private ScreenPositions discardScreenPositions = new ScreenPositions(PILE_IDS.discard);
		private ScreenPositions sourceScreenPositions = new ScreenPositions(PILE_IDS.source);

		private CardDeck cardDeck = new CardDeck();
		private GameImages gameImages = new GameImages();

		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.IO.FileSystemWatcher fileSystemWatcher1;

		private TutorialManager tutorialManager;

		private AdManager adManager;

        /// <summary>
        /// Set to 0, 6 or 7 by MainMenuChoiceDetection and passed to DrawMainMenu to highlight the
        /// hovered menu word.
        /// </summary>
        private int hack_whichMouseOver = 0;
		
		/// <summary>
		/// Raised by backgroundInternetComplete after each net call and lowered again by the next
		/// DoWork.
		/// </summary>
		private bool requestControlUpdate = false;

		#endregion
		#region Win32 message retrieval functions

		/// <summary>
		/// High-resolution counter used by Run to space frames ANIMATION_HZ apart.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern int QueryPerformanceCounter(out long p_count);
		[DllImport("kernel32.dll")]
		public static extern int QueryPerformanceFrequency(out long p_frequency);

		/// <summary>
		/// Message-queue functions for the custom loop in Run, which replaces Application.Run.
		/// </summary>
		[DllImport("user32.dll", SetLastError=true)]
		static extern int GetMessage(ref MSG lpMsg, int hwnd, int wMsgFilterMin,int wMsgFilterMax );
		[DllImport("user32.dll", SetLastError=true)]
		static extern int PeekMessage(ref MSG lpMsg, int hwnd, int wMsgFilterMin,int wMsgFilterMax, int wRemoveMsg );
		[DllImport("user32.dll", SetLastError=true)]
		static extern bool TranslateMessage(ref MSG lpMsg );
		[DllImport("user32.dll", SetLastError=true)]
		static extern void PostQuitMessage( int p_rtn );
		[DllImport("user32.dll", SetLastError=true)]
		static extern int DispatchMessage( ref MSG lpMsg );
		[DllImport("user32.dll", SetLastError=true)]
        static extern bool WaitMessage();

		#endregion

		/// <summary>
		/// Order matters here: images load before the drawers because each DrawerButton receives a
		/// ref to a bitmap field, and the score boards and file paths exist before MainScreen_Load
		/// reads the settings.
		/// </summary>
		public MainScreen()
		{
			//
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // All drawing goes through PaintGame and DrawGame. Letting the control skip background
            // erasing and double-buffer avoids flicker between frames.
            SetStyle(
					ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,
					true);
			UpdateStyles();

			// Set game status data
			GameStatus.playerScoreFileName = Application.CommonAppDataPath + @"\scores.xml";
			GameStatus.internetScoreFileName = Application.CommonAppDataPath + @"\scores-net.xml";

			// Concatenated onto the current static value, so this assumes LocalUserFile still
			// holds a bare file name when the form is built.
			InternetSettings.LocalUserFile = Application.CommonAppDataPath + @"\" + InternetSettings.LocalUserFile;

			// GameStatus is static and shared by the whole program. These defaults may be
			// overwritten by LoadSettings when the Load event fires.
			GameStatus.venue = VENUES.LOCAL;
			GameStatus.numberOfPlayers = 1;
			GameStatus.numGamesPlayed = 0;
			GameStatus.state = GameStates.JUST_OPENED;
			GameStatus.repeatingDeal = false;
			GameStatus.showingHelp = false;
			GameStatus.showingPlayPhraseHelp = false;
			GameStatus.showingFirstTime = false;
			GameStatus.playNet = false;
			// The default layout name must be a key of LayoutNameToButton, because LoadDrawers
			// preselects the layout button from it.
			GameStatus.pileName = "Random";
			GameStatus.strLayoutChoice = "Random.txt";
			// surfaceSize drives the screen-to-layout coordinate translation and is refreshed
			// again on every resize and frame.
			GameStatus.surfaceSize.Width = ClientSize.Width;
			GameStatus.surfaceSize.Height = ClientSize.Height;
			// Status messages for the internet status screen. backgroundInternetComplete drops the
			// oldest entry once more than 100 are held.
			GameStatus.internetResultsQueue = new Queue(100);
			GameStatus.requestBackgroundRedraw = false;
			GameStatus.showingYesNoMsgBox = false;
			GameStatus.minimized = false;


			LayoutNameToButton = new Hashtable(8);
			LayoutButtonToName = new Hashtable(8);

			// Must run before anything calls GetPileName, which searches the pileLists table built
			// here.
			LoadPileList();

			// Bitmaps must exist before LoadDrawers, which hands refs to these fields to every
			// DrawerButton.
			LoadAllImages();
			LoadDrawers();

			localScoreBoard = new ScoreBoard(GameStatus.playerScoreFileName);
			netScoreBoard = new ScoreBoard(GameStatus.internetScoreFileName);

			// The drawer receives gameImages by ref and draws every frame from it.
			draw52Pickup = new Draw52Pickup(this, ref gameImages);

	        animations = new AnimationManager(32 /* ms between updates */);

			seedManager = new SeedManager();

			adManager = new AdManager();

			GameStatus.internetProgress = 0;

			// Every slot is filled up front, so CardAnimationFinished can read and clear any
			// card's entry without a null check.
			for (int i = 0; i < 52; i++)
				aoActiveData[i] = new AOActiveData();

			if (GameStatus.netEnabled)
				fileSystemWatcher1.Path = Application.CommonAppDataPath;

			GameStatus.netFileTimeStamp = new Hashtable();

			// Input and window events feed the game; the game is advanced by Run and DoWork, not
			// by these handlers.
			Paint += new PaintEventHandler(MainScreen_Paint);
			MouseDown += new MouseEventHandler(MainScreen_MouseDown);
			MouseMove += new MouseEventHandler(MainScreen_MouseMove);
			KeyDown += new KeyEventHandler(MainScreen_KeyDown);
			Resize += new EventHandler(MainScreen_Resize);
			FormClosing += new FormClosingEventHandler(MainScreen_Closing);
			DragDrop += new DragEventHandler(MainScreen_DragDrop);
			DragEnter += new DragEventHandler(MainScreen_DragEnter);
			MouseDoubleClick += new MouseEventHandler(MainScreen_MouseDoubleClick);

			if (GameStatus.netEnabled)
				fileSystemWatcher1.Changed += new FileSystemEventHandler(MainScreen_NetScoresChanged);

			// Checks the local user file once at start-up.
			GameStatus.hasUsersInFile = Users.HasUsers(InternetSettings.LocalUserFile);
		}

		// Window events

		private void MainScreen_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// A double-click on a layout icon from the front page starts a game at once. The
			// MouseDown of the same click has already made that icon the selected layout.
			if (GameStatus.state == GameStates.JUST_OPENED || 
				GameStatus.state == GameStates.NOT_PLAYING)
				if (layoutButtonDrawer.IsOverButton(e.Location) != null)
					StartGame();
		}

		/// <summary>
		/// DragDrop is raised only if DragEnter accepts the drag, so text is accepted here.
		/// </summary>
		private void MainScreen_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.Text))
				e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// A dropped text is trimmed and checked as a play phrase. A valid one only sets the seed
		/// for the next game; it does not start a game.
		/// </summary>
		private void MainScreen_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.Text))
			{
				string seed = (string)e.Data.GetData(DataFormats.Text);
				seed = seed.Trim();
               
				if (SeedManager.VerifyPhrase(seed))
				{
					seedManager.seedName = seed;
				}
				else
					MessageBox.Show("Invalid play phrase. See help for more information");
			}
		}
		/// <summary>
		/// One frame, called from Run. It draws first and then advances the current state. In
		/// GAME_CLOSING it skips drawing and closes the form, so no frame is drawn after teardown
		/// begins.
		/// </summary>
		private void DoWork()
		{
			if (GameStatus.state != GameStates.GAME_CLOSING)
				DrawGame();
			
			switch (GameStatus.state)
			{
				case GameStates.TUTORIAL:
					ManageTutorial();
					break;
				case GameStates.JUST_OPENED:
				case GameStates.PLAYING:
				case GameStates.GAME_ENDING:
				case GameStates.GAME_CLOSING:
				case GameStates.NOT_PLAYING:
					if (GameStatus.state == GameStates.GAME_CLOSING)
					{
						Close();
						return;
					}
					// Periodic refresh of internet scores while net play is on. With an interval
					// of 300, for example, a new load is requested once 300 seconds have passed
					// since lastScoreCheckTime. The time is stamped before the call, so if the
					// worker is busy and CallNetThread refuses, the load is skipped until the next
					// interval.
					if (GameStatus.playNet && InternetSettings.HighScoreAccessInterval > 0)
						if (DateTime.Now.Subtract(GameStatus.lastScoreCheckTime).TotalSeconds >
							InternetSettings.HighScoreAccessInterval)
						{
							Hashtable toDo = new Hashtable();
							toDo["method"] = "LoadInternetHighscores";

							GameStatus.lastScoreCheckTime = DateTime.Now;
							CallNetThread(ref toDo);
						}
					// The game does not end until every animation has finished, so cards still
					// flying to the discard row land before the results dialogs of EndGame appear.
					// One frame is drawn in GAME_OVER first.
					if (animations.running == false && GameStatus.state == GameStates.GAME_ENDING)
					{
						GameStatus.state = GameStates.GAME_OVER;
						DrawGame();
						EndGame();
					}
					if (GameStatus.state == GameStates.JUST_OPENED)
						ManageCardDropAnimation();
					break;
				case GameStates.DEALING:
					ManageDealAnimation();
					break;
				case GameStates.SWIPING:
					ManageSwipeAnimation();
					break;
			}

			if (requestControlUpdate)
				requestControlUpdate = false;
		}

		#region animation managers
		/// <summary>
		/// Starts at most one falling card per frame, up to maxCards at once, and waits a random
		/// 300 to 699 ms between drops. The slot index is the animation's completion info, so
		/// CardDropAnimationFinished frees that slot.
		/// </summary>
		private void ManageCardDropAnimation()
		{
			if (CardDropAnimationData.numCardsInMotion >= CardDropAnimationData.maxCards) // >= to be safe
				return;

			if (DateTime.Now.Subtract(CardDropAnimationData.lastDropTime).TotalMilliseconds <= 
					CardDropAnimationData.waitInterval)
				return;

			for (int i = 0; i < CardDropAnimationData.maxCards; i++)
			{
				if (!CardDropAnimationData.cardInMotion[i])
				{
					CardDropAnimationData.lastDropTime = DateTime.Now;
					CardDropAnimationData.numCardsInMotion++;
					CardDropAnimationData.cardInMotion[i] = true;
			
					Random random = new Random();
					int x = random.Next(175, 600);
					int y = random.Next(200, 500);
					int rot = random.Next(10);
					// Card numbers run 1 to 52 because AnimateCardDrop reads cardImages[p_whiCard
					// - 1].
					int whiCard = random.Next(52) + 1;

					CardDropAnimationData.waitInterval = random.Next(300, 700);

					// The card falls straight down at column x from above the window to below it;
					// the random y value is passed as the speed argument.
					AnimateCardDrop(new Point(x, -100), new Point(x, 800), y, rot, i, whiCard);
					break;
				}
			}
		}

		/// <summary>
		/// Frees the slot chosen in ManageCardDropAnimation so another card can fall.
		/// </summary>
		private void CardDropAnimationFinished(object sender, AnimationFinishedEventArgs e)
		{
			CardDropAnimationData.numCardsInMotion--;
			CardDropAnimationData.cardInMotion[e.info] = false;
		}

		/// <summary>
		/// Deals one card per frame from the top of the source stack to a random free place on the
		/// table. The card is hidden there until its flight lands, and CardsRemainingInAniDeal
		/// counts the flights still in progress.
		/// </summary>
		private void ManageDealAnimation()
		{
			// Set by ManageSwipeAnimation when the player clicks during a swipe. It turns the
			// whole deal into an instant one.
			if (GameStatus.CancelAniDeal)
			{
				GameStatus.CancelAniDeal = false;
                ManageDealAnimation(GameStates.PLAYING);
                return;
			}

			if (sourceScreenPositions.NumCards <= 0)
				return;

			int i = sourceScreenPositions.NumCards - 1;
			// The animated path and the instant path both take cards from the top down through
			// LayCardRandomly with the same m_random, so skipping the animation does not change
			// the layout.
			int p = pileScreenPositions.LayCardRandomly(
							sourceScreenPositions.RemoveCardFromPlace(i), m_random);
			pileScreenPositions.HideCard(p);

			Point srcPoint = new Point();
			Point destPoint = new Point();
			// Slot i keeps its coordinates after its card is removed, so the flight starts where
			// the card was drawn.
			srcPoint.X = sourceScreenPositions.GetPlace(i).xposit;
			srcPoint.Y = sourceScreenPositions.GetPlace(i).yposit;
			destPoint.X = pileScreenPositions.GetPlace(p).xposit;
			destPoint.Y = pileScreenPositions.GetPlace(p).yposit;
			AnimateCard(pileScreenPositions.GetPlace(p).card.index,
						srcPoint, 
						destPoint,
						ref sourceScreenPositions, ref pileScreenPositions,
						p, p);
			GameStatus.CardsRemainingInAniDeal++;
		}

		/// <summary>
		/// Click during dealing: only a request to go to PLAYING is acted on. It stops the running
		/// flights, lays every remaining source card on the table at once and shows every table
		/// card, including those whose flights were cut off.
		/// </summary>
		private void ManageDealAnimation(GameStates p_gs)
		{
			if (p_gs != GameStates.PLAYING)
				return;

			animations.Stop();

			int i = sourceScreenPositions.NumCards - 1;
			for (int count = i; count >= 0; count--)
				pileScreenPositions.LayCardRandomly(
					sourceScreenPositions.RemoveCardFromPlace(count), m_random);

            IEnumerator ie = pileScreenPositions.GetPileEnumerator();
            while (ie.MoveNext())
                pileScreenPositions.ShowCard(
                                ((PlaceDesc)ie.Current).index);
            GameStatus.state = GameStates.PLAYING;
		}

		/// <summary>
		/// Before a new deal, moves the discard row back into the source stack one card per frame.
		/// On the first call CardsRemainingInAniDeal is 0, so cards already in the stack count as
		/// arrived. With 40 cards discarded, for example, 12 count as arrived, and the 52 test in
		/// CardAnimationFinished fires when the 40th swiped card lands.
		/// </summary>
		private void ManageSwipeAnimation()
		{
			if (discardScreenPositions.NumCards <= 0)
				return;

			if (GameStatus.CardsRemainingInAniDeal == 0)
			{
				GameStatus.CardsArrivedInAniDeal = 52 - discardScreenPositions.NumCards;
				GameStatus.CardsRemainingInAniDeal = 0;
			}

			int i = discardScreenPositions.NumCards - 1;
			// The running count doubles as the next free slot in the source stack, so cards fill
			// slots 0, 1, 2 and so on in arrival order.
			int p = GameStatus.CardsRemainingInAniDeal;
			sourceScreenPositions.LayCardAtPlace(p, discardScreenPositions.RemoveCardFromPlace(i));
			sourceScreenPositions.HideCard(p);
			
			Point srcPoint = new Point();
			Point destPoint = new Point();
			srcPoint.X = discardScreenPositions.GetPlace(i).xposit;
			srcPoint.Y = discardScreenPositions.GetPlace(i).yposit;
			destPoint.X = sourceScreenPositions.GetPlace(p).xposit;
			destPoint.Y = sourceScreenPositions.GetPlace(p).yposit;
			AnimateCardSwipe(sourceScreenPositions.GetPlace(p).card.index,
				srcPoint, 
				destPoint,
				ref discardScreenPositions, ref sourceScreenPositions,
				p, p);
			GameStatus.CardsRemainingInAniDeal++;
		} 

		/// <summary>
		/// Click during the swipe: the state becomes DEALING with CancelAniDeal set, and UIDeal
		/// takes its default branch to start the new game. The next ManageDealAnimation then skips
		/// the deal as well, so one click skips both animations.
		/// </summary>
		private void ManageSwipeAnimation(GameStates p_gs)
		{
			if (p_gs != GameStates.PLAYING)
				return;

			GameStatus.state = GameStates.DEALING;
			GameStatus.CancelAniDeal = true;
			UIDeal();
		}

		/// <summary>
		/// Each frame asks TutorialManager for its next step. MOVE_POINTER animates the pointer
		/// image, POINTER_ARRIVAL replays a hover through SelectionMovement, and SELECTION replays
		/// a click through PointSelection, so the tutorial drives the same code paths a player's
		/// mouse would.
		/// </summary>
		private void ManageTutorial()
		{
			TutorialManager.TutorialState ret = tutorialManager.Run();
			Point startPosition = tutorialManager.startPosition;
			Point destPosition = tutorialManager.destPosition;
			Point pointer = tutorialManager.pointerPosition;

			switch (ret)
			{
				case TutorialManager.TutorialState.MOVE_POINTER:
					AnimateTutorialMouseCursor(TranslateScreenPointToAdjustedPosition(startPosition),
						TranslateScreenPointToAdjustedPosition(destPosition),
						0);
					break;
				case TutorialManager.TutorialState.POINTER_ARRIVAL:
					SelectionMovement(pointer);
					break;
				case TutorialManager.TutorialState.SELECTION:
					PointSelection(pointer);
					// The replayed click leaves hover shading behind, so it is cleared before the
					// pointer moves on.
					hooverShaderData.whiPlace = -1;
					hooverShaderData.whiSide = HooverShading.NONE;
					break;
				case TutorialManager.TutorialState.PRESTART:
				case TutorialManager.TutorialState.WAIT:
				default:
					break;
			}
		}

		/// <summary>
		/// Each click during the tutorial turns a page; a click on page 3 ends the tutorial.
		/// </summary>
		private void TutorialMouseClick()
		{
			if (GameStatus.state != GameStates.TUTORIAL)
				return;

			if (GameStatus.tutorialPage == 3)
			{
				KillTutorial();
				return;
			}
			GameStatus.tutorialPage++;
		}

		/// <summary>
		/// Restores the pile and layout saved by SetupTutorial, reloads both score boards for it,
		/// and empties the table and scores before returning to the front page.
		/// </summary>
		private void KillTutorial()
		{
			GameStatus.state = GameStates.NOT_PLAYING;
			GameStatus.pileName = GameStatus.prevPileName;
			GameStatus.strLayoutChoice = GameStatus.prevLayoutChoice;

			localScoreBoard.board = GameStatus.strLayoutChoice;
			localScoreBoard.LoadBoard();
			netScoreBoard.board = GameStatus.strLayoutChoice;
			netScoreBoard.LoadBoard();

			animations.Stop();
			ClearGame();
			ResetScores();
			tutorialManager.Stop();
			SetHighScore();
		}

		/// <summary>
		/// Completion info means different things by state: during swiping and dealing it is the
		/// destination slot; during play it is the card index from 1 to 52.
		/// </summary>
		private void CardAnimationFinished(object sender, AnimationFinishedEventArgs e)
		{
			if (GameStatus.state == GameStates.SWIPING)
			{
				GameStatus.CardsArrivedInAniDeal++;
				sourceScreenPositions.ShowCard(e.info);
				// When all 52 cards are back in the source stack the state drops to NOT_PLAYING,
				// so this UIDeal takes its default branch and starts the new game.
				if (GameStatus.CardsArrivedInAniDeal == 52)
				{
					GameStatus.state = GameStates.NOT_PLAYING;
					UIDeal();
				}
				return;
			} 
			else if (GameStatus.state == GameStates.DEALING)
			{
				GameStatus.CardsRemainingInAniDeal--;
				pileScreenPositions.ShowCard(e.info);
				// Dealing ends only when the stack is empty and every flight has landed.
				if (sourceScreenPositions.NumCards == 0 && GameStatus.CardsRemainingInAniDeal == 0)
					GameStatus.state = GameStates.PLAYING; // dealing is finished
				return;
			}
		
			// In play, the card's entry in aoActiveData tells where it landed. Each branch lowers
			// the start and end counts that AnimateCard raised, which PointSelection reads to
			// block clicks on piles with cards in flight.
			if (e.info > 0 && e.info <= 52)
			{
				aoActiveData[e.info-1].destPile.ShowCard(aoActiveData[e.info-1].placeInDestPile);
				// A trick-to-same-trick flight is the 13th card that CallTrick slides back to slot
				// 0 to start a new run.
				if (aoActiveData[e.info-1].destPile == leftTrickScreenPositions && 
					aoActiveData[e.info-1].destPile == aoActiveData[e.info-1].startPile)
				{
					AOActiveData.pileStartRefCount[PILE_IDS.leftTrick]--;
					AOActiveData.pileEndRefCount[PILE_IDS.leftTrick]--;
					aoActiveData[e.info-1].Clear();
					return;
				}
				else if (aoActiveData[e.info-1].destPile == rightTrickScreenPositions && 
					aoActiveData[e.info-1].destPile == aoActiveData[e.info-1].startPile)
				{
					AOActiveData.pileStartRefCount[PILE_IDS.rightTrick]--;
					AOActiveData.pileEndRefCount[PILE_IDS.rightTrick]--;
					aoActiveData[e.info-1].Clear();
					return;
				}
				else if (aoActiveData[e.info-1].destPile == leftTrickScreenPositions)
				{
					// A card moved from the table to a trick. If it scored, its number now falls
					// from the card to the trick's score box.
					AOActiveData.pileStartRefCount[PILE_IDS.pile]--;
					AOActiveData.pileEndRefCount[PILE_IDS.leftTrick]--;
					if (droppingTrickScore[e.info-1].score > 0)
						AnimateTrickScoreDown(1, 
							aoActiveData[e.info-1].placeInDestPile,
							droppingTrickScore[e.info-1].score,
							e.info-1);
				}
				else if (aoActiveData[e.info-1].destPile == rightTrickScreenPositions)
				{
					AOActiveData.pileStartRefCount[PILE_IDS.pile]--;
					AOActiveData.pileEndRefCount[PILE_IDS.rightTrick]--;
					if (droppingTrickScore[e.info-1].score > 0)
						AnimateTrickScoreDown(2, 
							aoActiveData[e.info-1].placeInDestPile,
							droppingTrickScore[e.info-1].score,
							e.info-1);
				}
				else if (aoActiveData[e.info-1].destPile == discardScreenPositions)
				{
					// A card moved from a trick to the discard row. The wait cursor set in
					// CallTrick is restored once the last discard flight has landed.
					if (aoActiveData[e.info-1].startPile == leftTrickScreenPositions)
						AOActiveData.pileStartRefCount[PILE_IDS.leftTrick]--;
					if (aoActiveData[e.info-1].startPile == rightTrickScreenPositions)
						AOActiveData.pileStartRefCount[PILE_IDS.rightTrick]--;
					AOActiveData.pileEndRefCount[PILE_IDS.discard]--;
					if (AOActiveData.pileEndRefCount[PILE_IDS.discard] == 0)
						Cursor = Cursors.Default;

					// The card's points leave the trick total now and reach the player total when
					// the rising number lands in TrickScoreUpFinishedEvent.
					if (movingTrickScoreUp[e.info-1].score > 0)
					{
						AnimateTrickScoreUp(movingTrickScoreUp[e.info-1].trick, 
							movingTrickScoreUp[e.info-1].score,
							e.info-1);
						if (movingTrickScoreUp[e.info-1].trick == 1)
							GameStatus.trick1Score -= movingTrickScoreUp[e.info-1].score;
						else
							GameStatus.trick2Score -= movingTrickScoreUp[e.info-1].score;

						ChangeTrickScoreImage(movingTrickScoreUp[e.info-1].trick);
					}
				}
				aoActiveData[e.info-1].Clear();
			}
		}

		/// <summary>
		/// The trick score bitmap is rebuilt only after the falling number arrives, so the shown
		/// total catches up with the move once the animation ends.
		/// </summary>
		private void DropTrickScoreFinishedEvent(object sender, AnimationFinishedEventArgs e)
		{
			ChangeTrickScoreImage(droppingTrickScore[e.info].trick);
		}

		/// <summary>
		/// Adds the risen points to the player score. When the new score equals or beats the high
		/// score, the shown high score follows it during play.
		/// </summary>
		private void TrickScoreUpFinishedEvent(object sender, AnimationFinishedEventArgs e)
		{
			GameStatus.player1Score += movingTrickScoreUp[e.info].score;
			draw52Pickup.MakePlayerScoreBitmap();
			if (GameStatus.player1Score >= GameStatus.highScore)
			{
				GameStatus.highScore = GameStatus.player1Score;
				draw52Pickup.MakeHighScoreBitmap();
			}
		}
		
		private void NightFallFinishedEvent(object sender, AnimationFinishedEventArgs e)
		{
		}
		#endregion
	
		#region Windows functions
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainScreen));
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
			this.SuspendLayout();
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundInternetComplete);
			// 
			// fileSystemWatcher1
			// 
			this.fileSystemWatcher1.EnableRaisingEvents = true;
			this.fileSystemWatcher1.NotifyFilter = NotifyFilters.LastWrite;
			this.fileSystemWatcher1.SynchronizingObject = this;
			// 
			// MainScreen
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(79)), ((System.Byte)(77)), ((System.Byte)(210)));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Comic Sans MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "52 Pickup";
			this.Load += new System.EventHandler(this.MainScreen_Load);
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The argument is compared case-insensitively. "debug1" makes TestForEndOfGame end a
			// game once more than two cards are discarded.
			foreach (string arg in args)
			{
				if (arg.ToLower() == "debug1")
					GameStatus.debug1 = true;
			}
			MainScreen app = new MainScreen();
			// The custom loop in Run replaces Application.Run.
			app.Run();
		}

		/// <summary>
		/// Shows the form, drains any queued messages, then loops: it handles at most one message
		/// per pass and calls DoWork whenever a frame's worth of ticks has passed. While not
		/// minimized the loop never sleeps. It ends when GetMessage returns 0, after
		/// MainScreen_Closing posts WM_QUIT.
		/// </summary>
		public void Run()
		{
			MSG msg = new MSG();
            Show();
			
			long frequency;			
			QueryPerformanceFrequency(out frequency);
			
			long now;
			QueryPerformanceCounter(out now);

			long current;


            // process any messages in the queue
		    while (PeekMessage(ref msg, 0, 0, 0, (int)PeekMessageOption.PM_REMOVE) != 0)
		    {
		        TranslateMessage(ref msg);
                DispatchMessage(ref msg);
            }

			// Integer ticks per frame; for example 3,579,545 / 32 = 111,860.
			int ticks = (int)(frequency / ANIMATION_HZ);
			while(true)
			{
				// Peeking first means GetMessage is called only when a message is waiting, so it
				// never blocks the frame timer.
				if (PeekMessage(ref msg, 0, 0, 0, (int)PeekMessageOption.PM_NOREMOVE) != 0)
				{
					int status = GetMessage(ref msg, 0, 0, 0);
					if (status == 0)
						break;
					TranslateMessage(ref msg);
					DispatchMessage(ref msg);
				}

				// While minimized the loop blocks in WaitMessage instead of spinning. It leaves
				// when a restore command arrives or when MainScreen_Resize clears the flag.
				if (GameStatus.minimized)
				{
					WaitMessage();
					while ( PeekMessage(ref msg, 0, 0, 0, (int)PeekMessageOption.PM_NOREMOVE)!= 0)
					{
						int status = GetMessage(ref msg, 0, 0, 0);
						// WM_QUIT ends Run here too, since the outer loop would wait for a
						// message that never comes.
						if (status == 0)
							return;
						TranslateMessage(ref msg);
						DispatchMessage(ref msg);
						if (msg.wParam == MSG.SC_RESTORE)
							GameStatus.minimized = false;
					}
				}

				QueryPerformanceCounter(out current);
				// The start time is reset after DoWork, so each frame is spaced from the end of
				// the previous frame's work. A 31 ms interval plus 10 ms of work gives about 41 ms
				// per frame, and late frames are never caught up.
				if (current - now >= ticks)
				{
					DoWork();
					QueryPerformanceCounter(out now);
				}
			}
		}
		#endregion

		/// <summary>
		/// Reads the layout as a byte array resource named after the layout file, decodes it as
		/// ASCII, and reports whether any text came back.
		/// </summary>
		private bool LoadLayoutFileFromResource(string p_strLayoutChoice, ref string p_strLayoutFileContents)
		{
			bool ret = false;
			System.Reflection.Assembly asm = this.GetType().Assembly;
			System.Resources.ResourceManager resMan = new System.Resources.ResourceManager(@"_52Pickup.resources", asm);
			byte[] contents = (byte[])resMan.GetObject(p_strLayoutChoice);
			System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
			p_strLayoutFileContents = enc.GetString(contents);
			if (p_strLayoutFileContents.Length > 0)
				ret = true;

			return ret;
		}

		/// <summary>
		/// Card index n is drawn with cardImages[n - 1] everywhere, so this list's order (clubs,
		/// diamonds, hearts, spades, each ace to king) decides which picture each index shows.
		/// </summary>
		private void LoadAllImages()
		{
			string[] cardNames = 
			{
				"CAL.png",  "C2L.png",  "C3L.png",  "C4L.png",  "C5L.png", 
				"C6L.png",  "C7L.png",  "C8L.png",  "C9L.png",  "C10L.png", 
				"CJL.png",  "CQL.png",  "CKL.png",  "DAL.png",  "D2L.png", 
				"D3L.png",  "D4L.png",  "D5L.png",  "D6L.png",  "D7L.png",
				"D8L.png", "D9L.png",     "D10L.png", "DJL.png",  "DQL.png", 
				"DKL.png",  "HAL.png",  "H2L.png",  "H3L.png",  "H4L.png",
				"H5L.png",  "H6L.png",  "H7L.png",  "H8L.png",  "H9L.png",
				"H10L.png", "HJL.png",  "HQL.png",  "HKL.png",  "SAL.png",
				"S2L.png",  "S3L.png",  "S4L.png",  "S5L.png",  "S6L.png",
				"S7L.png",  "S8L.png",  "S9L.png",  "S10L.png", "SJL.png", 
				"SQL.png",  "SKL.png",
			};
			gameImages.cardImages = new Bitmap[52];
			
			ResourceLoader loader = new ResourceLoader();
			for(int i =0; i< 52; i++)
				gameImages.cardImages[i] = loader.LoadBitmap(cardNames[i]);

			// A strip of score digits; AnimateTrickScoreUp takes a tenth of its width as one
			// digit.
			gameImages.trickScoreDigits = loader.LoadBitmap("trick-scores-1.png");
			gameImages.bottomHillBMP = loader.LoadBitmap("hills-1.png");
			gameImages.topPanelBMP = loader.LoadBitmap("top-panel.png");
			gameImages.darkSkyBMP = loader.LoadBitmap("dark-sky-1.png");
			gameImages.rainbowBMP = loader.LoadBitmap("rainbow.png");
			gameImages.mousePointerBMP = loader.LoadBitmap("mouse-pointer.png");
			gameImages.tutorialBackgroundBMP = loader.LoadBitmap("tutorial-background.png");
			gameImages.moreEnjoyableBMP = loader.LoadBitmap("more-enjoyable-text.png");
			gameImages.pickupTitleBMP = loader.LoadBitmap("52-pickup-title-logo.png");

			gameImages.drbtnChangePlayerBMP = loader.LoadBitmap("btn-change-player.png");
			gameImages.drbtnCreatePlayerBMP = loader.LoadBitmap("btn-create-player.png");
			gameImages.layoutBMP = loader.LoadBitmap("btn-layout.png");
			gameImages.drbtnPlayBMP = loader.LoadBitmap("btn-play.png");
			gameImages.playInternetBMP = loader.LoadBitmap("play_internet.png");
			gameImages.noXBMP = loader.LoadBitmap("no_x.png");
			gameImages.yesCheckBMP = loader.LoadBitmap("yes_check.png");

			gameImages.drbtnPlayDrawerBMP = loader.LoadBitmap("btn-play-drawer.png");
			gameImages.drbtnHighsDrawerBMP = loader.LoadBitmap("btn-high-score-drawer.png");
			gameImages.drbtnInternetDrawerBMP = loader.LoadBitmap("btn-internet-drawer.png");
			gameImages.drbtnHelpDrawerBMP = loader.LoadBitmap("btn-help-drawer.png");

			gameImages.drbtnRedealBMP = loader.LoadBitmap("btn-redeal.png");
			gameImages.drbtnNewDealBMP = loader.LoadBitmap("btn-new-deal.png");
			gameImages.drbtnLayoutBMP = loader.LoadBitmap("btn-layout.png");
			gameImages.drbtnQuitGameBMP = loader.LoadBitmap("btn-quit-game.png");

			gameImages.drbtnLocalHighsBMP = loader.LoadBitmap("btn-local-scores.png");
			gameImages.drbtnInternetHighsBMP = loader.LoadBitmap("btn-internet-scores.png");
			
			gameImages.drbtnCreatePlayerBMP = loader.LoadBitmap("btn-create-player.png");
			gameImages.drbtnLogInBMP = loader.LoadBitmap("btn-log-in.png");
			gameImages.drbtnLogOutBMP = loader.LoadBitmap("btn-log-out.png");
			gameImages.drbtnInternetStatusBMP = loader.LoadBitmap("btn-internet-status.png");

			gameImages.drbtnHelpTutorialBMP = loader.LoadBitmap("btn-help-tutorial.png");
			gameImages.drbtnHelpAboutBMP = loader.LoadBitmap("btn-help-about.png");
			gameImages.drbtnHelpGamePlayBMP = loader.LoadBitmap("btn-help-game-play.png");
			gameImages.drbtnHelpInternetBMP = loader.LoadBitmap("btn-help-internet.png");
			gameImages.drbtnHelpPlayPhraseBMP = loader.LoadBitmap("btn-help-play-phrase.png");

			gameImages.drbtnFPLayoutFrameBMP = loader.LoadBitmap("layout-frame-icon.png");
			gameImages.drbtnFPLayoutOverlapBMP = loader.LoadBitmap("layout-overlap-icon.png");
			gameImages.drbtnFPLayoutOriginalBMP = loader.LoadBitmap("layout-original-icon.png");
			gameImages.drbtnFPLayoutChessboardBMP = loader.LoadBitmap("layout-chessboard-icon.png");
			gameImages.drbtnFPLayoutRandomBMP = loader.LoadBitmap("layout-random-icon.png");
			gameImages.drbtnFPLayoutTightBMP = loader.LoadBitmap("layout-tight-icon.png");
			gameImages.drbtnFPLayoutCloversBMP = loader.LoadBitmap("layout-clovers-icon.png");
			gameImages.drbtnFPLayoutTracksBMP = loader.LoadBitmap("layout-tracks-icon.png");

			gameImages.drbtnFPPlayPhraseBMP = loader.LoadBitmap("btn-play-phrase.png");
			gameImages.bottomHillOverlapBMP = loader.LoadBitmap("hills-2.png");
			gameImages.drbtnFPFeedbackBMP = loader.LoadBitmap("btn-feedback.png");
		}

		/// <summary>
		/// Builds GameStatus.pileLists from pilelist.txt, one line per layout as file name, tab,
		/// display name. Carriage returns and trailing whitespace are removed, and the text is
		/// split on tabs and newlines so the tokens alternate file and name.
		/// "Frame.txt\tFrame\nRandom.txt\tRandom", for example, gives rows {Frame.txt, Frame} and
		/// {Random.txt, Random}. Each line must hold exactly two fields to keep the pairs aligned.
		/// </summary>
		private void LoadPileList()
		{
			ResourceLoader loader = new ResourceLoader();
			string content = loader.LoadText("pilelist.txt");
			content = content.Replace("\r", "");
			content = content.TrimEnd();
			string[] tokens = content.Split('\t', '\n');
			// A two-dimensional array's Length counts every cell, so the loops over pileLists use
			// Length/2 as the row count.
			GameStatus.pileLists = new string[tokens.Length/2,2];
			for (int i = 0; i < tokens.Length; i+=2)
			{
				GameStatus.pileLists[i/2,0] = tokens[i];
				GameStatus.pileLists[i/2,1] = tokens[i+1];
			}
		}

		/// <summary>
		/// Builds every button and drawer and binds each button to its UI action.
		/// </summary>
		private void LoadDrawers()
		{
			inPlayButtonDrawers = new ButtonDrawer[4];
			// The manager is given the array while it is still empty; its four drawers are stored
			// at the end of this method, before SpaceOutButtonsX is called.
			buttonDrawerManager = new ButtonDrawerManager(inPlayButtonDrawers);

			// drawer controlling buttons for buttonDrawerManager
			inPlayOpenDrawerButtons = new DrawerButton[4];
			inPlayOpenDrawerButtons[0] = new DrawerButton(coors.btnPlayDrawer, ref gameImages.drbtnPlayDrawerBMP, new DrawButtonEvent(UIOpenPlayDrawer));
			inPlayOpenDrawerButtons[1] = new DrawerButton(coors.btnHighScoreDrawer, ref gameImages.drbtnHighsDrawerBMP, new DrawButtonEvent(UIOpenScoresDrawer));
			inPlayOpenDrawerButtons[2] = new DrawerButton(coors.btnInternetDrawer, ref gameImages.drbtnInternetDrawerBMP, new DrawButtonEvent(UIOpenInternetDrawer));
			inPlayOpenDrawerButtons[3] = new DrawerButton(coors.btnHelpDrawer, ref gameImages.drbtnHelpDrawerBMP, new DrawButtonEvent(UIOpenHelpDrawer));
			inPlayOpenButtonDrawer = new ButtonDrawer(inPlayOpenDrawerButtons);

			playDrawerButtons = new DrawerButton[4];
			playDrawerButtons[0] = new DrawerButton(coors.drBtnRedeal, ref gameImages.drbtnRedealBMP, new DrawButtonEvent(UIRepeatDeal));
			playDrawerButtons[1] = new DrawerButton(coors.drBtnNewDeal, ref gameImages.drbtnNewDealBMP, new DrawButtonEvent(UIDeal));
			playDrawerButtons[2] = new DrawerButton(coors.drBtnLayout, ref gameImages.drbtnLayoutBMP, new DrawButtonEvent(UIChangeLayout));
			playDrawerButtons[3] = new DrawerButton(coors.drBtnExit, ref gameImages.drbtnQuitGameBMP, new DrawButtonEvent(UIQuitGame));

			highsDrawerButtons = new DrawerButton[2];
			highsDrawerButtons[0] = new DrawerButton(coors.drBtnLocalScores, ref gameImages.drbtnLocalHighsBMP, new DrawButtonEvent(UIShowComputerScoreboard));
			highsDrawerButtons[1] = new DrawerButton(coors.drBtnInternetScores, ref gameImages.drbtnInternetHighsBMP, new DrawButtonEvent(UIShowInternetScoreboard));
			
			internetDrawerButtons = new DrawerButton[3];
			internetDrawerButtons[0] = new DrawerButton(coors.drBtnSetupUser, ref gameImages.drbtnCreatePlayerBMP, new DrawButtonEvent(UIInternetSetup));
			internetDrawerButtons[1] = new DrawerButton(coors.drBtnLogIn, ref gameImages.drbtnChangePlayerBMP, new DrawButtonEvent(UILogin));
			internetDrawerButtons[2] = new DrawerButton(coors.drBtnInternetStatus, ref gameImages.drbtnInternetStatusBMP, new DrawButtonEvent(UIViewInternetStatus));

			helpDrawerButtons = new DrawerButton[3];
			helpDrawerButtons[0] = new DrawerButton(coors.drBtnTutorial, ref gameImages.drbtnHelpTutorialBMP, new DrawButtonEvent(UITutorial));
			helpDrawerButtons[1] = new DrawerButton(coors.drBtnHelp, ref gameImages.drbtnHelpGamePlayBMP, new DrawButtonEvent(UIShowHelp));
			helpDrawerButtons[2] = new DrawerButton(coors.drBtnAbout, ref gameImages.drbtnHelpAboutBMP, new DrawButtonEvent(UIAbout));
			
			inPlayButtonDrawers[0] = new ButtonDrawer(playDrawerButtons);
			inPlayButtonDrawers[1] = new ButtonDrawer(highsDrawerButtons);
			inPlayButtonDrawers[2] = new ButtonDrawer(internetDrawerButtons);
			inPlayButtonDrawers[3] = new ButtonDrawer(helpDrawerButtons);

			// Spaces the drawers' buttons between x 85 and 780, which needs all four drawers
			// filled first.
			buttonDrawerManager.SpaceOutButtonsX(85, 780);

			frontPageButtons = new DrawerButton[13];
			frontPageButtons[ 0] = new DrawerButton(coors.drBtnPlay, ref gameImages.drbtnPlayBMP, new DrawButtonEvent(StartGame));
			frontPageButtons[ 1] = new DrawerButton(coors.drBtnFPLocalScores, ref gameImages.drbtnLocalHighsBMP, new DrawButtonEvent(UIShowComputerScoreboard));
			frontPageButtons[ 2] = new DrawerButton(coors.drBtnFPInternetScores, ref gameImages.drbtnInternetHighsBMP, new DrawButtonEvent(UIShowInternetScoreboard));
			frontPageButtons[ 3] = new DrawerButton(coors.drBtnFPChangePlayer, ref gameImages.drbtnChangePlayerBMP, new DrawButtonEvent(UILogin));
			frontPageButtons[ 4] = new DrawerButton(coors.drBtnFPCreatePlayer, ref gameImages.drbtnCreatePlayerBMP, new DrawButtonEvent(UIInternetSetup));
			frontPageButtons[ 5] = new DrawerButton(coors.drBtnFPInternetStatus, ref gameImages.drbtnInternetStatusBMP, new DrawButtonEvent(UIViewInternetStatus));
			frontPageButtons[ 6] = new DrawerButton(coors.drBtnFPHelpTutorial, ref gameImages.drbtnHelpTutorialBMP, new DrawButtonEvent(UITutorial));
			frontPageButtons[ 7] = new DrawerButton(coors.drBtnFPHelpGamePlay, ref gameImages.drbtnHelpGamePlayBMP, new DrawButtonEvent(UIShowHelp));
			frontPageButtons[ 8] = new DrawerButton(coors.drBtnFPHelpPlayPhrase, ref gameImages.drbtnHelpPlayPhraseBMP, new DrawButtonEvent(UIShowPlayPhraseHelp));
			frontPageButtons[ 9] = new DrawerButton(coors.drBtnFPHelpInternet, ref gameImages.drbtnHelpInternetBMP, new DrawButtonEvent(UIShowInternetHelp));
			frontPageButtons[10] = new DrawerButton(coors.drBtnFPHelpAbout, ref gameImages.drbtnHelpAboutBMP, new DrawButtonEvent(UIAbout));
			frontPageButtons[11] = new DrawerButton(coors.drBtnFPPlayPhrase, ref gameImages.drbtnFPPlayPhraseBMP, new DrawButtonEvent(UIPlayPhrase));
			frontPageButtons[12] = new DrawerButton(coors.drBtnFPFeedback, ref gameImages.drbtnFPFeedbackBMP, new DrawButtonEvent(UIFeedback));
		
			frontPageDrawer = new ButtonDrawer(frontPageButtons);

			// All eight layout icons share UISelectedLayout, which finds out which one was chosen
			// from the drawer's selected button.
			layoutButtons = new DrawerButton[8];
			layoutButtons[0] = new DrawerButton(coors.drBtnFPLayoutFrame, ref gameImages.drbtnFPLayoutFrameBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[1] = new DrawerButton(coors.drBtnFPLayoutOverlap, ref gameImages.drbtnFPLayoutOverlapBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[2] = new DrawerButton(coors.drBtnFPLayoutOriginal, ref gameImages.drbtnFPLayoutOriginalBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[3] = new DrawerButton(coors.drBtnFPLayoutChessboard, ref gameImages.drbtnFPLayoutChessboardBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[4] = new DrawerButton(coors.drBtnFPLayoutRandom, ref gameImages.drbtnFPLayoutRandomBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[5] = new DrawerButton(coors.drBtnFPLayoutTight, ref gameImages.drbtnFPLayoutTightBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[6] = new DrawerButton(coors.drBtnFPLayoutClovers, ref gameImages.drbtnFPLayoutCloversBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtons[7] = new DrawerButton(coors.drBtnFPLayoutTracks, ref gameImages.drbtnFPLayoutTracksBMP, new DrawButtonEvent(UISelectedLayout));
			layoutButtonDrawer = new RadiobuttonDrawer(layoutButtons);

			// Keys must match the layout resource names and the first column of pilelist.txt,
			// because the same string is used to load the layout, to name score boards and to look
			// up the display name.
			LayoutNameToButton["Frame.txt"] = layoutButtons[0];
			LayoutNameToButton["Overlap.txt"] = layoutButtons[1];
			LayoutNameToButton["Original.txt"] = layoutButtons[2];
			LayoutNameToButton["Chessboard.txt"] = layoutButtons[3];
			LayoutNameToButton["Random.txt"] = layoutButtons[4];
			LayoutNameToButton["Tight.txt"] = layoutButtons[5];
			LayoutNameToButton["Clovers.txt"] = layoutButtons[6];
			LayoutNameToButton["Tracks.txt"] = layoutButtons[7];

			LayoutButtonToName[layoutButtons[0]] = "Frame.txt";
			LayoutButtonToName[layoutButtons[1]] = "Overlap.txt";
			LayoutButtonToName[layoutButtons[2]] = "Original.txt";
			LayoutButtonToName[layoutButtons[3]] = "Chessboard.txt";
			LayoutButtonToName[layoutButtons[4]] = "Random.txt";
			LayoutButtonToName[layoutButtons[5]] = "Tight.txt";
			LayoutButtonToName[layoutButtons[6]] = "Clovers.txt";
			LayoutButtonToName[layoutButtons[7]] = "Tracks.txt";

			// Preselects the layout named in GameStatus, "Random.txt" at this point.
			// MainMenuScreen_Load selects again after the settings are read.
			layoutButtonDrawer.selected = (DrawerButton) LayoutNameToButton[GameStatus.strLayoutChoice];
		}

		/// <summary>
		/// Settings load first because they may change the layout, net play and window position.
		/// Then the score boards load for that layout, the high score is set, net scores are
		/// requested when net play is on, and the front page opens with a fresh play phrase.
		/// </summary>
		private void MainScreen_Load(object sender, EventArgs e)
		{
			// Need to have the settings file set these before SetHighScores
			// because SetHighScores needs to know if player is on the net group
			LoadSettings();

			localScoreBoard.board = netScoreBoard.board = GameStatus.strLayoutChoice;			
			layoutButtonDrawer.selected = (DrawerButton) LayoutNameToButton[GameStatus.strLayoutChoice];
			localScoreBoard.LoadBoard();
			netScoreBoard.LoadBoard();
			SetHighScore();

			if (GameStatus.playNet)
			{
				// After login, load highscores from the net if the player is set to do that.
				Hashtable toDo = new Hashtable();
				toDo["method"] = "LoadInternetHighscores";
				CallNetThread(ref toDo);
			}

			draw52Pickup.AdjustNameFontSize();

			GameStatus.surfaceSize.Width = ClientSize.Width;
			GameStatus.surfaceSize.Height = ClientSize.Height;
   
			GameStatus.state = GameStates.JUST_OPENED;
			// Every launch starts with a new random play phrase.
			UIPlayPhrase();
		}

		#region Game content paint events
		private void MainScreen_Paint(object sender, PaintEventArgs e)
		{
			PaintGame(e.Graphics);
		}

		/// <summary>
		/// Besides the surface size, records minimization so Run can block instead of spinning.
		/// </summary>
		private void MainScreen_Resize(object sender, EventArgs e)
		{
			UIResizeSurface();

			if (WindowState == FormWindowState.Minimized)
				GameStatus.minimized = true;
			else
				GameStatus.minimized = false;
		}
		#endregion
		#region Window input events

		private void MainScreen_NetScoresChanged(object sender, FileSystemEventArgs e)
		{
		}

		/// <summary>
		/// Escape asks to quit, Return or Space minimizes the window, and Ctrl+V pastes a play
		/// phrase from the clipboard.
		/// </summary>
		private void MainScreen_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
				if (MessageBox.Show("Are you sure you want to quit?", "Close game", MessageBoxButtons.YesNo) == DialogResult.Yes)
					Close();
			}

			if (e.KeyData == Keys.Return || e.KeyData == Keys.Space)
				WindowState = FormWindowState.Minimized;
						
			// Masking with Alt and Control and comparing with Control lets Ctrl+V and Ctrl+Shift+V
			// through but not Ctrl+Alt+V.
			if ((e.Modifiers & (Keys.Alt | Keys.Control)) == Keys.Control
				&& e.KeyCode == Keys.V
				&& Clipboard.ContainsText(TextDataFormat.Text))
			{
				string seed = Clipboard.GetText(TextDataFormat.Text);
				seed = seed.Trim();
				if (SeedManager.VerifyPhrase(seed))
				{
					// Outside a game the phrase is only stored for the next game; during a game
					// the player confirms and the game restarts on the current layout with the new
					// seed.
					if (GameStatus.state != GameStates.PLAYING
						|| MessageBox.Show("Quit the current game and play this new play phrase, " + seed + "?", "Play new game?", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						seedManager.seedName = seed;
						if (GameStatus.state == GameStates.PLAYING)
							StartGame();
					}
				}
				else
					MessageBox.Show("Invalid play phrase. See help for more information");
			}
            
		}

		/// <summary>
		/// Stops animations, marks the state so DoWork no longer draws, saves settings, and posts
		/// WM_QUIT so GetMessage in Run returns 0 and the loop ends.
		/// </summary>
		private void MainScreen_Closing(object o, FormClosingEventArgs e)
		{
			animations.Stop();
			GameStatus.state = GameStates.GAME_CLOSING;
			SaveSettings();
			PostQuitMessage(0);
		}

		// Button events
		private void UIAbout()
		{
			// The next click anywhere that is not a link closes the about screen in
			// UIPointSelection.
			GameStatus.showingAboutScreen = true;
		}

		private void UIOpenPlayDrawer()
		{
			// Index 0 is the play drawer, as filled in LoadDrawers.
			buttonDrawerManager.Opened = inPlayButtonDrawers[0];
		}
		private void UIOpenScoresDrawer()
		{
			buttonDrawerManager.Opened = inPlayButtonDrawers[1];
		}
		private void UIOpenInternetDrawer()
		{
			buttonDrawerManager.Opened = inPlayButtonDrawers[2];
		}
		private void UIOpenHelpDrawer()
		{
			buttonDrawerManager.Opened = inPlayButtonDrawers[3];
		}

		private void UISelectedLayout()
		{
			// Called after the radio drawer has changed its selection. The board names and high
			// score follow the new layout, and scores reset to zero.
			GameStatus.strLayoutChoice = (string) LayoutButtonToName[layoutButtonDrawer.selected];
			GameStatus.pileName = GetPileName(GameStatus.strLayoutChoice);
			localScoreBoard.board = (string)LayoutButtonToName[layoutButtonDrawer.selected];
			netScoreBoard.board = (string)LayoutButtonToName[layoutButtonDrawer.selected];
			SetHighScore();
			ResetScores();
		}

		private void MainScreen_MouseDown(object sender, MouseEventArgs e)
		{
			// All clicks go through UIPointSelection, which checks overlays before game actions.
			UIPointSelection(new Point(e.X, e.Y));
		}

		private void MainScreen_MouseMove(object sender, MouseEventArgs e)
		{
			// Mouse movement only drives hover effects and which trick is selected.
			UIMovement(new Point(e.X, e.Y));
		}

		// Menu choices
		private void UITutorial()
		{
			// The tutorial replaces the current table, so a game in progress is ended only after
			// the player confirms.
			if (GameStatus.state == GameStates.PLAYING || GameStatus.state == GameStates.GAME_ENDING)
			{
				if (MessageBox.Show("Running the tutorial will end your current game. Are you sure you want to end your current game and start the tutorial?", "Tutorial", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					SetupTutorial();
				}
			}
			else
				SetupTutorial();
		}

		private void UIShowHelp()
		{
			// The help overlay is drawn over the current screen and closed by the next click.
			GameStatus.showingHelp = true;
		}

		private void UIShowPlayPhraseHelp()
		{
			GameStatus.showingPlayPhraseHelp = true;
		}

		private void UIShowInternetHelp()
		{
			GameStatus.showingInternetHelp = true;
		}

		private void UIPlayPhrase()
		{
			// Gives seedManager a new random phrase, which StartGame turns into the seed for the
			// next deal.
			seedManager.MakeNewPhrase();
		}

		/// <summary>
		/// After the dialog returns OK, the message is handed to the worker. The loop keeps the UI
		/// responsive until the worker is free, so feedback waits behind any running net call, but
		/// the send itself finishes later.
		/// </summary>
		private void UIFeedback()
		{
			Feedback feedback = new Feedback();
			if (feedback.ShowDialog() == DialogResult.OK)
			{
				Hashtable htParam = new Hashtable(2);
				htParam["method"] = "SendFeedback";
				htParam["message"] = feedback.message;

				Cursor.Current = Cursors.WaitCursor;
				while (CallNetThread(ref htParam) != true)
					Application.DoEvents();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Starts a new deal from any state. From play or game over, any cards in the discard row
		/// are first swiped back with an animation; CardAnimationFinished then calls this again in
		/// NOT_PLAYING, which takes the default branch. EXPIRED does nothing.
		/// </summary>
		private void UIDeal()
		{
			switch(GameStatus.state)
			{
				case GameStates.TUTORIAL:
					KillTutorial();
					StartNewGame();
					break;
				case GameStates.PLAYING:
				case GameStates.GAME_ENDING:
				case GameStates.GAME_OVER:
					animations.Stop();
					if (discardScreenPositions.NumCards > 0)
					{
						GameStatus.state = GameStates.SWIPING;
						GameStatus.CardsRemainingInAniDeal = 0;
					}
					else
						StartNewGame();
					break;
				case GameStates.EXPIRED:
					return;
				default:
					animations.Stop();
					StartNewGame();
					break;
			}
			// Asks for the background to be redrawn for the new table.
			GameStatus.requestBackgroundRedraw = true;
		}

		private void UIRepeatDeal()
		{
			// Replays the current play phrase; StartRepeatGame does not make a new one.
			animations.Stop();
			StartRepeatGame();
		}

		/// <summary>
		/// Setup game with new layout
		/// </summary>
		/// <param name="p_layoutFile"></param>
		private void StartNewGame(string p_layoutFile, int p_venue, string[] p_row)
		{
			// p_row is a score board row in the order nickname, location, score, seed, date. A row
			// with a seed replays that deal with its score as the target; otherwise a fresh phrase
			// is made.
			if (p_layoutFile == "")
				return; // not a real layout, spurious mouse click

			// During a game, a new one starts only after the player confirms.
			if (GameStatus.state == GameStates.PLAYING
				&& MessageBox.Show("You are currently playing a game. Are you sure you want to start a new game?",
					"Warning...", MessageBoxButtons.OKCancel) != DialogResult.OK)
				return;

			GameStatus.strLayoutChoice = p_layoutFile;
			GameStatus.pileName = GetPileName(p_layoutFile);
			GameStatus.repeatingDeal = false;

			if (p_row != null && p_row.Length > 0)
			{
				GameStatus.venue = p_venue;
				GameStatus.challengedRow = p_row;
				
				// The score is converted before the seed is stored, so a score that is not a
				// number leaves the current phrase alone and falls back to a fresh game.
				if (p_row.Length > 3 && p_row[3] != "")
				{

					try
					{
						GameStatus.seedScoreToBeat = Convert.ToInt32(p_row[2]);
						seedManager.seedName = p_row[3];
						StartGame();
					}
					catch (FormatException)
					{
						StartNewGame();
					}
				}
				else
				{
					GameStatus.seedScoreToBeat = 0;
					StartNewGame();
				}
			}
			else
			{
				// With no row, the game counts as not tied to any board entry.
				GameStatus.venue = 0;
				StartNewGame();
			}
		}

		/// <summary>
		/// Set current highscore (local and net), and internal cache
		/// for current net player
		/// </summary>
		private void SetHighScore()
		{
			// The internet board supplies the high score while net play is on, otherwise the local
			// board does; either way the high score bitmap is rebuilt.
			if (GameStatus.playNet)
			{
				GameStatus.highScore = netScoreBoard.GetHighScore();
				GameStatus.highScoreNetPlayer = netScoreBoard.GetHighScorePlayer();
			}
			else
			{
				GameStatus.highScore = localScoreBoard.GetHighScore();
				GameStatus.highScoreNetPlayer = localScoreBoard.GetHighScorePlayer();
			}
			draw52Pickup.MakeHighScoreBitmap();
		}

		/// <summary>
		/// Collects the player's profile and hands the sign-up to the worker. A blank nickname does
		/// nothing, and without automatic internet access the player must allow the connection
		/// first. The loop waits only for the worker to accept the job; the result arrives in
		/// backgroundInternetComplete.
		/// </summary>
		private void UIInternetSetup()
		{
			InternetSetup setupDlg = new InternetSetup();
			if (setupDlg.ShowDialog() == DialogResult.OK)
			{
				if (setupDlg.nickname != "")
				{
					Hashtable htParam = new Hashtable();
					htParam.Add("nickname", setupDlg.nickname);
					htParam.Add("age", setupDlg.ageRange);
					htParam.Add("gender", setupDlg.gender);
					htParam.Add("location", setupDlg.location);
					htParam.Add("email", setupDlg.email);
					htParam.Add("get", setupDlg.getFrom);
					htParam.Add("f", "1");
					htParam.Add("method", "SubmitInternetSetup");
					htParam.Add("ad", adManager.ID.ToString());
				
					if (GameStatus.playNet == false 
						&& MessageBox.Show("An internet connection is required to complete your sign-up. Allow connection?\n(Check \"Automatic Internet access\" to prevent this message)",
                            "Internet", MessageBoxButtons.YesNo) != DialogResult.Yes)
						return;

					while (CallNetThread(ref htParam) != true)
					{
						Cursor.Current = Cursors.WaitCursor;
						Application.DoEvents();
					}
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread. A nickname not in the local user file is a new player and
		/// gets a fresh password; a known one reuses its stored password, and its local record is
		/// replaced after success.
		/// </summary>
		private string[] SubmitInternetSetup(ref Hashtable p_htParameters)
		{
			// A negative internetProgress makes DrawGame cycle -1 to -3, a positive one 1 to 3;
			// any nonzero value shows the net activity indicator.
			GameStatus.internetProgress = -3;
			InternetConnection connection = new InternetConnection("http://games.example/cgi-bin/52Pickup");
			Hashtable htUser = GetInternetUserLocally((string)p_htParameters["nickname"]);
			bool changeRecord = true;
			if (htUser == null)
			{
				byte[] randomBytes = new byte[4];
				using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
					rng.GetBytes(randomBytes);
				// Four random bytes become an unsigned number reduced to 0 to 999998; 1,234,567,
				// for example, gives 234,568.
				p_htParameters["password"] = Convert.ToString(BitConverter.ToUInt32(randomBytes, 0) % 999999);
				changeRecord = false;
			}
			else
				p_htParameters["password"] = htUser["password"];

			string[] result = null;
			try
			{
				GameStatus.internetProgress = 1;

				string res = connection.CallFile("signup.pl", p_htParameters);
				// The reply is split on newlines and tabs with empty pieces removed. A reply whose
				// first token is not "success" and has fewer than three tokens throws when
				// indexed, and the catch below turns that into an error result.
				result = res.Split(new char[] {'\n', '\t'}, StringSplitOptions.RemoveEmptyEntries);

				// On success the nickname, password and location become the current player, the
				// local user file is updated, and settings are saved so the next launch logs in
				// with them.
				if (result[0] == "success")
				{
					GameStatus.internetNickname = (string)p_htParameters["nickname"];
					draw52Pickup.AdjustNameFontSize();
					GameStatus.internetPassword = (string)p_htParameters["password"];
					GameStatus.playerLocation = (string)p_htParameters["location"];
					if (changeRecord)
						ChangeInternetUserLocally(p_htParameters);
					else
						AddInternetUserLocally(p_htParameters);
					GameStatus.lastHighScorePlayer = GameStatus.internetNickname;
					SaveSettings();
				}
				else if (result[1] == "1004")
				{
					GameStatus.internetResultsQueue.Enqueue("Sign-up failed: '" + (string)p_htParameters["nickname"] + "' already taken");
					GameStatus.internetNickname = "";
					GameStatus.internetPassword = "";

					// This runs on the worker, so its forms open on the UI thread, where a new
					// sign-up can wait for the worker to finish.
					string nickname = (string)p_htParameters["nickname"];
					BeginInvoke(new MethodInvoker(delegate
					{
						if (MessageBox.Show("Would you like to try a different nickname?",
							"Nickname (" 
							+ nickname + ") already taken", 
							MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							UIInternetSetup();
						}
					}));
				}
				else
				{
					GameStatus.internetResultsQueue.Enqueue("Sign-up failed: " + result[2]);
					GameStatus.internetNickname = "";
					GameStatus.internetPassword = "";

					BeginInvoke(new MethodInvoker(delegate
					{
						MessageBox.Show("We could not sign you up at the moment. Please try again later.",
										"Server error",
										MessageBoxButtons.OK);
					}));
				}
			}
			catch (Exception)
			{
				// Any failure, network or parsing, becomes an error triple so the completion
				// handler logs it like a server refusal.
				result = new string[] {"error", "1500", "exception trying to access net"};
			}

			return result;
		}

		private void UILogin()
		{
			// The dialog supplies a name, password and location; a blank name changes nothing.
			Login loginDlg = new Login();
			if (loginDlg.ShowDialog() == DialogResult.OK)
			{
				if (loginDlg.user != "")
				{
					Login(loginDlg.user, loginDlg.password, loginDlg.location);
					draw52Pickup.AdjustNameFontSize();
					SaveSettings();
				}
			}
		}

		/// <summary>
		/// Sets the current credentials without contacting the server; it does not set
		/// GameStatus.loggedIn. Net scores are requested only when net play is on.
		/// </summary>
		private void Login(string p_un, string p_pw, string p_location)
		{
			GameStatus.internetNickname = p_un;
			GameStatus.internetPassword = p_pw;
			GameStatus.playerLocation = p_location;
			GameStatus.lastHighScorePlayer = GameStatus.internetNickname;

			if (GameStatus.playNet)
			{
				Hashtable toDo = new Hashtable();
				toDo["method"] = "LoadInternetHighscores";
				CallNetThread(ref toDo);
			}
		}

		private void Logoff()
		{
			// Only switches net play off; the stored nickname and password stay.
			GameStatus.playNet = false;
		}

		private void UIViewInternetStatus()
		{
			// Shows the messages collected in internetResultsQueue by backgroundInternetComplete.
			InternetStatusScreen ss = new InternetStatusScreen(GameStatus.internetResultsQueue);
			ss.ShowDialog();
		}

		/// <summary>
		/// Shows the local board for the current layout. Choosing a rank replays that entry's deal
		/// with its score as the target; after a finished game the play drawer reopens.
		/// </summary>
		private void UIShowComputerScoreboard()
		{
			ScoreList highsList = new ScoreList(localScoreBoard.boardRows, GetPileName(GameStatus.strLayoutChoice));
			highsList.ShowDialog();

			if (highsList.rankSelected > 0)
			{
				// The order must match what StartNewGame reads: index 2 is the score to beat and
				// index 3 the seed.
				string[] csv = new string[5];
				csv[0] = (string)highsList.GetSelectedRowHT()["nickname"];
				csv[1] = (string)highsList.GetSelectedRowHT()["location"];
				csv[2] = (string)highsList.GetSelectedRowHT()["score"];
				csv[3] = (string)highsList.GetSelectedRowHT()["seed"];
				csv[4] = (string)highsList.GetSelectedRowHT()["date"];
				StartNewGame(GameStatus.strLayoutChoice, VENUES.LOCAL, csv);
			}

			if (GameStatus.state == GameStates.GAME_OVER)
				UIOpenPlayDrawer();
		}

		/// <summary>
		/// Hands the page to the system's program for web pages.
		/// </summary>
		private void ShowWebPage(string p_url)
		{
			try
			{
				// A Win32Exception, for example when no program is registered for the page, is
				// ignored so the game goes on.
				System.Diagnostics.Process.Start(p_url);
			}
			catch (System.ComponentModel.Win32Exception)
			{ }
		}

		private void UIShowInternetScoreboard()
		{
			// The page opens even without a nickname; the message only says the player cannot
			// appear on it.
			if (GameStatus.internetNickname == null || GameStatus.internetNickname == "")
				MessageBox.Show("You should create a player to compete on the Internet boards\nYour browser will now load the scoreboards.", "Internet Play", MessageBoxButtons.OK);

			// The page is named after the layout's display name and, when the last submission
			// returned a score id above 0, points at that entry.
			ShowWebPage("http://games.example/52Pickup/highs/" + 
				GetPileName(GameStatus.strLayoutChoice) + ".html" +
				(GameStatus.scoreID > 0 ? "?score_id=" + GameStatus.scoreID : ""));

			if (GameStatus.state == GameStates.GAME_OVER)
			{
				UIOpenPlayDrawer();
				GameStatus.gameOverMessage = "";
			}
		}
		
		// User input events
		private void UIPointSelection(Point p_pt)
		{
			// Clicks are checked in a fixed order: the player name area, the first-time screen,
			// the about screen, then the three help overlays. Each of these consumes the click, so
			// it never reaches the game below.
			if (coors.playerName.Contains(p_pt) || coors.playerNameLabel.Contains(p_pt))
			{
				if (GameStatus.internetNickname == null || GameStatus.internetNickname == "")
					UIInternetSetup();
				else
					UILogin();
				return;
			}

			if (GameStatus.showingFirstTime && GameStatus.state != GameStates.TUTORIAL)
			{
				// A click that hits no first-time button closes the screen.
				if (firstTimeButtonDrawer.IsButtonPushed(p_pt) == null)
					CloseFirstTimeScreen();
				return;
			}

			if (GameStatus.showingAboutScreen)
			{
				if (coors.aboutLinkMine.Contains(p_pt))
				{
					ShowWebPage("http://games.example/");
					return;
				}
				// The two sponsor-related links react only when adManager has an ID above 0; any
				// other click closes the about screen.
				if (adManager.ID > 0)
				{
	                if (coors.aboutLinkScores.Contains(p_pt))
	                {
	                    ShowWebPage((string)adManager.Info["url"]);
	                    return;
	                }
	                if (coors.aboutLinkSponsor.Contains(p_pt))
	                {
	                    ShowWebPage("http://games.example/52Pickup/highs/");
	                    return;
	                }
				}
				GameStatus.showingAboutScreen = false;
				Cursor = Cursors.Default;
				return;
			}

			if (GameStatus.showingInternetHelp)
			{
				GameStatus.showingInternetHelp = false;
				return;
			}

			if (GameStatus.showingPlayPhraseHelp)
			{
				GameStatus.showingPlayPhraseHelp = false;
				return;
			}

			if (GameStatus.showingHelp)
			{
				GameStatus.showingHelp = false;
				return;
			}

			int choice;
			
			switch(GameStatus.state)
			{
				case GameStates.PLAYING:
					PointSelection(p_pt);
					break;
				case GameStates.GAME_OVER:
					// Nothing else to do if the user clicked the play-drawer button
										
					if (inPlayOpenButtonDrawer.IsButtonPushed(p_pt) != null
						|| buttonDrawerManager.checkPush(p_pt) == true)
						break;
					UIOpenPlayDrawer();

					break;
				case GameStates.TUTORIAL:
					TutorialMouseClick();
					break;
				case GameStates.DEALING:
					// A click during dealing skips the rest of the deal.
					ManageDealAnimation(GameStates.PLAYING);
					break;
				case GameStates.SWIPING:
					// A click during swiping skips the swipe and the following deal.
					ManageSwipeAnimation(GameStates.PLAYING);
					break;
				case GameStates.JUST_OPENED:
				case GameStates.NOT_PLAYING:
					// Both front-page drawers are tested on every click.
					frontPageDrawer.IsButtonPushed(p_pt);
					layoutButtonDrawer.IsButtonPushed(p_pt);

					// Check onlinehelplink
					if (coors.helpOnlineLink.Contains(p_pt))
						ShowWebPage("http://games.example/52Pickup/help");
						

					// Menu detection works in layout coordinates. Choice 6 switches net play on,
					// logs in the last player and loads net scores; choice 7 switches it off and
					// returns to the local board.
					choice = MainMenuChoiceDetection(TranslateScreenPointToAdjustedPosition(p_pt));
					switch (choice)
					{
						case 6:
							GameStatus.playNet = true;
							LoadLastNetPlayer();

							netScoreBoard.board = GameStatus.strLayoutChoice;

							Hashtable toDo = new Hashtable();
							toDo["method"] = "LoadInternetHighscores";
							CallNetThread(ref toDo);
							
							break;
						case 7:
							GameStatus.playNet = false;
							Logoff();
							localScoreBoard.board = GameStatus.strLayoutChoice;
							localScoreBoard.LoadBoard();

							SetHighScore();
							break;
						default:
							break;
					}
					break;
			}
		}

		private void UIMovement(Point p_ptNewPosition)
		{
			SelectionMovement(p_ptNewPosition);
		}

		private void UIResizeSurface()
		{
			GameStatus.surfaceSize.Width = ClientSize.Width;
			GameStatus.surfaceSize.Height = ClientSize.Height;
		}

		#endregion
		#region Link with game data

		/// <summary>
		/// Saves the current pile and layout for KillTutorial, forces the Chessboard layout, and
		/// starts a game in the TUTORIAL state. Because the state is set before StartGame,
		/// StartGame seeds Random with 5 and the tutorial deal is the same every time.
		/// </summary>
		private void SetupTutorial()
		{
			animations.Stop();

			GameStatus.state = GameStates.TUTORIAL;
			GameStatus.tutorialPage = 1;
			GameStatus.prevPileName = GameStatus.pileName;
			GameStatus.prevLayoutChoice = GameStatus.strLayoutChoice;
			GameStatus.pileName = "Chessboard";
			GameStatus.strLayoutChoice = "Chessboard.txt";
			
			tutorialManager = new TutorialManager();			
			StartGame(GameStates.TUTORIAL);
		}

		private void PointSelection(Point p_pt)
		{
			// Hit tests run in order and later ones overwrite earlier ones, so a drawer button
			// beats a trick box, which beats a table card. Values 4 and 5 have no case below, so
			// they only keep a card or trick action from happening.
			int hit = 0;

			Point pConvPoint = TranslateScreenPointToAdjustedPosition(p_pt);

			int whiCard = pileScreenPositions.GetExposedPositionAtLocation(pConvPoint.X, pConvPoint.Y);
			// Only an uncovered card can be picked up.
			if (whiCard >= 0 && pileScreenPositions.IsCardOverlapped(whiCard) == false)
				hit = 1;
			if (coors.trickbox1.Contains(pConvPoint.X, pConvPoint.Y))
				hit = 2;
			if (coors.trickbox2.Contains(pConvPoint.X, pConvPoint.Y))
				hit = 3;
			if (inPlayOpenButtonDrawer.IsButtonPushed(p_pt) != null)
				hit = 4;
			if (buttonDrawerManager.checkPush(p_pt))
				hit = 5;

			switch(hit)
			{
				case 1:
					// A card click is ignored while cards are still leaving the selected trick,
					// for example during a call or the 13th card's slide back to slot 0.
					if (AOActiveData.pileStartRefCount[PILE_IDS.leftTrick] > 0)
						if (GameStatus.selectedTrick == 1)
							break;
					if (AOActiveData.pileStartRefCount[PILE_IDS.rightTrick] > 0)
						if (GameStatus.selectedTrick == 2)
							break;
					PileCardHit(whiCard);
					break;
				case 2:
					// A trick is not called while any card is still flying into or out of it.
					if (AOActiveData.pileEndRefCount[PILE_IDS.leftTrick] > 0 || AOActiveData.pileStartRefCount[PILE_IDS.leftTrick] > 0)
						break;
					TrickHit(1);
					break;
				case 3:
					if (AOActiveData.pileEndRefCount[PILE_IDS.rightTrick] > 0 || AOActiveData.pileStartRefCount[PILE_IDS.rightTrick] > 0)
						break;
					TrickHit(2);
					break;
			}
		}
		
		/// <summary>
		/// Works out the cursor and hover state. During play and the tutorial, hovering a card half
		/// or a trick box also selects the left or right trick; drawer buttons get hover feedback
		/// in play and at game over.
		/// </summary>
		private void SelectionMovement(Point p_ptNewPosition)
		{
			Point pConvPoint = TranslateScreenPointToAdjustedPosition(p_ptNewPosition);
			Cursor newCursor = Cursors.Default;

			if ((coors.playerNameLabel.Contains(p_ptNewPosition.X, p_ptNewPosition.Y)) || 
				(coors.playerName.Contains(p_ptNewPosition.X, p_ptNewPosition.Y)))
			{
					newCursor = Cursors.Hand;
			}
			else if (GameStatus.showingAboutScreen)
			{
				if (coors.aboutLinkMine.Contains(p_ptNewPosition))
					newCursor = Cursors.Hand;
				if ((adManager.ID > 0 && coors.aboutLinkScores.Contains(p_ptNewPosition)) ||
					coors.aboutLinkSponsor.Contains(p_ptNewPosition))
					newCursor = Cursors.Hand;
			}
			else if (GameStatus.state == GameStates.PLAYING || GameStatus.state == GameStates.TUTORIAL)
			{
				MoveOverPile(pConvPoint);
				MoveOverTrickBoxes(pConvPoint.X, pConvPoint.Y);
				if (GameStatus.state == GameStates.PLAYING)
				{
					buttonDrawerManager.checkOver(p_ptNewPosition);
					inPlayOpenButtonDrawer.IsOverButton(p_ptNewPosition);
				}
			}
			else if (GameStatus.state == GameStates.GAME_OVER)
			{
				buttonDrawerManager.checkOver(p_ptNewPosition);
				inPlayOpenButtonDrawer.IsOverButton(p_ptNewPosition);
			}
			else if (GameStatus.showingFirstTime)
			{
				firstTimeButtonDrawer.IsOverButton(p_ptNewPosition);
			}
			else if (GameStatus.state == GameStates.JUST_OPENED ||
				GameStatus.state == GameStates.NOT_PLAYING)
			{
				// Check onlinehelplink
				if (coors.helpOnlineLink.Contains(p_ptNewPosition))
					newCursor = Cursors.Hand;
				else 
					MainMenuChoiceDetection(pConvPoint);
			}

			// The cursor is set on every move, so a wait cursor set by CallTrick lasts only until
			// the mouse moves.
			Cursor = newCursor;
		}
		#endregion
		#region Local storage functions
		/// <summary>
		/// Reads the whole local user file, adds the user and writes the file back.
		/// </summary>
		private void AddInternetUserLocally(Hashtable p_htNewUser)
		{
			Users users = new Users();
			users.LoadUsers(InternetSettings.LocalUserFile);
			users.AddUser(p_htNewUser);
			users.WriteUsers(InternetSettings.LocalUserFile);
		}

		/// <summary>
		/// Replaces a stored user by removing the record with the same nickname before adding the
		/// new one.
		/// </summary>
		private void ChangeInternetUserLocally(Hashtable p_htNewUser)
		{
			Users users = new Users();
			users.LoadUsers(InternetSettings.LocalUserFile);
			users.RemoveUser((string)p_htNewUser["nickname"]);
			users.AddUser(p_htNewUser);
			users.WriteUsers(InternetSettings.LocalUserFile);
		}

		/// <summary>
		/// Callers treat a null result as a nickname that is not stored.
		/// </summary>
		private Hashtable GetInternetUserLocally(string p_strNickname)
		{
			Users users = new Users();
			users.LoadUsers(InternetSettings.LocalUserFile);
			return users.GetUser(p_strNickname);
		}
		#endregion
		#region Internet connection functions

		/// <summary>
		/// Runs on the worker thread. It submits the score with its layout, seed, location and the
		/// tick count stamped in EndGame. A reply of "success" with an id above 0 means a new high
		/// score, and the id is kept for the score page link. Fewer than three tokens leaves the
		/// game-over message as it was.
		/// </summary>
		private string[] SetNewNetScore()
		{
			InternetConnection connection = new InternetConnection("http://games.example/cgi-bin/52Pickup");
			Hashtable htParameters = new Hashtable();
			htParameters.Add("nickname", GameStatus.internetNickname);
			htParameters.Add("password", GameStatus.internetPassword);
			htParameters.Add("f", "1");
			htParameters.Add("board", GameStatus.strLayoutChoice);
			htParameters.Add("score", GameStatus.player1Score.ToString());
			htParameters.Add("seed", seedManager.seedName);
			htParameters.Add("location", GameStatus.playerLocation);
			htParameters.Add("datetime", GameStatus.lastDateTime);
			GameStatus.internetProgress = 1;
			string[] brk = connection.CallFile("sethighscore.pl", htParameters).Split('\n', '\t');
			if (brk.Length >= 3)
			{
				try
				{
					if (brk[0] == "success" && Convert.ToInt32(brk[1]) > 0)
					{
						GameStatus.gameOverMessage = "Congratulations! You have a new highscore!\nClick \"Internet Scores\" to view.";
						GameStatus.scoreID = Convert.ToInt32(brk[1]);
					}
					else
					{
						GameStatus.gameOverMessage = "Oops, you didn't get a high score\nClick \"Internet Scores\" to view what you need.";
						GameStatus.scoreID = 0;
					}
				}
				catch (FormatException fe)
				{
					Console.WriteLine(fe.Message + " in SetNewNetScore");
					GameStatus.gameOverMessage = "There is an error processing your score. You may continue to play.";
					GameStatus.scoreID = 0;
				}
			}
		
			return brk;
		}

		/// <summary>
		/// Runs on the worker thread and makes one request per layout in pileLists. The fourth
		/// token of each reply sets the refresh interval. A "success" reply with second token "0"
		/// carries new rows, stored per board. The current layout's first three tokens become the
		/// return value.
		/// </summary>
		private string[] LoadInternetHighscores()
		{
			InternetConnection connection = new InternetConnection("http://games.example/cgi-bin/52Pickup");
			Hashtable htParameters = new Hashtable();
			htParameters.Add("nickname", GameStatus.internetNickname);
			htParameters.Add("password", GameStatus.internetPassword);
			htParameters.Add("f", "1");

			string retVal = "no action";
			string[] brk;
			Hashtable newBoardData = new Hashtable(8);
			string[] toReturn=null;
			for (int i = 0; i < GameStatus.pileLists.Length/2; i++)
			{
				htParameters["board"] = GameStatus.pileLists[i,0];
				htParameters["lasttime"] = 0;
				GameStatus.internetProgress = -1;
				retVal = connection.CallFile("gethighscores.pl", htParameters);
				GameStatus.internetProgress = 1;

				// The limit of 5 keeps everything after the first four separators in one piece.
				brk = retVal.Split(new char[] {'\n', '\t'}, 5);
				try
				{
					if (brk.Length >= 4 && brk[3] != "")
					{
						InternetSettings.HighScoreAccessInterval = Convert.ToInt32(brk[3]);
					} else
						Console.WriteLine("INTERNET DATA WARNING: gethighscores did not return an interval value");
				} catch (FormatException)
				{
					InternetSettings.HighScoreAccessInterval = 0;
					Console.WriteLine("INTERNET DATA WARNING: format exception getting access interval");
				}

				if (brk[0] == "success")
				{
					if (GameStatus.strLayoutChoice == GameStatus.pileLists[i,0])
					{
						toReturn = new string[3];
						Array.Copy(brk, 0, toReturn, 0, 3);
					}

					if (brk[1] == "0") // new data for this board type
					{
						GameStatus.netFileTimeStamp[GameStatus.pileLists[i,0]] = brk[2];
						retVal = retVal.Replace("\r", "");
						// Keeps the text after the second newline, dropping the two header lines.
						// For "A\nB\nrows", the first newline is at 1 and the second at 3, so
						// "rows" is kept.
						newBoardData[GameStatus.pileLists[i,0]] = 
							retVal.Substring(retVal.IndexOf('\n', 
								retVal.IndexOf('\n', 0)+1)+1);
					}
				}
			}
			// The score file is replaced with only the boards that returned new data. The UI
			// thread does this and the reload, so that no frame draws the board meanwhile.
			Invoke(new MethodInvoker(delegate
			{
				TextTableToXMLFile(newBoardData);
				netScoreBoard.LoadBoard();
				GameStatus.highScore = netScoreBoard.GetHighScore();
				GameStatus.highScoreNetPlayer = netScoreBoard.GetHighScorePlayer();
				draw52Pickup.MakeHighScoreBitmap();
			}));
			// No successful reply for the current layout gives the same failure triple as the
			// other net calls.
			if (toReturn == null)
			{
				toReturn = new string[3];
				toReturn[0] = "failure";
				toReturn[1] = "0";
				toReturn[2] = "0";
			}
			return toReturn;
		}

		/// <summary>
		/// Runs on the worker thread. Only success or failure comes back; the other reply tokens
		/// are dropped.
		/// </summary>
		private string[] SendFeedback(string p_message)
		{
			InternetConnection connection = new InternetConnection("http://games.example/cgi-bin/52Pickup");
			GameStatus.internetProgress = -1;
			Hashtable htParam;
			string[] res;
			
			htParam = new Hashtable();
			htParam["message"] = p_message;
			htParam["f"] = 1;
			htParam["nickname"] = GameStatus.internetNickname;
			string rawRes = connection.CallFile("feedbackInGame.pl", htParam);

			GameStatus.internetProgress = 1;

			string[] brk = rawRes.Split(new char[] {'\n', '\t'}, 5);
			if (brk.Length < 3 || brk[0] != "success")
			{
				res = new string[3];
				res[0] = "failure";
				res[1] = "0";
				res[2] = "0";
				return res;
			}
			res = new string[3];
			res[0] = "success";
			res[1] = "0";
			res[2] = "0";
			return res;
		}

		/// <summary>
		/// Writes the internet score file from the board texts. Each row splits on "=" and tab into
		/// six fields, of which fields 1 to 5 are nickname, location, score, seed and date;
		/// "r=nick\tloc\t120\tseed\t99", for example, yields rank data nick, loc, 120, seed, 99.
		/// Shorter rows are skipped without using up a rank number.
		/// </summary>
		private void TextTableToXMLFile(Hashtable p_table)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.AppendChild(xDoc.CreateElement("scores"));
			foreach (DictionaryEntry de in p_table)
			{
				string board = (string)de.Key;
				string rawData = (string)p_table[board];
				string[] rows = rawData.Split("\n".ToCharArray());
				
				XmlElement xElBoard = xDoc.CreateElement("board");
				xElBoard.SetAttribute("name", board);
				xDoc.SelectSingleNode("scores").AppendChild(xElBoard);

				int rank = 1;
				foreach (string row in rows)
				{
					string[] fields = row.Split("=\t".ToCharArray());
					if (fields.Length < 6)
						continue;
					XmlElement xElRank = xDoc.CreateElement("rank");
					xElRank.SetAttribute("position", Convert.ToString(rank));

					XmlNode nElNick = xDoc.CreateNode(XmlNodeType.Element, "nickname", "");
					nElNick.InnerText = fields[1];
					xElRank.AppendChild(nElNick);

					XmlNode nElLoc = xDoc.CreateNode(XmlNodeType.Element, "location", "");
					nElLoc.InnerText = fields[2];
					xElRank.AppendChild(nElLoc);

					XmlNode nElScore = xDoc.CreateNode(XmlNodeType.Element, "score", "");
					nElScore.InnerText = fields[3];
					xElRank.AppendChild(nElScore);

					XmlNode nElSeed = xDoc.CreateNode(XmlNodeType.Element, "seed", "");
					nElSeed.InnerText = fields[4];
					xElRank.AppendChild(nElSeed);

					XmlNode nElDate = xDoc.CreateNode(XmlNodeType.Element, "date", "");
					nElDate.InnerText = fields[5];
					xElRank.AppendChild(nElDate);

					xElBoard.AppendChild(xElRank);
					rank++;
				}
				
			}
			// The file is replaced as a whole, so boards absent from p_table are no longer in it.
			xDoc.Save(GameStatus.internetScoreFileName);
		}

		#endregion
		#region Game play functions
		/// <summary>
		/// Empties every card area and clears hover shading, then rebuilds the trick and player
		/// score bitmaps. Scores themselves are left for ResetScores.
		/// </summary>
		private void ClearGame()
		{
			animations.Stop();
			Cursor = Cursors.Default;
			hooverShaderData.whiPlace = -1;
			hooverShaderData.whiSide = HooverShading.NONE;

			pileScreenPositions.ClearCards();
			leftTrickScreenPositions.ClearCards();
			rightTrickScreenPositions.ClearCards();
			discardScreenPositions.ClearCards();
			sourceScreenPositions.ClearCards();

			ChangeTrickScoreImage(1);
			ChangeTrickScoreImage(2);

			draw52Pickup.MakePlayerScoreBitmap();
		}

		/// <summary>
		/// setup new deal
		/// </summary>
		private void StartRepeatGame()
		{
			// Keeps seedManager's current phrase, so the same deal comes again.
			GameStatus.repeatingDeal = true;
			StartGame();
		}

		/// <summary>
		/// setup new deal
		/// </summary>
		private void StartNewGame()
		{
			// A new phrase gives a new seed and therefore a new deal.
			UIPlayPhrase();
			GameStatus.repeatingDeal = false;
			StartGame();
		}


		/// <summary>
		/// setup new game from existing data
		/// </summary>
		private void StartGame()
		{
			// An ordinary game begins with the animated deal.
			StartGame(GameStates.DEALING);
		}

		/// <summary>
		/// setup new game from existing data with specific first state
		/// </summary>
		private void StartGame(GameStates p_state)
		{
			// The state is read before it changes here; SetupTutorial sets TUTORIAL first so the
			// fixed seed is used.
			if (GameStatus.state == GameStates.TUTORIAL)
				m_random = new Random(5);
			else
				m_random = new Random(seedManager.GetSeed());
			// The layout in SetupGame and the Deal below both draw from m_random in this order, so
			// the same seed and layout reproduce the same table.
			cardDeck.CreateDeck();

			pileScreenPositions.ClearCards();
			leftTrickScreenPositions.ClearCards();
			rightTrickScreenPositions.ClearCards();
			discardScreenPositions.ClearCards();
			sourceScreenPositions.ClearCards();

			localScoreBoard.board = GameStatus.strLayoutChoice;
			netScoreBoard.board = GameStatus.strLayoutChoice;
			// Net scores are refreshed in the background when net play is on and allowed.
			if (GameStatus.playNet && GameStatus.netEnabled)
			{
				// After login, load highscores from the net if the player is set to do that.
				Hashtable toDo = new Hashtable();
				toDo["method"] = "LoadInternetHighscores";
				CallNetThread(ref toDo);
			}


			SetHighScore();
			ResetScores();
			SetupGame();

			// Each game starts with the left trick selected.
			GameStatus.selectedTrick = 1; // left trick
			GameStatus.state = p_state;
			if (p_state != GameStates.TUTORIAL)
				GameStatus.numGamesPlayed++;

			GameStatus.leftTrickRunCount = GameStatus.rightTrickRunCount = 0;

			// Fresh per-card tables, trick point lists and reference counts, so nothing from the
			// previous game's flights carries over.
			droppingTrickScore = new AnimatingScoreData[52];
			movingTrickScoreUp = new AnimatingScoreData[52];
			leftTrickPointList = new int[13];
			rightTrickPointList = new int[13];

			AOActiveData.pileStartRefCount = new int[6];
			AOActiveData.pileEndRefCount = new int[6];

			ChangeTrickScoreImage(1);
			ChangeTrickScoreImage(2);

			draw52Pickup.MakePlayerScoreBitmap();

			GameStatus.gameOverMessage = "";

			// The tutorial deals straight onto the table; other games deal into the source stack,
			// which ManageDealAnimation then lays out one card per frame.
			switch(p_state)
			{
				case GameStates.DEALING:
					UIOpenPlayDrawer();
					Deal(ref sourceScreenPositions);
					break;
				case GameStates.TUTORIAL:
					Deal(ref pileScreenPositions);
					break;
				default:
					UIOpenPlayDrawer();
					Deal(ref sourceScreenPositions);
					break;
			}

			GameStatus.state = p_state;
			// ManageDealAnimation counts flights up from zero.
			GameStatus.CardsRemainingInAniDeal = 0;
		}

		/// <summary>
		/// Loads the chosen layout from the resources and sets the coordinates of every card area.
		/// The table layout is offset by (155, 50). Trick slots sit at y = 50 + 21i, so slot 12 is
		/// at y 302. The discard row is x = 5 + 14i at y 435, so slot 51 is at x 719, the same spot
		/// where every source stack slot lies.
		/// </summary>
		private void SetupGame()
		{
			string strLayoutFileContents = "";
			
			try
			{
				// first try the layout file from a resource
				if (!LoadLayoutFileFromResource(GameStatus.strLayoutChoice, ref strLayoutFileContents))
					throw new ArgumentOutOfRangeException("Not a valid layout");
				
				// from here down we will use the high scores associated with this particular layout
				localScoreBoard.board = GameStatus.strLayoutChoice;
				netScoreBoard.board = GameStatus.strLayoutChoice;

				LayoutReader layoutReader = new LayoutReader(strLayoutFileContents, m_random);
				
				// Pile Box
				pileScreenPositions.XOffset = 155;
				pileScreenPositions.YOffset = 50;
				pileScreenPositions.SetScreenPositions(layoutReader.GetAllPoints(), layoutReader.PrescribedPoints);

				
				Point[] points = new Point[13];

				// Left Trick Box
				for (int i = 0; i < 13; i++)
				{
					points[i].X = 5;
					points[i].Y = i * 21 + 50;
				}

				leftTrickScreenPositions.SetScreenPositions(points);
				leftTrickScreenPositions.XOffset = 0;
				leftTrickScreenPositions.YOffset = 0;
				leftTrickScreenPositions.MaxPositionsUsed = 13;


				// Right Trick Box
				for (int i = 0; i < 13; i++)
				{
					points[i].X = 75;
					points[i].Y = i * 21 + 50;
				}

				rightTrickScreenPositions.SetScreenPositions(points);
				rightTrickScreenPositions.XOffset = 0;
				rightTrickScreenPositions.YOffset = 0;
				rightTrickScreenPositions.MaxPositionsUsed = 13;


				// Dump Box
				points = new Point[52];
				for (int i = 0; i < 52; i++)
				{
					points[i].X = i * 14 + 5;
					points[i].Y = 435;
				}
				discardScreenPositions.SetScreenPositions(points);
				discardScreenPositions.XOffset = 0;
				discardScreenPositions.YOffset = 0;
				discardScreenPositions.MaxPositionsUsed = 52;

				// Live Box
				points = new Point[52];
				for (int i = 0; i < 52; i++)
				{
					points[i].X = 719;
					points[i].Y = 435;
				}
				sourceScreenPositions.SetScreenPositions(points);
				sourceScreenPositions.XOffset = 0;
				sourceScreenPositions.YOffset = 0;
				sourceScreenPositions.MaxPositionsUsed = 52;
			}
			catch (ArgumentOutOfRangeException)
			{
				MessageBox.Show("Could not load valid card drBtnLayout");
			}
			catch (FormatException fe)
			{
				MessageBox.Show("Not a valid card drBtnLayout: " + fe.ToString());
			}
		}

		/// <summary>
		/// Clears both trick totals and both player totals.
		/// </summary>
		private void ResetScores()
		{
			GameStatus.trick2Score = 0;
			GameStatus.trick1Score = 0;
			GameStatus.player2Score = 0;
			GameStatus.player1Score = 0;
		}

		/// <summary>
		/// Deal cards to layout.
		/// Place cards into ScreenPositions structure
		/// </summary>
		private void Deal(ref ScreenPositions p_sp)
		{
			// Shuffles with m_random and lays every card in a random free place until the deck
			// returns null.
			cardDeck.Shuffle(m_random);
			Card card = cardDeck.Pop();
			
			while(card != null)
			{
				p_sp.LayCardRandomly(card, m_random);
				card = cardDeck.Pop();
			}
		}

		/// <summary>
		/// Check for move from Game board to trick
		/// </summary>
		/// <param name="l_iWhiPlace">Ctr# of hit</param>
		private void PileCardHit(int l_iWhiPlace)
		{
			// Moves a table card onto the selected trick. An empty trick takes any card without
			// scoring; otherwise the card must pass TestPileCardToTrickCard, and its points are
			// recorded by card index. A full trick of 13 refuses the card.
			Card pileCard, trickCard;
			bool moved = false;

			pileCard = pileScreenPositions.GetCardAtPlace(l_iWhiPlace);
			if (GameStatus.selectedTrick == 1)
			{
				trickCard = leftTrickScreenPositions.GetLogicalTopCard();
				if (trickCard == null)
					moved = MoveCardFromPlaceToTrick(l_iWhiPlace, 1);
				else if (TestPileCardToTrickCard(pileCard, trickCard))
				{
					// The assignment is the test: points are recorded only when the move happened.
					if (moved = MoveCardFromPlaceToTrick(l_iWhiPlace, 1))
					{
						droppingTrickScore[pileCard.index-1].score = 
							AddBottomTrickCardToScore(1);
						droppingTrickScore[pileCard.index-1].trick = 1;
					}
				}
			}
			else
			{
				trickCard = rightTrickScreenPositions.GetLogicalTopCard();
				if (trickCard == null)
					moved = MoveCardFromPlaceToTrick(l_iWhiPlace, 2);
				else if (TestPileCardToTrickCard(pileCard, trickCard))
				{
					if (moved = MoveCardFromPlaceToTrick(l_iWhiPlace, 2))
					{
						droppingTrickScore[pileCard.index-1].score = 
							AddBottomTrickCardToScore(2);
						droppingTrickScore[pileCard.index-1].trick = 2;
					}
				}
			}

			// With two players the selected trick alternates after every move.
			if (moved && GameStatus.numberOfPlayers == 2)
			{
				if (GameStatus.selectedTrick == 1)
					GameStatus.selectedTrick = 2;
				else
					GameStatus.selectedTrick = 1;
			}
		}

		/// <summary>
		/// Check for trick hit
		/// </summary>
		/// <param name="l_iWhiTrick">1 for left trick, 2 for right trick</param>
		private void TrickHit(int l_iWhiTrick)
		{
			// A click on the selected trick calls it; in a one-player game a click on the other
			// trick only selects it.
			if (l_iWhiTrick == GameStatus.selectedTrick)
			{
				CallTrick(l_iWhiTrick);
				ChangeTrickScoreImage(l_iWhiTrick);
			}
			else if (GameStatus.numberOfPlayers == 1)
				GameStatus.selectedTrick = l_iWhiTrick;

			// The tutorial never ends this way. Net scores are refreshed only for a logged-in net
			// player.
			if (TestForEndOfGame() && GameStatus.state != GameStates.TUTORIAL)
			{
				GameStatus.state = GameStates.GAME_ENDING;
				if (GameStatus.playNet && GameStatus.netEnabled && GameStatus.loggedIn)
				{
					Hashtable toDo = new Hashtable();
					toDo["method"] = "LoadInternetHighscores";
					CallNetThread(ref toDo);
				}
			}
		}

		/// <summary>
		/// End game...
		/// </summary>
		private void EndGame()
		{
			// r is the local board rank the score earns, 0 when it earns none. When a nickname
			// exists and net play is on or the player agrees, the internet rank decides what is
			// saved and submitted; otherwise the local board asks for a name.
			int r = 0, http_r=0;
			long theDate = DateTime.Now.Ticks;

			GameStatus.state = GameStates.GAME_OVER;
			GameStatus.lastDateTime = theDate;
			r = localScoreBoard.CheckScore(GameStatus.player1Score);

			// If logged in, check the database before trying to save
			if (GameStatus.internetNickname != null 
				&& GameStatus.internetNickname != ""
				&& (GameStatus.playNet ||
				MessageBox.Show("Would you like to check your score on the Internet?",
				"Internet Scoreboards",
				MessageBoxButtons.YesNo) == DialogResult.Yes))
			{
				http_r = netScoreBoard.CheckScore(GameStatus.player1Score);

				UIOpenScoresDrawer();
				// A local save here happens only when the score earns a local rank but no internet
				// rank.
				if (r > 0 && http_r == 0) // save to local highscores
				{
					localScoreBoard.SaveNewScore(new String[] {GameStatus.internetNickname, 
																GameStatus.playerLocation,
																GameStatus.player1Score.ToString(), 
																seedManager.seedName,
																theDate.ToString()}, r);
					localScoreBoard.LoadBoard();
					ScoreList list = new ScoreList(localScoreBoard.boardRows, r,
						GetPileName(GameStatus.strLayoutChoice));
					list.ShowDialog();
				}
				if (http_r > 0)	// Set new highscore to internet
				{
					Hashtable toDo = new Hashtable();
					toDo["method"] = "SetNewNetScore";
					GameStatus.gameOverMessage = "Checking if you have a high score\n...Please wait...";
					// Waits only until the worker accepts the submission; the result arrives later
					// through backgroundInternetComplete.
					while (CallNetThread(ref toDo) != true)
					{
						Cursor.Current = Cursors.WaitCursor;
						Application.DoEvents();
					}

					netScoreBoard.SaveNewScore(new String[] {	GameStatus.internetNickname,
																GameStatus.playerLocation,
																GameStatus.player1Score.ToString(),
																seedManager.seedName,
																theDate.ToString()}, http_r);
					netScoreBoard.LoadBoard();

					// Also save the highscore to the local settings just in case the user
					//  chooses to turn off internet play later, there will be a highscore
					//  as close to where they were when they stopped playing as possible.
					
					netScoreBoard.LoadBoard();
					Cursor.Current = Cursors.Default;
					
					 
					// Saved to the local board as well, so the score stays visible if net play is
					// turned off later.
					localScoreBoard.SaveNewScore(new String[] {	GameStatus.internetNickname,
																GameStatus.playerLocation,
																GameStatus.player1Score.ToString(),
																seedManager.seedName,
																theDate.ToString()}, r);
					localScoreBoard.LoadBoard();
					
					SetHighScore();
				}
			}
			else
			{
				UIOpenPlayDrawer();
				if (r > 0) // save to local
				{
					// Prefills the name dialog with the last name used on the local board, and the
					// name entered is remembered for next time.
					Hashtable htTmp = new Hashtable();
					htTmp.Add("score", Convert.ToString(GameStatus.player1Score));
					htTmp.Add("user", Convert.ToString(GameStatus.lastHighScorePlayer));

					ScoreList list = new ScoreList(localScoreBoard.boardRows, r, htTmp,
						GetPileName(GameStatus.strLayoutChoice));
					list.ShowDialog();
					localScoreBoard.SaveNewScore(new String[] {list.name,
																"",
																GameStatus.player1Score.ToString(), 
																seedManager.seedName,
																theDate.ToString()}, r);
					localScoreBoard.LoadBoard();

					GameStatus.lastHighScorePlayer = list.name;
					
				}
				else
				{
					ScoreList list = new ScoreList(localScoreBoard.boardRows,
						GetPileName(GameStatus.strLayoutChoice));
					list.ShowDialog();
				}
			}
			// The table is cleared once the dialogs close; the final score stays until the next
			// game resets it.
			ClearGame();
		}

		/// <summary>
		/// Hovering a trick box selects that trick and highlights its side with no card chosen.
		/// </summary>
		private void MoveOverTrickBoxes(int p_x, int p_y)
		{
			if (coors.trickbox1.Contains(p_x, p_y))
			{
				GameStatus.selectedTrick = 1; // left trick
				hooverShaderData.whiSide = HooverShading.LEFT;
				hooverShaderData.whiPlace = -1; // no card is selected
			}
			if (coors.trickbox2.Contains(p_x, p_y))
			{
				GameStatus.selectedTrick = 2; // right trick
				hooverShaderData.whiSide = HooverShading.RIGHT;
				hooverShaderData.whiPlace = -1; // no card is selected
			}
		}

		/// <summary>
		/// Hovering an uncovered table card highlights it and picks a trick by side. The left part,
		/// up to 33 px from the card's x, selects the left trick; for a card at x 200, a pointer at
		/// 220 selects left and one at 240 selects right.
		/// </summary>
		private void MoveOverPile(Point p_point)
		{
			int whiCard;
			int x = p_point.X;
			int y = p_point.Y;

			if ((whiCard = pileScreenPositions.GetExposedPositionAtLocation(x, y)) < 0)
			{
				hooverShaderData.whiPlace = -1;
				hooverShaderData.whiSide = HooverShading.NONE;
				return;
			}

			if (pileScreenPositions.IsCardOverlapped(whiCard))
			{
				hooverShaderData.whiPlace = -1;
				hooverShaderData.whiSide = HooverShading.NONE;
				return;
			}

			hooverShaderData.whiPlace = whiCard;
			if (x < pileScreenPositions.GetPlace(whiCard).xposit + 33) // X factor of card
			{
				GameStatus.selectedTrick = 1; // left trick
				hooverShaderData.whiSide = HooverShading.LEFT;
			}
			else
			{
				GameStatus.selectedTrick = 2; // right trick
				hooverShaderData.whiSide = HooverShading.RIGHT;
			}
		}

		/// <summary>
		/// Find which word the mouse is over
		/// </summary>
		/// <returns>0 for no match, constant for match</returns>
		private int MainMenuChoiceDetection(Point p_point)
		{
			// Gives hover feedback to both front-page drawers, then tests two fixed rectangles.
			// They overlap for x 559 to 565, where choice 6 wins because it is tested first.
			frontPageDrawer.IsOverButton(p_point);
			layoutButtonDrawer.IsOverButton(p_point);

			hack_whichMouseOver = 0;

			Rectangle sillyButtonRect;
			sillyButtonRect = new Rectangle(new Point(467, 510), new Size(99, 63));
			if (sillyButtonRect.Contains(p_point) == true)
			{
				hack_whichMouseOver = 6;
				return 6;
			}

			sillyButtonRect = new Rectangle(new Point(559, 510), new Size(99, 63));
			if (sillyButtonRect.Contains(p_point) == true)
			{
				hack_whichMouseOver = 7;
				return 7;
			}

			return 0;
		}

		private void MoveTrickScoreToTotalScore(int l_iWhiTrick)
		{
		}

		/// <summary>
		/// Move card from place to trick
		/// </summary>
		/// <param name="p_iWhiPlace"></param>
		/// <param name="p_iWhiTrick">1 for left trick, 2 for right trick</param>
		/// <returns>true if moved</returns>
		private bool MoveCardFromPlaceToTrick(int p_iWhiPlace, int p_iWhiTrick)
		{
			// A trick holds at most 13 cards. The destination slot is the trick's card count,
			// taken before the card is laid, so NumCards - 1 after laying names the same slot.
			bool moved = true ;
		
			if (p_iWhiTrick == 1)
			{
				if (leftTrickScreenPositions.NumCards < 13)
				{
					GameStatus.leftTrickRunCount++;
				
					// Animation
					Point startPoint = new Point();
					Point endPoint = new Point();
				
					startPoint.X = pileScreenPositions.GetPlace(p_iWhiPlace).xposit;
					startPoint.Y = pileScreenPositions.GetPlace(p_iWhiPlace).yposit;
					endPoint.X = leftTrickScreenPositions.GetPlace(leftTrickScreenPositions.NumCards).xposit;
					endPoint.Y = leftTrickScreenPositions.GetPlace(leftTrickScreenPositions.NumCards).yposit;

					Card cd = pileScreenPositions.RemoveCardFromPlace(p_iWhiPlace);
					AnimateCard(cd.index,
						startPoint, 
						endPoint,
						ref pileScreenPositions,
						ref leftTrickScreenPositions,
						leftTrickScreenPositions.NumCards,
						cd.index);	
					// The card is laid at once but hidden until its flight lands, so scoring can
					// read the new top card straight away.
					leftTrickScreenPositions.LayCardAtPlace(leftTrickScreenPositions.NumCards,
						cd);
					leftTrickScreenPositions.HideCard(leftTrickScreenPositions.NumCards-1);
				
				}
				else
					moved = false;
			}
			else
			{
				if (rightTrickScreenPositions.NumCards < 13)
				{
					GameStatus.rightTrickRunCount++;

					// Animation
					Point startPoint = new Point();
					Point endPoint = new Point();
				
					startPoint.X = pileScreenPositions.GetPlace(p_iWhiPlace).xposit;
					startPoint.Y = pileScreenPositions.GetPlace(p_iWhiPlace).yposit;
					endPoint.X = rightTrickScreenPositions.GetPlace(rightTrickScreenPositions.NumCards).xposit;
					endPoint.Y = rightTrickScreenPositions.GetPlace(rightTrickScreenPositions.NumCards).yposit;

					Card cd = pileScreenPositions.RemoveCardFromPlace(p_iWhiPlace);
					AnimateCard(cd.index,
						startPoint, 
						endPoint,
						ref pileScreenPositions,
						ref rightTrickScreenPositions,
						rightTrickScreenPositions.NumCards,
						cd.index);	
					rightTrickScreenPositions.LayCardAtPlace(rightTrickScreenPositions.NumCards,
						cd);
					rightTrickScreenPositions.HideCard(rightTrickScreenPositions.NumCards-1);
				
				}
				else
					moved = false;
			}

			return moved;
		}
	
		/// <summary>
		/// Compare card from pile with card from trick
		/// </summary>
		/// <param name="p_pileCard"></param>
		/// <param name="p_trickCard"></param>
		/// <returns></returns>
		private bool TestPileCardToTrickCard(Card p_pileCard, Card p_trickCard)
		{
			// Accepts a card of the same rank or one rank lower than the trick's top card, and a
			// king on an ace. For a top 7, a 7 or a 6 is allowed; for a top ace, an ace or a king.
			if (p_pileCard.number == p_trickCard.number && p_pileCard.number != 0)
				return true;
			else if (p_pileCard.number == p_trickCard.number - 1 && p_pileCard.number != 0)
				return true;
			else if (p_pileCard.number == 13 && p_trickCard.number == 1)
				return true;

			return false;
		}

		/// <summary>
		/// Call trick, move all cards from trick to dumppile
		/// </summary>
		/// <param name="l_iWhiTrick">1 for left trick, 2 for right trick</param>
		private void CallTrick(int l_iWhiTrick)
		{
			// Sends every card of the trick to the discard row. Start delays of 300 ms times
			// (count - i - 1) make the top card leave first, and slot numbers reverse the order.
			// With 10 discards and 4 trick cards, slot 0 goes to discard slot 13 and slot 3 to
			// slot 10.
			int animateSpeed = 300;
			int numCards, numDestCards;

			if (l_iWhiTrick == 1)
			{
				numCards = leftTrickScreenPositions.NumCards;
				numDestCards = discardScreenPositions.NumCards;

				for(int i = 0; i < (numCards == 13 ? 12 : numCards); i++)
				{
					// Restored in CardAnimationFinished when the last discard flight lands.
					Cursor = Cursors.WaitCursor;
					// Animation
					int whiDestCard = numDestCards + numCards-i-1 - (numCards == 13 ? 1 : 0);

					Point startPoint = new Point();
					Point endPoint = new Point();
				
					startPoint.X = leftTrickScreenPositions.GetPlace(i).xposit;
					startPoint.Y = leftTrickScreenPositions.GetPlace(i).yposit;
					endPoint.X = discardScreenPositions.GetPlace(whiDestCard).xposit;
					endPoint.Y = discardScreenPositions.GetPlace(whiDestCard).yposit;
					Card tmpCard = leftTrickScreenPositions.RemoveCardFromPlace(i);
					AnimateCard(tmpCard.index,
						startPoint, 
						endPoint,
						ref leftTrickScreenPositions,
						ref discardScreenPositions,
						whiDestCard,
						tmpCard.index, animateSpeed*((numCards-i)-1), true, GameSetup.cardSpeed);
					discardScreenPositions.LayCardAtPlace(whiDestCard,
						tmpCard);
					discardScreenPositions.HideCard(whiDestCard);

					// Each card carries its own slot's points up to the player total.
					movingTrickScoreUp[tmpCard.index-1].score = leftTrickPointList[i];
					movingTrickScoreUp[tmpCard.index-1].trick = 1;
				}
				// A full trick sends only 12 cards away; the 13th slides back to slot 0 to start
				// the next run. Its points move to slot 0, and the run count is not reset, so
				// later cards keep scoring as a long run.
				if (numCards == 13)
				{
					Card tmpCard = leftTrickScreenPositions.RemoveCardFromPlace(12);
						AnimateCard(tmpCard.index,
						new Point(leftTrickScreenPositions.GetPlace(12).xposit, leftTrickScreenPositions.GetPlace(12).yposit), 
							new Point(leftTrickScreenPositions.GetPlace(0).xposit, leftTrickScreenPositions.GetPlace(0).yposit),
							ref leftTrickScreenPositions,
							ref leftTrickScreenPositions,0,
						tmpCard.index, animateSpeed*(numCards), true, GameSetup.cardSpeed);
					leftTrickScreenPositions.LayCardAtPlace(0, 
						tmpCard);
					leftTrickScreenPositions.HideCard(leftTrickScreenPositions.NumCards-1);

					int tmpPts = leftTrickPointList[12];
					leftTrickPointList = new int[13];
					leftTrickPointList[0] = tmpPts;
				}
				else
				{
					// Any shorter trick ends the run entirely.
					leftTrickPointList = new int[13];
					GameStatus.leftTrickRunCount = 0;
				}
			}
			else
			{
				// The right trick is handled the same way as the left one above.
				numCards = rightTrickScreenPositions.NumCards;
				numDestCards = discardScreenPositions.NumCards;

				for(int i = 0; i <= (numCards == 13 ? 12 : numCards) -1; i++)
				{
					int whiDestCard = numDestCards + numCards-i-1 - (numCards == 13 ? 1 : 0);
					// Animation
					Cursor = Cursors.WaitCursor;
					Point startPoint = new Point();
					Point endPoint = new Point();
				
					startPoint.X = rightTrickScreenPositions.GetPlace(i).xposit;
					startPoint.Y = rightTrickScreenPositions.GetPlace(i).yposit;
					endPoint.X = discardScreenPositions.GetPlace(whiDestCard).xposit;
					endPoint.Y = discardScreenPositions.GetPlace(whiDestCard).yposit;
					Card tmpCard = rightTrickScreenPositions.RemoveCardFromPlace(i);
					AnimateCard(tmpCard.index,
						startPoint, 
						endPoint,
						ref rightTrickScreenPositions,
						ref discardScreenPositions,
						whiDestCard,
						tmpCard.index, animateSpeed*((numCards-i)-1), true, GameSetup.cardSpeed);
					discardScreenPositions.LayCardAtPlace(whiDestCard,
						tmpCard);
					discardScreenPositions.HideCard(whiDestCard);

					movingTrickScoreUp[tmpCard.index-1].score = rightTrickPointList[i];
					movingTrickScoreUp[tmpCard.index-1].trick = 2;
				}
				if (numCards == 13)
				{
					// Animation
					Card tmpCard = rightTrickScreenPositions.RemoveCardFromPlace(12);
					AnimateCard(tmpCard.index,
						new Point(rightTrickScreenPositions.GetPlace(12).xposit, rightTrickScreenPositions.GetPlace(12).yposit),
						new Point(rightTrickScreenPositions.GetPlace(0).xposit, rightTrickScreenPositions.GetPlace(0).yposit),
						ref rightTrickScreenPositions,
						ref rightTrickScreenPositions,0,
						tmpCard.index, animateSpeed*(numCards), true, GameSetup.cardSpeed);
						rightTrickScreenPositions.LayCardAtPlace(0, 
						tmpCard);
					rightTrickScreenPositions.HideCard(rightTrickScreenPositions.NumCards-1);

					int tmpPts = rightTrickPointList[12];
					rightTrickPointList = new int[13];
					rightTrickPointList[0] = tmpPts;
				}
				else
				{
					rightTrickPointList = new int[13];
					GameStatus.rightTrickRunCount = 0;
				}
			}
		}

		/// <summary>
		/// Add bottom card to score
		/// </summary>
		/// <param name="l_iWhiTrick">1 for left trick, 2 for right trick</param>
		private int AddBottomTrickCardToScore(int l_iWhiTrick)
		{
			// Called after the new card has been laid, so the top two slots are the new card and
			// the one under it. A trick of one card scores nothing. The points are added to the
			// trick total and stored at the top slot.
			int prevCardNum, topCardNum;
			int prevCardSuit, topCardSuit;
			int ret = 0;

			if (l_iWhiTrick == 1)
			{
				if (leftTrickScreenPositions.NumCards > 1)
				{
					topCardNum = leftTrickScreenPositions.GetCardAtPlace(leftTrickScreenPositions.NumCards - 1).number;
					prevCardNum = leftTrickScreenPositions.GetCardAtPlace(leftTrickScreenPositions.NumCards - 2).number;
					topCardSuit = leftTrickScreenPositions.GetCardAtPlace(leftTrickScreenPositions.NumCards - 1).suit;
					prevCardSuit = leftTrickScreenPositions.GetCardAtPlace(leftTrickScreenPositions.NumCards - 2).suit;
					ret = ScoreCalc(GameStatus.leftTrickRunCount, topCardNum, topCardSuit, prevCardNum, prevCardSuit);
					GameStatus.trick1Score += ret;
					leftTrickPointList[leftTrickScreenPositions.NumCards - 1] = ret;
				}
			}
			else
			{
				if (rightTrickScreenPositions.NumCards > 1)
				{
					topCardNum = rightTrickScreenPositions.GetCardAtPlace(rightTrickScreenPositions.NumCards - 1).number;
					prevCardNum = rightTrickScreenPositions.GetCardAtPlace(rightTrickScreenPositions.NumCards - 2).number;
					topCardSuit = rightTrickScreenPositions.GetCardAtPlace(rightTrickScreenPositions.NumCards - 1).suit;
					prevCardSuit = rightTrickScreenPositions.GetCardAtPlace(rightTrickScreenPositions.NumCards - 2).suit;
					ret = ScoreCalc(GameStatus.rightTrickRunCount, topCardNum, topCardSuit, prevCardNum, prevCardSuit); 
					GameStatus.trick2Score += ret; 
					rightTrickPointList[rightTrickScreenPositions.NumCards - 1] = ret;
				}
			}
			return ret;
		}

		/// <summary>
		///  calculate score for bottom card pair
		/// </summary>
		private int ScoreCalc(int p_numCards, 
				int p_topCardNum, int p_topCardSuit, 
				int p_prevCardNum, int p_prevCardSuit)
		{
			// Base points are the run count minus one. A pair adds 10, a step down adds 5, a king
			// on an ace adds 5, and a step in the same suit adds 15 more. With a run count of 4, a
			// 6 of hearts on a 7 of hearts scores 3 + 5 + 15 = 23; a 7 on a 7 with run count 2
			// scores 1 + 10 = 11.
			int score = p_numCards - 1;
			// pairs
			if (p_topCardNum == p_prevCardNum) 
				score += 10;
			// run
			if (p_topCardNum + 1 == p_prevCardNum)
				score += 5;
			// run 13-1
			if (p_topCardNum == 13 && p_prevCardNum == 1)
				score += 5;
			// suite bonus
			if (p_topCardSuit == p_prevCardSuit)
				if (p_topCardNum + 1 == p_prevCardNum || 
					(p_topCardNum == 13 && p_prevCardNum ==1))
					score += 15;
			return score;
		}

		/// <summary>
		/// Test for end of game
		/// </summary>
		/// <returns>true if for end of game</returns> 
		private bool TestForEndOfGame()
		{
			// Normally the game ends only when all 52 cards are in the discard row and the table
			// and both tricks are empty. With debug1 set, more than two discarded cards is enough.
			if (GameStatus.debug1)
			{
				if (discardScreenPositions.NumCards > 2)
					return true;
			}
			else
			{
				if (pileScreenPositions.NumCards == 0 &&
					leftTrickScreenPositions.NumCards == 0 &&
					rightTrickScreenPositions.NumCards == 0 &&
					discardScreenPositions.NumCards == 52)
					return true;
			}

			return false;
		}

		private string GetPileName(string pileFileName)
		{
			// Linear search of pileLists; an unknown file name returns "".
			string ret = "";
			for (int i = 0; i < GameStatus.pileLists.Length/2; i++)
			{
				if (GameStatus.pileLists[i,0] == pileFileName)
				{
					ret = GameStatus.pileLists[i,1];
					break;
				}
			}
			return ret;
		}
		#endregion
		#region Background worker thread
		/// <summary>
		/// Runs on the worker thread. The result is wrapped with the method name so the completion
		/// handler knows which reply it has. An unknown method sets no result.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			Hashtable htRet = new Hashtable(2);
			Hashtable htTmp = (Hashtable)e.Argument;
			switch((string)htTmp["method"])
			{
				case "SetNewNetScore":
					htRet["method"] = "SetNewNetScore";
					htRet["result"] = SetNewNetScore();
					e.Result = htRet;
					break;
				case "LoadInternetHighscores":
					htRet["method"] = "LoadInternetHighscores";
					htRet["result"] = LoadInternetHighscores();
					e.Result = htRet;
					break;
				case "SubmitInternetSetup":
					htRet["method"] = "SubmitInternetSetup";
					// The key is removed so it is not passed on to CallFile with the form fields.
					Hashtable htParam = (Hashtable)e.Argument;
					htParam.Remove("method");
					htRet["result"] = SubmitInternetSetup(ref htParam);
					e.Result = htRet;
					break;
				case "SendFeedback":
					htRet["method"] = "SendFeedback";
					htRet["result"] = SendFeedback((string)htTmp["message"]);
					e.Result = htRet;
					break;
				default:
					break;
			}
		}

		private bool CallNetThread(ref Hashtable p_htToDo)
		{
			// One worker means at most one net call at a time. Callers either drop the request
			// when this returns false or loop with DoEvents until it returns true.
			if (backgroundWorker1.IsBusy)
				return false;
			else
			{
				backgroundWorker1.RunWorkerAsync(p_htToDo);
				return true;
			}
		}

		private void backgroundInternetComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			// A call that threw on the worker has no result, and reading e.Result would throw
			// its error again here.
			if (e.Error != null)
			{
				Console.WriteLine("52-Pickup NET ERROR:" + e.Error.Message);
				GameStatus.internetProgress = 0;
				requestControlUpdate = true;
				return;
			}
			// Raised on the UI thread by BackgroundWorker. Failures are logged to the console;
			// every reply resets the activity indicator and adds a line to the status queue, and
			// only a sign-up changes loggedIn.
			string[] retVal = (string[]) ((Hashtable)e.Result)["result"];
			if (retVal == null || string.Compare(retVal[0], "success") != 0)
			{
				Console.Write("52-Pickup NET ERROR");
				foreach (string str in retVal ?? new string[0])
				{
					Console.Write(":"+ str);
				}
				Console.WriteLine();
			}

			GameStatus.internetProgress = 0;

			switch ((string) ((Hashtable)e.Result)["method"])
			{
				case "SendFeedback":
					GameStatus.internetResultsQueue.Enqueue("Sending feedback: " + retVal[0]);
					break;
				case "LoadInternetHighscores":
					GameStatus.internetResultsQueue.Enqueue("Load internet highs: " + retVal[0]);
					break;
				case "SetNewNetScore":
					GameStatus.internetResultsQueue.Enqueue("Set net score: " + retVal[0]);
					break;
				case "SubmitInternetSetup":
					GameStatus.internetResultsQueue.Enqueue("New sign up: " + retVal[0]);
					if (retVal[0].CompareTo("success") == 0)
						GameStatus.loggedIn = true;
					else
						GameStatus.loggedIn = false;
					break;
				default:
					break;
			}
			
			// At most one line is added per completion, so dropping one keeps the queue at 100
			// lines.
			if (GameStatus.internetResultsQueue.Count > 100)
				GameStatus.internetResultsQueue.Dequeue();

			requestControlUpdate = true;
		}
		#endregion
		#region Load/Save settings functions
		// only for this game, maybe create separate class
		private void SaveSettings()
		{
			// Written as a string with values escaped for XML. The user is the net nickname while
			// net play is on, otherwise the last name used on the local board. The playnet value
			// comes from bool.ToString, which is the "True" LoadSettings compares against.
			XmlDocument xDoc = new XmlDocument();

			string doc = "<settings>\n\t"
						+ "<user>" + System.Security.SecurityElement.Escape(GameStatus.playNet ? GameStatus.internetNickname : GameStatus.lastHighScorePlayer) + "</user>\n\t"
						+ "<layout>" + System.Security.SecurityElement.Escape(GameStatus.strLayoutChoice) + "</layout>\n\t"
						+ "<location>" + Location.X + "," + Location.Y + "</location>\n\t"
						+ "<playnet>" + GameStatus.playNet + "</playnet>\n"
						+ "</settings>\n";
			xDoc.LoadXml(doc);
			// Settings are per user, while the score files live under the shared
			// CommonAppDataPath.
			xDoc.Save(Application.LocalUserAppDataPath+@"\settings.xml");
		}
		
		private void LoadSettings()
		{
			XmlDocument xDoc = new XmlDocument();
			try
			{
				// Any failure to load, as on the first run, shows the first-time screen and keeps
				// every default.
				xDoc.Load(Application.LocalUserAppDataPath+@"\settings.xml");
			}
			catch (Exception)
			{
				GameStatus.showingFirstTime = true;
				LoadFirstTimeDrawerButtons();
				return;
			}

			XmlNode qNode = xDoc.FirstChild.SelectSingleNode("user");
			if (qNode != null)
			{
				GameStatus.lastHighScorePlayer = qNode.InnerText;
			} else
			{
				GameStatus.lastHighScorePlayer = "";
			}

			// The layout also sets the display name and reloads the local board for it.
			qNode = xDoc.FirstChild.SelectSingleNode("layout");
			if (qNode != null)
			{
				GameStatus.strLayoutChoice = qNode.InnerText;
				GameStatus.pileName = GetPileName(GameStatus.strLayoutChoice);
				localScoreBoard.board = GameStatus.strLayoutChoice;
				localScoreBoard.LoadBoard();
			}

			qNode = xDoc.FirstChild.SelectSingleNode("location");
			if (qNode != null)
			{
				string[] tmp = qNode.InnerText.Split(',');
				// Mono centres a CenterScreen form after Load, so the saved place needs Manual.
				StartPosition = FormStartPosition.Manual;
				SetDesktopLocation(Convert.ToInt32(tmp[0]), Convert.ToInt32(tmp[1]));
			}
			
			qNode = xDoc.FirstChild.SelectSingleNode("playnet");
			if (qNode != null)
			{
				// Net play is restored only when it is enabled in this build's settings; otherwise
				// the player is also marked logged out.
				if (qNode.InnerText == "True" && GameStatus.netEnabled)
				{
					GameStatus.playNet = true;
				} else
				{
					GameStatus.playNet = false;
					GameStatus.loggedIn = false;
				}
			}

			// A remembered name is logged in from the local user file when it is stored there.
			if (GameStatus.lastHighScorePlayer != "")
				LoadLastNetPlayer();
		}

		private void LoadFirstTimeDrawerButtons()
		{
			// Buttons of the first-time screen, which UIPointSelection and DrawGame use only while
			// showingFirstTime is true.
			firstTimeDrawerButtons = new DrawerButton[3];
			firstTimeDrawerButtons[0] = new DrawerButton(coors.drBtnFPPlayFirstTimeWindow, ref gameImages.drbtnPlayBMP, new DrawButtonEvent(UIFirstTimeDeal));
			firstTimeDrawerButtons[1] = new DrawerButton(coors.drBtnFPCreatePlayerFirstTimeWindow, ref gameImages.drbtnCreatePlayerBMP, new DrawButtonEvent(UIFirstTimeCreatePlayer));
			firstTimeDrawerButtons[2] = new DrawerButton(coors.drBtnFPTutorialFirstTimeWindow, ref gameImages.drbtnHelpTutorialBMP, new DrawButtonEvent(UIFirstTimeTutorial));
			
			firstTimeButtonDrawer = new ButtonDrawer(firstTimeDrawerButtons);
		}

		private void UIFirstTimeDeal()
		{
			// Closes the screen first so the next click reaches the game.
			CloseFirstTimeScreen();
			UIDeal();
		}

		private void UIFirstTimeCreatePlayer()
		{
			CloseFirstTimeScreen();
			UIInternetSetup();
		}

		private void UIFirstTimeTutorial()
		{
			// The first-time screen is not closed here. It is hidden during the tutorial and shows
			// again when the tutorial ends.
			UITutorial();
		}

		private void CloseFirstTimeScreen()
		{
			// Releasing the buttons and drawer means they cannot be clicked again; the flag stops
			// DrawGame from drawing them.
			firstTimeDrawerButtons[0] = null;
			firstTimeDrawerButtons[1] = null;
			firstTimeDrawerButtons[2] = null;
			firstTimeButtonDrawer = null;
			GameStatus.showingFirstTime = false;
		}

		private void LoadLastNetPlayer()
		{
			// Logs in the last remembered player with the password and location stored for that
			// name.
			Users uinfo = new Users();
			uinfo.LoadUsers(InternetSettings.LocalUserFile);
			Hashtable ht = uinfo.GetUser(GameStatus.lastHighScorePlayer);
			if (ht != null)
				Login(GameStatus.lastHighScorePlayer, (string)ht["password"], (string)ht["location"]);
		}
		#endregion
		#region Translate logical/real screen coordinates
		/// <summary>
		/// Translate screen coordinates into layout coordinates
		/// </summary>
		public static Point TranslateScreenPointToAdjustedPosition(Point p_point)
		{
			// The scene is laid out for 800 by 600 and centred in a larger window by half the
			// extra space, never shifted when the window is smaller. In a 1000 by 700 client area
			// the offset is (100, 50), so screen point (150, 80) becomes (50, 30). At the designer
			// size both differences are negative and nothing moves.
			int xDiffSpc = GameStatus.surfaceSize.Width - 800;
			int yDiffSpc = GameStatus.surfaceSize.Height - 600;

			if (xDiffSpc < 0)
				xDiffSpc = 0;
			if (yDiffSpc < 0)
				yDiffSpc = 0;

			xDiffSpc /= 2;
			yDiffSpc /= 2;

			return new Point(p_point.X - xDiffSpc, p_point.Y - yDiffSpc);
		}

		/// <summary>
		/// Translate layout coordinates into screen coordinates
		/// </summary>
		public static Point TranslateAdjustedPositionToScreenPoint(Point p_point)
		{
			// The exact inverse of TranslateScreenPointToAdjustedPosition, adding the same offset
			// back.
			int xDiffSpc = GameStatus.surfaceSize.Width - 800;
			int yDiffSpc = GameStatus.surfaceSize.Height - 600;

			if (xDiffSpc < 0)
				xDiffSpc = 0;
			if (yDiffSpc < 0)
				yDiffSpc = 0;

			xDiffSpc /= 2;
			yDiffSpc /= 2;

			return new Point(p_point.X + xDiffSpc, p_point.Y + yDiffSpc);
		}
		#endregion
		#region Painting methods
		/// <summary>
		/// Draws back to front: background, table top in game states, table cards, discard row,
		/// source stack, hover shading, tricks, flying cards and the hill overlap. Then the state's
		/// controls, the overlays, and finally the net indicator, before Render.
		/// </summary>
		private void DrawGame()
		{
			GameStatus.surfaceSize.Width = ClientSize.Width;
			GameStatus.surfaceSize.Height = ClientSize.Height;

			draw52Pickup.CenterScene();
			draw52Pickup.DrawBackground(TranslateScreenPointToAdjustedPosition(new Point(0, 0)));

			if (GameStatus.state != GameStates.EXPIRED)
			{
				if ((GameStatus.state != GameStates.JUST_OPENED &&
					GameStatus.state != GameStates.GAME_CLOSING && 
					GameStatus.state != GameStates.NOT_PLAYING))
					draw52Pickup.DrawTableTop();

				draw52Pickup.DrawPile(pileScreenPositions);

				draw52Pickup.DrawPositions(discardScreenPositions, SearchOrder.PlaceOrder);
				draw52Pickup.DrawPositions(sourceScreenPositions, SearchOrder.PlaceOrder);
				draw52Pickup.DrawHooverShading(pileScreenPositions, hooverShaderData);
				draw52Pickup.DrawPositions(leftTrickScreenPositions, SearchOrder.PlaceOrder);
				draw52Pickup.DrawPositions(rightTrickScreenPositions, SearchOrder.PlaceOrder);

				draw52Pickup.DrawAnimations(animations);
				
				draw52Pickup.DrawHillCardOverlap();

				if (GameStatus.state == GameStates.PLAYING || GameStatus.state == GameStates.GAME_OVER)
				{
					draw52Pickup.DrawButtonDrawer(inPlayOpenButtonDrawer);
					draw52Pickup.DrawButtonDrawer(buttonDrawerManager);
				}
				
				if (GameStatus.state == GameStates.GAME_OVER)
				{
					draw52Pickup.DrawGameOverMessage();
					draw52Pickup.DrawPlayPhraseInPlay(seedManager.seedName);
				}
				if (GameStatus.state == GameStates.PLAYING)
					draw52Pickup.DrawPlayPhraseInPlay(seedManager.seedName);

				if (GameStatus.state == GameStates.JUST_OPENED ||
					GameStatus.state == GameStates.NOT_PLAYING)
				{
					if (!GameStatus.showingHelp && !GameStatus.showingInternetHelp && !GameStatus.showingPlayPhraseHelp)
					{
						draw52Pickup.DrawTitles();
						draw52Pickup.DrawMainMenu(hack_whichMouseOver);
						draw52Pickup.DrawButtonDrawer(frontPageDrawer);
						draw52Pickup.DrawPlayPhrase(seedManager.seedName);
						draw52Pickup.DrawButtonDrawer(layoutButtonDrawer);
						draw52Pickup.DrawInfoConsole();
						draw52Pickup.DrawOnlineHelpLink();
					}
				}

				if (GameStatus.state == GameStates.TUTORIAL)
				{
					Point convPoint = tutorialManager.pointerPosition;
					// X of -1 marks no pointer and is passed untranslated so the marker survives.
					if (convPoint.X == -1)
						draw52Pickup.DrawTutorial(convPoint);
					else
						draw52Pickup.DrawTutorial(TranslateScreenPointToAdjustedPosition(convPoint));
				}

				if (GameStatus.showingHelp)
					draw52Pickup.DrawHelp();

				if (GameStatus.showingPlayPhraseHelp)
					draw52Pickup.DrawPlayPhraseHelp();

				if (GameStatus.showingInternetHelp)
					draw52Pickup.DrawInternetHelp();

				if (GameStatus.showingAboutScreen)
				{
					if (adManager.Info != null)
						draw52Pickup.DrawAbout((string)adManager.Info["company"], (string)adManager.Info["url"]);
					else
						draw52Pickup.DrawAbout("", "");
				}

				if (GameStatus.showingFirstTime && GameStatus.state != GameStates.TUTORIAL)
				{
					draw52Pickup.DrawFirstTimeScreen();
					draw52Pickup.DrawButtonDrawer(firstTimeButtonDrawer);
				}

				// The indicator steps one frame per draw: positive values cycle 1, 2, 3 and
				// negative ones -1, -2, -3.
				if (GameStatus.internetProgress != 0)
				{
					if (GameStatus.internetProgress > 0)
					{
						GameStatus.internetProgress++;
						if (GameStatus.internetProgress == 4)
							GameStatus.internetProgress = 1;
					}
					else
					{
						GameStatus.internetProgress--;
						if (GameStatus.internetProgress == -4)
							GameStatus.internetProgress = -1;
					}
				}

				// The status is drawn during any net activity, and always while net play is on.
				if (GameStatus.playNet || GameStatus.internetProgress != 0)
					draw52Pickup.DrawInternetStatus(GameStatus.internetProgress);

			}
			else
			{
				draw52Pickup.DrawTitles();
			}
			draw52Pickup.Render();
		}

		private void PaintGame(Graphics p_g)
		{
			// A paint event draws with the event's Graphics between BeginPaint and EndPaint;
			// DoWork calls DrawGame without them.
			draw52Pickup.BeginPaint(p_g);
			DrawGame();
			draw52Pickup.EndPaint();
		}

		private void DrawResize()
		{
			// Resizing draws one frame straight away.
			DrawGame();
		}
		#endregion
		#region Animation functions
		private void AnimateCard(int p_cardIndex, Point p_srcPoint, Point p_destPoint, 
									ref ScreenPositions p_srcPile, ref ScreenPositions p_destPile, 
									int p_place, int p_info)
		{
			// Ordinary moves start after 1200 ms and do not draw their first frame before that.
			AnimateCard(p_cardIndex, p_srcPoint, p_destPoint, ref p_srcPile, ref p_destPile, 
				p_place, p_info, 1200, false, GameSetup.cardSpeed);
		}
		
		/// <summary>
		/// Builds one card flight with a spin based on its distance. It raises the start and end
		/// reference counts of the piles involved and records the flight in aoActiveData by card
		/// index, so CardAnimationFinished knows where the card landed and can lower the same
		/// counts.
		/// </summary>
		private void AnimateCard(int p_cardIndex, Point p_srcPoint, Point p_destPoint, 
									ref ScreenPositions p_srcPile, ref ScreenPositions p_destPile, 
									int p_place, int p_info, int p_startDelay, bool p_showFirstFrame, int p_cardSpeed)
		{
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(gameImages.cardImages[p_cardIndex-1]);
			anim.SetSpeed(p_cardSpeed);
			anim.SetMovement(new Point(p_srcPoint.X, p_srcPoint.Y),
							new Point(p_destPoint.X, p_destPoint.Y));
			anim.LoadAnimationSource();
			anim.completionInfo = p_info;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(p_startDelay);
			anim.SetAlteration(new RotateAnimationObject(DetermineRotationStepAngle(p_srcPoint, p_destPoint)));
			anim.ShowFirstFrame(p_showFirstFrame);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(CardAnimationFinished);

			// Only the table and the two tricks are counted as start piles.
			switch (p_srcPile.ID)
			{
				case PILE_IDS.leftTrick:
					AOActiveData.pileStartRefCount[PILE_IDS.leftTrick]++;
					break;
				case PILE_IDS.rightTrick:
					AOActiveData.pileStartRefCount[PILE_IDS.rightTrick]++;
					break;
				case PILE_IDS.pile:
					AOActiveData.pileStartRefCount[PILE_IDS.pile]++;
					break;
			}
			switch (p_destPile.ID)
			{
				case PILE_IDS.leftTrick:
					AOActiveData.pileEndRefCount[PILE_IDS.leftTrick]++;
					break;
				case PILE_IDS.rightTrick:
					AOActiveData.pileEndRefCount[PILE_IDS.rightTrick]++;
					break;
				case PILE_IDS.pile:
					AOActiveData.pileEndRefCount[PILE_IDS.pile]++;
					break;
				case PILE_IDS.discard:
					AOActiveData.pileEndRefCount[PILE_IDS.discard]++;
					break;
			}

			aoActiveData[p_cardIndex-1].startPile = p_srcPile;
			aoActiveData[p_cardIndex-1].destPile = p_destPile;
			aoActiveData[p_cardIndex-1].placeInDestPile = p_place;
			aoActiveData[p_cardIndex-1].card = p_cardIndex;

			animations.AddObject(anim);
		}

		/// <summary>
		/// Swipe flights use the swipe speed, do not spin, and raise no reference counts. Their
		/// completion info is the destination slot.
		/// </summary>
		private void AnimateCardSwipe(int p_cardIndex, Point p_srcPoint, Point p_destPoint, 
									ref ScreenPositions p_srcPile, ref ScreenPositions p_destPile, 
									int p_place, int p_info)
		{
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(gameImages.cardImages[p_cardIndex-1]);
			anim.SetSpeed(GameSetup.swipeSpeed);
			anim.SetMovement(new Point(p_srcPoint.X, p_srcPoint.Y),
							new Point(p_destPoint.X, p_destPoint.Y));
			anim.LoadAnimationSource();
			anim.completionInfo = p_info;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(CardAnimationFinished);

			animations.AddObject(anim);
		}
		
		private int DetermineRotationStepAngle(Point p_1, Point p_2)
		{
			// The longer of the two distances, in card widths of 37 px plus one, divides a full
			// turn. For a 370 px move that is 11, so the step is 32 degrees; a move of zero length
			// gives 360.
			float dx, dy, xprop;
			float cardWidth = 37;

			dx = (p_1.X - p_2.X) * -1;
			dy = (p_1.Y - p_2.Y) * -1;

			if (Math.Abs(dx) > Math.Abs(dy))
			{
				xprop = Math.Abs(dx / cardWidth) + 1;
			}
			else
			{
				xprop = Math.Abs(dy / cardWidth) + 1;
			}

			return (int) (360/xprop);
		}

		private void ChangeTrickScoreImage(int p_selectedTrick)
		{
			// Rebuilds the left or right trick score bitmap from the current total.
			if (p_selectedTrick == 1)
			{
				draw52Pickup.MakeTrickScore1Bitmap(gameImages.trickScoreDigits);
			}
			else
			{
				draw52Pickup.MakeTrickScore2Bitmap(gameImages.trickScoreDigits);
			}
		}

		private void AnimateTrickScoreDown(int p_whiTrick, int p_placeInPile, int p_score, int p_index)
		{
			// The number falls from just below the card's slot, centred on the card, to just above
			// the trick's score box. Completion info is card index minus one, which
			// DropTrickScoreFinishedEvent uses to find the trick.
			Bitmap scoreBMP = draw52Pickup.MakeScoreBitmap(p_score, gameImages.trickScoreDigits);
			Point p1, p2;
			int xAdjust;

			if (p_whiTrick == 1)
			{
				xAdjust = leftTrickScreenPositions.GetPlace(p_placeInPile).xposit + (Card.width-scoreBMP.Width)/2;
				p1 = new Point(xAdjust,
							leftTrickScreenPositions.GetPlace(p_placeInPile).yposit + Card.height);
				p2 = new Point(xAdjust, (coors.scoreTrickbox1.Y) - scoreBMP.Height);
			}
			else
			{
				xAdjust = rightTrickScreenPositions.GetPlace(p_placeInPile).xposit + (Card.width-scoreBMP.Width)/2;
				p1 = new Point(xAdjust, 
							rightTrickScreenPositions.GetPlace(p_placeInPile).yposit + Card.height);
				p2 = new Point(xAdjust, 
							 (coors.scoreTrickbox2.Y) - scoreBMP.Height);
			}
			
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(scoreBMP);
			anim.SetSpeed(1000);
			anim.SetMovement(p1, p2);
			anim.LoadAnimationSource();
			anim.completionInfo = p_index;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(DropTrickScoreFinishedEvent);

			animations.AddObject(anim);
		}

		private void AnimateTrickScoreUp(int p_whiTrick, int p_score, int p_index)
		{
			// The number rises from the trick's score box to the player score; its completion adds
			// the points.
			Bitmap scoreBMP = draw52Pickup.MakeScoreBitmap(p_score, 
						gameImages.trickScoreDigits);
			Point p1, p2;

			int xAdjust = coors.scoreOnlyPlayer.X;

			if (p_whiTrick == 1)
			{
				// One digit of the digit strip is a tenth of its width.
				p1 = new Point(coors.scoreTrickbox1.X + gameImages.trickScoreDigits.Width/10, 
							 (coors.scoreTrickbox1.Y)-gameImages.trickScoreDigits.Height);
				p2 = new Point(xAdjust, coors.scoreOnlyPlayer.Y + gameImages.trickScoreDigits.Height);
			}
			else
			{
				p1 = new Point(coors.scoreTrickbox2.X + gameImages.trickScoreDigits.Width/10, 
							 (coors.scoreTrickbox2.Y)-gameImages.trickScoreDigits.Height);
				p2 = new Point(xAdjust, coors.scoreOnlyPlayer.Y + gameImages.trickScoreDigits.Height);
			}
			
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(scoreBMP);
			anim.SetSpeed(1200);
			anim.SetMovement(p1, p2);
			anim.LoadAnimationSource();
			anim.completionInfo = p_index;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(TrickScoreUpFinishedEvent);

			animations.AddObject(anim);
		}

		private void AnimateTutorialMouseCursor(Point src, Point dest, int p_info)
		{
			// The tutorial pointer's arrival is reported to TutorialManager, which moves the
			// tutorial to its next step.
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(gameImages.mousePointerBMP);
			anim.SetSpeed(550);
			anim.SetMovement(src, dest);
			anim.LoadAnimationSource();
			anim.completionInfo = p_info;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(tutorialManager.PointerArrivedEvent);

			animations.AddObject(anim);
		}

		private void AnimateNightFall()
		{
			BrushOverlayAnimation anim;
			// Covers the whole client area, starting at the layout point that maps to the window's
			// top-left corner.
			anim = new BrushOverlayAnimation(new Rectangle(TranslateScreenPointToAdjustedPosition(new Point(0, 0)),
				GameStatus.surfaceSize), 128, 1500, ANIMATION_HZ);
			anim.completionInfo = 1;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(NightFallFinishedEvent);

			animations.AddObject(anim);
		}

		private void AnimateCardDrop(Point p_x, Point p_y, int p_speed, int p_rot, int p_info, int p_whiCard)
		{
			// p_x and p_y are the start and end points of the fall; p_speed sets its speed and
			// p_rot its spin step.
			StraightLineAnimation anim = new StraightLineAnimation(ANIMATION_HZ);
			anim.SetBitmap(gameImages.cardImages[p_whiCard-1]);
			anim.SetSpeed(p_speed);
			anim.SetMovement(p_x, p_y);
			anim.LoadAnimationSource();
			anim.completionInfo = p_info;
			anim.SetSurfaceSize(GameStatus.surfaceSize);
			anim.SetStartDelay(0);
			anim.SetAlteration(new RotateAnimationObject(p_rot));
			anim.eventOnCompletion += new EventHandler<AnimationFinishedEventArgs>(CardDropAnimationFinished);

			animations.AddObject(anim);
		}
		#endregion
		#region BUTTONS...
		private void UIQuitGame()
		{
			// After a finished game this quits without asking.
			if (GameStatus.state == GameStates.GAME_OVER || 
				MessageBox.Show("Are you sure you want to end this game?",
				"End Game?", 
				MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				QuitGame();
			}
		}
		private void UIChangeLayout()
		{
			// Ends the game and returns to the front page, where the layout icons are.
			if (GameStatus.state == GameStates.GAME_OVER || 
				MessageBox.Show("Are you sure you want to end this game\nand choose a new layout?",
				"End Game?", 
				MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				QuitGame();
			}
		}

		private void QuitGame()
		{
			// Returns to the front page with an empty table, zero scores and a new play phrase.
			GameStatus.state = GameStates.NOT_PLAYING;
			ClearGame();
			ResetScores();
			UIPlayPhrase();
		}
		#endregion
	}
}
