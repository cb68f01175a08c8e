/*
 * Holds a reader name, three track strings and a per-track error text from one swipe, all starting
 * as empty strings. Value picks the first usable track.
 */
using System;

namespace BrireVel.CardReaders
{
    public class CardData
    {
        public string CardReader { get; set; }
        public string Track1 { get; set; }
        public string Track2 { get; set; }
        public string Track3 { get; set; }
        public string Track1Error { get; set; }
        public string Track2Error { get; set; }
        public string Track3Error { get; set; }

        public CardData()
        {
            CardReader = String.Empty;
            Track1 = String.Empty;
            Track2 = String.Empty;
            Track3 = String.Empty;
            Track1Error = String.Empty;
            Track2Error = String.Empty;
            Track3Error = String.Empty;
        }

        public string Value 
        {
            get
            {
                // Tracks are tried in order 1, 2, 3. A track qualifies when its text is not the
                // LRC error marker and its error field is non-null and blank after trimming. For
                // example, Track1 equal to the marker with Track2Error of "  " returns Track2. The
                // track text itself is not checked for emptiness, so with constructor defaults the
                // empty Track1 is returned.
                if (Track1 != "{LRC ERROR!}" && Track1Error != null && Track1Error.Trim() == String.Empty)
                    return Track1;

                if (Track2 != "{LRC ERROR!}" && Track2Error != null && Track2Error.Trim() == String.Empty)
                    return Track2;

                if (Track3 != "{LRC ERROR!}" && Track3Error != null && Track3Error.Trim() == String.Empty)
                    return Track3;

                return String.Empty;
            } 
        }
    }
}
