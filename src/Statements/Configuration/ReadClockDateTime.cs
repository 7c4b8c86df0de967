using System;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 21: the current date and time (7 bytes: the year low byte first, then
    /// month, day, hour, minute and second), two zero bytes, then the stored daylight-saving flag.
    /// This is the layout that SaveClockDateTime reads, so the flag is reply byte 13.
    /// </summary>
    class ReadClockDateTime : Message
    {
        public ReadClockDateTime()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 16;
            this.Header.Id = 21;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            string commandInString = this.Header.ToStringInHex();
            commandInString += MyTCPListener.MyTcpListener.GetActualDateTime();
            commandInString += "0000";
            // SaveClockDateTime stores the flag as decimal text; it goes out as one byte.
            commandInString += Int32.Parse(firstConnection.readSettingValue("daylightSavingTime")).ToString("x2");
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
