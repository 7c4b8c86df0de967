/*
 * Replies to connection termination with a header-only frame after invoking the hub method Send
 * with "0", the counterpart of the "1" sent by ReadInformationAboutAnalyzerState.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class TerminationConnection : Message
    {
        public TerminationConnection()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 11;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            MyTCPListener.MyTcpListener.symulatorHubProxy.Invoke("Send", "0");

            string commandInString = "";
            commandInString += this.Header.ToStringInHex();
            // With no payload, the CRC is computed over the header text alone.
            commandInString += this.Tail.CalculateCRC(commandInString);

            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
