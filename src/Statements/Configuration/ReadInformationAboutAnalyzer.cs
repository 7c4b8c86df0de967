using System;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// Reply to command 15: the analyzer type (one byte, a PQMType value), the six-character
    /// serial number, then the firmware version major and minor and the hardware version, one byte
    /// each.
    /// </summary>
    class ReadInformationAboutAnalyzer : Message
    {
        private const int FirmwareMajor = 1;
        private const int FirmwareMinor = 0;
        private const int HardwareVersion = 1;

        public ReadInformationAboutAnalyzer()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 16;
            this.Header.Id = 15;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            commandInString += ((int)PQMType.pqm_711).ToString("x2");
            // The serial that ReadInformationAboutAnalyzerState sends, so both replies name the
            // same analyzer. Each character becomes one byte.
            foreach (char letter in "BS0000")
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            commandInString += FirmwareMajor.ToString("x2") + FirmwareMinor.ToString("x2") + HardwareVersion.ToString("x2");
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
