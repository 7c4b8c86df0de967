namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 167; the request payload is a path (absolute with a leading "\", ".." goes up).
    /// Answers FileSystemError when no such folder exists.
    /// </summary>
    class ChangeCurrentPath : Message
    {
        public ChangeCurrentPath()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 167;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string path = MemoryCard.Resolve(MemoryCard.RequestName(input, 4));
            if (!MemoryCard.IsFolder(path))
            {
                return MemoryCard.Failure(this.Header.Id);
            }
            MemoryCard.CurrentPath = path;

            return base.GetCommandInByteArray(input);
        }
    }
}
