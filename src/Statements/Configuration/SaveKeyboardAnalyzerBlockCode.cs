/*
 * Answers a keyboard block-code request by checking the three characters at input bytes 4 to 6
 * with FirstConnection.checkKeylock, then replying with a header and CRC only.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class SaveKeyboardAnalyzerBlockCode : Message
    {
        public SaveKeyboardAnalyzerBlockCode()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 47;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            // The check result replaces CorrectCommand as ErrorId, so the reply reports it. Each
            // byte is cast straight to a char, and input shorter than seven bytes throws.
            this.Header.ErrorId = firstConnection.checkKeylock(((char)input[4]).ToString() + ((char)input[5]).ToString() + ((char)input[6]).ToString());

            string commandInString = this.Header.ToStringInHex();
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
