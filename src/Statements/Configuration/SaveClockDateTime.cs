/*
 * Acknowledges a clock save request with a header-only reply, storing only input byte 13 through
 * FirstConnection.SaveDaylightSavingTime.
 */
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    public class SaveClockDateTime : Message
    {
        public SaveClockDateTime()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 23;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            // The byte is passed as decimal text, so 1 becomes "1". Input must hold at least 14
            // bytes, and ErrorId stays CorrectCommand whenever this call returns.
            firstConnection.SaveDaylightSavingTime(input[13].ToString());

            string commandInString = this.Header.ToStringInHex();
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
