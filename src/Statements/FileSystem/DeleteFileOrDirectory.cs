using System.Linq;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 173; the request payload is the name of a file or folder, which is removed
    /// (a folder with everything it holds). Answers FileSystemError when the name does not exist.
    /// </summary>
    class DeleteFileOrDirectory : Message
    {
        public DeleteFileOrDirectory()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 173;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string path = MemoryCard.Resolve(MemoryCard.RequestName(input, 4));
            // The root itself cannot go: the card always keeps it.
            if (path == MemoryCard.Root || !MemoryCard.Times.ContainsKey(path))
            {
                return MemoryCard.Failure(this.Header.Id);
            }

            foreach (string removed in MemoryCard.Times.Keys.Where(key => IsWithin(key, path)).ToList())
            {
                MemoryCard.Times.Remove(removed);
                MemoryCard.Contents.Remove(removed);
            }
            // Nothing may point at what is gone: an open file inside is closed, and a current
            // path inside moves up to the deleted entry's parent.
            if (MemoryCard.OpenFile != null && IsWithin(MemoryCard.OpenFile, path))
            {
                MemoryCard.OpenFile = null;
            }
            if (IsWithin(MemoryCard.CurrentPath, path))
            {
                MemoryCard.CurrentPath = MemoryCard.Parent(path);
            }

            return base.GetCommandInByteArray(input);
        }

        private static bool IsWithin(string path, string deleted)
        {
            return path == deleted || path.StartsWith(deleted + "\\");
        }
    }
}
