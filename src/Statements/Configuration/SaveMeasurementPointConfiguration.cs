using System.Linq;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 71, which stores the configuration of the measurement point in request
    /// byte 4 (1 to 4): the rest of the payload, bytes 5 up to the CRC. Acknowledgement only.
    /// </summary>
    class SaveMeasurementPointConfiguration : Message
    {
        public SaveMeasurementPointConfiguration()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 71;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            string configuration = string.Concat(RequestBytes(input, 5).Select(b => b.ToString("x2")));
            firstConnection.saveAttributeValue("configuration", input[4], configuration);

            return base.GetCommandInByteArray(input);
        }
    }
}
