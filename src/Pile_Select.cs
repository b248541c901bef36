/*
 * Shows a borderless dialog where the player picks a pile layout from an icon list and sees that
 * pile's high scores, either local or Internet. The constructor parses a tab-separated pile list,
 * draws a thumbnail for each pile from its layout file, fills the list view, and builds a
 * ScoreboardUI that owner-draws the score list box. The selection and radio handlers keep the
 * chosen pile, venue and score row in a private OUTPUT struct, which the caller reads through
 * read-only properties once the form closes. A file watcher reloads the Internet board when its
 * score file is written, and most changes end in RedrawCurrentTab, which paints the background,
 * title and hint line straight onto the window.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace _52Pickup
{
    /// <summary>
    /// Field positions within one line of the pile list; parsePileList takes field 0 as the layout
    /// file name and field 1 as the display name.
    /// </summary>
    public struct PileListColumns
    {
        public const int size = 2; // represents total number of columns
        public const int FILENAME = 0;
        public const int NAME = 1;
    }

    public class PileSelector : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button selectButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ImageList imageList;  
        private System.Windows.Forms.ListView listView1;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ListViewItem[] listViewItems;

        /// <summary>
        /// One thumbnail per pile, in the same order as m_astrPileFileNames, so a list view index
        /// doubles as an index here, in imageList and in both name arrays.
        /// </summary>
        Bitmap[] m_aPileBitmaps;
        Bitmap backgroundImage;
        Bitmap titleInternetHighs;
        Bitmap titleLocalHighs;

        /// <summary>
        /// Parallel arrays filled by parsePileList, one slot per line of the pile list;
        /// listView1_SelectedIndexChanged maps the selected item index straight into them.
        /// </summary>
        string[] m_astrPileFileNames;
        string[] m_astrPileNames;

        string m_strCurrentPileSelection;

        ScoreBoard m_sbPlayer;
        ScoreBoard m_sbInternet;

        private System.Windows.Forms.Button clearScoresButton;
        private System.Windows.Forms.RadioButton localScoresRadio;
        private System.Windows.Forms.RadioButton internetScoresRadio;

        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private System.Windows.Forms.ListBox scoreListBox;

        ScoreboardUI scoreboardUI;

        /// <summary>
        /// Result of the dialog, read by the caller through the properties below; venue holds LOCAL
        /// or INTERNET, and replay becomes true only when a score row with a non-empty score is
        /// clicked.
        /// </summary>
        struct OUTPUT
        {
            public const int LOCAL = 1;
            public const int INTERNET = 2;
            public String pileFileName;
            public String pileName;
            public String[] scoreRow;
            public int venue;  // local or Internet
            public bool replay;
        }
        OUTPUT output;

        public string pileFileName
        {
            get
            {
                return output.pileFileName;
            }
        }
        public string pileName
        {
            get
            {
                return output.pileName;
            }
        }
        public string[] scoreRow
        {
            get
            {
                return output.scoreRow;
            }
        }
        public int venue
        {
            get
            {
                return output.venue;
            }
        }
        public bool replay
        {
            get
            {
                return output.replay;
            }
        }

        /* hook-in constructor */
        public PileSelector(String p_startPileName, String p_pileDisplayName)
        {
            // Designer controls must exist before any handler is attached or any field below is
            // touched.
            InitializeComponent();

            cancelButton.Click += new EventHandler(cancelButton_Click);
            selectButton.Click += new EventHandler(selectButton_Click);
            this.Paint += new PaintEventHandler(PileSelector_Paint);
            // The watcher has SynchronizingObject set to this form, so these handlers run on the
            // UI thread and may redraw directly; Created is handled too because the score file can
            // be written fresh rather than changed in place.
            fileSystemWatcher1.Changed += NetScoresChangedEvent;
            fileSystemWatcher1.Created += NetScoresChangedEvent;

            /* Watcher class to monitor scores from Web backend */
            fileSystemWatcher1.Path = System.Environment.CurrentDirectory;

            /*  create scoreboard objects */
            m_sbPlayer = new ScoreBoard(GameStatus.playerScoreFileName);
            m_sbInternet = new ScoreBoard(GameStatus.internetScoreFileName);

            /* Load resources from the resource cache */
            ResourceLoader rcache = new ResourceLoader();
            // The background is also set as the form's BackgroundImage, and DrawScoreTab paints it
            // again before drawing the title and hint.
            backgroundImage = rcache.LoadBitmap("pile-selection-background.png");
            titleInternetHighs = rcache.LoadBitmap("internet-highs-title.png");
            titleLocalHighs = rcache.LoadBitmap("high-scores-title.png");
            this.BackgroundImage = backgroundImage;

            /* parse database of pile info */
            parsePileList(rcache.LoadText("pilelist.txt"));

            /* create bitmaps to represent piles */
            m_aPileBitmaps = createPilePictures();

            /* Load label and bitmap info */
            LoadListImageItems();

            /* create the list view  */
            listView1.LargeImageList = imageList;
            // The order of the preceding steps matters: createPilePictures needs the file names
            // from parsePileList, and LoadListImageItems needs both the names and the bitmaps so
            // that item i gets image i.
            listView1.Items.AddRange(listViewItems);

            /* initialize scoreboard in the right place */
            m_strCurrentPileSelection = p_startPileName;
            output.pileFileName = p_startPileName;

            // Both boards point at the starting pile so that either venue shows the right scores
            // before the user clicks anything.
            m_sbPlayer.board = p_startPileName;
            m_sbInternet.board = p_startPileName;

            if (GameStatus.netEnabled)
            {
                localScoresRadio.Visible = true;
                internetScoresRadio.Visible = true;
            }
            else
            {
                localScoresRadio.Visible = false;
                internetScoresRadio.Visible = false;
            }

            // The venue must be set before CreateScoreboardUI, which picks the three local columns
            // or the five Internet columns from it.
            output.venue = OUTPUT.LOCAL;


            /* create the scoreboard visual object */
            CreateScoreboardUI();

            /* Set listview selection */
            listView1.FindItemWithText(p_pileDisplayName).Selected = true;
            // p_pileDisplayName must match the text of a list item, since its result is
            // dereferenced without a check.
            listView1.EnsureVisible(listView1.FindItemWithText(p_pileDisplayName).Index);
            listView1.Select();
            if (GameStatus.netEnabled)
            {
                if (GameStatus.loggedIn)
                {
                    // Changing Checked raises the radio CheckedChanged handlers, which switch the
                    // venue and, for the Internet radio, rebuild the score UI with five columns
                    // before the first paint.
                    localScoresRadio.Checked = false;
                    internetScoresRadio.Checked = true;
                }
                else
                {
                    localScoresRadio.Checked = true;
                    internetScoresRadio.Checked = false;
                }
            }

            SetControlBehaviour();
        }

        /// <summary>
        /// Column widths are the pixel widths of fixed sample strings in the bold 11-point score
        /// font, so each column fits text about that long; the new ScoreboardUI is subscribed to
        /// DrawItem, and each call adds another subscription.
        /// </summary>
        void CreateScoreboardUI()
        {
            /************* SETUP MEASURES *************/
            Brush[] aBrushes = new Brush[]{
                new SolidBrush(System.Drawing.Color.White),
                new SolidBrush(System.Drawing.Color.FromArgb(128,255,255,0)),
                new SolidBrush(System.Drawing.Color.Yellow),
                new SolidBrush(System.Drawing.Color.Transparent) };
            Font fntScore = new Font("arial", 11f, FontStyle.Bold);
            int NAME_MEASURE, SCORE_MEASURE, LOCATION_MEASURE, DATE_MEASURE, SEED_MEASURE;
            String[] columns;

            NAME_MEASURE = TextRenderer.MeasureText("thequickbrownfoxjump", fntScore).Width;
            SCORE_MEASURE = TextRenderer.MeasureText("1999", fntScore).Width;
            LOCATION_MEASURE = TextRenderer.MeasureText("thequickbrownfox", fntScore).Width;
            DATE_MEASURE = TextRenderer.MeasureText("999 99, 9999   ", fntScore).Width;
            SEED_MEASURE = TextRenderer.MeasureText("777777777777", fntScore).Width;

            /* create the scoreboard visual object */
            if (output.venue == OUTPUT.LOCAL)
            {
                columns = new String[] { "nickname", "score", "datestring" };
                int[] widths = new int[] { NAME_MEASURE, SCORE_MEASURE, DATE_MEASURE };
                scoreboardUI = new ScoreboardUI(ref m_sbPlayer, ref scoreListBox, fntScore, aBrushes, columns, widths);
            }
            else
            {
                columns = new String[] { "nickname", "score", "location", "datestring", "seed" };
                int[] widths = new int[] { NAME_MEASURE, SCORE_MEASURE, LOCATION_MEASURE, DATE_MEASURE, SEED_MEASURE };
                scoreboardUI = new ScoreboardUI(ref m_sbInternet, ref scoreListBox, fntScore, aBrushes, columns, widths);
            }

            /******************* ASSOCIATE LISTBOX DRAWING WITH SCORE UI *******************************/
            scoreListBox.DrawItem += new DrawItemEventHandler(scoreboardUI.Event);
        }

        /// <summary>
        /// Clearing scores is offered only for the local board, because clearScoreBoard_Click
        /// resets m_sbPlayer alone.
        /// </summary>
        void SetControlBehaviour()
        {

            if (output.venue == OUTPUT.INTERNET)
            {
                clearScoresButton.Visible = false;
            }
            else
            {
                clearScoresButton.Visible = true;
            }

        }

        /********************************************************************************/


        void NetScoresChangedEvent(object sender, FileSystemEventArgs e)
        {
            // The Internet board is reread from disk and then repainted, so newly received scores
            // show without any user action.
            m_sbInternet.LoadBoard();
            RedrawCurrentTab();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The watcher is not in components, so it is released here.
            if (disposing)
                fileSystemWatcher1.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.selectButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.clearScoresButton = new System.Windows.Forms.Button();
            this.localScoresRadio = new System.Windows.Forms.RadioButton();
            this.internetScoresRadio = new System.Windows.Forms.RadioButton();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.scoreListBox = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.SuspendLayout();
            // 
            // selectButton
            // 
            this.selectButton.BackColor = System.Drawing.Color.White;
            this.selectButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.selectButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.selectButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.selectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectButton.ForeColor = System.Drawing.Color.Black;
            this.selectButton.Location = new System.Drawing.Point(178, 363);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(96, 26);
            this.selectButton.TabIndex = 0;
            this.selectButton.Tag = "";
            this.selectButton.Text = "Play";
            this.selectButton.UseVisualStyleBackColor = false;
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.Color.White;
            this.cancelButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ForeColor = System.Drawing.Color.Black;
            this.cancelButton.Location = new System.Drawing.Point(280, 363);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(96, 26);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Close";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(100, 65);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(77)))), ((int)(((byte)(210)))));
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.HideSelection = false;
            this.listView1.LabelWrap = false;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(160, 386);
            this.listView1.StateImageList = this.imageList;
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // clearScoresButton
            // 
            this.clearScoresButton.BackColor = System.Drawing.Color.White;
            this.clearScoresButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clearScoresButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.clearScoresButton.Location = new System.Drawing.Point(551, 363);
            this.clearScoresButton.Name = "clearScoresButton";
            this.clearScoresButton.Size = new System.Drawing.Size(119, 26);
            this.clearScoresButton.TabIndex = 3;
            this.clearScoresButton.Text = "Clear Scores";
            this.clearScoresButton.UseVisualStyleBackColor = false;
            this.clearScoresButton.Click += new System.EventHandler(this.clearScoreBoard_Click);
            // 
            // localScoresRadio
            // 
            this.localScoresRadio.AutoSize = true;
            this.localScoresRadio.Checked = true;
            this.localScoresRadio.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.localScoresRadio.ForeColor = System.Drawing.Color.White;
            this.localScoresRadio.Location = new System.Drawing.Point(315, 51);
            this.localScoresRadio.Name = "localScoresRadio";
            this.localScoresRadio.Size = new System.Drawing.Size(100, 19);
            this.localScoresRadio.TabIndex = 4;
            this.localScoresRadio.TabStop = true;
            this.localScoresRadio.Text = "Local Scores";
            this.localScoresRadio.UseVisualStyleBackColor = true;
            this.localScoresRadio.Visible = false;
            this.localScoresRadio.CheckedChanged += new System.EventHandler(this.boardSelectRadio_CheckedChanged);
            // 
            // internetScoresRadio
            // 
            this.internetScoresRadio.AutoSize = true;
            this.internetScoresRadio.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.internetScoresRadio.ForeColor = System.Drawing.Color.White;
            this.internetScoresRadio.Location = new System.Drawing.Point(431, 51);
            this.internetScoresRadio.Name = "internetScoresRadio";
            this.internetScoresRadio.Size = new System.Drawing.Size(113, 19);
            this.internetScoresRadio.TabIndex = 5;
            this.internetScoresRadio.Text = "Internet Scores";
            this.internetScoresRadio.UseVisualStyleBackColor = true;
            this.internetScoresRadio.Visible = false;
            this.internetScoresRadio.CheckedChanged += new System.EventHandler(this.internetScoresRadio_CheckedChanged);
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.Filter = "scores-net.xml";
            this.fileSystemWatcher1.NotifyFilter = ((System.IO.NotifyFilters)(System.IO.NotifyFilters.LastWrite));
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // scoreListBox
            // 
            this.scoreListBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(77)))), ((int)(((byte)(210)))));
            this.scoreListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.scoreListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.scoreListBox.FormattingEnabled = true;
            this.scoreListBox.Location = new System.Drawing.Point(172, 85);
            this.scoreListBox.Name = "scoreListBox";
            this.scoreListBox.Size = new System.Drawing.Size(596, 260);
            this.scoreListBox.TabIndex = 6;
            this.scoreListBox.SelectedIndexChanged += new System.EventHandler(this.scoreListBox_SelectedIndexChanged);
            // 
            // PileSelector
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(77)))), ((int)(((byte)(210)))));
            this.ClientSize = new System.Drawing.Size(780, 410);
            this.Controls.Add(this.internetScoresRadio);
            this.Controls.Add(this.localScoresRadio);
            this.Controls.Add(this.clearScoresButton);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.selectButton);
            this.Controls.Add(this.scoreListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PileSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// All custom drawing goes through RedrawCurrentTab, which uses its own Graphics from the
        /// window handle rather than the one in e.
        /// </summary>
        void PileSelector_Paint(object sender, PaintEventArgs e)
        {
            RedrawCurrentTab();
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /*** ultimately we don't care about dateString or location; we just
         * send back a pass-along value to the obj that hooked us in.
         * if the user goes on after seeing his highscore then we should
         * send back null ***/
        void selectButton_Click(object sender, EventArgs e)
        {
            // SelectedIndex is 0-based and GetListRowAtRank expects a rank, so 1 is added; with no
            // row selected, -1 becomes rank 0, the lookup at index -1 fails and scoreRow ends up
            // null.
            if (output.venue == OUTPUT.LOCAL)
            {
                // pick row out of list
                output.scoreRow = GetListRowAtRank(m_sbPlayer, scoreListBox.SelectedIndex + 1);
            }
            else
            {
                // pick row out of list
                output.scoreRow = GetListRowAtRank(m_sbInternet, scoreListBox.SelectedIndex + 1);
            }
            // get here then return
            this.Close();
        }

        // p_row is assumed 1-based
        public String[] GetListRowAtRank(ScoreBoard p_sb, int p_row)
        {
            // Any failure, such as a rank out of range or a missing column, yields null rather
            // than an exception. The result order is nickname, location, score, seed, date, which
            // differs from the displayed column order.
            try
            {
                string[] rst = new string[5];
                rst[0] = (String)p_sb.boardRows[p_row - 1]["nickname"];
                rst[1] = (String)p_sb.boardRows[p_row - 1]["location"];
                rst[2] = (String)p_sb.boardRows[p_row - 1]["score"];
                rst[3] = (String)p_sb.boardRows[p_row - 1]["seed"];
                rst[4] = (String)p_sb.boardRows[p_row - 1]["date"];
                return rst;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // handle changes in selection on pile list
        void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing another pile drops any score row picked for the previous one, so replay and
            // scoreRow start cleared.
            m_sbInternet.LoadBoard();
            output.scoreRow = null;
            output.replay = false;
            if (listView1.SelectedIndices.Count > 0)
            {
                // SelectedIndices[0] is valid in the pile arrays because list items were created
                // from them in the same order; MultiSelect is off, so there is at most one index.
                m_strCurrentPileSelection = m_astrPileFileNames[listView1.SelectedIndices[0]];
                m_sbPlayer.board = m_strCurrentPileSelection;
                m_sbInternet.board = m_strCurrentPileSelection;
                /* and output */
                output.pileFileName = m_astrPileFileNames[listView1.SelectedIndices[0]];
                output.pileName = m_astrPileNames[listView1.SelectedIndices[0]];
                /* update the visible scoreboard */
                RedrawCurrentTab();
            }
            else
            {
                output.pileFileName = "";
            }
        }

        int parsePileList(String p_strPileList)
        {
            string[] aLines, aFields;
            IEnumerator e;
            int row;

            // trim end of file, break into seperate lines
            aLines = p_strPileList.TrimEnd("\r\n".ToCharArray()).Split('\n');

            e = aLines.GetEnumerator();
            row = 0;

            m_astrPileNames = new String[aLines.Length];
            m_astrPileFileNames = new String[aLines.Length];

            while (e.MoveNext())
            {
                // Splitting on tab and CR turns "a.txt\tFour\r" into "a.txt", "Four" and an empty
                // field; lines with fewer than two fields still use up a row and leave its slots
                // null.
                aFields = ((String)e.Current).Split("\t\r".ToCharArray());
                if (aFields.Length >= 2)
                {
                    m_astrPileFileNames[row] = aFields[0];
                    m_astrPileNames[row] = aFields[1];
                }
                row++;
            }
            return row;
        }

        void LoadListImageItems()
        {
            int i;

            // The item count follows m_astrPileNames, while ImageIndex i relies on the i-th Add
            // below, so images and items stay aligned only if both are added in a single pass.
            listViewItems = new ListViewItem[m_astrPileNames.Length];

            for (i = 0; i < m_astrPileNames.Length; i++)
            {
                listViewItems[i] = new ListViewItem();
                listViewItems[i].ImageIndex = i;
                listViewItems[i].Text = m_astrPileNames[i];
                imageList.Images.Add(m_aPileBitmaps[i]);
            }
        }

        // create pile pictures from pile short names
        Bitmap[] createPilePictures()
        {
            Bitmap[] rtn;
            IEnumerator e;
            int i;

            rtn = new Bitmap[m_astrPileFileNames.Length];
            e = m_astrPileFileNames.GetEnumerator();
            i = 0;
            while (e.MoveNext())
            {
                rtn[i] = createPilePicture((String)e.Current);
                i++;
            }
            return rtn;
        }

        Bitmap createPilePicture(String p_strPileDescName)
        {
            // The thumbnail is 100 by 65 pixels, matching imageList.ImageSize, so the image list
            // shows it without rescaling.
            Bitmap pbmp = new Bitmap(100, 65);
            Graphics pbmpG = Graphics.FromImage(pbmp);

            ResourceLoader rcache = new ResourceLoader();

            // read resources outside of the loop; this should speed up drawing
            String pile = rcache.LoadText(p_strPileDescName);
            Bitmap bitmap = rcache.LoadBitmap("minicard.bmp");

            // The Random is passed to LayoutReader, but only the first PrescribedPoints positions
            // are drawn.
            Random rnd = new Random(); // sow no seeds yet because we don't care 
            LayoutReader lreader = new LayoutReader(pile, rnd);
            Point[] apt = lreader.GetAllPoints();

            {
                int i;
                for (i = 0; i < lreader.PrescribedPoints; i++)
                {
                    /* translate point into something senseable */
                    int x, y;
                    // Layout coordinates are scaled by fixed factors into the thumbnail; for
                    // example X = 100 gives 15 and Y = 100 gives 16, and the card is then drawn 5
                    // pixels further right, at (20, 16).
                    x = (int)(apt[i].X * 0.15151516f);
                    y = (int)(apt[i].Y * 0.16483517f);

                    pbmpG.DrawImage(bitmap, x + 5, y);
                }
            }
            pbmpG.Dispose();
            bitmap.Dispose();

            return pbmp;
        }

        void RedrawCurrentTab()
        {
            // Handle creates the window if it does not exist yet; the Graphics is released after
            // each draw because it is obtained again on every redraw.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
                DrawScoreTab(g);
        }

        void DrawScoreTab(Graphics p_g)
        {
            /* draw background */
            p_g.DrawImage(backgroundImage, new Point(0, 0));
            /* draw title */
            if (output.venue == OUTPUT.INTERNET)
            {
                // The title is centered over the 596-pixel score area, which starts 160 pixels in;
                // a 300-pixel title gives (596 - 300) / 2 + 160 = 308.
                p_g.DrawImage(titleInternetHighs, new Point(((596 - titleInternetHighs.Width) / 2) + 160, 26));
            }
            else
            {
                p_g.DrawImage(titleLocalHighs, new Point(((596 - titleLocalHighs.Width) / 2) + 160, 26));
            }
            /* draw the scores*/
            if (output.venue == OUTPUT.LOCAL)
            {
                // Pointing the shared ScoreboardUI at the board for the current venue makes the
                // list box draw that board's rows.
                scoreboardUI.setScoreboard(ref m_sbPlayer);
            }
            else
            {
                scoreboardUI.setScoreboard(ref m_sbInternet);
            }

            /* address line */
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            p_g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            using (Font font = new Font("arial", 12f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (SolidBrush brush = new SolidBrush(System.Drawing.Color.White))
                p_g.DrawString("Select a previous game to replay the identical deal", font, brush, new Rectangle(162, 67, 596, 15), sf);
            sf.Dispose();
        }

        // User clicked on clear scores, than ok. 
        // Clear score board for current pile, and than update display
        void clearScoreBoard_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove all scores from this board?", "Remove scores", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Only the local board for the pile currently selected is reset; the Internet
                // board is never changed here.
                m_sbPlayer.ResetBoardScores(m_strCurrentPileSelection);
                RedrawCurrentTab();
            }
        }

        void internetScoresRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (internetScoresRadio.Checked)
            {
                output.venue = OUTPUT.INTERNET;
            }
            else
            {
                output.venue = OUTPUT.LOCAL;
            }

            m_sbInternet.LoadBoard();

            // The score UI is built anew with the column set of the venue.
            scoreListBox.DrawItem -= new DrawItemEventHandler(scoreboardUI.Event);
            // Without the removal above, the old UI would keep its DrawItem subscription and draw
            // alongside the new one.
            CreateScoreboardUI();

            /* set button visibility based on venue */
            SetControlBehaviour();

            RedrawCurrentTab();

        }

        void boardSelectRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (localScoresRadio.Checked)
            {
                output.venue = OUTPUT.LOCAL;
            }
            else
            {
                output.venue = OUTPUT.INTERNET;
            }

            SetControlBehaviour();
            RedrawCurrentTab();

        }

        void scoreListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (output.venue == OUTPUT.LOCAL)
            {
                // SelectedIndex is used directly as a 0-based row; an empty score marks an unused
                // row, and clicking it leaves replay unchanged.
                if ((String)m_sbPlayer.boardRows[scoreListBox.SelectedIndex]["score"] == "")
                    return;
            }
            else
            {
                if ((String)m_sbInternet.boardRows[scoreListBox.SelectedIndex]["score"] == "")
                    return;

            }
            output.replay = true;
        }
    }
}
