using System;
using System.Collections.Generic;
using System.IO;
using TCPListener.Converters;

namespace TCPListener.Statements.Measurement
{
    /// <summary>
    /// Reads the prepared .pck files: text, one whole reply telegram in hex per line. A file of
    /// several lines is answered one line per request in turn, starting again after the last.
    /// </summary>
    static class PreparedReplies
    {
        /// <summary>
        /// The index of the next line, per file path, kept for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, int> turns = new Dictionary<string, int>();

        /// <summary>
        /// The next line of the file as bytes, or null when the file can't be read. The file is
        /// read on every request, so a changed file is sent without a restart.
        /// </summary>
        public static byte[] Next(string path)
        {
            try
            {
                // ReadAllLines rather than File.Exists first, because only the reading calls are
                // mapped onto the Windows paths under Mono.
                string[] lines = File.ReadAllLines(path);
                int turn;
                turns.TryGetValue(path, out turn);
                // The modulo keeps the turn in range if the file got shorter since the last
                // request; an empty file throws here and is logged like a missing one.
                turn %= lines.Length;
                turns[path] = (turn + 1) % lines.Length;
                return HexConverter.StringToByteArray(lines[turn]);
            }
            catch (Exception e)
            {
                Logger.log(e.ToString());
                return null;
            }
        }
    }
}
