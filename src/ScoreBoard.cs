namespace _52Pickup
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
	using System.Text;
	using System.Xml;

	/// <summary>
	/// This class utilizes an xml file as the storage location for all 
	/// scores made for this game.  The scores are tied to boards, which
	/// are created in the top scores page. 
	/// </summary>
	public class ScoreBoard
	{
		/// <summary>
		/// Names for the LoadBoard argument: KEEPALIVE keeps the loaded document for editing,
		/// LETDIE drops it after reading.
		/// </summary>
		private const Boolean KEEPALIVE = true;
		private const Boolean LETDIE = false;
		private String	m_strFileName;
		private String	m_strCurrentBoard;
		
		// Make as many rows as scores may be saved, for all possible boards.
		private Hashtable[] m_htBoardList;
		/// <summary>
		/// The row array is sized from this value once, in Init. The MaxRank setter changes only
		/// this field and does not resize the rows.
		/// </summary>
		private int		m_iMaxRanking = 100;
		private int		m_iSelectionIndex;
		private int		m_iNumScores;
		private Boolean	m_bLive;
		
		// Note: we hang onto the file stream and DOM to keep it alive and avoid
		//       the overheard of loading and parsing it for each usage.
		//       We'll also save that information in member variables to enable
		//       sharing.
		private FileStream		m_fsXML;
		private XmlDocument		m_xmlDoc;

		/// <summary>
		/// This is true only after LoadBoard(true) succeeds. Close and LoadBoard(false) set it back
		/// to false.
		/// </summary>
		public Boolean live
		{
			get	{ return m_bLive; }
		}
		public String board
		{
			get { return m_strCurrentBoard; }
			// Setting the board reloads the rows from the file at once, without keeping the
			// document.
			set
			{
				m_strCurrentBoard = value;
				LoadBoard();
			}
		}
		public int MaxRank
		{
			get { return m_iMaxRanking; }
			set { m_iMaxRanking = value; }
		}
		public int selectedIndex
		{
			get{ return m_iSelectionIndex; }
		}
		public int numScores
		{
			get { return m_iNumScores; }
		}


		/// <summary>
		/// Row i holds rank i+1, under the keys nickname, location, score, seed, date and
		/// datestring. A rank with no entry is an empty Hashtable.
		/// </summary>
		public Hashtable[]	boardRows { get {return m_htBoardList; } }
		
		/// <summary>
		/// Create a scoreboard based on a particular file.  This is for when
		/// you *only* wish to prepare differen boards, without yet reading them.
		/// </summary>
		public ScoreBoard(String p_strFileName)
		{
			Init( p_strFileName );
		} // end constructor( fileName )

		/// <summary>
		/// Create a scoreboard based on a particular file AND a particular board name.
		/// This constructor will immediately read the data and create the table rows.
		/// </summary>
		public ScoreBoard(String p_strFileName, String p_strBoard)
		{
			// The board name must be set before LoadBoard, because the XPath query is built from
			// it.
			m_strCurrentBoard = p_strBoard;
			Init( p_strFileName );
			LoadBoard();
		} // end constructor( fileName )

		
		/// <summary>
		/// Initialize the score board.
		/// </summary>
		/// <param name="p_strFileName">XML file to use for information.</param>
		private void Init( String p_strFileName)
		{
			m_htBoardList = new Hashtable[ m_iMaxRanking ];
			// A missing file gets a bare scores root element, so later loads have a document to
			// parse.
			if( false == File.Exists( p_strFileName ) )
			{
				MakeEmptyXMLScoreFile( p_strFileName );
			}

			m_strFileName = p_strFileName;
			
			m_iSelectionIndex = 0;
			m_bLive = false;
			// Every row is allocated here, so a lookup on any row below MaxRank never hits a null
			// row.
			for( int i=0 ; i<m_iMaxRanking; m_htBoardList[i++] = new Hashtable( 5 ) );
		} // end method Init

		/// <summary>
		/// The following version of the load assumes that we might be
		/// loading the table for the first time or that we'd like to not
		/// keep the file in memory for further reuse.
		/// </summary>
		public Boolean LoadBoard()
		{
			Boolean bSuccess = true;
			if( null == LoadBoard( false ) )
			{
				bSuccess = false;
			}
			return bSuccess;
		} // end method LoadBoard

		/// <summary>
		/// Here is the extended version which allows the callee to indicate
		/// whether to keep the file open (in case we want to add a new score)
		/// or to not, in case we only care about reading.
		/// </summary>
		public XmlDocument LoadBoard(Boolean p_bKeepAlive)
		{
			// Rows from an earlier board are cleared before reading. On a failure they hold only
			// what was read before it.
			ClearHashBoard();
			try
			{
				m_fsXML = new System.IO.FileStream( m_strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
				if( null == m_fsXML )
				{
					return null;
				}
				
				// Now read the thing into memory:
				Byte[] bydata = new Byte[m_fsXML.Length];
				UTF8Encoding utf8 = new UTF8Encoding( true );
				m_fsXML.Read( bydata, 0, bydata.Length );
				
				if( 0 == bydata.Length )
				{
					m_fsXML.Close();
					MakeEmptyXMLScoreFile( m_strFileName );
					return null;
				}

				if( null == m_xmlDoc )
				{
					m_xmlDoc = new XmlDocument();
					// With no resolver, external resources such as DTDs or entities are not
					// fetched while the document loads.
					m_xmlDoc.XmlResolver = null;
				}
				// A file saved with a byte order mark keeps it as the first character, which
				// LoadXml does not take.
				m_xmlDoc.LoadXml( utf8.GetString( bydata ).TrimStart( '\uFEFF' ) );
				// Only board elements directly under the root are searched. The order of rank
				// elements in the file does not matter, because the position attribute decides the
				// row.
				XmlNodeList theNodes = m_xmlDoc.DocumentElement.SelectNodes("child::board[attribute::name=" + XPathString( m_strCurrentBoard ) + "]/child::rank");
				IEnumerator enumNodes = theNodes.GetEnumerator();
				Int32 iPosition;
				Int32 iCount = 0;
				DateTime dt;

				XmlNode curNode;
				
				while( enumNodes.MoveNext() )
				{
					curNode = (XmlNode) enumNodes.Current;
					// Positions in the file are 1-based and rows are 0-based, so position 1 goes
					// to row 0. A position outside 1..MaxRank throws, which the catch below
					// handles.
					iPosition =  Convert.ToInt32( curNode.Attributes.GetNamedItem("position").Value ) - 1;
					m_htBoardList[ iPosition ]["nickname"] = curNode["nickname"].InnerText; 
					m_htBoardList[ iPosition ]["location"] = curNode["location"].InnerText;
					m_htBoardList[ iPosition ]["score"] = curNode["score"].InnerText;
					m_htBoardList[ iPosition ]["seed"] = curNode["seed"].InnerText;
					m_htBoardList[ iPosition ]["date"] = curNode["date"].InnerText;
					// The date element holds DateTime ticks. The display form is month
					// abbreviation, two-digit day and four-digit year. An empty date gives an
					// empty datestring.
					if( curNode["date"].InnerText != "" )
					{
						dt = new DateTime( Convert.ToInt64( curNode["date"].InnerText ) );
						m_htBoardList[ iPosition ]["datestring"] = dt.ToString("MMM dd, yyyy");
					}
					else
					{
						m_htBoardList[ iPosition ]["datestring"] = "";
					}

					// numScores is the highest position seen, not the number of rank elements.
					// Positions 1, 2 and 5 give 5.
					if( iPosition+1 > iCount )
					{
						iCount = iPosition+1;
					}
				} // end for each node in the list

				m_iNumScores = iCount;
				m_fsXML.Close();
			} // in case we messed something up...
			catch (Exception exc )
			{
				// Any failure, such as malformed XML, a missing child element or a non-numeric
				// position, shows this warning and returns null instead of propagating.
				if( null != m_fsXML )
				{
					m_fsXML.Close();
				}
				MessageBox.Show("Warning (but you can keep playing, it more concerns the developers than the players): " + exc.Message);
				return null;
			} // catch that exception and keep going.

			// With KEEPALIVE the document stays in m_xmlDoc, so SaveNewScore and ResetBoardScores
			// can edit and save it. With LETDIE the next load builds a new XmlDocument.
			if( LETDIE == p_bKeepAlive )
			{
				m_bLive = false;
				m_xmlDoc = null;
				m_fsXML = null;
			} // if we don't count on using it later, don't leave stuff lying around
			else
			{
				m_bLive = true;
				return m_xmlDoc;
			} // otherwise both save it for later use and share it in the return
			return null;
		} // end method LoadBoard

		/// <summary>
		/// When an application ends, it's a *good* idea to call this method
		/// to tell the object to release its resources - files, etc.
		/// </summary>
		public void Close()
		{
			// LoadBoard has already closed the stream, so this only clears the flag and the
			// reference. m_xmlDoc is kept.
			m_bLive = false;
			m_fsXML = null;
		} // end method Close

		/// <summary>
		/// Clean out the hashtables in preparation for the load
		/// </summary>
		private void ClearHashBoard()
		{
			foreach( Hashtable ht in m_htBoardList )
			{
				ht.Clear();
			} // do it for each row.
		} // end method ClearHashBoard

		/// <summary>
		/// Return the rank the new score would reach on the board, or 0 if none.
		/// </summary>
		public virtual int CheckScore(int p_iScore)
		{
			// A row with no entry converts to 0, so it counts as beaten only by a positive score.
			// Equal scores do not beat each other, so a tie ranks below the existing entry.
			// Example: MaxRank 100, rows 90, 80, 70, then 97 empty rows, and a score of 75. It
			// beats 97 + 1 = 98 rows, giving rank 100 - 98 + 1 = 3. If nothing is beaten, the
			// result is 0.
			int iRank = 0;
			int iBeatThese = 0;
			// Examine each score in the high score listing
			for( int iStep = 0; iStep < this.MaxRank; iStep++ )
			{
				try
				{
					if( (String) m_htBoardList[iStep]["score"] == "" )
					{
						iBeatThese++;
					}
						// Do the following if a player has a better score...
					else if( p_iScore > Convert.ToInt32( m_htBoardList[iStep]["score"] ) )
					{
						// This increment just indicates in which rank this score has scored.
						iBeatThese++;
					}
				}
				catch( FormatException )
				{
					// This means there must be an empty spot in the range of values, b/c
					// the played wins automatically in this case.
				}
			} // end for each rank

			// Return the score's rank, but only if it's been beat...
			if( iBeatThese > 0 )
				iRank = this.MaxRank - iBeatThese + 1;
			
			return iRank;
		} // end CheckScore - simple comparison of int's, not card or job scores.

		/// <summary>
		/// Take an array of info which is:
		///	p_astrScoreInfo[0] nickname
		///	p_astrScoreInfo[1] location
		///	p_astrScoreInfo[2] score
		///	p_astrScoreInfo[3] seed
		///	p_astrScoreInfo[4] today's date
		/// </summary>
		/// <param name="p_astrScoreInfo">The input array of data.</param>
		/// <param name="p_iRank">Place on the leaderboard's rank.</param>
		/// <returns>True if worked, otherwise false.</returns>
		public virtual Boolean SaveNewScore( String[] p_astrScoreInfo, int p_iRank )
		{
			// A rank outside 1..MaxRank is rejected before the file is touched.
			if( p_iRank < 1 || p_iRank > this.MaxRank )
			{
				return false;
			}
			// This reload keeps the document in m_xmlDoc, because the steps below edit it in
			// place. A file that can't be read is not saved over.
			if( null == LoadBoard( KEEPALIVE ) )
			{
				return false;
			}
			XmlNode rootNode = m_xmlDoc.DocumentElement;
			XmlNode newNode;
			
			// The board is ensured before shifting, so the new rank always has a parent to join.
			ConfirmOrCreateBoardNode( m_strCurrentBoard );

			// First, increment old values by one rank
			for( int iStep = this.MaxRank; iStep >= p_iRank; iStep-- )
			{
				try
				{
					// The loop walks from the bottom rank up, so each entry moves into a position
					// already vacated. Inserting at rank 3 with 5 entries moves 5 to 6, then 4 to
					// 5, then 3 to 4. An entry at MaxRank moves to MaxRank+1.
					newNode = rootNode.SelectSingleNode("child::board[@name=" + XPathString( m_strCurrentBoard ) + "]/rank[@position='" + iStep +"']");
					// It's OK if we fail to find a node - that one is empty
					if( null == newNode )
					{
						continue;
					}
					newNode.Attributes.GetNamedItem("position").Value = Convert.ToString( iStep+1 );
				} // end try to catch potential exc
				catch ( NullReferenceException ) 
				{
					break;
				}
			} // end for each node

			// Now, remove the node that dropped off the board (now rank MaxRank+1)
			if( rootNode.SelectSingleNode( "child::board[@name=" + XPathString( m_strCurrentBoard ) + "]/rank[@position='" + (this.MaxRank+1) + "']" ) != null )
			{
				// The entry pushed to MaxRank+1 is removed, so a board never keeps more than
				// MaxRank ranks.
				rootNode.SelectSingleNode( "child::board[@name=" + XPathString( m_strCurrentBoard ) + "]" ).RemoveChild( rootNode.SelectSingleNode( "child::board[@name=" + XPathString( m_strCurrentBoard ) + "]/rank[@position='" + (this.MaxRank+1) + "']" ) );
			} // end if a node fell off the end of the board
			
			// Create the new rank node
			XmlNode nickname, location, score, seed, datetime;
			XmlNode rankRoot = m_xmlDoc.CreateNode( XmlNodeType.Element, "rank", "");

			// Add the "position" attribute
			XmlAttribute xA = m_xmlDoc.CreateAttribute( "position" );
			// The new entry takes p_iRank, which the shift above has left free.
			xA.Value = Convert.ToString( p_iRank );
			rankRoot.Attributes.Append( xA );

			// Save the players nickname
			nickname = m_xmlDoc.CreateNode(XmlNodeType.Element,"nickname","");
			// p_astrScoreInfo must have at least five elements. A shorter array throws here,
			// outside any catch.
			nickname.InnerText = p_astrScoreInfo[0];
			// InsertAfter with a null reference node inserts as the first child, so the children
			// end up stored in reverse order. Readers find them by element name, so the order does
			// not matter.
			rankRoot.InsertAfter( nickname, null );
			
			// Create a tag for the score location
			location = m_xmlDoc.CreateNode( XmlNodeType.Element, "location",		"" );
			location.InnerText = p_astrScoreInfo[1];
			rankRoot.InsertAfter( location, null );

			// Create a tag for the score
			score = m_xmlDoc.CreateNode( XmlNodeType.Element, "score",	"" );
			score.InnerText = p_astrScoreInfo[2];
			rankRoot.InsertAfter( score, null );

			// Create a tag for the seed
			seed = m_xmlDoc.CreateNode( XmlNodeType.Element, "seed",		"" );
			seed.InnerText = p_astrScoreInfo[3];
			rankRoot.InsertAfter( seed, null );

			// Create a tag for the date
			datetime = m_xmlDoc.CreateNode( XmlNodeType.Element, "date",		"" );
			// This must be a tick count as text, because LoadBoard parses it with Convert.ToInt64.
			datetime.InnerText = p_astrScoreInfo[4];
			rankRoot.InsertAfter( datetime, null );

			// Add it to the board.
			rootNode.SelectSingleNode("child::board[@name=" + XPathString( m_strCurrentBoard ) + "]").InsertAfter( rankRoot, null );

			/* The one thing necessary in this application is to save back to the file */
			m_xmlDoc.Save( m_strFileName );
			// The rows are not reloaded here, so boardRows shows the board as it was before the
			// save until the next LoadBoard.
			Close();
			// The entries shifted down stop at MaxRank, and a rank past the last one becomes the
			// highest position.
			m_iNumScores = Math.Min( Math.Max( m_iNumScores+1, p_iRank ), this.MaxRank );
			return true;
		} // end method

		/// <summary>
		/// Here's a quickie boat with plenty of rum.  Check to see if we have
		/// this board already.  If not, create it.  If we *do* create a new one,
		/// then *append* it to the end of the DOM for easier access.
		/// </summary>
		private void ConfirmOrCreateBoardNode( String p_strBoard )
		{
			// m_xmlDoc must already hold a document loaded with KEEPALIVE.
			XmlNode rootNode = m_xmlDoc.DocumentElement;
			if (rootNode.SelectSingleNode("child::board[@name=" + XPathString( p_strBoard ) + "]") != null)
			{
				// OK, we already have it; don't need to do anything.
				return;
			} // end if we have the right board already
			
			// OK, we *didn't* find it.  So we must need to create it.
			XmlNode boardRoot = m_xmlDoc.CreateNode( XmlNodeType.Element, "board", "");
			XmlAttribute name = m_xmlDoc.CreateAttribute( "name" );
			name.Value = p_strBoard;
			boardRoot.Attributes.Append( name );

			// This time we need to actually add it, b/c it was *not* done automatically.
			rootNode.InsertBefore( boardRoot, null );
			return;
		} // end method ConfirmOrCreateBoardNode

		/// <summary>
		/// The board name as an XPath string literal, in the quotes that it does not hold.
		/// </summary>
		private static String XPathString( String p_strBoard )
		{
			return p_strBoard.Contains( "'" ) ? "\"" + p_strBoard + "\"" : "'" + p_strBoard + "'";
		} // end method XPathString

		/// <summary>
		/// Do what it says: simply remove all high scores from this board.
		/// </summary>
		public virtual Boolean ResetBoardScores( String p_strBoard )
		{
			// The document must stay in memory, because the loop edits it before saving.
			if( null == LoadBoard( KEEPALIVE ) )
			{
				return false;
			}
			XmlNode rootNode = m_xmlDoc.DocumentElement, newNode;
			
			// Empty the values of each rank
			for( int iStep = 1; iStep <= this.MaxRank; iStep++ )
			{
				try
				{
					// Rank elements are kept and only their children are emptied, so after the
					// reload numScores still counts them and CheckScore sees empty score text.
					// This query uses the descendant axis from the document, unlike the child axis
					// used elsewhere.
					rootNode = m_xmlDoc.SelectSingleNode("descendant::board[@name=" + XPathString( p_strBoard ) + "]/rank[@position='" + iStep +"']");
					newNode = m_xmlDoc.CreateNode("element","nickname","");
					newNode.InnerText = "";
						// Replace whatever it was with an empty value
					if( null != rootNode )
						rootNode.ReplaceChild( newNode, rootNode.SelectSingleNode("nickname") );

					newNode = m_xmlDoc.CreateNode("element","location","");
					newNode.InnerText = "";
					// Replace whatever it was with an empty value
					if( null != rootNode )
						rootNode.ReplaceChild( newNode, rootNode.SelectSingleNode("location") );

					newNode = m_xmlDoc.CreateNode("element","score","");
					newNode.InnerText = "";
					// Replace whatever it was with an empty value
					if( null != rootNode )
						rootNode.ReplaceChild( newNode, rootNode.SelectSingleNode("score") );

					newNode = m_xmlDoc.CreateNode("element","seed","");
					newNode.InnerText = "";
					// Replace whatever it was with an empty value
					if( null != rootNode )
						rootNode.ReplaceChild( newNode, rootNode.SelectSingleNode("seed") );

					newNode = m_xmlDoc.CreateNode("element","date","");
					newNode.InnerText = "";
					// Replace whatever it was with an empty value
					if( null != rootNode )
						rootNode.ReplaceChild( newNode, rootNode.SelectSingleNode("date") );

				} // end try to catch potential exc
				catch ( NullReferenceException )
				{
					break;
				}
			} // end for each node

			/* End of upadte for xml stuff */
			m_xmlDoc.Save( m_strFileName );
			Close();
			// The emptied entries are reloaded into the rows, and this load drops the document
			// again.
			LoadBoard();
			return true;
		} // end method ResetBoardScores

		/// <summary>
		/// If no scores have been written yet then we can create the empty file
		/// that goes along with the expectations of the application.
		/// </summary>
		private void MakeEmptyXMLScoreFile( String p_fname )
		{
			// StreamWriter overwrites any existing file, leaving only the root element.
			TextWriter tw = new StreamWriter( p_fname );
			tw.WriteLine("<scores />\n");
			tw.Close();
		} // end MakeEmptyXMLScoreFile
		
		
		/// <summary>
		/// Format the contents of the ScoreBoard as "nickname\tscore" lines.
		/// </summary>
		public virtual String[] GetScoreList()
		{
			// There is one line per rank. Empty rows produce a lone tab, because a missing key
			// reads as null and both null values format as empty text.
			String[] strScoreList = new String[ m_iMaxRanking ];
			
			IEnumerator iEnum = m_htBoardList.GetEnumerator();
			int i = 0;
			while( true == iEnum.MoveNext() )
			{
				strScoreList[i++] = ((Hashtable) iEnum.Current )["nickname"] + "\t" + Convert.ToString( ((Hashtable) iEnum.Current )["score"]);
			} // end formatting data for list box

			return strScoreList;
		} // end GetScoreBoard()

		/// <summary>
		/// Gets just the high score, best for the exco list.
		/// </summary>
		public Int32 GetHighScore()
		{
			Int32 iHigh = 0;
			try
			{
				// A missing score converts to 0. Empty score text throws FormatException, which is
				// caught, so it also gives 0.
				iHigh = Convert.ToInt32( (m_htBoardList[0])["score"] );
			}
			catch( SystemException )
			{
				iHigh = 0;
			}
			return iHigh;
		} // end GetHighScore

		/// <summary>
		/// Gets just the nickname of the high score's player.
		/// </summary>
		public String GetHighScorePlayer()
		{
			try
			{
				// After Init the array always has MaxRank rows. An empty top row yields null,
				// because a missing Hashtable key reads as null.
				if( m_htBoardList.Length > 0 )
				{
					return (String) (m_htBoardList[0])["nickname"];
				}
				else
				{
					return null;
				}
			}
			catch( SystemException )
			{
				return null;
			}
		} // end GetHighScorePlayer

		/// <summary>
		/// Gets just the low score, mostly used for comparison w/new score.
		/// </summary>
		public Int32 GetLowScore()
		{
			Int32 iLow = 0;
			try
			{
				// Row MaxRank-1 is the last rank. Until the board is full it is empty and reads as
				// 0.
				iLow = Convert.ToInt32( (m_htBoardList[this.MaxRank-1])["score"] );
			}
			catch( SystemException )
			{
				iLow = 0;
			}
			return iLow;
		} // end GetLowScore

	} // end class ScoreBoard
} // end namespace _52Pickup
