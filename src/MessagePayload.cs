namespace TCPListener
{
    /// <summary>
    /// The bytes between the header and the CRC.
    /// </summary>
    public class MessagePayload
    {
        private byte[] payload;

        public byte[] Payload
        {
            get { return payload; }
            set { payload = value; }
        }
    }
}
