using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 13, which opens a session with the three-character block code in request
    /// bytes 4 to 6. No payload; the error field tells whether the code matches the stored one.
    /// </summary>
    class AuthorizationConnection : Message
    {
        public AuthorizationConnection()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 13;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            // The code's characters are read as SaveKeyboardAnalyzerBlockCode reads them.
            this.Header.ErrorId = firstConnection.checkKeylock(((char)input[4]).ToString() + ((char)input[5]).ToString() + ((char)input[6]).ToString());

            string commandInString = this.Header.ToStringInHex();
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
