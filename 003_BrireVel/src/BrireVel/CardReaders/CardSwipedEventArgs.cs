/*
 * Event data that hands one CardData to swipe handlers; the reference is fixed after construction.
 */
using System;

namespace BrireVel.CardReaders
{
    public class CardSwipedEventArgs : EventArgs
    {
        public CardData CardData { get; private set; }

        public CardSwipedEventArgs(CardData cardData)
        {
            CardData = cardData;
        }
    }
}
