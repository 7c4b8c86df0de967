/*
 * Answers a block-code save request by passing the three characters at input bytes 4 to 6 to
 * FirstConnection.savePin, then replying with a header and CRC only.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    class SaveAnalzerBlockCode : Message
    {

        public SaveAnalzerBlockCode()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 43;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            // The result of savePin becomes the reply's ErrorId in place of CorrectCommand. Input
            // shorter than seven bytes throws IndexOutOfRangeException here.
            this.Header.ErrorId = firstConnection.savePin(((char)input[4]).ToString() + ((char)input[5]).ToString() + ((char)input[6]).ToString());
            string commandInString = this.Header.ToStringInHex();
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
