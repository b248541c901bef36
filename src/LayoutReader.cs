using System;
using System.Drawing;
using System.Collections;

namespace _52Pickup
{
	/// <summary>
	/// Summary description for LayoutReader.
	/// </summary>
	public class LayoutReader : IEnumerable
	{
		/// <summary>
		/// Every reader holds exactly this many points. Slots past the prescribed ones get random
		/// positions.
		/// </summary>
		private const int MAX_POINT_ARRAY_SIZE = 500; 

		private string m_strLayout; 
		private Point[] m_ptPoints= new Point[MAX_POINT_ARRAY_SIZE]; 
		private Random m_random; 
		private int m_iPrescribedPoints; 
		
		public int PrescribedPoints
		{
			get
			{
				return m_iPrescribedPoints;
			}
		}

		//initializing
		public LayoutReader(string p_strLayout, Random p_random)
		{
			m_random = p_random; 
			m_strLayout = p_strLayout; 
			FillPointArray(); 
		}

		/// <summary>
		/// The prescribed count here is the array size, 500, whatever length was passed in.
		/// </summary>
		public LayoutReader(Point[] p_ptPoints)
		{
			m_strLayout = ""; 
			p_ptPoints.CopyTo(m_ptPoints,0); 
			m_iPrescribedPoints = m_ptPoints.Length; 
		}

		/// <summary>
		/// This returns the internal array itself, so changes made to it are also seen by
		/// enumerators.
		/// </summary>
		public Point[] GetAllPoints()
		{
			return m_ptPoints; 
		}

		public IEnumerator GetEnumerator()
		{
			return new LayoutReaderEnumerator(ref m_ptPoints); 
		}

		/// <summary>
		/// The text is split on spaces, commas and line breaks. ROW, COL, BOX and PLACE read their
		/// numbers at fixed token offsets, and other tokens are passed over.
		/// </summary>
		private void FillPointArray()
		{

			string[] pstrLayout; 
			string strNextWord; 

			int x = 0; 
			int y = 0; 

			int iArrayCounter=0; 

			// separate all the words by space
			pstrLayout = m_strLayout.Split(' ',',', '\n', '\r'); 

			try
			{
				for(int i = 0;i<=pstrLayout.GetUpperBound(0);i++)
				{
					strNextWord = pstrLayout[i]; 

					if(strNextWord == "ROW")
					{
						int cntX; 
						int intX; 
						int incX; 
						int intY; 
			
						// skip the word distinguisher
						i++; i++; 
						// Count, step, start X and start Y sit two, four, six and seven tokens
						// after ROW. For example 3, 20, 10, 30 gives (10,30), (30,30), (50,30).
						cntX = Convert.ToInt32(pstrLayout[i]);

						// skip the X
						i++; i++; 
						incX = Convert.ToInt32(pstrLayout[i]);

						// skip the X
						i++; i++; 
						intX = Convert.ToInt32(pstrLayout[i]);

						// skip the blank space
						i++; 
						intY = Convert.ToInt32(pstrLayout[i]);

                        
						x = intX;
						for(int loop=1; loop<=cntX; loop++)
						{
							m_ptPoints[iArrayCounter].X = x;
							m_ptPoints[iArrayCounter].Y = intY;
							iArrayCounter++;
							x += incX;
						}
					}
					else if(strNextWord == "COL")
					{
						int cntY; 
						int intX; 
						int intY; 
						int incY; 

						// skip the word distinguisher
						i++;
						i++; 
						// COL uses the same offsets as ROW, but the step moves Y while X stays
						// fixed.
						cntY = Convert.ToInt32(pstrLayout[i]);

						// skip the Y
						i++; i++; 
						incY = Convert.ToInt32(pstrLayout[i]);

						// skip the Y
						i++; i++; 
						intX = Convert.ToInt32(pstrLayout[i]);

						// skip the blank space
						i++; 
						intY = Convert.ToInt32(pstrLayout[i]);
						
						y = intY;
						for(int loop=1; loop<=cntY; loop++)
						{
							m_ptPoints[iArrayCounter].X = intX;
							m_ptPoints[iArrayCounter].Y = y;
							iArrayCounter++;
							y += incY;
						}
					}
					else if(strNextWord == "PLACE")
					{
						int intX; 
						int intY; 

						// skip distinguisher
						i++;

						intX = Convert.ToInt32(pstrLayout[i]);
						// skip whitespace
						i++; 
						intY = Convert.ToInt32(pstrLayout[i]);

						m_ptPoints[iArrayCounter].X =  intX;
						m_ptPoints[iArrayCounter].Y =  intY;

						iArrayCounter++;
					}
					else if(strNextWord == "BOX")
					{
						int cntX; 	// row count 
						int cntY; 	// column count 
						int incX; 	// xincrement 
						int incY; 	// yincrement 
						int intX; 	// starting X 
						int intY; 	// starting Y; 
						
						// skip distinguisher; 
						i++;

						// reach the cntX in the layout 
						i++;
						cntX = Convert.ToInt32(pstrLayout[i]);

						//  reach the cntY value in the layout
						i++;
						cntY = Convert.ToInt32(pstrLayout[i]);

						// reach the incX value;
						i++; i++; 
						incX = Convert.ToInt32(pstrLayout[i]);

						// reach the incY value;
						i++; 
						incY = Convert.ToInt32(pstrLayout[i]);
						
						i++;i++; 
						intX = Convert.ToInt32(pstrLayout[i]);

						// reach the intY value
						i++; 
						intY = Convert.ToInt32(pstrLayout[i]);

						y = intY; 
						// Points are filled row by row. With counts 2 and 2 and steps 10 and 20
						// from (0,0), the order is (0,0), (10,0), (0,20), (10,20).
						for(int yCntCounter=1; yCntCounter<=cntY;++yCntCounter)
						{
							x = intX;
						
							for(int xCntCounter=1; xCntCounter<=cntX;++xCntCounter)
							{
								m_ptPoints[iArrayCounter].X = x;
								m_ptPoints[iArrayCounter].Y = y;
								iArrayCounter++; 

								x += incX;
							}
							y += incY;
						}
					}    
				}
				// record the prescribed number of points 
				m_iPrescribedPoints = iArrayCounter; 

				// Random positions have X in 0 to 534 and Y in 0 to 289.
				if(iArrayCounter < m_ptPoints.GetUpperBound(0))
				{
					// fill the rest of the points with random locations;
					for(int i=iArrayCounter; i<=m_ptPoints.GetUpperBound(0);++i)
					{
						m_ptPoints[i].X = m_random.Next(535)  ; 
						m_ptPoints[i].Y = m_random.Next(290) ; 
					}
				}

			}
			catch(Exception e)
			{
				// A bad number, a missing token or more than 500 points all end up here as a
				// FormatException.
				throw new System.FormatException("Invalid Layout Format:" + e.Message); 
			}

			// make sure we have at least 52 points
			if(m_iPrescribedPoints < 52)
			{
				// The count is raised to 52 so a full deck has positions; the extra ones come from
				// the random fill.
				m_iPrescribedPoints = 52; 
			}

		}
	
		/// <summary>
		/// Implements a IEnumerator type enumerator for the LayoutReader Class
		/// </summary>
		class LayoutReaderEnumerator : IEnumerator
		{
			private int m_iCurPoint;
			private Point[] m_ptPoints; 

			//  Added to support the IEnumerator interface
			object IEnumerator.Current
			{
				get
				{
					return CurrentLayoutPosition(); 
				}
			}

			//  Added to support the IEnumerator interface
			void IEnumerator.Reset()
			{
				ResetLayoutPosition();
			}

			//  Added to support the IEnumerator interface
			bool IEnumerator.MoveNext()
			{
				return MoveNextLayoutPosition(); 
			} 

			// Public constructor
			public LayoutReaderEnumerator(ref Point[] p_ptPoints)
			{
				// The enumerator keeps the reader's array, not a copy. It starts before the first
				// point, so MoveNext must be called before Current.
				m_ptPoints = p_ptPoints; 
				ResetLayoutPosition(); 
			}

			public Point CurrentLayoutPosition()
			{
				return m_ptPoints[m_iCurPoint];
			}

			public void ResetLayoutPosition()
			{
				m_iCurPoint = -1;
			}

			public bool MoveNextLayoutPosition()
			{
				bool bRetVal = true;
				m_iCurPoint++;
				// This walks all 500 slots, random ones included, not only the prescribed count.
				if(m_iCurPoint >= m_ptPoints.Length)
				{
					bRetVal = false; 
				}

				return bRetVal;
			}
		}
	}
}
