namespace _52Pickup
{
    using System.Collections;
    using System;

    /// <summary>
    /// Implementation of a deck of cards.
    /// </summary>
    public class CardDeck
    {
        /// <summary>
        /// Cards are dealt top-first, so the last card pushed is the first one popped.
        /// </summary>
        private Stack Deck = new Stack(52);

        /// <summary>
        /// Initializes a new instance of the <see cref="CardDeck"/> class.
        /// Creates a new instance of a deck.
        /// </summary>
        public CardDeck()
        {
            this.CreateDeck();
        }

        /// <summary>
        /// Creates a 52 card deck.
        /// </summary>
        public void CreateDeck()
        {
            // empty the deck
            this.Deck.Clear();

            // x runs 1..52 and each card gets a first value of 1..4 and a second of 1..13. For
            // example, x=14 gives (2, 1) and x=26 gives (2, 13).
            for (int x = 1; x <= 52; x++)
            {
                // Without this branch, multiples of 13 would get a second value of 0 and a first
                // value one too high.
                if (x % 13 == 0)
                {
                    this.Deck.Push(new Card(x / 13, 13));
                }
                else
                {
                    this.Deck.Push(new Card(x / 13 + 1, x - (x / 13) * 13));
                }
            }
        }

        /// <summary>
        /// Shuffles the deck.
        /// </summary>
        /// <param name="p_random">Random instance to be used to shuffle the deck.</param>
        public void Shuffle(Random p_random)
        {
            // Popping reverses the stack into the array, and pushing back from index 0 keeps that
            // reversed order.
            int count = this.Deck.Count;
            Card[] CardArray = new Card[count];

            for (int x = 0; x < count; x++)
            {
                // transfer cards from stack to array
                CardArray[x] = (Card)this.Deck.Pop();
            }

            Card temp;

            // "shake" the deck 
            for (int x = count - 1; x >= 0; x--)
            {
                // Next(x + 1) returns 0..x, so card x may also stay where it is.
                int a = p_random.Next(x + 1);
                temp = CardArray[x];

                // switch card x and card a
                CardArray[x] = CardArray[a];
                CardArray[a] = temp;
            }

            for (int x = 0; x < count; x++)
            {
                // transfer cards from array to stack
                this.Deck.Push(CardArray[x]);
            }
        }

        /// <summary>
        /// Pops a card off the deck.
        /// </summary>
        /// <returns> a card if it exists, null if the deck is empty.</returns>
        public Card Pop()
        {
            // Stack.Pop throws on an empty stack, and that case is turned into null here.
            try
            {
                return (Card)this.Deck.Pop();
            }
            catch
            {
                return null;
            }
        }
    }
}
