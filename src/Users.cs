/*
 * Keeps user records in memory as Hashtables with fixed keys and moves them to and from an XML
 * file. In that file the root holds one element per user, with the nickname as an attribute and
 * the other fields as child elements. LoadUsers appends records read from a file to the list,
 * GetUser and RemoveUser find records by exact nickname match, and WriteUsers rebuilds the whole
 * file from the list. HasUsers checks a file without needing an instance.
 */
using System;
using System.Xml;
using System.Collections;

namespace _52Pickup
{
	
	public class Users
	{
		public ArrayList users
		{
			get
			{
				return m_lstUsers;
			}
		}

		public Users()
		{
		}

		/// <summary>
		/// Each entry is one user's Hashtable; 5 is only the starting capacity.
		/// </summary>
		private ArrayList	m_lstUsers	= new ArrayList(5);

		public static bool HasUsers( string p_fname )
		{
			bool retval = false;

			XmlDocument xdoc = new XmlDocument();
			try
			{
				xdoc.Load( p_fname );
				// True only when the file parses and the root has at least one child node of any
				// kind; a missing or malformed file ends in the catch and gives false.
				if ( ( null != xdoc.DocumentElement ) &&
				     ( null != xdoc.DocumentElement.FirstChild) )
				{
					retval = true;
				}
			}
			catch ( Exception )
			{
				retval = false;
			}
			return retval;
		}

		public bool LoadUsers( string p_fname )
		{
			bool	retval = true;

			XmlDocument xdoc = new XmlDocument();
			try
			{
				xdoc.Load( p_fname );

				XmlNode node = xdoc.DocumentElement;
				// Every child of the root is read as a user, with no check of its element name.
				node = node.FirstChild;	//	now we're at the user node
				while( node != null )
				{
					Hashtable htUserInfo = new Hashtable(8);
					// A missing attribute or child element throws NullReferenceException, which is
					// caught below; users added before that point stay in the list.
					htUserInfo.Add( "nickname", node.Attributes[ "nickname" ].Value );
					htUserInfo.Add( "password", node.SelectSingleNode( "password" ).InnerText );
					htUserInfo.Add( "age", node.SelectSingleNode( "age" ).InnerText );
					htUserInfo.Add( "gender", node.SelectSingleNode( "gender" ).InnerText );
					htUserInfo.Add( "location", node.SelectSingleNode( "location" ).InnerText );
					htUserInfo.Add( "email", node.SelectSingleNode( "email" ).InnerText );
					htUserInfo.Add( "get", node.SelectSingleNode( "get" ).InnerText );
					htUserInfo.Add( "f", node.SelectSingleNode( "f" ).InnerText );

					// The list is never cleared here, so loading the same file twice duplicates
					// every user.
					m_lstUsers.Add( htUserInfo );
					node = node.NextSibling;
				}
			}
			catch ( Exception )
			{
				retval = false;
			}
			return retval;
		}

		public ArrayList GetNickNames()
		{
			ArrayList retval = new ArrayList();
			IEnumerator e = m_lstUsers.GetEnumerator();
			while ( e.MoveNext() )
			{
				// Names come back in list order; a record without the key adds null.
				retval.Add( ( ( Hashtable ) e.Current )[ "nickname" ] );
			}
			return retval;
		}

		public Hashtable GetUser( string p_strNickName )
		{
			IEnumerator e = m_lstUsers.GetEnumerator();
			while ( e.MoveNext() )
			{
				// String == compares contents case-sensitively; the first match wins, and the
				// stored table itself is returned, so edits to it change the list.
				if ( (string) ( ( Hashtable ) e.Current )[ "nickname" ] == p_strNickName )
				{
					return (Hashtable)e.Current;
				}
			}
			return null;
		}

		public void AddUser( Hashtable p_htNewUser )
		{
			// There is no duplicate check; with two equal nicknames, lookups and removal only
			// reach the first.
			m_lstUsers.Add( p_htNewUser );
		}

		public void RemoveUser( string p_userName )
		{
			int	index = -1;

			for ( int i=0; i<m_lstUsers.Count; i++ )
			{
				if ( (string) ( ( Hashtable )m_lstUsers[i] )[ "nickname" ] == p_userName )
				{
					index = i;
					break;
				}
			}
			if ( index >= 0 )
			{
				// Only the first matching user is removed; an unknown name does nothing.
				m_lstUsers.RemoveAt( index );
			}
		}

		public bool WriteUsers( string p_fname )
		{
			bool	retval = false;

			XmlDocument xdoc = new XmlDocument();
			// With an empty list the file holds just an empty users root, for which HasUsers
			// returns false.
			XmlNode xrootnode = xdoc.CreateNode(XmlNodeType.Element, "users", "");
			XmlAttribute xatt;
			XmlNode xnode, xctnode;

			for ( int i=0; i<m_lstUsers.Count; i++ )
			{
				xnode = xdoc.CreateElement( "user" );
				xatt = xdoc.CreateAttribute( "nickname" );
				// Nickname, password, email and f are cast to string and throw if stored as
				// another type; the other fields pass through Convert.ToString.
				xatt.Value = (string) ( (Hashtable) m_lstUsers[i] )[ "nickname" ];
				xnode.Attributes.Append( xatt );

				xctnode = xdoc.CreateElement( "password" );
				xctnode.InnerText = (string) ( (Hashtable) m_lstUsers[i] )[ "password" ];
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "age" );
				xctnode.InnerText = Convert.ToString(  ( (Hashtable) m_lstUsers[i] )[ "age" ] );
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "gender" );
				xctnode.InnerText = Convert.ToString( ( (Hashtable) m_lstUsers[i] )[ "gender" ] );
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "location" );
				xctnode.InnerText = Convert.ToString( ( (Hashtable) m_lstUsers[i] )[ "location" ] );
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "email" );
				xctnode.InnerText = (string) ( (Hashtable) m_lstUsers[i] )[ "email" ];
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "get" );
				xctnode.InnerText = Convert.ToString( ( (Hashtable) m_lstUsers[i] )[ "get" ] );
				xnode.AppendChild( xctnode );

				xctnode = xdoc.CreateElement( "f" );
				xctnode.InnerText = (string) ( (Hashtable) m_lstUsers[i] )[ "f" ];
				xnode.AppendChild( xctnode );

				xrootnode.AppendChild( xnode );
			}
			xdoc.AppendChild( xrootnode );
			// Nothing here catches exceptions, so a failed save throws rather than returning
			// false.
			xdoc.Save( p_fname );
			retval = true;

			return retval;
		}
	}
}
