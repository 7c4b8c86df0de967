namespace TCPListener
{
    /// <summary>
    /// The first four bytes of every telegram: the whole telegram's length (low byte first), the Id
    /// and the ErrorId.
    /// </summary>
    public class MessageHeader
    {
        private int size;

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private int errorId;

        public int ErrorId
        {
            get { return errorId; }
            set { errorId = value; }
        }

        /// <summary>
        /// The layout that HexConverter.ParseToMessage reads back: size 6 with Id 0xa7 gives "0600a706".
        /// </summary>
        public string ToStringInHex()
        {
            return (this.Size & 0xFF).ToString("x2") + ((this.Size >> 8) & 0xFF).ToString("x2") +
                   this.Id.ToString("x2") + this.ErrorId.ToString("x2");
        }
    }
}
