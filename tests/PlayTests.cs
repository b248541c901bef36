/*
 * Plays whole games through the real window: choosing a layout, dealing a fixed phrase, moving
 * uncovered pile cards into the left trick by pointer move and click, and calling the trick.
 * PlayShortGame is shared with InternetTests, which needs a finished game that sends a score. The
 * other tests work the play, scores, Internet and help drawers through their DrawerButton
 * locations, queuing each dialog answer before the click that opens it. Each test begins from
 * cleared data files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace _52Pickup.Tests
{
	public class PlayTests
	{
		public PlayTests()
		{
			// xUnit makes a new instance for each test, so every test starts with no scores or
			// players and net play off.
			Game.ClearData();
		}

		/// <summary>
		/// The places of the pile whose cards are uncovered, as a player sees them.
		/// </summary>
		static int[] Uncovered(ScreenPositions p_pile)
		{
			// Only places below MaxPositionsUsed are checked; a place must be OPEN and have no
			// card lying over it.
			System.Collections.Generic.List<int> free = new System.Collections.Generic.List<int>();
			for (int i = 0; i < p_pile.MaxPositionsUsed; i++)
				if (p_pile.GetPlace(i).state == (int)PlaceStates.OPEN && !p_pile.IsCardOverlapped(i))
					free.Add(i);
			return free.ToArray();
		}

		/// <summary>
		/// Points at the left half of a pile card and clicks it, then waits for its flight.
		/// </summary>
		static void MoveToLeftTrick(Game p_g, int p_place)
		{
			PlaceDesc pd = p_g.Get<ScreenPositions>("pileScreenPositions").GetPlace(p_place);
			// Five pixels in from the card's top-left corner lies in its left half, which the
			// hover shading reports as LEFT and selects trick 1.
			Point pt = new Point(pd.xposit + 5, pd.yposit + 5);
			p_g.Move(pt);
			Assert.Equal(HooverShading.LEFT, p_g.Get<HooverShaderData>("hooverShaderData").whiSide);
			Assert.Equal(1, GameStatus.selectedTrick);
			p_g.Click(pt);
			// The wait ends when no card is still flying to the left trick.
			p_g.RunUntil(() => AOActiveData.pileEndRefCount[PILE_IDS.leftTrick] == 0);
		}

		static void CallLeftTrick(Game p_g)
		{
			p_g.Click(coors.trickbox1);
			// Calling the trick sends its cards to the discard pile; the wait ends when none is
			// still flying there.
			p_g.RunUntil(() => AOActiveData.pileEndRefCount[PILE_IDS.discard] == 0);
		}

		/// <summary>
		/// Deals "happy red fox" on Chessboard and plays it with debug1 to its end: two cards
		/// that go together into the left trick (a third that does not is refused), the trick
		/// called, then one more card and call. Returns the points made.
		/// </summary>
		public static int PlayShortGame(Game p_g)
		{
			// Layout and phrase are set before the deal so every run deals the same cards.
			p_g.Click(coors.drBtnFPLayoutChessboard);
			p_g.Get<SeedManager>("seedManager").seedName = "happy red fox";
			FrontPageTests.Deal(p_g);
			ScreenPositions pile = p_g.Get<ScreenPositions>("pileScreenPositions");
			ScreenPositions left = p_g.Get<ScreenPositions>("leftTrickScreenPositions");
			int[] free = Uncovered(pile);
			int first = -1, second = -1;
			foreach (int a in free)
				foreach (int b in free)
				{
					int na = pile.GetCardAtPlace(a).number, nb = pile.GetCardAtPlace(b).number;
					// Keeps the last pair found whose second card is the same rank as the first or
					// one lower, as the move rule allows: a 7 then a 6 fits.
					if (a != b && (nb == na || nb == na - 1))
					{
						first = a;
						second = b;
					}
				}
			// The refused card is neither the first card's rank nor one lower, nor a king, which
			// the rule would put on an ace.
			int wrong = Array.Find(free, p => p != first && p != second && pile.GetCardAtPlace(p).number != pile.GetCardAtPlace(first).number
				&& pile.GetCardAtPlace(p).number != pile.GetCardAtPlace(first).number - 1 && pile.GetCardAtPlace(p).number != 13);

			MoveToLeftTrick(p_g, first);
			Assert.Equal(1, left.NumCards);
			Assert.Equal(51, pile.NumCards);
			MoveToLeftTrick(p_g, wrong);
			// The refused card leaves the trick at one card.
			Assert.Equal(1, left.NumCards);
			MoveToLeftTrick(p_g, second);
			Assert.Equal(2, left.NumCards);
			Assert.True(GameStatus.trick1Score > 0);
			int points = GameStatus.trick1Score;

			CallLeftTrick(p_g);
			// The trick's points move to the player's score once the call finishes.
			p_g.RunUntil(() => GameStatus.player1Score == points);
			Assert.Equal(0, GameStatus.trick1Score);
			Assert.Equal(0, left.NumCards);
			Assert.Equal(2, p_g.Get<ScreenPositions>("discardScreenPositions").NumCards);

			MoveToLeftTrick(p_g, Uncovered(pile)[0]);
			CallLeftTrick(p_g);
			return points;
		}

		[Fact]
		public void PlayingMovesCardsByTheRuleCallsTricksAndSavesTheHighScore()
		{
			using (Game g = new Game(false, true))
			{
				// With no player, the game asks for a name on the scores dialog; Tester is typed
				// there.
				g.AnswerDialog<ScoreList>(d => Game.Find<TextBox>(d, t => true).Text = "Tester", "OK");
				int points = PlayShortGame(g);
				g.RunUntil(() => GameStatus.state == GameStates.GAME_OVER && File.Exists(Game.DataFile("scores.xml"))
					&& File.ReadAllText(Game.DataFile("scores.xml")).Contains("Tester"));
				ScoreBoard board = new ScoreBoard(Game.DataFile("scores.xml"), "Chessboard.txt");
				Assert.Equal(points, board.GetHighScore());
				Assert.Equal("happy red fox", board.boardRows[0]["seed"]);
			}
		}

		[Fact]
		public void PlayDrawerRedealsDealsAnewAndLeavesTheGameAfterAsking()
		{
			using (Game g = new Game())
			{
				g.Get<SeedManager>("seedManager").seedName = "happy red fox";
				string deal = FrontPageTests.Deal(g);
				DrawerButton[] play = g.Get<DrawerButton[]>("playDrawerButtons");
				// The first play button redeals the same phrase; a click in the middle finishes
				// the deal, and the layout must match the earlier one.
				g.Click(play[0].Location);
				Assert.Equal(GameStates.DEALING, GameStatus.state);
				g.Click(new Point(400, 300));
				Assert.Equal(deal, FrontPageTests.Layout(g));

				MoveToLeftTrick(g, Uncovered(g.Get<ScreenPositions>("pileScreenPositions"))[0]);
				CallLeftTrick(g);
				// The second play button swipes the cards away and deals with a new phrase.
				g.Click(play[1].Location);
				Assert.Equal(GameStates.SWIPING, GameStatus.state);
				g.RunUntil(() => GameStatus.state == GameStates.DEALING);
				Assert.NotEqual("happy red fox", g.Get<SeedManager>("seedManager").seedName);
				g.Click(new Point(400, 300));

				// Cancel on the end-game question keeps the game in PLAYING.
				g.AnswerMessage(DialogResult.Cancel);
				g.Click(play[3].Location);
				Assert.Equal("Are you sure you want to end this game?", g.Messages[0]);
				Assert.Equal(GameStates.PLAYING, GameStatus.state);
				g.AnswerMessage(DialogResult.OK);
				g.Click(play[2].Location);
				Assert.Equal(GameStates.NOT_PLAYING, GameStatus.state);
				Assert.Equal(0, g.Get<ScreenPositions>("pileScreenPositions").NumCards);
			}
		}

		[Fact]
		public void ScoresDrawerReplaysTheDealOfAChosenRow()
		{
			// Puts Ann's 90 with its phrase as first rank of the Random board before the game
			// starts.
			Game.SaveTopScore("Random.txt", "90", "tiny blue whale");
			using (Game g = new Game())
			{
				g.Click(coors.drBtnFPLayoutRandom);
				FrontPageTests.Deal(g);
				g.Click(coors.btnHighScoreDrawer);
				g.AnswerDialog<ScoreList>(d => Game.Find<ListBox>(d, l => true).SelectedIndex = 0, "Play");
				g.AnswerMessage(DialogResult.OK);
				g.Click(g.Get<DrawerButton[]>("highsDrawerButtons")[0].Location);
				// Both answers used shows the scores dialog and the message both opened.
				Assert.Equal(0, g.Pending);
				Assert.Equal("tiny blue whale", g.Get<SeedManager>("seedManager").seedName);
				// Replaying a row sets its score as the one to beat and starts dealing its phrase.
				Assert.Equal(90, GameStatus.seedScoreToBeat);
				Assert.Equal(GameStates.DEALING, GameStatus.state);
			}
		}

		[Fact]
		public void InternetAndHelpDrawersOpenTheirScreens()
		{
			using (Game g = new Game())
			{
				FrontPageTests.Deal(g);
				DrawerButton[] net = g.Get<DrawerButton[]>("internetDrawerButtons");
				g.Click(coors.btnInternetDrawer);
				// Each answer is queued before its button is clicked, because the dialog opens
				// modally inside the click.
				g.AnswerDialog<InternetSetup>(d => { }, "Cancel");
				g.Click(net[0].Location);
				g.AnswerDialog<Login>(d => { }, "Cancel");
				g.Click(net[1].Location);
				g.AnswerDialog<InternetStatusScreen>(d => { }, "Close");
				g.Click(net[2].Location);
				Assert.Equal(0, g.Pending);

				DrawerButton[] help = g.Get<DrawerButton[]>("helpDrawerButtons");
				g.Click(coors.btnHelpDrawer);
				g.Click(help[1].Location);
				Assert.True(GameStatus.showingHelp);
				g.Click(new Point(400, 300));
				g.Click(help[2].Location);
				Assert.True(GameStatus.showingAboutScreen);
				g.Frames(1);
				// A click away from the help buttons closes help and the About screen.
				g.Click(new Point(50, 50));
				Assert.False(GameStatus.showingHelp || GameStatus.showingAboutScreen);
				g.AnswerMessage(DialogResult.Yes);
				g.Click(help[0].Location);
				Assert.Equal(GameStates.TUTORIAL, GameStatus.state);
			}
		}
	}
}
