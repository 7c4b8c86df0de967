namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 185, which closes the open file; acknowledged also when none is open.
    /// </summary>
    class CloseFile : Message
    {
        public CloseFile()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 185;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            MemoryCard.OpenFile = null;

            return base.GetCommandInByteArray(input);
        }
    }
}
