using TCPListener.Converters;

namespace TCPListener
{
    /// <summary>
    /// The last two bytes of a telegram: the CRC over everything before it.
    /// </summary>
    public class MessageTail
    {
        private byte[] crc;

        public byte[] Crc
        {
            get { return crc; }
            set { crc = value; }
        }

        /// <summary>
        /// The low 16 bits of the CRC, low byte first: "0600a706" gives "9efa".
        /// </summary>
        public string CalculateCRC(string hex)
        {
            uint value = CRC16_IBM.ComputeCRC(HexConverter.StringToByteArray(hex));
            return (value & 0xFF).ToString("x2") + ((value >> 8) & 0xFF).ToString("x2");
        }
    }
}
