/*
 * Builds the SMS alarm-number reply: one byte of active flags, then four 20-character numbers with
 * each character written as one byte, then a CRC. The flags and numbers are public properties, so
 * a caller may set them between construction and GetCommandInByteArray. By default every flag is
 * off and each number is twenty zero characters.
 */
using System;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    public class ReadListOfSMSAlarmNumbers : Message
    {
        private bool sms1Active;

        public bool Sms1Active
        {
            get { return sms1Active; }
            set { sms1Active = value; }
        }

        private bool sms2Active;

        public bool Sms2Active
        {
            get { return sms2Active; }
            set { sms2Active = value; }
        }

        private bool sms3Active;

        public bool Sms3Active
        {
            get { return sms3Active; }
            set { sms3Active = value; }
        }

        private bool sms4Active;

        public bool Sms4Active
        {
            get { return sms4Active; }
            set { sms4Active = value; }
        }

        private char[] sms1Num;

        public char[] Sms1Num
        {
            get { return sms1Num; }
            set { sms1Num = value; }
        }

        private char[] sms2Num;

        public char[] Sms2Num
        {
            get { return sms2Num; }
            set { sms2Num = value; }
        }

        private char[] sms3Num;

        public char[] Sms3Num
        {
            get { return sms3Num; }
            set { sms3Num = value; }
        }
        
        private char[] sms4Num;

        public char[] Sms4Num
        {
            get { return sms4Num; }
            set { sms4Num = value; }
        }

        public ReadListOfSMSAlarmNumbers()
            : base()
        {
            this.Header = new MessageHeader();
            // Size 87 equals 6 plus one flag byte plus four times twenty character bytes.
            this.Header.Size = 87;
            this.Header.Id = 53;
            this.Header.ErrorId = Constants.CorrectCommand;
            // New char arrays hold '\0', so each unused position is written as "00". An array of
            // another length changes the payload length away from Size.
            this.Sms1Num = new char[20];
            this.Sms2Num = new char[20];
            this.Sms3Num = new char[20];
            this.Sms4Num = new char[20];
            this.Sms1Active = false;
            this.Sms2Active = false;
            this.Sms3Active = false;
            this.Sms4Active = false;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            commandInString += this.ToBinaryTextFirstPart();
            // Numbers go out in order 1 to 4, each character as at least two hex digits, so a
            // character above code 255 would take more than one byte.
            foreach (var letter in this.Sms1Num)
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            foreach (var letter in this.Sms2Num)
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            foreach (var letter in this.Sms3Num)
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            foreach (var letter in this.Sms4Num)
            {
                commandInString += Convert.ToInt32(letter).ToString("x2");
            }
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);

        }

        /// <summary>
        /// Sms4Active is the highest of the four bits and Sms1Active the lowest. With only Sms1 and
        /// Sms3 active the text is "0101", giving 5 and the byte "05".
        /// </summary>
        private string ToBinaryTextFirstPart()
        {
            var first = Convert.ToInt32(this.Sms4Active).ToString();
            var second = Convert.ToInt32(this.Sms3Active).ToString();
            var third = Convert.ToInt32(this.Sms2Active).ToString();
            var fourth = Convert.ToInt32(this.Sms1Active).ToString();
            return Convert.ToInt32(first + second + third + fourth , 2).ToString("X2");
        }
    }
}
