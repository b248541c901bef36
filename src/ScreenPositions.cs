using System;
using System.Collections;
using System.Drawing;

namespace _52Pickup
{
	/// <summary>
	/// This struct describes and aids in the calculation of a positioned card's
	/// place on the screen and its functional usage.
	/// </summary>
	public struct PlaceDesc
	{
		public int					xposit;		// x pos of card
		public int					yposit;		// y pos of card
		public int					zposit;		// z pos of card
		public int					state;		// can be: empty, 0; open, 1; covered, 3
		public Card					card;		// the card that sits on the place card.
		public bool					inUse;		// if true then, the position is still useable.
		public int					index;

		/// <summary>
		/// Set the position of the card and initialize the other values.
		/// </summary>
		/// <param name="x">horizontal position of place</param>
		/// <param name="y">vertical position of place</param>
		public void SetPlace( int x, int y )
		{
			// SetScreenPositions calls this for each layout point, clearing the card and state, so
			// positions must be set before cards are laid.
			xposit = x;
			yposit = y;
			zposit = 0;
			inUse = true;
			state = 0;
			card = null;
		} // end method SetPlace

		/// <summary>
		/// Return the card to the calee and make this place unoccupied.
		/// </summary>
		public Card RemoveCard()
		{
			// PlaceDesc is a struct. Called on an array element this changes the stored place, but
			// called on a copy, such as the result of GetPlace, it changes only that copy.
			Card c = card;
			card = null;
			zposit = 0;
			state = 0;
			return c;
		} // end method RemoveCardFromPlace

		/// <summary>
		/// This method is like "removecardfromplace" but it:
		/// removes the available location of this card's place; making it unusable for game purposes.
		/// </summary>
		public Card DecommissionPlace()
		{
			Card c = this.RemoveCard();
			// The index field is left as it was. Only inUse marks the place as retired.
			xposit = yposit = zposit = 0;
			inUse = false;
			return c;
		} // end method DecommissionPlace
	} // end struct PlaceDesc


	/// <summary>
	/// Place(s) that can hold cards on the sceen.  This class can encapsulate
	/// the data and extrapolation stuff that thise functionality requires.
	/// Important: only very basic functionality for adding/removing cards
	/// from the position is done here; to use the positions in a gaming
	/// context there needs to be an extended definition of the empty pos'n.
	/// </summary>
	public class ScreenPositions: IEnumerable 
	{
		/// <summary>
		/// Every array here has this fixed length, so neither MaxPositionsUsed nor the number of
		/// layout points may exceed it.
		/// </summary>
		public const int MAX_PLACES = 500; // should never be *more* places than cards in a full game

		private Point[]			m_ptPoints = new Point[ MAX_PLACES ];
		private LayoutReader	m_lr;
		private PlaceDesc[]		m_Places = new PlaceDesc[ MAX_PLACES ];
		private int				m_iCardsLaid;
		/// <summary>
		/// Entry k holds the place index of the k-th card still laid, in laying order, counting
		/// from 0. The value -1 means no card.
		/// </summary>
		private int[]			m_iPile = new int[ MAX_PLACES ];
		private int				m_iXOffset = 0;
		private int				m_iYOffset = 0;
		private int				m_iMaxPositionsUsed;
		private int				m_iPileID;


		/// <summary>
		/// Emulator for the first time you want to go through the entire pile
		/// of ScreenPositions in order.  See the class "ScreenPositionsEnumerator"
		/// for more details.
		/// </summary>
		/// <returns>A simple enumerator</returns>
		public IEnumerator GetEnumerator()
		{
			// Arrays are reference types, so the enumerator reads the live array. It runs over all
			// MAX_PLACES entries and yields boxed copies of each place.
			return new ScreenPositionsEnumerator( ref m_Places );
		}

		/// <summary>
		/// Same as above, but enumerates per pile in its ordered position.
		/// </summary>
		public IEnumerator GetPileEnumerator()
		{
			// This yields places in the order their cards were laid, skipping pile slots that hold
			// -1.
			return new ScreenPositionsPileEnumerator( ref m_Places, ref m_iPile );
		}
		
		/// <summary>
		/// Return one of the positions w/all associated info, notice
		/// that this returns a *copy* of the object, thus changes to
		/// the return value will not persist.
		/// </summary>
		/// <param name="p_iWhi">The index of the place</param>
		public PlaceDesc GetPlace( int p_iWhi )
		{
			return m_Places[p_iWhi];
		} // end method GetPlace

		/// <summary>
		/// Create a new place for a card to sit on, the caller must call
		/// the "SetScreenPositions" before using any of the other properties
		/// in this object, or they will result in bogus values.
		/// The caller also can "specify" a new player/pile id or use the
		/// default, which is good for single player situations.
		/// </summary>
		public ScreenPositions( int p_pileID )
		{
			m_iPileID = p_pileID; // allow for an id of 0, if you want it without tampering
			ClearCards();		// this'll do the rest of the initialization.
		} // end constructor

		/// <summary>
		/// Clean up what may have happened, or may not have ('tis 2 AM)
		/// </summary>
		public void ClearCards()
		{
			this.m_iCardsLaid = 0;
			for( int i=0; i<MAX_PLACES; i++ )
			{
				// Calling this on the array element clears the stored place in place. Positions,
				// inUse and index are kept.
				m_Places[i].RemoveCard();
				m_iPile[i] = -1;
			} // end erase stuff
		} // end method ClearCards

		/// <summary>
		/// Place this card at random on one of the free positions on the board, indexed as the PlayingArea
		/// dictates.  A null card is not placed at all and yields -1.
		/// </summary>
		/// <param name="p_card">The card to be placed</param>
		/// <param name="p_random">A random object to find a spot for the card on the playing area</param>
		/// <returns>The place on the visible playing area which was occupied.</returns>
		public int LayCardRandomly( Card p_card, Random p_random )
		{
			int iWhi;
			// At least one empty place below MaxPositionsUsed is required, because the loop
			// retries random places until it finds one.
			if( GameStatus.state == GameStates.TUTORIAL )
			{ // return right away w/no scrambling or intermediate stuff
				if( null == p_card )
				{
					return -1;
				}
				do
				{
					iWhi = p_random.Next(m_iMaxPositionsUsed);
				} while( m_Places[iWhi].state != (int) PlaceStates.EMPTY );
				m_iPile[m_iCardsLaid] = iWhi;
				m_Places[iWhi].card = p_card;
				m_Places[iWhi].state = (int) PlaceStates.OPEN;
				// zposit is the 1-based laying order. IsCardOverlapped uses it to tell which of
				// two cards is on top.
				m_Places[iWhi].zposit = ++m_iCardsLaid;
				m_Places[iWhi].index = iWhi;
				return iWhi;
			} // end if we're doing a tutorial, don't scramble
			
			// Now for normal action (not tutorial).
			if( null == p_card )
			{
				return -1;
			}
			// The empty places are gathered and one is picked uniformly. If places 0, 2 and 5 are
			// empty, map starts {0, 2, 5} and Next(3) picks one of those three.
			int[] map = new int[ m_iMaxPositionsUsed ];
			int maxfree = 0;
			for( int i=0; i<m_iMaxPositionsUsed; i++ )
			{
				if( m_Places[i].state == (int) PlaceStates.EMPTY )
				{
					map[maxfree++] = i;
				}
			}
			iWhi = p_random.Next( maxfree );
			m_iPile[m_iCardsLaid] = map[iWhi];
			m_Places[map[iWhi]].card = p_card;
			m_Places[map[iWhi]].state = (int) PlaceStates.OPEN;
			m_Places[map[iWhi]].zposit = ++m_iCardsLaid;
			m_Places[map[iWhi]].index = map[iWhi];
			return map[iWhi];
		} // end method LayCardRandomly

		/// <summary>
		/// In most cases you'd use LayCardRandomly, but this was just
		/// easier for some reason or another...
		/// </summary>
		/// <param name="p_iPlace"> The index of the place that will hold the card</param>
		/// <param name="p_card">The card we're putting down, hopefully not null :/ </param>
		public void LayCardAtPlace( int p_iPlace, Card p_card )
		{
			// Unlike LayCardRandomly, the place is taken as given, with no check that it is empty
			// or that the card is not null.
			m_iPile[m_iCardsLaid] = p_iPlace;
			m_Places[p_iPlace].card = p_card;
			m_Places[p_iPlace].state = (int) PlaceStates.OPEN;
			m_Places[p_iPlace].zposit = ++m_iCardsLaid;
			m_Places[p_iPlace].index = p_iPlace;
		} // end method LayCardAtPlace

		/// <summary>
		/// If you wish to hide a card on purpose then lay any of these places bare...
		/// </summary>
		public void HideCard( int p_iPlace )
		{
			// Only the state changes. The card stays at the place.
			m_Places[p_iPlace].state = (int) PlaceStates.COVERED;
		}

		/// <summary>
		/// Show the card if it is now covered by another player or deck...
		/// </summary>
		public void ShowCard( int p_iPlace )
		{
			m_Places[p_iPlace].state = (int) PlaceStates.OPEN;	
		}

		/// <summary>
		/// Remove the card from a spot on our playing area and return
		/// it to the caller so they have control over that card.  This also
		/// marks the spot as being empty.
		/// </summary>
		/// <param name="p_iPlace">The location whose card we are removing</param>
		/// <returns>The card that was at the place</returns>
		public Card RemoveCardFromPlace( int p_iPlace )
		{
			// The place's entry leaves m_iPile, and the cards laid after it move down one slot and
			// one zposit, so the next card laid takes a free slot and the highest zposit.
			int k = Array.IndexOf( m_iPile, p_iPlace, 0, m_iCardsLaid );
			for( ; k >= 0 && k < m_iCardsLaid-1; k++ )
			{
				m_iPile[k] = m_iPile[k+1];
				m_Places[m_iPile[k]].zposit = k+1;
			}
			if( k >= 0 )
				m_iPile[k] = -1;
			m_iCardsLaid--;
			return m_Places[p_iPlace].RemoveCard();
		} // end method

		/// <summary>
		/// We have an array of points that describe our playing field (so far,
		/// always rectangular in shape though).  Put those points"on the map"...
		/// </summary>
		/// <param name="p_ptPoints">The layout of the positions</param>
		public void SetScreenPositions( Point[] p_ptPoints )
		{
			// This uses the current MaxPositionsUsed, which stays 0 until set.
			SetScreenPositions( p_ptPoints, m_iMaxPositionsUsed );
		} // end method SetScreenPositions

		/// <summary>
		/// The caller has decided that the playing area needs to be much smaller (i.e.,
		/// for the tutorial pile0)
		/// </summary>
		/// <param name="p_ptPoints">The layout of the positions</param>
		/// <param name="p_iMaxPositionsUsed">The max allowable place</param>
		public void SetScreenPositions( Point[] p_ptPoints, int p_iMaxPositionsUsed )
		{
			m_lr = new LayoutReader( p_ptPoints );
			this.m_iMaxPositionsUsed = p_iMaxPositionsUsed;
			IEnumerator enumPoints = m_lr.GetEnumerator();
			enumPoints.Reset();
			int i = 0;
			Point pos;
			while( enumPoints.MoveNext() )
			{
				pos = (Point) enumPoints.Current;
				// The offsets are added when the layout is set, so changing XOffset or YOffset
				// later does not move existing places. Places beyond the layout's points keep
				// their old values.
				m_Places[i].SetPlace( pos.X+XOffset, pos.Y+YOffset );
				i++;
			}
			return;
		} // end method SetScreenPositions

		/// <summary>
		/// Gets the item at the place given (null if nothing there).
		/// </summary>
		public Card GetCardAtPlace( int p_iWhiPlace)
		{
			return m_Places[p_iWhiPlace].card;
		}

		/// <summary>
		/// How many cards are on various areas of the table?
		/// </summary>
		public int NumCards
		{
			get { return m_iCardsLaid; }
		}

		/// <summary>
		/// Make as many positions available as needed by the layout object.
		/// This is different than the max that was speced in MAX_PLACES...
		/// </summary>
		public int MaxPositionsUsed
		{
			get	{ return m_iMaxPositionsUsed; }
			set { m_iMaxPositionsUsed = value; }
		}

		/// <summary>
		/// Move away from 0,0 by this much laterally.
		/// </summary>
		public int XOffset
		{
			get { return m_iXOffset; }
			set	{ m_iXOffset = value; }
		} // end property XOffset

		/// <summary>
		/// Move all points down by this much.
		/// </summary>
		public int YOffset
		{
			get { return m_iYOffset; }
			set	{ m_iYOffset = value; }
		} // end property YOffset
		
		/// <summary>
		/// Return the id of this particular playing field (or "pile")
		/// </summary>
		public int ID
		{
			get	{ return m_iPileID; }
		} // end property ID

		/// <summary>
		/// Try to find a card that has been placed at a particular place
		/// on the board.  Note: only places whose "state" is not
		/// PlaceStates.EMPTY are eligible.
		/// Note: if the exposed place has *multiple* cards covering it,
		/// we'll take the last entered, that still matters: that's the
		/// card the user sees.
		/// </summary>
		/// <param name="p_X">An x-ordinate</param>
		/// <param name="p_Y">A y-ordinate</param>
		/// <returns>The place index, or -1</returns>
		public int GetExposedPositionAtLocation( int p_X, int p_Y )
		{
			// Matches are scanned in laying order and each overwrites the last, so the latest-laid
			// card under the point wins. The bounds are half-open: [x, x + Card.width).
			int iPlaceTarget = -1;
			
			// Go through each place on the board, and find the piece w/this position
			for(int iStep=0; iStep<this.MaxPositionsUsed; iStep++ )
			{
				/* The iPile[] lists the cards laid (index) & the "places" the cards were assigned */
				/* Thus, "iPile[iStep]" means "the place where the card requested was assigned" */
				if( this.m_iPile[iStep] >= 0
					&& this.m_Places[this.m_iPile[iStep]].state != (int) PlaceStates.EMPTY
					&& p_X >= this.m_Places[this.m_iPile[iStep]].xposit
					&& p_X < this.m_Places[this.m_iPile[iStep]].xposit + Card.width
					&& p_Y >= this.m_Places[this.m_iPile[iStep]].yposit
					&& p_Y < this.m_Places[this.m_iPile[iStep]].yposit + Card.height)
				{
					iPlaceTarget = this.m_iPile[iStep]; // we found the pos'n, so extract the index
				} // if we got the right spot on the board (1:14 AM)
			} // end for each position on the table

			// In some instances we will have not found the correct card.
			return iPlaceTarget;
			
		} // end method GetExposedPositionAtLocation


		
		/// <summary>
		/// See if this card is overlapped by another (and thus nonclickable)
		/// </summary>
		/// <param name="p_iWhi">The place-ordinate of the card to check</param>
		/// <returns>True if another card lies on top of it</returns>
		public bool IsCardOverlapped( int p_iWhi )
		{
			// A place counts as overlapping when it is not empty, its corner lies within -64..+64
			// horizontally and -89..+89 vertically of this one, and it has a higher zposit. For x
			// = 100 that is 36..164. The place itself never matches, because its zposit is not
			// greater than its own.
			bool bret = false;
			IEnumerator enumer = this.GetEnumerator();
			enumer.Reset();
			while( enumer.MoveNext() )
			{
				if(this.m_Places[p_iWhi].state != (int) PlaceStates.EMPTY
					&& ((PlaceDesc)enumer.Current).state != (int) PlaceStates.EMPTY
					&& ((PlaceDesc)enumer.Current).xposit >= this.m_Places[p_iWhi].xposit - 64
					&& ((PlaceDesc)enumer.Current).xposit < this.m_Places[p_iWhi].xposit + 65
					&& ((PlaceDesc)enumer.Current).yposit >= this.m_Places[p_iWhi].yposit - 89
					&& ((PlaceDesc)enumer.Current).yposit < this.m_Places[p_iWhi].yposit + 90
					&& ((PlaceDesc)enumer.Current).zposit > this.m_Places[p_iWhi].zposit )
				{
					bret = true;
					break;
				} // condition to test card overlaps
			} // end foreach card on the board
			return bret;
		} // end method IsCardOverlapped

		/// <summary>
		/// Gives the index of the card that is strictly "on top"
		/// regardless of whether the card is laid-off or not;
		/// that is, the newest card in the array of cards.
		/// </summary>
		public int GetPhysicalTopCard()
		{
			return 0;
		} // end method GetPhysicalTopCard

		/// <summary>
		/// Return the card that was laid down LAST/exposed so
		/// that we can make our decision about it.
		/// </summary>
		public Card GetLogicalTopCard()
		{
			// The last slot in use in m_iPile holds the place of the last card laid. Covered
			// cards still count, because only card is checked.
			Card c = null;

			if( m_iCardsLaid > 0 )
			{
				c = this.m_Places[this.m_iPile[m_iCardsLaid-1]].card;
			}

			return c;
		} // end method GetLogicalTopCard()


		
		/// <summary>
		/// Enumerate each of the valid card positions, to help with determining which cards are/should be LIVE
		/// </summary>
		private class ScreenPositionsEnumerator: IEnumerator 
		{
			private int			m_iCurPlace;
			private PlaceDesc[] m_Places;

			// IEnumerator overrides:
			object IEnumerator.Current
			{
				get
				{
					return this.CurrentLayoutPosition();
				}
			} // end override property IEnumerator.Current

			void IEnumerator.Reset()
			{
				this.ResetLayoutPosition();
			} // end override method Reset

			bool IEnumerator.MoveNext()
			{
				return this.MoveNextLayoutPosition();
			} // end override method MoveNext

			// regular methods:
			public ScreenPositionsEnumerator( ref PlaceDesc[] p_Places )
			{
				m_Places = p_Places;
				this.ResetLayoutPosition();
			} // end constructor

			public PlaceDesc CurrentLayoutPosition()
			{
				return m_Places[m_iCurPlace];
			} // end method CurrentLayoutPosition

			public void ResetLayoutPosition()
			{
				// Starting at -1 makes the first MoveNext land on place 0.
				m_iCurPlace = -1;
			} // end method ResetLayoutPosition

			public bool MoveNextLayoutPosition()
			{
				bool bRet = true;
				m_iCurPlace++;
				// This walks the whole array, not just MaxPositionsUsed.
				if (m_iCurPlace >= m_Places.Length)
				{
					bRet = false;
				}
				return bRet;
			} // end method MoveNextLayoutPosition

		} // end class ScreenPositionsEnumerator


		/// <summary>
		/// Like the above, but goes path by path through the pile describing the positions
		/// for their assocaited were-cards at each of the places.
		/// </summary>
		private class ScreenPositionsPileEnumerator : IEnumerator
		{
			private int			m_iCurPlace;
			private PlaceDesc[] m_Places;
			private int[]		m_iPile;

			// IEnumerator overrides:
			object IEnumerator.Current
			{
				get
				{
					return this.CurrentPilePosition();
				}
			} // end override property IEnumerator.Current
			
			void IEnumerator.Reset()
			{
				this.ResetPilePosition();
			} // end override method Reset
			
			bool IEnumerator.MoveNext()
			{
				return this.MoveNextPilePosition();
			} // end override method MoveNext

			// regular methods:
			public ScreenPositionsPileEnumerator( ref PlaceDesc[] p_Places, ref int[] p_iPile )
			{
				m_Places = p_Places;
				m_iPile = p_iPile;
				this.ResetPilePosition();
			} // end constructor
			
			public PlaceDesc CurrentPilePosition()
			{
				return m_Places[m_iPile[m_iCurPlace]];
			} // end method CurrentPilePosition
			
			public void ResetPilePosition()
			{
				m_iCurPlace = -1;
			} // end method ResetPilePosition
			
			public bool MoveNextPilePosition()
			{
				bool bRet = true;
				m_iCurPlace++;
				// Slots holding -1 are skipped, so Current only ever points at a laid card's
				// place.
				while( m_iPile[m_iCurPlace] == -1 )
				{
					m_iCurPlace++;
					if (m_iCurPlace >= m_iPile.Length)
					{
						bRet = false;
						break;
					}
				} // keep going til get to a real card...
				return bRet;
			} // end method MoveNextPilePosition
			
		} // end class ScreenPositionsPileEnumerator
		


	} // end class ScreenPositions : static area of the playing area
} // end namespace _52Pickup
