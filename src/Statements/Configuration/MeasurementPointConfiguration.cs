using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 69: the measurement point asked for in request byte 4 (1 to 4), then that
    /// point's stored configuration.
    /// </summary>
    class MeasurementPointConfiguration : Message
    {
        public MeasurementPointConfiguration()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 7;
            this.Header.Id = 69;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            string configuration = firstConnection.readAttributeValue("configuration", input[4]);

            // The reply is as long as the stored configuration, plus the point byte.
            this.Header.Size = 7 + configuration.Length / 2;
            string commandInString = this.Header.ToStringInHex();
            commandInString += input[4].ToString("x2") + configuration;
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
