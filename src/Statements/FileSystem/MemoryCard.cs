using System;
using System.Collections.Generic;
using System.Text;
using TCPListener.Converters;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// The simulated memory card, kept in memory for the life of the process and shared by the
    /// file-system statements. Every folder and file is keyed by its full upper-case path ("\",
    /// "\DATA", "\DATA\NOTE.TXT"), so names compare ignoring case and a folder's content is every
    /// key below it.
    /// </summary>
    static class MemoryCard
    {
        public const string Root = "\\";

        /// <summary>
        /// Last-write time of every folder and file, the root included.
        /// </summary>
        private static readonly Dictionary<string, DateTime> times = new Dictionary<string, DateTime>();

        public static Dictionary<string, DateTime> Times
        {
            get { return times; }
        }

        /// <summary>
        /// The bytes of every file; a path in Times but not here is a folder.
        /// </summary>
        private static readonly Dictionary<string, List<byte>> contents = new Dictionary<string, List<byte>>();

        public static Dictionary<string, List<byte>> Contents
        {
            get { return contents; }
        }

        private static string currentPath;

        public static string CurrentPath
        {
            get { return currentPath; }
            set { currentPath = value; }
        }

        /// <summary>
        /// Full path of the file that SaveDataToFile appends to, or null when none is open.
        /// </summary>
        private static string openFile;

        public static string OpenFile
        {
            get { return openFile; }
            set { openFile = value; }
        }

        static MemoryCard()
        {
            Format();
        }

        public static void Format()
        {
            Times.Clear();
            Contents.Clear();
            Times.Add(Root, DateTime.Now);
            CurrentPath = Root;
            OpenFile = null;
        }

        public static bool IsFolder(string path)
        {
            return Times.ContainsKey(path) && !Contents.ContainsKey(path);
        }

        /// <summary>
        /// The full path that a request names: a leading "\" starts at the root, anything else at
        /// the current folder; ".." goes up (staying at the root) and "." stays. The path may not
        /// exist.
        /// </summary>
        public static string Resolve(string path)
        {
            List<string> parts = new List<string>();
            if (!path.StartsWith(Root))
            {
                parts.AddRange(CurrentPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries));
            }
            foreach (string part in path.ToUpperInvariant().Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == "..")
                {
                    if (parts.Count > 0) parts.RemoveAt(parts.Count - 1);
                }
                else if (part != ".")
                {
                    parts.Add(part);
                }
            }
            return Root + string.Join(Root, parts);
        }

        public static string Parent(string path)
        {
            int last = path.LastIndexOf('\\');
            return last <= 0 ? Root : path.Substring(0, last);
        }

        public static string RequestName(byte[] input, int start)
        {
            return Encoding.ASCII.GetString(Message.RequestBytes(input, start));
        }

        /// <summary>
        /// The reply to a failed operation: ErrorId FileSystemError and no payload. It gets its own
        /// header so the statement's header keeps ErrorId CorrectCommand for the next request.
        /// </summary>
        public static byte[] Failure(int id)
        {
            MessageHeader header = new MessageHeader();
            header.Size = 6;
            header.Id = id;
            header.ErrorId = Constants.FileSystemError;
            string commandInString = header.ToStringInHex();
            commandInString += new MessageTail().CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
