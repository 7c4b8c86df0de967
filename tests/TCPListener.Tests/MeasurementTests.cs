using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace TCPListener.Tests
{
    public class MeasurementTests
    {
        /// <summary>The shipped .pck file in the scratch copy, once Start has moved into it.</summary>
        private static string[] Lines(string file)
        {
            Simulator.Start();
            return File.ReadAllLines("C:/ProgramData/Telbetor/Symulator/Symulators/PQM-711/" + file);
        }

        /// <summary>The reply as lower-case hex, checked to carry the statement's Id and a valid CRC.</summary>
        private static string Reply(int id, params byte[] payload)
        {
            byte[] reply = Simulator.Request(id, payload);
            Assert.Equal(id + 1, reply[2]);
            Assert.True(Simulator.CrcChecks(reply));
            return BitConverter.ToString(reply).Replace("-", "").ToLower();
        }

        [Theory]
        [InlineData(120, 0, "AgregateData.pck")]
        [InlineData(120, 2, "Phase2.pck")]
        [InlineData(122, 0, "harmonic.pck")]
        [InlineData(122, 1, "Interharmonic.pck")]
        [InlineData(124, 0, "phazor.pck")]
        public void SelectionByteAnswersWithTheLineOfItsFile(int id, byte selection, string file)
        {
            Assert.Equal(Lines(file)[0], Reply(id, selection));
        }

        /// <summary>
        /// Starts wherever the turn stands, so it holds whatever other requests came first.
        /// </summary>
        [Theory]
        [InlineData(126, "timeGraph.pck")]
        [InlineData(128, "oscylograms.pck")]
        public void PacketsComeInTurnAndStartAgainAfterTheLast(int id, string file)
        {
            string[] lines = Lines(file);
            Assert.True(lines.Length > 1);
            int start = Array.IndexOf(lines, Reply(id));
            Assert.True(start >= 0);
            for (int i = 1; i <= lines.Length; i++)
            {
                Assert.Equal(lines[(start + i) % lines.Length], Reply(id));
            }
        }

        /// <summary>The chunk files take their names from the start time, written the same in every culture.</summary>
        [Fact]
        public void SplitFileWritesChunksOf300Lines()
        {
            Simulator.Start();
            string folder = "C:/Users/tester/Desktop/symulatory";
            Directory.CreateDirectory(folder);
            File.WriteAllLines(folder + "/z sonela wczytywanie danych w zakładce analiza.pdml", new string[301]);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            new MyTCPListener.MyTcpListener().SplitFile();
            Assert.Equal(new[] { 300, 1 }, new[] { 1, 2 }.Select(n => File.ReadAllLines(Directory.GetFiles(".", "300Pack-" + n + "+_*.txt").Single()).Length));
        }
    }
}
