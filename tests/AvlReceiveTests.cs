/*
 * Drives Avl's receive path by writing bytes at the radio end of a RadioLine, then checks what
 * lands in Log and which scripts Avl asks to run. Text counts only between an STX (0x02) byte and
 * an ETX (0x03) byte. These tests cover frames split across reads, several frames in one read,
 * empty frames and stray bytes. A position report in degrees and minutes must become a moveMarker
 * script with the ID and signed decimal degrees.
 */
using System.Globalization;
using System.Text;
using Xunit;

namespace AvlF8101.Tests
{
    public class AvlReceiveTests
    {
        static byte[] Frame(string text)
        {
            return Encoding.ASCII.GetBytes("\x02" + text + "\x03");
        }

        [Fact]
        public void FramedTextReachesLogWhenSplitOrJoinedAndClears()
        {
            using (var line = new RadioLine())
            {
                line.SendFromRadio(Encoding.ASCII.GetBytes("\x02" + "AB"));
                line.SendFromRadio(Encoding.ASCII.GetBytes("C\x03"));
                // The log gets a frame's text only after its ETX has arrived, which here is in the
                // second read.
                Assert.Equal("ABC", line.Avl.Log);

                line.SendFromRadio(Encoding.ASCII.GetBytes("\x02" + "D\x03\x02" + "E\x03"));
                // Two frames in one read both append their text, with no separator between them.
                Assert.Equal("ABCDE", line.Avl.Log);

                // An empty frame adds nothing, and the frame that follows it is still parsed.
                line.SendFromRadio(Encoding.ASCII.GetBytes("\x02\x03"));
                line.SendFromRadio(Frame("F"));
                Assert.Equal("ABCDEF", line.Avl.Log);

                line.Avl.ClearLogCommand.Execute(null);
                Assert.Equal("", line.Avl.Log);
            }
        }

        [Fact]
        public void PositionReportMovesTheMarkerInDecimalDegrees()
        {
            // The radio writes a decimal point whatever the culture the program runs under.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture reads "." as a group separator, so a culture-dependent parse would
            // misread "3530.00". This test passes only if the parse ignores the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var line = new RadioLine())
                {
                    line.SendFromRadio(Frame("NTF,SEL,RXMSG,POS,X,1234,3530.00N,13945.00E"));
                    var script = Assert.Single(line.Scripts);
                    Assert.Equal("moveMarker", script[0]);
                    // 3530.00N is 35 degrees 30 minutes, which gives 35 + 30/60 = 35.5. 13945.00E
                    // gives 139 + 45/60 = 139.75.
                    Assert.Equal(new object[] { "1234", 35.5, 139.75 }, (object[])script[1]);
                }
            }
            finally
            {
                // Restoring the culture in finally keeps it from leaking into other tests on this
                // thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SouthAndWestGiveNegativeDegrees()
        {
            using (var line = new RadioLine())
            {
                line.SendFromRadio(Frame("NTF,SEL,RXMSG,POS,X,1234,3530.00S,13945.00W"));
                // S and W give the same magnitudes as N and E, only negated.
                Assert.Equal(new object[] { "1234", -35.5, -139.75 }, (object[])Assert.Single(line.Scripts)[1]);
            }
        }

        [Fact]
        public void NoGpsReportMovesNothing()
        {
            using (var line = new RadioLine())
            {
                // The whole text is still logged, but a report without coordinates asks for no
                // marker.
                line.SendFromRadio(Frame("NTF,SEL,RXMSG,POS,X,1234,No GPS,,"));
                Assert.Equal("NTF,SEL,RXMSG,POS,X,1234,No GPS,,", line.Avl.Log);
                Assert.Empty(line.Scripts);
            }
        }

        [Fact]
        public void StrayTailBeforeAFrameStillGivesItsTextAndPosition()
        {
            using (var line = new RadioLine())
            {
                // "zz" and its ETX arrive with no STX before them and are dropped, while the frame
                // that follows is read whole.
                line.SendFromRadio(Encoding.ASCII.GetBytes("zz\x03\x02NTF,SEL,RXMSG,POS,X,4321,3500.00N,13900.00E\x03"));
                Assert.Equal("NTF,SEL,RXMSG,POS,X,4321,3500.00N,13900.00E", line.Avl.Log);
                Assert.Equal(new object[] { "4321", 35.0, 139.0 }, (object[])Assert.Single(line.Scripts)[1]);
            }
        }
    }
}
