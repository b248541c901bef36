/*
 * Checks the game's rules and data classes one by one: the move rule, trick scoring, calling a
 * full trick, layout text, score boards, pile places, card indexes, shuffling and seed phrases.
 * Most checks call the classes directly; those inside MainScreen go through Game.Call by
 * reflection, and a Game is also opened when a message box has to be answered. Each test begins
 * from cleared data files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace _52Pickup.Tests
{
	public class RuleTests
	{
		public RuleTests()
		{
			Game.ClearData();
		}

		[Fact]
		public void MoveRuleTakesTheSameRankOneLowerOrAKingOnAnAce()
		{
			using (Game g = new Game())
			{
				// The second Card argument is the rank; the pile card is tried on the trick card.
				Func<int, int, bool> fits = (pile, trick) => (bool)g.Call("TestPileCardToTrickCard", new Card(1, pile), new Card(2, trick));
				Assert.True(fits(7, 7));
				Assert.True(fits(6, 7));
				// A king fits on an ace, but not an ace on a king.
				Assert.True(fits(13, 1));
				Assert.False(fits(8, 7));
				Assert.False(fits(5, 7));
				Assert.False(fits(1, 13));
			}
		}

		[Fact]
		public void ScoreCalcAddsRunCountPairRunAndSuitBonus()
		{
			using (Game g = new Game())
			{
				Func<int, int, int, int, int, int> score = (run, top, topSuit, prev, prevSuit) => (int)g.Call("ScoreCalc", run, top, topSuit, prev, prevSuit);
				Assert.Equal(11, score(2, 7, 1, 7, 2));
				Assert.Equal(7, score(3, 6, 1, 7, 2));
				// Matching suits add 15: 22 here against 7 with the same run and ranks.
				Assert.Equal(22, score(3, 6, 3, 7, 3));
				Assert.Equal(21, score(2, 13, 4, 1, 4));
				// The same 15 bonus: 21 with both suits 4, 6 when they differ.
				Assert.Equal(6, score(2, 13, 4, 1, 3));
			}
		}

		[Fact]
		public void CallingAFullTrickKeepsItsBottomCardPointsAndRun()
		{
			using (Game g = new Game())
			{
				FrontPageTests.Deal(g);
				ScreenPositions pile = g.Get<ScreenPositions>("pileScreenPositions");
				ScreenPositions left = g.Get<ScreenPositions>("leftTrickScreenPositions");
				ScreenPositions dump = g.Get<ScreenPositions>("discardScreenPositions");
				int[] points = Enumerable.Range(1, 13).ToArray();
				// Moves the first 13 cards found on the pile, skipping empty places, into left
				// trick places 0 to 12.
				for (int i = 0, place = 0; i < 13; place++)
					if (pile.GetCardAtPlace(place) != null)
						left.LayCardAtPlace(i++, pile.RemoveCardFromPlace(place));
				Card bottom = left.GetCardAtPlace(12);
				// Points 1 to 13 sum to 91 for the trick score.
				g.Set("leftTrickPointList", points);
				GameStatus.leftTrickRunCount = 13;
				GameStatus.trick1Score = points.Sum();

				// Calling a full trick discards twelve cards and keeps the one at place 12 as the
				// new bottom with its 13 points and run count.
				g.Call("CallTrick", 1);
				Assert.Equal(12, dump.NumCards);
				Assert.Equal(1, left.NumCards);
				Assert.Same(bottom, left.GetCardAtPlace(0));
				Assert.Equal(13, g.Get<int[]>("leftTrickPointList")[0]);
				Assert.Equal(13, GameStatus.leftTrickRunCount);
				g.RunUntil(() => !g.Get<AnimationManager>("animations").running);
				Assert.Equal(13, GameStatus.trick1Score);
				// 91 less the 13 kept gives 78 to the player.
				Assert.Equal(78, GameStatus.player1Score);

				// Calling again empties the trick and resets the run count.
				g.Call("CallTrick", 1);
				Assert.Equal(13, dump.NumCards);
				Assert.Equal(0, left.NumCards);
				Assert.Equal(0, GameStatus.leftTrickRunCount);
			}
		}

		[Fact]
		public void LayoutReaderReadsRowColBoxAndPlaceWords()
		{
			// ROW of 3 by 20 at 10,30 gives x 10, 30, 50 at y 30; COL of 2 by 15 at 5,6 gives y 6
			// and 21; BOX fills a row before the next; PLACE adds one point.
			LayoutReader r = new LayoutReader("ROW OF 3 BY 20 AT 10,30\nCOL OF 2 BY 15 AT 5,6\nBOX OF 2,2 BY 10,20 AT 0,0\nPLACE 7,8", new Random(1));
			Point[] expected = { new Point(10, 30), new Point(30, 30), new Point(50, 30), new Point(5, 6), new Point(5, 21),
				new Point(0, 0), new Point(10, 0), new Point(0, 20), new Point(10, 20), new Point(7, 8) };
			Assert.Equal(expected, r.GetAllPoints().Take(10));
			// The ten written points still report 52 prescribed points.
			Assert.Equal(52, r.PrescribedPoints);
			// A 10 by 6 box counts all 60 points.
			Assert.Equal(60, new LayoutReader("BOX OF 10,6 BY 50,40 AT 0,0", new Random(1)).PrescribedPoints);
			Assert.Throws<FormatException>(() => new LayoutReader("ROW OF x BY 20 AT 0,0", new Random(1)));
			Assert.Throws<FormatException>(() => new LayoutReader("PLACE 7", new Random(1)));

			ResourceLoader loader = new ResourceLoader();
			foreach (string name in new string[] { "Frame", "Overlap", "Original", "Chessboard", "Random", "Tight", "Clovers", "Tracks" })
			{
				LayoutReader layout = new LayoutReader(loader.LoadText(name + ".txt"), new Random(1));
				Assert.True(layout.PrescribedPoints >= 52, name);
				if (name != "Random")
					Assert.All(layout.GetAllPoints().Take(layout.PrescribedPoints), p => Assert.True(p.X >= 0 && p.Y >= 0 && p.X + 66 <= 630 && p.Y + 91 <= 375, name));
			}
		}

		[Fact]
		public void ScoreBoardRanksBelowTiesShiftsDownAndDropsPastMaxRank()
		{
			string file = Path.Combine(Path.GetTempPath(), "scoreboard-test.xml");
			File.Delete(file);
			ScoreBoard b = new ScoreBoard(file, "Frame.txt");
			Func<string, string, int, bool> save = (name, score, rank) => b.SaveNewScore(new string[] { name, "", score, "happy red fox", "633979008000000000" }, rank);
			// An empty board ranks any positive score first and never ranks 0.
			Assert.Equal(1, b.CheckScore(10));
			Assert.Equal(0, b.CheckScore(0));
			save("A", "90", 1);
			b.LoadBoard();
			save("B", "70", b.CheckScore(70));
			b.LoadBoard();
			Assert.Equal(2, b.CheckScore(80));
			// A tie ranks below the score it equals: 70 goes third behind A 90 and B 70.
			Assert.Equal(3, b.CheckScore(70));
			save("C", "80", 2);

			b = new ScoreBoard(file, "Frame.txt");
			// A new board reads the file again, so C at rank 2 has pushed B down to third.
			Assert.Equal(new object[] { "A", "C", "B" }, b.boardRows.Take(3).Select(r => r["nickname"]));
			Assert.Equal("Jan 01, 2010", b.boardRows[0]["datestring"]);
			// The Tight board in the same file has no scores.
			Assert.Equal(0, new ScoreBoard(file, "Tight.txt").numScores);

			b.MaxRank = 3;
			Assert.Equal(0, b.CheckScore(60));
			// With MaxRank 3, rank 4 and rank 0 are both refused.
			Assert.False(save("X", "60", 4));
			Assert.False(save("X", "60", 0));
			save("D", "85", 2);
			b.LoadBoard();
			// D at 2 pushes C to third and drops B; the fourth row remains with no nickname.
			Assert.Equal(new object[] { "A", "D", "C", null }, b.boardRows.Take(4).Select(r => r["nickname"]));

			File.WriteAllText(file, "<scores>");
			using (Game g = new Game())
			{
				// A broken file makes saving fail with a warning box, which needs a Game's timer
				// to answer.
				g.AnswerMessage(DialogResult.OK);
				Assert.False(save("E", "50", 1));
				Assert.StartsWith("Warning", (string)g.Messages[0]);
			}
		}

		[Fact]
		public void APileFindsItsCardsInLayingOrderAfterOneIsTaken()
		{
			ScreenPositions sp = new ScreenPositions(0);
			// Three places with room for three cards.
			sp.SetScreenPositions(new Point[] { new Point(120, 10), new Point(100, 0), new Point(300, 0) }, 3);
			Card last = new Card(3, 9);
			sp.LayCardAtPlace(2, new Card(1, 1));
			sp.LayCardAtPlace(1, new Card(2, 5));
			sp.RemoveCardFromPlace(2);
			sp.LayCardAtPlace(0, last);
			// A card spans 66 pixels, so x 105 misses place 0, which starts at 120, and hits place
			// 1.
			Assert.Equal(1, sp.GetExposedPositionAtLocation(105, 5));
			Assert.True(sp.IsCardOverlapped(1));
			Assert.False(sp.IsCardOverlapped(0));
			// Place 0 was laid last, so it is the logical top card and overlaps place 1.
			Assert.Same(last, sp.GetLogicalTopCard());
		}

		[Fact]
		public void ShuffleCanLeaveACardInPlaceAndAnIndexGivesItsCardBack()
		{
			foreach (Card c in new Card[] { new Card(2, 5), new Card(4, 13), new Card(1, 1) })
				Assert.Equal(new[] { c.suit, c.number }, new[] { new Card(c.index).suit, new Card(c.index).number });
			int stayed = 0;
			for (int seed = 0; seed < 20; seed++)
			{
				CardDeck deck = new CardDeck();
				deck.Shuffle(new Random(seed));
				for (int i = 1; i <= 52; i++)
					if (deck.Pop().index == i)
						stayed++;
			}
			// Over 20 seeds at least one card pops out at its own index, so shuffling does not
			// force every card to move.
			Assert.True(stayed > 0);
		}

		[Fact]
		public void SeedManagerMakesShortValidPhrasesAndSeedsFromThem()
		{
			SeedManager s = new SeedManager();
			for (int i = 0; i < 20; i++)
			{
				// Each new phrase also becomes the manager's seedName.
				string phrase = s.MakeNewPhrase();
				Assert.True(phrase.Length <= 20);
				Assert.True(SeedManager.VerifyPhrase(phrase));
				Assert.Equal(phrase, s.seedName);
			}
			// Extra spaces are accepted; fewer than three words or an unknown word fail.
			Assert.True(SeedManager.VerifyPhrase(" happy  red fox "));
			Assert.False(SeedManager.VerifyPhrase("happy red"));
			Assert.False(SeedManager.VerifyPhrase("happy red zzqx"));

			s.seedName = "happy red fox";
			int seed = s.GetSeed();
			Assert.Equal(seed, new SeedManager { seedName = "happy red fox" }.GetSeed());
			Assert.NotEqual(seed, new SeedManager { seedName = "happy red owl" }.GetSeed());
			s.seedName = "not a phrase";
			// Setting a phrase that fails the check clears seedName, and the seed becomes 0.
			Assert.Equal("", s.seedName);
			Assert.Equal(0, s.GetSeed());
		}
	}
}
