namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 163, which formats the memory card: everything on it is removed, the
    /// current path goes back to the root and no file stays open.
    /// </summary>
    class FormatMemoryCard : Message
    {
        public FormatMemoryCard()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 163;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            MemoryCard.Format();

            return base.GetCommandInByteArray(input);
        }
    }
}
