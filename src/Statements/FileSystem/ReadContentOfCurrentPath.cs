using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TCPListener.Converters;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 169: a count byte, then 19 bytes per entry of the current folder, "." and
    /// ".." first: name 8 and extension 3 (space padded, a folder has "DIR"), size 4 bytes (4096
    /// for a folder), FAT time and FAT date of the last write, all low byte first.
    /// </summary>
    class ReadContentOfCurrentPath : Message
    {
        public ReadContentOfCurrentPath()
            : base()
        {
            this.Header = new MessageHeader();
            // The size of the reply for an empty folder, which lists only "." and "..".
            this.Header.Size = 45;
            this.Header.Id = 169;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string current = MemoryCard.CurrentPath;
            // The entries directly in the current folder, sorted so the listing does not depend on
            // the dictionary's order.
            List<string> paths = MemoryCard.Times.Keys
                .Where(path => path != MemoryCard.Root && MemoryCard.Parent(path) == current)
                .OrderBy(path => path, StringComparer.Ordinal)
                .ToList();

            string entries = this.Entry(".", "DIR", 4096, MemoryCard.Times[current]) +
                             this.Entry("..", "DIR", 4096, MemoryCard.Times[current]);
            foreach (string path in paths)
            {
                string name = path.Substring(path.LastIndexOf('\\') + 1);
                List<byte> data;
                if (MemoryCard.Contents.TryGetValue(path, out data))
                {
                    int dot = name.LastIndexOf('.');
                    entries += dot < 0
                        ? this.Entry(name, "", data.Count, MemoryCard.Times[path])
                        : this.Entry(name.Substring(0, dot), name.Substring(dot + 1), data.Count, MemoryCard.Times[path]);
                }
                else
                {
                    entries += this.Entry(name, "DIR", 4096, MemoryCard.Times[path]);
                }
            }

            int count = paths.Count + 2;
            this.Header.Size = 4 + 1 + count * 19 + 2;

            string commandInString = this.Header.ToStringInHex();
            commandInString += (count & 0xFF).ToString("x2");
            commandInString += entries;
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }

        /// <summary>
        /// One 19-byte entry as hex. The FAT time keeps seconds in 2-second steps: 12:58:04 gives
        /// 0x6742, written "4267"; 2016-07-11 gives the date 0x48eb, written "eb48".
        /// </summary>
        private string Entry(string name, string extension, int size, DateTime time)
        {
            int fatTime = time.Hour << 11 | time.Minute << 5 | time.Second / 2;
            int fatDate = (time.Year - 1980) << 9 | time.Month << 5 | time.Day;

            string entry = "";
            // Longer names are cut so the entry keeps its fixed width.
            foreach (byte b in Encoding.ASCII.GetBytes(name.PadRight(8).Substring(0, 8) + extension.PadRight(3).Substring(0, 3)))
            {
                entry += b.ToString("x2");
            }
            entry += HexConverter.ToLittleEndian(size.ToString("x8"));
            entry += (fatTime & 0xFF).ToString("x2") + ((fatTime >> 8) & 0xFF).ToString("x2");
            entry += (fatDate & 0xFF).ToString("x2") + ((fatDate >> 8) & 0xFF).ToString("x2");
            return entry;
        }
    }
}
