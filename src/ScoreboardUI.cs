using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace _52Pickup {
	public struct ScoreBoardColumns {
		//this might be the only struct in my project of this sort of usage.  This defines
		//the index and ordering of the columns in my ScoreBoards.
		//only the first three columns need to exist in the table.
		//the seed and date columns can both be detected from the key and can be calculated
		//on insertion to, and display from, the table.
		public const int size = 5;
		public const int NAME = 0;
		public const int LOCATION = 1;
		public const int SCORE = 2;
		public const int SEED = 3;
		public const int DATENUMBER = 4;

		//defines the width of each column
		public const int colWidth1 = 100;
		public const int colWidth2 = 50;
		public const int colWidth3 = 35;
		public const int colWidth4 = 50;
		public const int colWidth5 = 500;
	}



	//this object creates the ListBox that displays a single scoreboard in the main menus
	//it would just as well be a custom drawn list box, since we're forced to do it isn't
	//there to make the system more reusable.  It only has a big enough constructor so that
	//it is easy to add more "brushes" to the system...  not a single one of these items will
	//likely be reused.  They are fine locally.
	internal class ScoreboardUI {
		/// <summary>
		/// Indexes into the brushes array, which needs at least BRUSH_COUNT entries.
		/// </summary>
		public enum brushTypes {
			TEXT,
			SELECTED_HILIGHT,
			SCORE_TEXT,
			PLAIN_BACKGROUND,
			BRUSH_COUNT
		} // end enum

		private ScoreBoard m_pSb;
		private Font m_font;
		private Brush[] m_brushes;

		private string[] m_columnNames;
		private int[] m_columnWidths;
		private ListBox m_pListBox;
		private Rectangle[] m_colItemBounds;
		private int m_numColumns;
		private Hashtable[] boardRows;

		/// <summary>
		/// The list items are only the row indices 0 to n-1; Event reads each row's text from
		/// boardRows.
		/// </summary>
		public void setScoreboard(ref ScoreBoard p_pSB) {
			m_pSb = p_pSB;
			boardRows = m_pSb.boardRows;
			m_pListBox.Items.Clear();
			LoadScoresToListBox();
		}
		public void setScoreboard(Hashtable[] p_boardRows) {
			m_pSb = null;
			boardRows = p_boardRows;
			m_pListBox.Items.Clear();
			LoadScoresToListBox();
		}

		//I've clumsily created two different ways to construct these boards.  You may either use
		//a ScoreBoard object of mine, or use a raw list of hashtables to hold the data.
		public ScoreboardUI(Hashtable[] p_boardRows, ref ListBox p_listBox, Font p_font, Brush[] p_brushes, string[] p_columnNames, int[] p_columnWidths) {
			m_pSb = null;
			boardRows = p_boardRows;
			Setup(ref p_listBox, p_font, p_brushes, p_columnNames, p_columnWidths);
		}
		public ScoreboardUI(ref ScoreBoard p_sb, ref ListBox p_listBox, Font p_font, Brush[] p_brushes, string[] p_columnNames, int[] p_columnWidths) {
			m_pSb = p_sb;
			boardRows = p_sb.boardRows;
			Setup(ref p_listBox, p_font, p_brushes, p_columnNames, p_columnWidths);
		}

		/// <summary>
		/// The column count comes from the widths; the names must have at least as many entries and
		/// are matched by position.
		/// </summary>
		private void Setup(ref ListBox p_listBox, Font p_font, Brush[] p_brushes, string[] p_columnNames, int[] p_columnWidths) {
			m_pListBox = p_listBox;
			m_font = p_font;
			m_brushes = p_brushes;

			m_columnNames = p_columnNames;
			m_columnWidths = p_columnWidths;

			m_numColumns = p_columnWidths.Length;
			m_colItemBounds = new Rectangle[m_numColumns];

			// Rows are 1.5 font heights, truncated: a 13-pixel font gives 19-pixel rows.
			p_listBox.ItemHeight = (int)(m_font.Height * 1.5f);

			// Items are not cleared first, so rows are appended to whatever the list already
			// holds.
			LoadScoresToListBox();
			// Must follow the ItemHeight assignment, since each column's height is copied from it.
			SetColumnItemBounds();
		}

		private void LoadScoresToListBox() {
			for (int i = 0; i < boardRows.Length; i++) {
				m_pListBox.Items.Add(i);
			}
		}

		/// <summary>
		/// Columns sit left to right: widths 100, 50 and 35 give X at 0, 100 and 150.
		/// </summary>
		private void SetColumnItemBounds() {
			int runningWidth = 0;
			for (int i = 0; i < m_numColumns; i++) {
				m_colItemBounds[i].X = runningWidth;
				m_colItemBounds[i].Y = 0;
				m_colItemBounds[i].Width = m_columnWidths[i];
				m_colItemBounds[i].Height = m_pListBox.ItemHeight;
				runningWidth += m_columnWidths[i];
			}
		}

		//this is the meat of the class, when you add a 'free draw' list box to your winform, this is the
		//function that does the actual drawing.  If you want to customize it, or make it objected oriented
		//you could add code to this class.  Locally, due to the diverseness of this app, I chose not to do so.
		public void Event(object e, System.Windows.Forms.DrawItemEventArgs args) {
			// DrawItem handler; the ListBox must be owner-drawn for this event to be raised.
			args.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

			// This is the plain background brush unless the item is selected, in which case the
			// highlight brush is used.
			Brush textBrush = m_brushes[(int)brushTypes.PLAIN_BACKGROUND];

			args.DrawBackground();

			//this is just standard boiler-plate.  Too bad it has to be done every time.
			if ((args.State & DrawItemState.Selected) == DrawItemState.Selected){
				textBrush = m_brushes[(int)brushTypes.SELECTED_HILIGHT];
			}

			// Out-of-range indexes such as -1 get only the default background.
			if (args.Index < 0 || args.Index >= boardRows.Length) {
				return;
			} else {



				#region dance
				StringFormat sf = new StringFormat();

				// The rank column is as wide as "100" in this font, so three-digit ranks fit,
				// right-aligned.
				int rankingWidth = TextRenderer.MeasureText("100",m_font).Width;
				// The parent needs a BackgroundImage. The source strip shifts down one pixel per
				// row and repeats every ten rows.
				args.Graphics.DrawImage(m_pListBox.Parent.BackgroundImage, args.Bounds,
					new Rectangle(30, 310 + (args.Index % 10), args.Bounds.Width, args.Bounds.Height),
					GraphicsUnit.Pixel);
				// Filled over the copied image, so the image shows through only if the brush is
				// translucent.
				args.Graphics.FillRectangle(textBrush, args.Bounds);

				// Ranks are one-based: row index 0 shows 1.
				sf.Alignment = StringAlignment.Far;
				//draw the ranking portion
				args.Graphics.DrawString(System.Convert.ToString(args.Index + 1),
					m_font, m_brushes[(int)brushTypes.TEXT],
					new Rectangle(
					  args.Bounds.X,
					  args.Bounds.Y + 4,
					  rankingWidth, //undo any space alignment
					  args.Bounds.Height - 4),
					  sf
					  );
				sf.Dispose();

				#endregion

				int i = 0;
				//draw the data portions
				for (i = 0; i < m_numColumns; i++) {
					// A missing key leaves the cell blank; values are cast to string, so any other
					// type throws.
					if (boardRows[args.Index].ContainsKey(m_columnNames[i])) {
						// This is an exact, case-sensitive match; only this column uses the score
						// brush.
						if (m_columnNames[i] == "score") {
							args.Graphics.DrawString(
								(string)boardRows[args.Index][m_columnNames[i]],
								m_font,
								m_brushes[(int)brushTypes.SCORE_TEXT],
								new Rectangle(
									m_colItemBounds[i].X + args.Bounds.X + rankingWidth,
									m_colItemBounds[i].Y + args.Bounds.Y + 4,
									m_colItemBounds[i].Width,
									m_colItemBounds[i].Height - 4));
						} else {
							args.Graphics.DrawString(
								(string)boardRows[args.Index][m_columnNames[i]],
								m_font,
								m_brushes[(int)brushTypes.TEXT],
								new Rectangle(
									m_colItemBounds[i].X + args.Bounds.X + rankingWidth,
									m_colItemBounds[i].Y + args.Bounds.Y + 4,
									m_colItemBounds[i].Width,
									m_colItemBounds[i].Height - 4));
						}//end if
					}//end if
				}//end for
			}// end if
		}
	}// end class
}//end namespace
