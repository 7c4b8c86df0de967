using System;
using TCPListener.Converters;
using TCPListener.Statements;

namespace TCPListener
{
    /// <summary>
    /// One telegram. The statements derive from it and build their reply from the request; the base
    /// class sends back its own header and payload with a fresh CRC.
    /// </summary>
    public class Message : IStatement
    {
        private MessageHeader header;

        public MessageHeader Header
        {
            get { return header; }
            set { header = value; }
        }

        private MessagePayload payload;

        public MessagePayload Payload
        {
            get { return payload; }
            set { payload = value; }
        }

        private MessageTail tail;

        public MessageTail Tail
        {
            get { return tail; }
            set { tail = value; }
        }

        public virtual byte[] GetCommandInByteArray(byte[] input)
        {
            string commandInString = this.Header.ToStringInHex();
            if (this.Payload != null && this.Payload.Payload != null)
            {
                foreach (byte b in this.Payload.Payload)
                {
                    commandInString += b.ToString("x2");
                }
            }
            commandInString += this.Tail.CalculateCRC(commandInString);
            return HexConverter.StringToByteArray(commandInString);
        }

        /// <summary>
        /// The request bytes from start up to the CRC. The length comes from the request's own
        /// length field, because input may be the whole zero-filled receive buffer; it is clipped
        /// to the buffer, as a request inside a transport telegram comes exactly as long as it is.
        /// </summary>
        public static byte[] RequestBytes(byte[] input, int start)
        {
            int end = Math.Min((input[0] | input[1] << 8) - 2, input.Length);
            byte[] data = new byte[Math.Max(end - start, 0)];
            Array.Copy(input, start, data, 0, data.Length);
            return data;
        }
    }
}
