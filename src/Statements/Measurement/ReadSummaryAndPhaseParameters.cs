namespace TCPListener.Statements.Measurement
{
    /// <summary>
    /// Reply to command 120: the prepared readings of one part of the network. Request byte 4
    /// picks the file: 0 the aggregate data, 1-3 phase 1-3, 4 the N-PE readings. The reply is the
    /// file's line as it stands.
    /// </summary>
    public class ReadSummaryAndPhaseParameters : Message
    {
        public ReadSummaryAndPhaseParameters()
            : base()
        {
            this.Header = new MessageHeader();
            // Header and CRC only: the payload comes from the file. This is also the empty
            // reply sent when the file can't be read.
            this.Header.Size = 6;
            this.Header.Id = 121;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string[] paths = { Constants.pathToAgregateData, Constants.pathToPhase1Data, Constants.pathToPhase2Data, Constants.pathToPhase3Data, Constants.pathToPhaseNPEData };
            // An unknown selection gets the aggregate data.
            string path = input[4] < paths.Length ? paths[input[4]] : paths[0];
            return PreparedReplies.Next(path) ?? base.GetCommandInByteArray(input);
        }
    }
}
