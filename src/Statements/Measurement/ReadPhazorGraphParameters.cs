namespace TCPListener.Statements.Measurement
{
    /// <summary>
    /// Reply to command 124: the prepared phasors (magnitude and angle of each phase) from
    /// phazor.pck, the file's line as it stands.
    /// </summary>
    public class ReadPhazorGraphParameters : Message
    {
        public ReadPhazorGraphParameters()
            : base()
        {
            this.Header = new MessageHeader();
            // Header and CRC only: the payload comes from the file. This is also the empty
            // reply sent when the file can't be read.
            this.Header.Size = 6;
            this.Header.Id = 125;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            return PreparedReplies.Next(Constants.pathToPhazorParameters) ?? base.GetCommandInByteArray(input);
        }
    }
}
