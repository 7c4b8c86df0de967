using System.Text;
using TCPListener.Converters;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 161: card number 01, then the current path in ASCII ("01 5c" at the root).
    /// </summary>
    class ReadCurrentPath : Message
    {
        public ReadCurrentPath()
            : base()
        {
            this.Header = new MessageHeader();
            // The size of the reply at the root; it grows with the path.
            this.Header.Size = 8;
            this.Header.Id = 161;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            byte[] path = Encoding.ASCII.GetBytes(MemoryCard.CurrentPath);
            this.Header.Size = 4 + 1 + path.Length + 2;

            string commandInString = this.Header.ToStringInHex();
            commandInString += "01";
            foreach (byte b in path)
            {
                commandInString += b.ToString("x2");
            }
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
