using System.Linq;
using TCPListener.Converters;

namespace TCPListener.Statements.Configuration
{
    /// <summary>
    /// A setting kept in info.xml as the hex text of its payload. A read reply sends the stored
    /// payload back; a save stores the request's payload (bytes 4 up to the CRC) and answers with
    /// a 6-byte acknowledgement, so the next read returns what was saved.
    /// </summary>
    abstract class StoredSetting : Message
    {
        private readonly string setting;
        private readonly bool save;

        protected StoredSetting(int id, string setting, bool save)
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = id;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
            this.setting = setting;
            this.save = save;
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            FirstConnection firstConnection = new FirstConnection();
            string payload = "";
            if (this.save)
            {
                firstConnection.saveSettingValue(this.setting, string.Concat(RequestBytes(input, 4).Select(b => b.ToString("x2"))));
            }
            else
            {
                payload = firstConnection.readSettingValue(this.setting);
            }

            // A read reply is as long as the stored payload; a save reply has none.
            this.Header.Size = 6 + payload.Length / 2;
            string commandInString = this.Header.ToStringInHex() + payload;
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
