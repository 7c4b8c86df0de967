using System;
using System.Collections.Generic;

namespace TCPListener.Statements.FileSystem
{
    /// <summary>
    /// Reply to command 179: byte 4 is 0 for a file or 1 for a folder, then the name. The entry is
    /// made in the current folder and a new file becomes the open file. Answers FileSystemError
    /// when the name exists already.
    /// </summary>
    class CreateFileOrDirectiory : Message
    {
        public CreateFileOrDirectiory()
            : base()
        {
            this.Header = new MessageHeader();
            this.Header.Size = 6;
            this.Header.Id = 179;
            this.Header.ErrorId = Constants.CorrectCommand;
            this.Tail = new MessageTail();
        }

        public override byte[] GetCommandInByteArray(byte[] input)
        {
            string path = MemoryCard.Resolve(MemoryCard.RequestName(input, 5));
            // A name holding a path may only point into a folder that exists.
            if (MemoryCard.Times.ContainsKey(path) || !MemoryCard.IsFolder(MemoryCard.Parent(path)))
            {
                return MemoryCard.Failure(this.Header.Id);
            }

            MemoryCard.Times.Add(path, DateTime.Now);
            if (input[4] != 1)
            {
                MemoryCard.Contents.Add(path, new List<byte>());
                MemoryCard.OpenFile = path;
            }

            return base.GetCommandInByteArray(input);
        }
    }
}
