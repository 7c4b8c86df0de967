/*
 * Builds the command 75 reply as hex text (header, one byte per version character, then the CRC)
 * and turns it into bytes.
 */
using System;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 75: the WiFi module's firmware version as ASCII text, "1.00".
    /// </summary>
    class ReadWiFiFirmwareVersion : Message
    {
        private const string Version = "1.00";

        public ReadWiFiFirmwareVersion()
            : base()
        {
            this.Header = new MessageHeader();
            // Size counts the whole telegram: 4 header bytes, one per character and 2 CRC bytes,
            // so "1.00" gives 10.
            this.Header.Size = 6 + Version.Length;
            this.Header.Id = 75;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            foreach (char letter in Version)
            {
                // Each character's code goes out as two hex digits: '1' becomes "31" and '.'
                // becomes "2e".
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
