/*
 * Checks that CardData.Value takes the first of tracks 1 to 3 whose text is set and is not the LRC
 * error marker, and whose error is null or whitespace. When no track qualifies, the value is
 * empty.
 */
using BrireVel.CardReaders;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class CardDataTests
    {
        [Fact]
        public void Value_IsTheFirstTrackWithoutAnError()
        {
            CardData data = new CardData { Track1 = "{LRC ERROR!}", Track2 = "T2", Track2Error = "parity", Track3 = "T3" };
            Assert.Equal("T3", data.Value);

            data.Track2Error = " ";
            Assert.Equal("T2", data.Value);
        }

        [Fact]
        public void Value_IsEmptyWhenNoTrackQualifies()
        {
            CardData data = new CardData { Track1 = "{LRC ERROR!}", Track2Error = null, Track3 = "T3", Track3Error = "bad" };
            Assert.Equal(string.Empty, data.Value);
        }
    }
}
