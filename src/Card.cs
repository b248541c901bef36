/*
 * Holds a playing card as a suit, a number and an index derived from them, which can be built from
 * either side, plus one fixed width and height for all cards.
 */
using System.Xml.Serialization;

namespace _52Pickup {
    public class Card {

        private const int m_iWidth = 66;
        private const int m_iHeight = 91;

        private int m_iSuit;
        private int m_iNumber;
        private int m_iIndex;

        public Card(int p_iSuit, int p_iNumber) {
            m_iSuit = p_iSuit;
            m_iNumber = p_iNumber;
            // Each suit takes a block of 13 indexes, so suit 1 number 1 gives 1 and suit 4 number
            // 13 gives 52; nothing here checks that the inputs are in range.
            m_iIndex = ((p_iSuit - 1) * 13) + p_iNumber;

        }

        /// <summary>
        /// Copies the stored index as is rather than recomputing it from suit and number.
        /// </summary>
        public Card(Card c) {
            m_iSuit = c.m_iSuit;
            m_iNumber = c.m_iNumber;
            m_iIndex = c.m_iIndex;

        }

        public Card(int p_iIndex) {
            // The inverse of the index above: index 18 gives suit 2, number 5, and index 13
            // gives suit 1, number 13.
            m_iSuit = (p_iIndex - 1) / 13 + 1;
            m_iNumber = (p_iIndex - 1) % 13 + 1;
            m_iIndex = p_iIndex;

        }

        /// <summary>
        /// Static, so the value does not depend on any card instance.
        /// </summary>
        public static int width {
            get {
                return m_iWidth;
            }
        }

        public static int height {
            get {
                return m_iHeight;
            }
        }

        public int index {
            get {
                return m_iIndex;
            }
        }

        public int suit {
            get {
                return m_iSuit;
            }
        }

        public int number {
            get {
                return m_iNumber;
            }
        }

    }
}
