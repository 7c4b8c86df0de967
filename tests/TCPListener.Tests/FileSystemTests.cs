/*
 * Exercises the simulated memory card over TCP: folders and files are created (178, kind 1 a
 * folder, 0 a file left open), written (182), closed (184), listed (168), read (180), deleted
 * (172), entered (166) and wiped (162). Byte 3 of a reply is 6 on success. Names match regardless
 * of case and come back in upper case.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace TCPListener.Tests
{
    /// <summary>
    /// The memory card is one process-wide state shared by these tests, so each test uses its own
    /// names and none depends on what another leaves behind.
    /// </summary>
    public class FileSystemTests
    {
        private static byte[] Ask(int id, string text)
        {
            return Simulator.Request(id, Encoding.ASCII.GetBytes(text));
        }

        private static byte[] Create(byte kind, string name)
        {
            return Simulator.Request(178, new[] { kind }.Concat(Encoding.ASCII.GetBytes(name)).ToArray());
        }

        /// <summary>
        /// Length - 7 skips the four header bytes and the flag byte at 4, which must be 1, and
        /// leaves off the two CRC bytes.
        /// </summary>
        private static string Path()
        {
            byte[] reply = Simulator.Request(160);
            Assert.Equal(1, reply[4]);
            return Encoding.ASCII.GetString(reply, 5, reply.Length - 7);
        }

        private static void AssertFailure(int replyId, byte[] reply)
        {
            // A failure is a bare six-byte telegram: length 6, the reply Id, status 25, then the
            // CRC.
            Assert.Equal(new byte[] { 6, 0, (byte)replyId, 25 }, reply.Take(4));
            Assert.True(Simulator.CrcChecks(reply));
        }

        [Fact]
        public void FileWrittenInAFolderIsListedAndReadBack()
        {
            // Starts at the root, as an earlier test may have left the shared card in another
            // folder.
            Assert.Equal(6, Ask(166, "\\")[3]);
            Assert.Equal(6, Create(1, "Logs")[3]);
            Assert.Equal(6, Ask(166, "logs")[3]);
            Assert.Equal(6, Create(0, "note.txt")[3]);
            Assert.Equal(6, Simulator.Request(182, 1, 2, 3)[3]);
            Assert.Equal(6, Simulator.Request(184)[3]);

            byte[] list = Simulator.Request(168);
            Assert.True(Simulator.CrcChecks(list));
            // Three 19-byte entries (., .. and the file) follow the header and count byte: 4 + 1 +
            // 57 + 2 = 64.
            Assert.Equal(4 + 1 + 3 * 19 + 2, list[0] | list[1] << 8);
            Assert.Equal(3, list[4]);
            Assert.Equal(".       DIR", Encoding.ASCII.GetString(list, 5, 11));
            Assert.Equal("..      DIR", Encoding.ASCII.GetString(list, 24, 11));
            // The third entry starts at 5 + 2 * 19 = 43. It holds an 11-byte padded name, the
            // four-byte size 3 at 54, and at 60 the date packed as years since 1980, month and
            // day.
            Assert.Equal("NOTE    TXT", Encoding.ASCII.GetString(list, 43, 11));
            Assert.Equal(new byte[] { 3, 0, 0, 0 }, list.Skip(54).Take(4));
            DateTime now = DateTime.Now;
            Assert.Equal((now.Year - 1980) << 9 | now.Month << 5 | now.Day, list[60] | list[61] << 8);

            byte[] read = Ask(180, "\\logs\\NOTE.TXT");
            Assert.Equal(new byte[] { 13, 0, 181, 6, 3, 0, 0, 0, 1, 2, 3 }, read.Take(11));
            Assert.True(Simulator.CrcChecks(read));

            Assert.Equal("\\LOGS", Path());
            Assert.Equal(6, Ask(166, "..")[3]);
            Assert.Equal("\\", Path());
        }

        [Fact]
        public void MissingOrExistingNamesAndNoOpenFileAnswerFileSystemError()
        {
            AssertFailure(167, Ask(166, "\\NOPE"));
            AssertFailure(181, Ask(180, "\\NOPE.TXT"));

            Assert.Equal(6, Create(0, "TWICE")[3]);
            AssertFailure(179, Create(1, "twice"));
            Assert.Equal(6, Simulator.Request(184)[3]);
            // With the file closed by 184, a write has nothing to go to.
            AssertFailure(183, Simulator.Request(182, 9));

            Assert.Equal(6, Ask(172, "TWICE")[3]);
            AssertFailure(173, Ask(172, "TWICE"));
        }

        [Fact]
        public void FormatEmptiesTheCardAndReturnsToTheRoot()
        {
            Assert.Equal(6, Create(1, "GONE")[3]);
            Assert.Equal(6, Ask(166, "GONE")[3]);
            Assert.Equal(6, Create(0, "A.BIN")[3]);

            Assert.Equal(6, Simulator.Request(162)[3]);

            byte[] list = Simulator.Request(168);
            Assert.Equal(2, list[4]);
            Assert.Equal(4 + 1 + 2 * 19 + 2, list.Length);
            Assert.Equal("\\", Path());
            AssertFailure(183, Simulator.Request(182, 9));
        }
    }
}
