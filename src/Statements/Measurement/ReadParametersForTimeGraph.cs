namespace TCPListener.Statements.Measurement
{
    /// <summary>
    /// Reply to command 126: the next packet of readings for the time graph from timeGraph.pck,
    /// one line per request in turn, starting again after the last.
    /// </summary>
    public class ReadParametersForTimeGraph : Message
    {
        public ReadParametersForTimeGraph()
            : base()
        {
            this.Header = new MessageHeader();
            // Header and CRC only: the payload comes from the file. This is also the empty
            // reply sent when the file can't be read.
            this.Header.Size = 6;
            this.Header.Id = 127;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            return PreparedReplies.Next(Constants.pathToTimeGraphPackets) ?? base.GetCommandInByteArray(input);
        }
    }
}
