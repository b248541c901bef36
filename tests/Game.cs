using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace _52Pickup.Tests
{
	/// <summary>
	/// Opens the real MainScreen as Main does (constructor, Show, Load) on a clean data folder, and
	/// drives it through its own handlers and frame loop body (DoWork). Dialogs that the game
	/// opens are answered by the handlers given to Answer, from a timer in their modal loop.
	/// </summary>
	public class Game : IDisposable
	{
		public MainScreen Screen;
		public ArrayList Messages = new ArrayList();
		private ArrayList answers = ArrayList.Synchronized(new ArrayList());
		private Hashtable seen = new Hashtable();
		private ArrayList answered = new ArrayList();
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
		const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static string DataFile(string p_name)
		{
			return Path.Combine(p_name == "settings.xml" ? Application.LocalUserAppDataPath : Application.CommonAppDataPath, p_name);
		}

		public Game(bool p_firstRun = false, bool p_debug1 = false)
		{
			if (p_firstRun)
				File.Delete(DataFile("settings.xml"));
			GameStatus.debug1 = p_debug1;
			GameStatus.internetNickname = GameStatus.lastHighScorePlayer = "";
			GameStatus.loggedIn = GameStatus.showingAboutScreen = false;
			InternetSettings.LocalUserFile = "users.xml";
			InternetSettings.HighScoreAccessInterval = 0;
			typeof(GameStatus).Assembly.GetType("_52Pickup.CardDropAnimationData").GetMethod("Clear").Invoke(null, null);
			timer.Tick += delegate { AnswerOpenDialogs(); };
			timer.Start();
			Screen = new MainScreen();
			Screen.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// No scores or players, and settings as a player left them with net play off.
		/// </summary>
		public static void ClearData()
		{
			foreach (string name in new string[] { "scores.xml", "scores-net.xml", "users.xml" })
				File.Delete(DataFile(name));
			File.WriteAllText(DataFile("settings.xml"), "<settings><layout>Random.txt</layout><playnet>False</playnet></settings>");
		}

		/// <summary>
		/// Ann's score as the board's first rank in the local scores file.
		/// </summary>
		public static void SaveTopScore(string p_board, string p_score, string p_phrase)
		{
			ScoreBoard board = new ScoreBoard(DataFile("scores.xml"));
			board.board = p_board;
			board.SaveNewScore(new string[] { "Ann", "", p_score, p_phrase, DateTime.Now.Ticks.ToString() }, 1);
		}

		public void Dispose()
		{
			// A net call still running would write the data files of the next test.
			System.ComponentModel.BackgroundWorker worker = Get<System.ComponentModel.BackgroundWorker>("backgroundWorker1");
			for (DateTime end = DateTime.Now.AddSeconds(20); worker.IsBusy && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
			timer.Stop();
			if (!Screen.IsDisposed)
				Screen.Close();
			Application.DoEvents();
		}

		public object Call(string p_method, params object[] p_args)
		{
			MethodInfo m = typeof(MainScreen).GetMethods(ANY).First(x => x.Name == p_method && x.GetParameters().Length == p_args.Length
				&& x.GetParameters().Select((p, i) => p_args[i] == null
				|| (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).IsInstanceOfType(p_args[i])).All(ok => ok));
			try
			{
				return m.Invoke(Screen, p_args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public T Get<T>(string p_field)
		{
			return (T)typeof(MainScreen).GetField(p_field, ANY).GetValue(Screen);
		}

		public void Set(string p_field, object p_value)
		{
			typeof(MainScreen).GetField(p_field, ANY).SetValue(Screen, p_value);
		}

		/// <summary>
		/// A click or a pointer move at a point of the 800x600 scene, through the window's own
		/// mouse handlers.
		/// </summary>
		public void Click(Point p_pt)
		{
			Call("MainScreen_MouseDown", Screen, new MouseEventArgs(MouseButtons.Left, 1, p_pt.X, p_pt.Y, 0));
			Application.DoEvents();
		}

		public void Click(Rectangle p_rect)
		{
			Click(new Point(p_rect.X + p_rect.Width / 2, p_rect.Y + p_rect.Height / 2));
		}

		public void Move(Point p_pt)
		{
			Call("MainScreen_MouseMove", Screen, new MouseEventArgs(MouseButtons.None, 0, p_pt.X, p_pt.Y, 0));
		}

		public void Key(Keys p_keys)
		{
			Call("MainScreen_KeyDown", Screen, new KeyEventArgs(p_keys));
			Application.DoEvents();
		}

		/// <summary>
		/// Runs frames of the game loop (DoWork at 32 a second, events between) until the
		/// condition holds; fails after the timeout.
		/// </summary>
		public void RunUntil(Func<bool> p_done, int p_timeoutMs = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(p_timeoutMs);
			while (!p_done())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("game did not reach the expected state; state " + GameStatus.state + "; messages: "
						+ string.Join(" | ", Messages.ToArray()) + "; net results: " + string.Join(" | ", GameStatus.internetResultsQueue.ToArray()));
				Frames(1);
			}
		}

		public void Frames(int p_count)
		{
			for (int i = 0; i < p_count && !Screen.IsDisposed; i++)
			{
				Application.DoEvents();
				Call("DoWork");
				Thread.Sleep(31);
			}
		}

		/// <summary>
		/// The next dialog for which p_answer returns true is answered by it. Message boxes are
		/// recorded in Messages and answered with p_result.
		/// </summary>
		public void Answer(Func<Form, bool> p_answer)
		{
			answers.Add(p_answer);
		}

		/// <summary>
		/// How many answers wait for their dialog.
		/// </summary>
		public int Pending
		{
			get { return answers.Count; }
		}

		public void AnswerMessage(DialogResult p_result)
		{
			Answer(f =>
			{
				if (f.GetType().Name != "MessageBoxForm")
					return false;
				f.DialogResult = p_result;
				return true;
			});
		}

		/// <summary>
		/// A dialog that no answer expects is closed after five seconds, so that the test fails
		/// with its text instead of hanging.
		/// </summary>
		private void AnswerOpenDialogs()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (f == Screen || !f.Visible || answered.Contains(f))
					continue;
				if (!seen.ContainsKey(f))
				{
					seen[f] = DateTime.Now;
					if (f.GetType().Name == "MessageBoxForm")
						Messages.Add(f.GetType().GetField("msgbox_text", ANY).GetValue(f));
				}
				Func<Form, bool> answer = answers.Cast<Func<Form, bool>>().FirstOrDefault(a => a(f));
				if (answer != null)
					answers.Remove(answer);
				else if (DateTime.Now.Subtract((DateTime)seen[f]).TotalSeconds < 5)
					continue;
				else
				{
					Messages.Add("unanswered " + f.GetType().Name + " " + f.Text);
					f.Close();
				}
				answered.Add(f);
			}
		}

		/// <summary>
		/// Answers a dialog of type T: p_fill sets its fields or controls, then the button with the
		/// given text is clicked.
		/// </summary>
		public void AnswerDialog<T>(Action<T> p_fill, string p_button) where T : Form
		{
			Answer(f =>
			{
				if (!(f is T))
					return false;
				p_fill((T)f);
				Find<Button>(f, b => b.Text == p_button).PerformClick();
				return true;
			});
		}

		public static T Find<T>(Control p_parent, Func<T, bool> p_match) where T : Control
		{
			return p_parent.Controls.OfType<T>().First(p_match);
		}
	}
}
