namespace TCPListener.Statements.Measurement
{
    /// <summary>
    /// Reply to command 122: the prepared harmonic levels. Request byte 4 picks the file: 1 the
    /// interharmonics, anything else the harmonics. The reply is the file's line as it stands.
    /// </summary>
    public class ReadHarmonicParameters : Message
    {
        public ReadHarmonicParameters()
            : base()
        {
            this.Header = new MessageHeader();
            // Header and CRC only: the payload comes from the file. This is also the empty
            // reply sent when the file can't be read.
            this.Header.Size = 6;
            this.Header.Id = 123;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string path = input[4] == 1 ? Constants.pathToInterharmonicParameters : Constants.pathToHarmonicParameters;
            return PreparedReplies.Next(path) ?? base.GetCommandInByteArray(input);
        }
    }
}
