using System;
using TCPListener.Converters;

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
            string configuration = "";
            // The length field counts the header and the CRC. A length beyond the bytes received
            // stops at their end.
            int end = Math.Min((input[0] | input[1] << 8) - 2, input.Length);
            for (int i = 5; i < end; i++)
            {
                configuration += input[i].ToString("x2");
            }
            firstConnection.saveAttributeValue("configuration", input[4], configuration);

            string commandInString = this.Header.ToStringInHex();
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
