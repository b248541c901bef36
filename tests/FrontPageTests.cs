/*
 * Drives the front page through a Game helper that clicks points, sends keys, answers message
 * boxes ahead of time and calls methods or reads members by name. The tests then check the shared
 * static GameStatus. Saved data is cleared before each test. Two helpers deal or read the current
 * layout as a string of place and card pairs, so two deals can be compared directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace _52Pickup.Tests
{
	public class FrontPageTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so ClearData runs before every test.
		/// </summary>
		public FrontPageTests()
		{
			Game.ClearData();
		}

		[Fact]
		public void FirstStartShowsFrontPageWithGettingStarted()
		{
			using (Game g = new Game(true))
			{
				Assert.Equal(GameStates.JUST_OPENED, GameStatus.state);
				Assert.True(GameStatus.showingFirstTime);
				Assert.Equal(8, GameStatus.pileLists.GetLength(0));
				Assert.True(SeedManager.VerifyPhrase(g.Get<SeedManager>("seedManager").seedName));
				// The click is sent only after an animation is running.
				g.RunUntil(() => g.Get<AnimationManager>("animations").running);
				g.Click(new Point(100, 150));
				Assert.False(GameStatus.showingFirstTime);
			}
		}

		[Fact]
		public void ChoosingALayoutShowsItsNameAndTopScoreAndDoubleClickStartsIt()
		{
			// A stored top score of 120 for Tracks must come back as the high score once that
			// layout button is clicked.
			Game.SaveTopScore("Tracks.txt", "120", "happy red fox");
			// As .NET saves it, with a byte order mark.
			File.WriteAllText(Game.DataFile("scores.xml"), File.ReadAllText(Game.DataFile("scores.xml")), new UTF8Encoding(true));
			using (Game g = new Game())
			{
				g.Click(coors.drBtnFPLayoutTracks);
				Assert.Equal("Tracks.txt", GameStatus.strLayoutChoice);
				Assert.Equal("Tracks", GameStatus.pileName);
				Assert.Equal(120, GameStatus.highScore);
				Assert.Equal("Ann", GameStatus.highScoreNetPlayer);
				// The double-click lands 5 pixels inside the layout button and must move the game
				// straight to DEALING.
				g.Call("MainScreen_MouseDoubleClick", g.Screen, new MouseEventArgs(MouseButtons.Left, 2, coors.drBtnFPLayoutTracks.X + 5, coors.drBtnFPLayoutTracks.Y + 5, 0));
				Assert.Equal(GameStates.DEALING, GameStatus.state);
			}
		}

		[Fact]
		public void PlayPhraseIsMadePastedOrDroppedAndReplaysTheSameDeal()
		{
			using (Game g = new Game())
			{
				SeedManager seeds = g.Get<SeedManager>("seedManager");
				string first = seeds.seedName;
				g.Click(coors.drBtnFPPlayPhrase);
				Assert.NotEqual(first, seeds.seedName);
				Assert.True(SeedManager.VerifyPhrase(seeds.seedName));

				Clipboard.SetText("happy red fox");
				g.Key(Keys.Control | Keys.V);
				Assert.Equal("happy red fox", seeds.seedName);

				// The spaces around the dropped phrase must be trimmed before the phrase is
				// stored.
				DataObject data = new DataObject(DataFormats.Text, " tiny blue whale ");
				DragEventArgs drag = new DragEventArgs(data, 0, 10, 10, DragDropEffects.All, DragDropEffects.None);
				g.Call("MainScreen_DragEnter", g.Screen, drag);
				Assert.Equal(DragDropEffects.Copy, drag.Effect);
				g.Call("MainScreen_DragDrop", g.Screen, drag);
				Assert.Equal("tiny blue whale", seeds.seedName);

				// The answer is set before the drop, so the invalid-phrase box closes at once and
				// its text can be checked. The stored phrase must stay unchanged.
				g.AnswerMessage(DialogResult.OK);
				g.Call("MainScreen_DragDrop", g.Screen, new DragEventArgs(new DataObject(DataFormats.Text, "not a phrase"), 0, 10, 10, DragDropEffects.All, DragDropEffects.Copy));
				Assert.Equal("Invalid play phrase. See help for more information", g.Messages[0]);
				Assert.Equal("tiny blue whale", seeds.seedName);

				// Dealing twice with the same phrase, with ClearGame in between, must put every
				// card in the same place.
				string deal = Deal(g);
				g.Call("ClearGame");
				Assert.Equal(deal, Deal(g));
			}
		}

		[Fact]
		public void TutorialPlaysChessboardWithSeedFiveAndReturnsAfterThreePages()
		{
			using (Game g = new Game())
			{
				// Tight is chosen first so the test can see the tutorial switch to Chessboard and
				// then restore Tight afterwards.
				g.Click(coors.drBtnFPLayoutTight);
				g.Click(coors.drBtnFPHelpTutorial);
				Assert.Equal(GameStates.TUTORIAL, GameStatus.state);
				Assert.Equal("Chessboard.txt", GameStatus.strLayoutChoice);
				string deal = Layout(g);
				Assert.Equal(52, g.Get<ScreenPositions>("pileScreenPositions").NumCards);
				object tutor = g.Get<object>("tutorialManager");
				// pointerPosition is read by reflection, and an X of -1 is treated as no pointer
				// yet, so the clicks wait until the pointer is shown.
				g.RunUntil(() => ((Point)tutor.GetType().GetProperty("pointerPosition").GetValue(tutor)).X != -1);
				g.Click(new Point(400, 300));
				g.Click(new Point(400, 300));
				Assert.Equal(3, GameStatus.tutorialPage);
				// Two clicks reach page 3, and a third ends the tutorial.
				g.Click(new Point(400, 300));
				Assert.Equal(GameStates.NOT_PLAYING, GameStatus.state);
				Assert.Equal("Tight.txt", GameStatus.strLayoutChoice);
				// Starting the tutorial again must deal exactly the same layout as the first run.
				g.Click(coors.drBtnFPHelpTutorial);
				Assert.Equal(deal, Layout(g));
				Assert.NotNull(typeof(MainScreen).Assembly.GetType("_52Pickup.resources").GetProperty("tutorial_background_png", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
			}
		}

		[Fact]
		public void HelpOverlaysOpenFromTheFrontPageAndCloseOnAClick()
		{
			using (Game g = new Game())
			{
				// Each help button must open one of the four overlays. After one frame, a click at
				// (50, 50) must close it.
				foreach (Rectangle button in new Rectangle[] { coors.drBtnFPHelpGamePlay, coors.drBtnFPHelpPlayPhrase, coors.drBtnFPHelpInternet, coors.drBtnFPHelpAbout })
				{
					g.Click(button);
					Assert.True(GameStatus.showingHelp || GameStatus.showingPlayPhraseHelp || GameStatus.showingInternetHelp || GameStatus.showingAboutScreen);
					g.Frames(1);
					g.Click(new Point(50, 50));
					Assert.False(GameStatus.showingHelp || GameStatus.showingPlayPhraseHelp || GameStatus.showingInternetHelp || GameStatus.showingAboutScreen);
				}
			}
		}

		[Fact]
		public void WebLinksLeaveTheGameWhereItWasWhenNoProgramOpensThePage()
		{
			using (Game g = new Game())
			{
				GameStates state = GameStatus.state;
				// With no program to open the page, clicking a link must leave the state, and the
				// about overlay, as they were.
				g.Click(coors.helpOnlineLink);
				Assert.Equal(state, GameStatus.state);
				g.Click(coors.drBtnFPHelpAbout);
				g.Click(coors.aboutLinkMine);
				g.Frames(1);
				Assert.True(GameStatus.showingAboutScreen);
			}
		}

		[Fact]
		public void EscapeAsksToQuitAndClosingSavesSettingsForTheNextStart()
		{
			using (Game g = new Game())
			{
				g.Click(coors.drBtnFPLayoutTight);
				g.Screen.Location = new Point(40, 30);
				// Answering No keeps the window open, and answering Yes disposes it.
				g.AnswerMessage(DialogResult.No);
				g.Key(Keys.Escape);
				Assert.Equal("Are you sure you want to quit?", g.Messages[0]);
				Assert.False(g.Screen.IsDisposed);
				g.AnswerMessage(DialogResult.Yes);
				g.Key(Keys.Escape);
				Assert.True(g.Screen.IsDisposed);
			}
			// The layout and window position saved on close must return on the next start, which
			// must also skip the first-time page.
			Assert.Contains("<layout>Tight.txt</layout>", File.ReadAllText(Game.DataFile("settings.xml")));
			using (Game g = new Game())
			{
				Assert.False(GameStatus.showingFirstTime);
				Assert.Equal("Tight", GameStatus.pileName);
				Assert.Equal(new Point(40, 30), g.Screen.Location);
			}
		}

		[Fact]
		public void ClosingTheMinimizedWindowEndsTheFrameLoop()
		{
			using (Game g = new Game())
			{
				bool stuck = false;
				// close shuts the minimized window after half a second. rescue fires only if the
				// loop is still running after five seconds: it clears minimized and posts a quit
				// so Run returns and the test fails.
				Timer close = new Timer { Interval = 500 }, rescue = new Timer { Interval = 5000 };
				close.Tick += delegate { close.Stop(); g.Screen.Close(); };
				rescue.Tick += delegate { rescue.Stop(); stuck = true; GameStatus.minimized = false; g.Call("PostQuitMessage", 0); };
				// A window that an earlier test closed has left its quit message.
				object msg = Activator.CreateInstance(typeof(MainScreen).GetNestedType("MSG", BindingFlags.NonPublic));
				// PeekMessage with flags 0 only looks at the queue, so GetMessage is needed to
				// take the leftover message off it.
				if ((int)g.Call("PeekMessage", msg, 0, 0, 0, 0) != 0)
					g.Call("GetMessage", msg, 0, 0, 0);
				GameStatus.minimized = true;
				close.Start();
				rescue.Start();
				g.Screen.Run();
				rescue.Stop();
				Assert.False(stuck);
				Assert.True(g.Screen.IsDisposed);
			}
		}

		/// <summary>
		/// Deals the stored phrase on the current layout, laying the cards at once with a click,
		/// and lists which card lies where.
		/// </summary>
		public static string Deal(Game p_g)
		{
			p_g.Call("StartGame");
			p_g.Frames(2);
			p_g.Click(new Point(400, 300));
			Assert.Equal(GameStates.PLAYING, GameStatus.state);
			return Layout(p_g);
		}

		public static string Layout(Game p_g)
		{
			ScreenPositions pile = p_g.Get<ScreenPositions>("pileScreenPositions");
			Assert.Equal(52, pile.NumCards);
			string deal = "";
			// Cards are listed as place:index pairs such as "0:17 3:5 ", with empty places
			// skipped, so two layouts can be compared as strings.
			for (int i = 0; i < pile.MaxPositionsUsed; i++)
				if (pile.GetCardAtPlace(i) != null)
					deal += i + ":" + pile.GetCardAtPlace(i).index + " ";
			return deal;
		}
	}
}
