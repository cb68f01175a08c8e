namespace BrireVel.CardReaders
{
    public delegate void CardSwipedHandler(object sender, CardSwipedEventArgs e);

    /// <summary>
    /// Contract for swipe-card hardware. Swipes arrive through CardSwiped. Connection state is
    /// exposed both for this instance and for other application instances.
    /// </summary>
    public interface ICardReader
    {
        /// <summary>
        /// Raised when the card is swiped
        /// </summary>
        event CardSwipedHandler CardSwiped;

        /// <summary>
        /// The name of the card reader
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The ID of the card reader
        /// </summary>
        string ID { get; }

        /// <summary>
        /// The return value tells whether the connection was made.
        /// </summary>
        bool Connect();

        void Disconnect();

        /// <summary>
        /// Is the card reader connected?
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Is the card reader connected in another instance 
        /// of the application?
        /// </summary>
        bool IsConnectedInOtherInstance { get; }
    }

    public interface ICardReaderTester
    {
        void StartTestForm();
    }
}
