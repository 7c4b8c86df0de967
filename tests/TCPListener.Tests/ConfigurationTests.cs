using System;
using System.Linq;
using System.Text;
using Xunit;

namespace TCPListener.Tests
{
    /// <summary>
    /// The configuration statements and the analyzer state in info.xml, through the running
    /// program. Each test saves what it reads back, so their order doesn't matter.
    /// </summary>
    public class ConfigurationTests
    {
        /// <summary>Sends request id and checks that the reply is id + 1 with a valid CRC.</summary>
        private static byte[] Answer(int id, params byte[] payload)
        {
            byte[] reply = Simulator.Request(id, payload);
            Assert.Equal(id + 1, reply[2]);
            Assert.True(Simulator.CrcChecks(reply), "CRC of the reply to " + id);
            return reply;
        }

        private static byte[] Payload(byte[] reply)
        {
            return reply.Skip(4).Take(reply.Length - 6).ToArray();
        }

        [Fact]
        public void SavedBlockCodeIsTheOneTheKeyboardLockAccepts()
        {
            Answer(42, Encoding.ASCII.GetBytes("123"));
            Assert.Equal(Constants.CorrectCommand, Answer(46, Encoding.ASCII.GetBytes("123"))[3]);
            Assert.Equal(Constants.WrongBlockCode, Answer(46, Encoding.ASCII.GetBytes("999"))[3]);
        }

        [Fact]
        public void AuthorizationAcceptsOnlyTheSavedBlockCode()
        {
            Answer(42, Encoding.ASCII.GetBytes("456"));
            Assert.Equal(Constants.CorrectCommand, Answer(12, Encoding.ASCII.GetBytes("456"))[3]);
            Assert.Equal(Constants.WrongBlockCode, Answer(12, Encoding.ASCII.GetBytes("123"))[3]);
        }

        /// <summary>
        /// The only test that starts a registration, so point 1 still holds its shipped span when
        /// it begins. State reply: state byte 4, point byte 5, regend from byte 37, seconds at 44.
        /// </summary>
        [Fact]
        public void RegistrationTimeIsTheStoredSpanOrRunsUpToNow()
        {
            byte[] state = Answer(16);
            Assert.Equal(new byte[] { 0, 1 }, state.Skip(4).Take(2));
            // Shipped point 1 ran from 08:00:00 to 09:00:00.
            Assert.Equal(3600, BitConverter.ToInt32(state, 44));

            Answer(24, 1, 2);
            state = Answer(16);
            Assert.Equal(new byte[] { 1, 2 }, state.Skip(4).Take(2));
            Assert.InRange(BitConverter.ToInt32(state, 44), 0, 5);

            Answer(24, 0);
            state = Answer(16);
            Assert.Equal(new byte[] { 0, 2 }, state.Skip(4).Take(2));
            Assert.Equal(DateTime.Now.Year, BitConverter.ToUInt16(state, 37));
            Assert.InRange(BitConverter.ToInt32(state, 44), 0, 5);
        }

        [Fact]
        public void SavedSettingIsReadBack()
        {
            byte[] gps = { 0x12, 0x34, 0x56 };
            Assert.Equal(6, Answer(62, gps).Length);
            Assert.Equal(gps, Payload(Answer(60)));
        }

        [Fact]
        public void SavedPointConfigurationIsReadBackForThatPointOnly()
        {
            Answer(70, 3, 0xab, 0xcd);
            Assert.Equal(new byte[] { 3, 0xab, 0xcd }, Payload(Answer(68, 3)));
            Assert.Equal(new byte[] { 2, 0 }, Payload(Answer(68, 2)));
        }

        [Fact]
        public void ClockCarriesTheSavedDaylightSavingFlag()
        {
            foreach (byte flag in new byte[] { 1, 0 })
            {
                // Date, two zero bytes, then the flag at telegram byte 13.
                byte[] clock = new byte[10];
                clock[9] = flag;
                Answer(22, clock);
                byte[] reply = Answer(20);
                Assert.Equal(DateTime.Now.Year, BitConverter.ToUInt16(reply, 4));
                Assert.Equal(flag, reply[13]);
            }
        }

        /// <summary>
        /// Saves write what info.xml ships or what the other tests save before they read. Point 1
        /// only, as the point test reads point 2; a stop with nothing running changes nothing.
        /// </summary>
        [Fact]
        public void EveryConfigurationRequestIsAnswered()
        {
            Assert.Equal(new byte[] { 0, (byte)'B', (byte)'S', (byte)'0', (byte)'0', (byte)'0', (byte)'0', 1, 0, 1 }, Payload(Answer(14)));
            Assert.Equal(Encoding.ASCII.GetBytes("1.00"), Payload(Answer(74)));
            Assert.Equal(new byte[] { 100 }, Payload(Answer(76)));
            Answer(12, Encoding.ASCII.GetBytes("000"));
            Answer(24, 0);
            Answer(36);
            Answer(38, 0);
            Answer(48);
            Answer(50, 1);
            Answer(56);
            Answer(64);
            Answer(66, 0);
            Answer(70, 1, 0);
            Answer(92);
            Answer(94, 0x19, 0x19, 0x19, 0x19);
        }
    }
}
