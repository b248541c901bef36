// Stand-in for the game's Internet server (games.example/cgi-bin/52Pickup), for runs and tests on
// this machine; not the real server. The game reaches it through http_proxy, so requests arrive
// proxy-style with the absolute URL. It serves signup.pl, gethighscores.pl, sethighscore.pl and
// feedbackInGame.pl and keeps players, scores and feedback in memory only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace _52Pickup.Stubs
{
	public class GameServer
	{
		private const int MAXRANK = 100;
		private const int REFRESHSECONDS = 300;

		private TcpListener m_listener;
		private Hashtable m_htUsers = new Hashtable();
		private Hashtable m_htBoards = new Hashtable();
		private List<string> m_lstFeedback = new List<string>();
		private int m_iLastScoreID;

		public int Port
		{
			get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// Port 0 lets the system pick a free port; Port gives it after Start.
		/// </summary>
		public GameServer(int p_iPort)
		{
			m_listener = new TcpListener(IPAddress.Loopback, p_iPort);
		}

		public static void Main(string[] p_args)
		{
			GameServer server = new GameServer(Convert.ToInt32(p_args[0]));
			server.Start();
			Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			m_listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			m_listener.Stop();
		}

		/// <summary>
		/// Answers one connection at a time until Stop closes the listener.
		/// </summary>
		private void Serve()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (InvalidOperationException)
				{
					return;
				}
				using (client)
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string[] strRequest = (reader.ReadLine() ?? "").Split(' ');
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					string strTarget = strRequest.Length > 1 ? strRequest[1] : "";
					int iQuery = strTarget.IndexOf('?');
					string strPath = iQuery < 0 ? strTarget : strTarget.Substring(0, iQuery);
					Console.WriteLine(strRequest[0] + " " + strPath);
					string strBody = Answer(strPath.Substring(strPath.LastIndexOf('/') + 1),
						iQuery < 0 ? "" : strTarget.Substring(iQuery + 1));
					byte[] body = Encoding.UTF8.GetBytes(strBody ?? "not found\n");
					byte[] head = Encoding.ASCII.GetBytes((strBody == null ? "HTTP/1.0 404 Not Found" : "HTTP/1.0 200 OK")
						+ "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(body, 0, body.Length);
				}
			}
		}

		/// <summary>
		/// Returns the reply body for a script, or null for an unknown one.
		/// </summary>
		private string Answer(string p_strScript, string p_strQuery)
		{
			try
			{
				switch (p_strScript)
				{
					case "signup.pl":
						return SignUp(Decode(p_strQuery));
					case "gethighscores.pl":
						return GetHighScores((string)Decode(p_strQuery)["board"]);
					case "sethighscore.pl":
						return SetHighScore(Decode(p_strQuery));
					case "feedbackInGame.pl":
						return Feedback(Decode(p_strQuery));
					default:
						return null;
				}
			}
			catch (Exception e)
			{
				return "failure\t0\t" + e.Message.Replace('\t', ' ').Replace('\n', ' ');
			}
		}

		private string Feedback(Hashtable p_htParams)
		{
			m_lstFeedback.Add((string)p_htParams["nickname"] + ": " + (string)p_htParams["message"]);
			Console.WriteLine("feedback from " + m_lstFeedback[m_lstFeedback.Count - 1]);
			return "success\t0\t0";
		}

		/// <summary>
		/// Undoes InternetConnection.BuildFileGetString: the URL swaps, the encryption, then the
		/// "k=v&k=v" joining with %26 for "&" inside keys and values.
		/// </summary>
		private Hashtable Decode(string p_strQuery)
		{
			string strEnc = p_strQuery.Replace("%3D", "=").Replace('*', '+').Replace('-', '/');
			string strPams = new SimpleEncryption("ENCRYPTION_KEY_PLACEHOLDER").Decrypt(strEnc);
			Hashtable htRet = new Hashtable();
			foreach (string strPair in strPams.Split(new char[] {'&'}, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = strPair.Split(new char[] {'='}, 2);
				htRet[kv[0].Replace("%26", "&")] = kv.Length > 1 ? kv[1].Replace("%26", "&") : "";
			}
			return htRet;
		}

		/// <summary>
		/// A new nickname is registered; the same nickname with the same password updates the
		/// details; with another password the nickname is taken (1004).
		/// </summary>
		private string SignUp(Hashtable p_htParams)
		{
			string strNick = (string)p_htParams["nickname"];
			if (string.IsNullOrEmpty(strNick))
				return "failure\t1001\tno nickname given";
			if (string.IsNullOrEmpty((string)p_htParams["password"]))
				return "failure\t1002\tno password given";
			Hashtable htOld = (Hashtable)m_htUsers[strNick];
			if (htOld != null && (string)htOld["password"] != (string)p_htParams["password"])
				return "failure\t1004\tnickname taken";
			p_htParams["id"] = htOld == null ? Convert.ToString(m_htUsers.Count + 1) : htOld["id"];
			m_htUsers[strNick] = p_htParams;
			return "success\t" + p_htParams["id"] + "\t" + (htOld == null ? "signed up" : "updated");
		}

		/// <summary>
		/// Board rows are kept best first; each is nickname, location, score, seed, date (ticks).
		/// </summary>
		private List<string[]> Board(string p_strBoard)
		{
			List<string[]> rows = (List<string[]>)m_htBoards[p_strBoard ?? ""];
			if (rows == null)
			{
				rows = new List<string[]>();
				m_htBoards[p_strBoard ?? ""] = rows;
			}
			return rows;
		}

		private string GetHighScores(string p_strBoard)
		{
			List<string[]> rows = Board(p_strBoard);
			StringBuilder sb = new StringBuilder("success\t" + (rows.Count > 0 ? "0" : "1") + "\t"
				+ DateTime.Now.Ticks + "\n" + REFRESHSECONDS + "\n");
			for (int i = 0; i < rows.Count; i++)
				sb.Append((i + 1) + "=" + string.Join("\t", rows[i]) + "\n");
			return sb.ToString();
		}

		/// <summary>
		/// The game splits rows on '=', tab and newline, so those cannot appear inside a field.
		/// </summary>
		private static string Field(object p_value)
		{
			return Convert.ToString(p_value).Replace('=', ' ').Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
		}

		/// <summary>
		/// A score goes below every score at least as high; it is kept only within the top
		/// MAXRANK, and then gets a new score id and its rank.
		/// </summary>
		private string SetHighScore(Hashtable p_htParams)
		{
			string strNick = (string)p_htParams["nickname"];
			Hashtable htUser = (Hashtable)m_htUsers[strNick ?? ""];
			if (htUser != null && (string)htUser["password"] != (string)p_htParams["password"])
				return "failure\t0\tbad password";
			int iScore = int.Parse((string)p_htParams["score"]);
			List<string[]> rows = Board((string)p_htParams["board"]);
			int iRank = 0;
			while (iRank < rows.Count && int.Parse(rows[iRank][2]) >= iScore)
				iRank++;
			if (iRank >= MAXRANK)
				return "success\t0\t0";
			rows.Insert(iRank, new string[] {Field(strNick), Field(p_htParams["location"]), iScore.ToString(),
				Field(p_htParams["seed"]), Field(p_htParams["datetime"])});
			if (rows.Count > MAXRANK)
				rows.RemoveAt(MAXRANK);
			m_iLastScoreID++;
			return "success\t" + m_iLastScoreID + "\t" + (iRank + 1);
		}
	}
}
