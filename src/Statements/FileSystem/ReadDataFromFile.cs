using System.Collections.Generic;
using System.Linq;
using TCPListener.Converters;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 181: the file's size, 4 bytes low byte first, then its bytes; the request
    /// payload is the file name. Answers FileSystemError when there is no such file.
    /// </summary>
    class ReadDataFromFile : Message
    {
        public ReadDataFromFile()
            : base()
        {
            this.Header = new MessageHeader();
            // The size of the reply for an empty file; it grows with the file.
            this.Header.Size = 10;
            this.Header.Id = 181;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            List<byte> data;
            if (!MemoryCard.Contents.TryGetValue(MemoryCard.Resolve(MemoryCard.RequestName(input, 4)), out data))
            {
                return MemoryCard.Failure(this.Header.Id);
            }
            // The length field has two bytes, so a file over 65524 bytes gives a wrong length.
            this.Header.Size = 4 + 4 + data.Count + 2;

            string commandInString = this.Header.ToStringInHex();
            commandInString += HexConverter.ToLittleEndian(data.Count.ToString("x8"));
            // One Concat rather than += per byte, which would copy the growing string every time.
            commandInString += string.Concat(data.Select(b => b.ToString("x2")));
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }
    }
}
