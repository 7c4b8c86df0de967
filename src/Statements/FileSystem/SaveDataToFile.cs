using System;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 183; the request payload is data to append to the open file. Answers
    /// FileSystemError when no file is open.
    /// </summary>
    class SaveDataToFile : Message
    {
        public SaveDataToFile()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 183;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            if (MemoryCard.OpenFile == null)
            {
                return MemoryCard.Failure(this.Header.Id);
            }
            MemoryCard.Contents[MemoryCard.OpenFile].AddRange(RequestBytes(input, 4));
            MemoryCard.Times[MemoryCard.OpenFile] = DateTime.Now;

            return base.GetCommandInByteArray(input);
        }
    }
}
