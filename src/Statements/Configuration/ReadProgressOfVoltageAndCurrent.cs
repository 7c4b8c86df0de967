using TCPListener.Statements.Measurement;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 128: the next packet of voltage and current waveform samples from
    /// oscylograms.pck, one line per request in turn, starting again after the last.
    /// </summary>
    public class ReadProgressOfVoltageAndCurrent : Message
    {
        public ReadProgressOfVoltageAndCurrent()
            : base()
        {
            this.Header = new MessageHeader();
            // Header and CRC only: the payload comes from the file. This is also the empty
            // reply sent when the file can't be read.
            this.Header.Size = 6;
            this.Header.Id = 129;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            return PreparedReplies.Next(Constants.pathToOscylogramPackets) ?? base.GetCommandInByteArray(input);
        }
    }
}
