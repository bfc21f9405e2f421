/*
 * Checks the bytes Avl writes to the serial line for each radio command, by executing its commands
 * through a RadioLine and reading exactly the expected count at the radio end. Each test asserts
 * on all bytes in the order they came, so a read of a given length also proves that nothing else
 * was written before them. The last two tests use Avl and Selective without a line: one checks how
 * port failures turn into messages, and the other checks how an ID is packed into its field.
 */
using System.Collections.Generic;
using System.Linq;
using AvlF8101.F8101;
using Xunit;

namespace AvlF8101.Tests
{
    public class AvlCommandTests
    {
        /// <summary>
        /// This is the frame that HungUpCommand sends. The call tests send it after a command that
        /// has no type chosen, so reading exactly these seven bytes shows that the earlier command
        /// wrote nothing.
        /// </summary>
        static readonly byte[] HangUp = { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x40, 0xFD };

        [Fact]
        public void SelectChannelSendsTheChannelInAscii()
        {
            using (var line = new RadioLine())
            {
                line.Avl.Channel = "12";
                line.Avl.SelectChannelCommand.Execute(null);
                Assert.Equal(new byte[] { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x38, 0x31, 0x32, 0xFD }, line.ReadAtRadio(9));
            }
        }

        [Fact]
        public void PriorityNetworkOnAndOffSendTheSwitchBeforeTheNetwork()
        {
            using (var line = new RadioLine())
            {
                line.Avl.PriorityNetwork = "N1";
                line.Avl.SetOnPriorityNetworkCommand.Execute(null);
                line.Avl.SetOffPriorityNetworkCommand.Execute(null);
                // Each frame carries the network name after a switch byte, 0x01 for on and 0x00
                // for off, and the frames arrive in the order the commands ran.
                Assert.Equal(new byte[] {
                    0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x50, 0x01, 0x4E, 0x31, 0xFD,
                    0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x50, 0x00, 0x4E, 0x31, 0xFD }, line.ReadAtRadio(20));
            }
        }

        [Fact]
        public void ScanStartStopAndHangUp()
        {
            using (var line = new RadioLine())
            {
                line.Avl.StartScanCommand.Execute(null);
                line.Avl.StopScanCommand.Execute(null);
                line.Avl.HungUpCommand.Execute(null);
                Assert.Equal(new byte[] {
                    0xFE, 0xFE, 0x8A, 0xDF, 0x0E, 0x01, 0xFD,
                    0xFE, 0xFE, 0x8A, 0xDF, 0x0E, 0x00, 0xFD }.Concat(HangUp), line.ReadAtRadio(21));
            }
        }

        [Fact]
        public void SelcallSendsTheChosenTypeAndNothingWithoutOne()
        {
            using (var line = new RadioLine())
            {
                line.Avl.SelcallId = "1234";
                line.Avl.Phone = "03";
                line.Avl.SelcallCommand.Execute(null);
                line.Avl.HungUpCommand.Execute(null);
                // If SelcallCommand had written anything, the first seven bytes read would be its
                // frame instead of the hang-up.
                Assert.Equal(HangUp, line.ReadAtRadio(7));

                // The call type is picked by name from the items of SelcallCallTypes, so the test
                // fails if no item is named "Phone" or if more than one is.
                line.Avl.SelcallCallType = (SelcallCallType)new SelcallCallTypes().ItemsSource.Single(t => t.Name == "Phone");
                line.Avl.SelcallCommand.Execute(null);
                // The ID 1234 takes two bytes, with two digits in each. The rest of its five-byte
                // field is padded with 0xFF, as in the BCD test below, and the phone digits follow
                // as ASCII.
                Assert.Equal(new byte[] {
                    0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x42, 0x01, 0x12, 0x34, 0xFF, 0xFF, 0xFF, 0x30, 0x33, 0xFD }, line.ReadAtRadio(15));
            }
        }

        [Fact]
        public void AleSendsTheChosenTypeAndNothingWithoutOne()
        {
            using (var line = new RadioLine())
            {
                line.Avl.AleId = "AB";
                line.Avl.AleMessage = "HI";
                line.Avl.AleCommand.Execute(null);
                line.Avl.HungUpCommand.Execute(null);
                Assert.Equal(HangUp, line.ReadAtRadio(7));

                line.Avl.AleCallType = (AleCallType)new AleCallTypes().ItemsSource.Single(t => t.Name == "Individual AMD");
                line.Avl.AleCommand.Execute(null);
                // The ID and the message follow as ASCII text joined by a comma: "AB,HI".
                Assert.Equal(new byte[] {
                    0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x41, 0x02, 0x41, 0x42, 0x2C, 0x48, 0x49, 0xFD }, line.ReadAtRadio(13));
            }
        }

        [Fact]
        public void PortErrorsReachTheMessageHandler()
        {
            var messages = new List<string>();
            // The first argument receives script calls, which are ignored here, and the second
            // collects error messages.
            var avl = new Avl((name, args) => { }, messages.Add);
            avl.Port = "/nonexistent/tty";
            // Opening a path that does not exist must not throw. It leaves the port closed and
            // reports exactly one message.
            avl.Open();
            Assert.False(avl.IsOpen);
            Assert.Single(messages);

            // A new Avl whose port was never opened must still turn a command into a message
            // instead of an exception.
            new Avl((name, args) => { }, messages.Add).SelectChannelCommand.Execute(null);
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void BcdIdOfOddLengthKeepsTheFillerAndTenDigitsFillTheField()
        {
            // Digits pack two per byte. "123" gives 0x12 and 0x3F: the odd last digit keeps an F
            // filler nibble, and the remaining three bytes stay 0xFF. Ten digits fill all five
            // bytes exactly.
            Assert.Equal(new byte[] { 0x00, 0x12, 0x3F, 0xFF, 0xFF, 0xFF }, new Selective().MakeCommand("123", "", "", ""));
            Assert.Equal(new byte[] { 0x00, 0x12, 0x34, 0x56, 0x78, 0x90 }, new Selective().MakeCommand("1234567890", "", "", ""));
        }
    }
}
