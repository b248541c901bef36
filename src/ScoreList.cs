using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// A layout's local high score board, drawn by ScoreboardUI over the list box's rows.
	/// </summary>
	public class ScoreList : GameDialog
	{
		/// <summary>
		/// 1-based rank of the row chosen to replay; 0 when none was chosen.
		/// </summary>
		public int rankSelected;
		/// <summary>
		/// The name typed for a new high score.
		/// </summary>
		public string name = "";

		private Hashtable[] m_rows;
		private ListBox m_list = new ListBox();
		private Label m_label;

		/// <summary>
		/// Viewing: a row holding a score can be played again with the same deal.
		/// </summary>
		public ScoreList(Hashtable[] p_rows, string p_pileName) : base(p_pileName, "high-score-background.png")
		{
			Setup(p_rows, "Select a previous game to replay the identical deal");
			Button play = AddButton("Play", DialogResult.OK, 2);
			AddButton("Close", DialogResult.Cancel, 1);
			play.Enabled = false;
			m_list.SelectedIndexChanged += delegate { play.Enabled = Convert.ToString(m_rows[m_list.SelectedIndex]["score"]) != ""; };
			m_list.DoubleClick += delegate { play.PerformClick(); };
			play.Click += delegate { rankSelected = m_list.SelectedIndex + 1; };
		}

		/// <summary>
		/// The board after a new score was saved at p_rank.
		/// </summary>
		public ScoreList(Hashtable[] p_rows, int p_rank, string p_pileName) : base(p_pileName, "high-score-background.png")
		{
			Setup(p_rows, "Your new high score is rank " + p_rank);
			AddButton("OK", DialogResult.OK, 1);
			m_list.SelectedIndex = p_rank - 1;
		}

		/// <summary>
		/// Asks the name for a new high score at p_rank. p_ht holds "score" and "user", the name
		/// offered. The board shows the score in place of the rows it pushes down.
		/// </summary>
		public ScoreList(Hashtable[] p_rows, int p_rank, Hashtable p_ht, string p_pileName) : base(p_pileName, "high-score-background.png")
		{
			Hashtable row = new Hashtable();
			row["score"] = p_ht["score"];
			row["datestring"] = DateTime.Now.ToString("MMM dd, yyyy");
			ArrayList rows = new ArrayList(p_rows);
			rows.Insert(p_rank - 1, row);
			Setup((Hashtable[])rows.GetRange(0, p_rows.Length).ToArray(typeof(Hashtable)),
				"High score " + p_ht["score"] + ", rank " + p_rank + ". Your name:");
			TextBox box = new TextBox();
			box.SetBounds(m_label.Right + 8, 9, 160, 20);
			box.TextChanged += delegate { row["nickname"] = name = box.Text; m_list.Invalidate(); };
			box.Text = (string)p_ht["user"];
			Controls.Add(box);
			ActiveControl = box;
			AddButton("OK", DialogResult.OK, 1);
			m_list.SelectedIndex = p_rank - 1;
		}

		/// <summary>
		/// Lists p_rows with the columns of the local board: nickname, score and date.
		/// </summary>
		private void Setup(Hashtable[] p_rows, string p_message)
		{
			Brush[] brushes = new Brush[]{
				new SolidBrush(Color.White),
				new SolidBrush(Color.FromArgb(128, 255, 255, 0)),
				new SolidBrush(Color.Yellow),
				new SolidBrush(Color.Transparent) };
			Font font = new Font("arial", 11f, FontStyle.Bold);
			int[] widths = new int[]{
				TextRenderer.MeasureText("thequickbrownfoxjump", font).Width,
				TextRenderer.MeasureText("1999", font).Width,
				TextRenderer.MeasureText("999 99, 9999   ", font).Width };

			m_rows = p_rows;
			m_label = AddLabel(p_message, 12, 12);

			m_list.DrawMode = DrawMode.OwnerDrawFixed;
			m_list.BorderStyle = BorderStyle.None;
			m_list.BackColor = BackColor;
			m_list.SetBounds(12, 40, TextRenderer.MeasureText("100", font).Width + widths[0] + widths[1] + widths[2]
				+ SystemInformation.VerticalScrollBarWidth, 300);
			Controls.Add(m_list);
			ScoreboardUI scoreboardUI = new ScoreboardUI(p_rows, ref m_list, font, brushes, new string[] { "nickname", "score", "datestring" }, widths);
			m_list.DrawItem += new DrawItemEventHandler(scoreboardUI.Event);
			ClientSize = new Size(m_list.Right + 12, m_list.Bottom + 48);
		}

		public Hashtable GetSelectedRowHT()
		{
			return m_rows[rankSelected - 1];
		}
	}
}
