/*
 * Runs the game's Internet calls against a GameServer on a loopback port, with the process-wide
 * default web proxy sending every request there, so the game's own addresses never leave the
 * machine. Each test begins from cleared data files, drives a Game through clicks and queued
 * dialog answers, and waits on GameStatus.internetResultsQueue for the background calls. Send
 * seeds or reads server state directly before and after a game. Reply swaps the proxy to a raw
 * listener that returns one fixed body to every request, to reach the game's handling of short or
 * failed replies. Dispose stops the server and every listener Reply opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using _52Pickup.Stubs;
using Xunit;

namespace _52Pickup.Tests
{
	/// <summary>
	/// The Internet jobs against the stand-in game server, started here on a loopback port; the
	/// proxy setting points the game's own addresses at it.
	/// </summary>
	public class InternetTests : IDisposable
	{
		/// <summary>
		/// Created with 0; the proxy is set from server.Port after Start, not from this argument.
		/// </summary>
		GameServer server = new GameServer(0);
		/// <summary>
		/// Kept so Dispose can stop them; stopping a listener makes its blocked AcceptTcpClient
		/// throw, which ends that listener's thread through the catch below.
		/// </summary>
		List<TcpListener> fixedReplies = new List<TcpListener>();
		/// <summary>
		/// Scene points clicked to answer the play-on-the-net prompt: the first test shows YES
		/// turning GameStatus.playNet on and NO turning it off.
		/// </summary>
		static readonly Point YES = new Point(500, 540), NO = new Point(620, 540);

		/// <summary>
		/// xUnit builds a new instance per test, so every test gets cleared data and its own
		/// server; DefaultWebProxy is static, so it is pointed at this server again each time.
		/// </summary>
		public InternetTests()
		{
			Game.ClearData();
			server.Start();
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port);
		}

		public void Dispose()
		{
			server.Stop();
			fixedReplies.ForEach(l => l.Stop());
		}

		/// <summary>
		/// From now on every call gets this reply, to try replies that the stand-in never gives.
		/// </summary>
		void Reply(string p_body)
		{
			// Port 0 lets the system pick a free port, read back from LocalEndpoint when the proxy
			// is set.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			fixedReplies.Add(listener);
			new Thread(() =>
			{
				try
				{
					while (true)
						using (TcpClient client = listener.AcceptTcpClient())
						{
							StreamReader reader = new StreamReader(client.GetStream());
							// Skips the request line and headers up to the blank line that ends
							// them; the request itself is never looked at.
							while (!string.IsNullOrEmpty(reader.ReadLine()))
							{
							}
							// The body is ASCII, so its character count is also its byte count in
							// Content-Length.
							byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + p_body.Length + "\r\n\r\n" + p_body);
							client.GetStream().Write(reply, 0, reply.Length);
						}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
			// Later requests go to this listener; one from an earlier Reply stays open but is no
			// longer reached.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		}

		/// <summary>
		/// Calls the server as the game does, through its own InternetConnection.
		/// </summary>
		static string[] Send(string p_script, params string[] p_pairs)
		{
			// Pairs come as name, value, name, value: ("nickname", "Bob", "password", "77") gives
			// two entries.
			Hashtable ht = new Hashtable();
			for (int i = 0; i < p_pairs.Length; i += 2)
				ht[p_pairs[i]] = p_pairs[i + 1];
			// Splitting on both tab and newline flattens every line into one array, so
			// "success\t0\t123\n" gives success, 0, 123 and an empty last field.
			return new InternetConnection("http://games.example/cgi-bin/52Pickup").CallFile(p_script, ht).Split('\t', '\n');
		}

		static void RunUntilResult(Game p_g, string p_result)
		{
			// Contains also matches an entry queued earlier in the same test.
			p_g.RunUntil(() => GameStatus.internetResultsQueue.Contains(p_result));
		}

		/// <summary>
		/// Waits for the net calls made so far, which share the net board's file.
		/// </summary>
		static void RunUntilResults(Game p_g, int p_count)
		{
			// Needs an exact count, so a call that never finishes makes RunUntil time out and list
			// the queue.
			p_g.RunUntil(() => GameStatus.internetResultsQueue.Count == p_count);
		}

		static void SaveLocalUser(string p_nick, string p_password, string p_location)
		{
			// After ClearData users.xml is absent, so the saved file holds only this player.
			Users users = new Users();
			users.LoadUsers(Game.DataFile("users.xml"));
			users.AddUser(new Hashtable { { "nickname", p_nick }, { "password", p_password }, { "age", "" }, { "gender", "" },
				{ "location", p_location }, { "email", "" }, { "get", "" }, { "f", "1" } });
			Assert.True(users.WriteUsers(Game.DataFile("users.xml")));
		}

		static void LogIn(Game p_g)
		{
			// The answer is queued before the click because the click opens Login modally and does
			// not return until the timer answers it; index 0 is the only saved player.
			p_g.AnswerDialog<Login>(d => Game.Find<ListBox>(d, l => true).SelectedIndex = 0, "OK");
			p_g.Click(coors.drBtnFPChangePlayer);
		}

		[Fact]
		public void PlayingOnTheInternetLoadsTheNetBoardsAndNoGoesBackToTheLocalBoard()
		{
			// Seeds Zed's 150 on the server's Random board before the game loads it.
			Send("sethighscore.pl", "nickname", "Zed", "password", "1", "board", "Random.txt", "score", "150", "seed", "happy red fox", "location", "Oslo", "datetime", "633979008000000000");
			using (Game g = new Game())
			{
				g.Click(coors.drBtnFPLayoutRandom);
				g.Click(YES);
				Assert.True(GameStatus.playNet);
				RunUntilResult(g, "Load internet highs: success");
				Assert.Contains("Zed", File.ReadAllText(Game.DataFile("scores-net.xml")));
				Assert.Equal(150, GameStatus.highScore);
				Assert.Equal("Zed", GameStatus.highScoreNetPlayer);
				// The reply's interval replaces the 0 that the Game constructor set.
				Assert.Equal(300, InternetSettings.HighScoreAccessInterval);
				g.Click(NO);
				Assert.False(GameStatus.playNet);
				// The local Random board is empty after ClearData, so the high score falls back to
				// 0.
				Assert.Equal(0, GameStatus.highScore);
			}
		}

		[Fact]
		public void CreatePlayerSignsUpSavesThePlayerAndAsksAgainForATakenNickname()
		{
			Send("signup.pl", "nickname", "Bob", "password", "77");
			using (Game g = new Game())
			{
				// Submitting with the fields left empty closes the dialog with no net call and no
				// message.
				g.AnswerDialog<InternetSetup>(d => { }, "OK");
				g.Click(coors.drBtnFPCreatePlayer);
				Assert.Equal(0, g.Pending);
				Assert.Empty(g.Messages);

				g.AnswerDialog<InternetSetup>(d => { d.Controls.OfType<TextBox>().ElementAt(0).Text = "Nina"; d.Controls.OfType<TextBox>().ElementAt(1).Text = "Rome"; }, "OK");
				g.AnswerMessage(DialogResult.Yes);
				g.Click(coors.drBtnFPCreatePlayer);
				RunUntilResult(g, "New sign up: success");
				Assert.Equal("Nina", GameStatus.internetNickname);
				Assert.True(GameStatus.loggedIn);
				Users users = new Users();
				users.LoadUsers(Game.DataFile("users.xml"));
				Assert.Equal("Rome", users.GetUser("Nina")["location"]);
				// Signing up Nina again with the password saved locally succeeds, matching how Bob
				// was seeded at the top of the test.
				Assert.Equal("success", Send("signup.pl", "nickname", "Nina", "password", (string)users.GetUser("Nina")["password"])[0]);

				// Answers match by dialog type and are taken in queue order, so the first
				// InternetSetup gets Bob and the second, opened after the retry question, gets
				// Bob2.
				g.AnswerDialog<InternetSetup>(d => d.Controls.OfType<TextBox>().First().Text = "Bob", "OK");
				g.AnswerMessage(DialogResult.Yes);
				g.AnswerMessage(DialogResult.Yes);
				g.AnswerDialog<InternetSetup>(d => d.Controls.OfType<TextBox>().First().Text = "Bob2", "OK");
				g.AnswerMessage(DialogResult.Yes);
				g.Click(coors.drBtnFPCreatePlayer);
				RunUntilResults(g, 4);
				Assert.Equal(new object[] { "New sign up: success", "Sign-up failed: 'Bob' already taken", "New sign up: failure", "New sign up: success" },
					GameStatus.internetResultsQueue.ToArray());
				// The retry question is the message shown just before the last one.
				Assert.Equal("Would you like to try a different nickname?", g.Messages[g.Messages.Count - 2]);
				Assert.Equal("Bob2", GameStatus.internetNickname);
			}
		}

		[Fact]
		public void LogInMakesASavedPlayerCurrentAndLoadsTheNetBoards()
		{
			SaveLocalUser("Lia", "123", "Oslo");
			using (Game g = new Game())
			{
				g.Click(YES);
				RunUntilResult(g, "Load internet highs: success");
				LogIn(g);
				Assert.Equal("Lia", GameStatus.internetNickname);
				Assert.Equal("123", GameStatus.internetPassword);
				Assert.Equal("Oslo", GameStatus.playerLocation);
				// Waits for the call that logging in adds after the board load.
				RunUntilResults(g, 2);
			}
		}

		[Fact]
		public void AGameEndingWithAPlayerSendsItsHighScoreToTheNetAndKeepsItLocally()
		{
			SaveLocalUser("Lia", "123", "Oslo");
			Send("signup.pl", "nickname", "Lia", "password", "123");
			// debug1 is on because PlayShortGame plays with it.
			using (Game g = new Game(false, true))
			{
				g.Click(YES);
				RunUntilResult(g, "Load internet highs: success");
				LogIn(g);
				RunUntilResults(g, 2);
				int points = PlayTests.PlayShortGame(g);
				RunUntilResult(g, "Set net score: success");
				Assert.StartsWith("Congratulations", GameStatus.gameOverMessage);
				Assert.True(GameStatus.scoreID > 0);
				// Past the reply's first four fields, the next four must be the first row: rank
				// with nickname, location, points and phrase.
				Assert.Equal(new[] { "1=Lia", "Oslo", points.ToString(), "happy red fox" }, Send("gethighscores.pl", "board", "Chessboard.txt").Skip(4).Take(4));
				Assert.Equal(points, new ScoreBoard(Game.DataFile("scores.xml"), "Chessboard.txt").GetHighScore());
			}
		}

		[Fact]
		public void FeedbackIsSentToTheServer()
		{
			using (Game g = new Game())
			{
				g.AnswerDialog<Feedback>(d => Game.Find<TextBox>(d, t => true).Text = "Nice game", "Send");
				g.Click(coors.drBtnFPFeedback);
				RunUntilResult(g, "Sending feedback: success");
				// The server's private list is read by reflection; Single also requires exactly
				// one kept entry.
				List<string> kept = (List<string>)typeof(GameServer).GetField("m_lstFeedback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
				Assert.Equal(": Nice game", kept.Single());
			}
		}

		[Fact]
		public void InternetStatusListsTheResultsOfTheCalls()
		{
			using (Game g = new Game())
			{
				g.Click(YES);
				RunUntilResult(g, "Load internet highs: success");
				object[] shown = null;
				// shown is filled inside the answer before Close, and the click returns only after
				// the dialog closes, so it is set by the assert.
				g.AnswerDialog<InternetStatusScreen>(d => shown = Game.Find<ListBox>(d, l => true).Items.Cast<object>().ToArray(), "Close");
				g.Click(coors.drBtnFPInternetStatus);
				Assert.Equal(new object[] { "Load internet highs: success" }, shown);
			}
		}

		[Fact]
		public void InternetScoresHandsTheBoardPageToTheSystemAndClearsTheGameOverMessage()
		{
			using (Game g = new Game())
			{
				FrontPageTests.Deal(g);
				// The game-over state, message and score id are set directly instead of playing a
				// game.
				GameStatus.state = GameStates.GAME_OVER;
				GameStatus.gameOverMessage = "Congratulations!";
				GameStatus.scoreID = 7;
				g.AnswerMessage(DialogResult.OK);
				g.Click(coors.btnHighScoreDrawer);
				g.Click(g.Get<DrawerButton[]>("highsDrawerButtons")[1].Location);
				// With no player, the second scores button shows this message and still clears the
				// game-over message.
				Assert.StartsWith("You should create a player", (string)g.Messages[0]);
				Assert.Equal("", GameStatus.gameOverMessage);
			}
		}

		[Fact]
		public void SignUpFailuresShowTheServerErrorAndQueueWhy()
		{
			using (Game g = new Game())
			{
				// The third field of a failure reply becomes the reason queued below.
				Reply("failure\t1500\tdatabase down");
				g.AnswerMessage(DialogResult.OK);
				Hashtable ht = new Hashtable { { "nickname", "Nina" }, { "location", "Rome" } };
				Assert.Equal("failure", ((string[])g.Call("SubmitInternetSetup", ht))[0]);
				// The message box opens later than the call returns, so frames run until its
				// answer is used.
				g.RunUntil(() => g.Pending == 0);
				Assert.Equal("We could not sign you up at the moment. Please try again later.", g.Messages[0]);
				Assert.Contains("Sign-up failed: database down", GameStatus.internetResultsQueue.ToArray());
				Assert.Equal("", GameStatus.internetNickname);

				Reply("oops");
				// A body with no tab-separated fields makes the call return this error array, and
				// no player file is written.
				Assert.Equal(new[] { "error", "1500", "exception trying to access net" }, (string[])g.Call("SubmitInternetSetup", ht));
				Assert.False(File.Exists(Game.DataFile("users.xml")));
			}
		}

		[Fact]
		public void ShortRepliesLeaveTheGameOverMessageAndAMissingIntervalTheOldOne()
		{
			using (Game g = new Game())
			{
				GameStatus.gameOverMessage = "Checking if you have a high score";
				// A two-field reply leaves the game-over message as it was.
				Reply("success\t5");
				g.Call("SetNewNetScore");
				Assert.Equal("Checking if you have a high score", GameStatus.gameOverMessage);

				InternetSettings.HighScoreAccessInterval = 60;
				// Only one line, so the interval stays at the 60 set above.
				Reply("success\t0\t123\n");
				Assert.Equal("success", ((string[])g.Call("LoadInternetHighscores"))[0]);
				Assert.Equal(60, InternetSettings.HighScoreAccessInterval);
				// With a second line the interval becomes 0.
				Reply("success\t0\t123\nsoon\n");
				g.Call("LoadInternetHighscores");
				Assert.Equal(0, InternetSettings.HighScoreAccessInterval);
				Reply("failure\t0\tdown");
				Assert.Equal("failure", ((string[])g.Call("LoadInternetHighscores"))[0]);

				Reply("success\t0");
				g.Click(YES);
				// The load started by YES runs on the game's BackgroundWorker, so the test waits
				// for it and two more frames before checking progress.
				g.RunUntil(() => !g.Get<System.ComponentModel.BackgroundWorker>("backgroundWorker1").IsBusy);
				g.Frames(2);
				Assert.Equal(0, GameStatus.internetProgress);
			}
		}
	}
}
