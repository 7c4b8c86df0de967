using System;
using System.Collections.Generic;
using System.Linq;

namespace TCPListener.Statements
{
    /// <summary>
    /// Transport request Id 0xFE: several whole request telegrams back to back between its header and
    /// its CRC. The reply, Id 0xFF, holds the answers to them back to back in the same way.
    /// </summary>
    public class TransportTelegram
    {
        public static bool isTransportTelegram(byte id)
        {
            return id == 0xFE;
        }

        /// <summary>
        /// The first inner request reads the current path (160), which Constants.SendConfigurationTelegram
        /// answers first (161).
        /// </summary>
        public bool isSendConfiguration(byte[] bytes)
        {
            return isTransportTelegram(bytes[2]) && bytes[6] == 160;
        }

        /// <summary>
        /// The first inner request saves a measurement point's configuration (70), which
        /// Constants.SaveConfigurationPointsTelegram answers first (71).
        /// </summary>
        public bool isSaveConfiguration(byte[] bytes)
        {
            return isTransportTelegram(bytes[2]) && bytes[6] == 70;
        }

        /// <summary>
        /// The whole telegrams in the receive buffer; the zeros after the last one end the list.
        /// </summary>
        public List<byte[]> SeparateBytes(byte[] bytes)
        {
            return Cut(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The inner requests of one transport telegram, between its 4-byte header and its CRC.
        /// </summary>
        public List<byte[]> SeparateStatements(byte[] telegram)
        {
            return Cut(telegram, 4, telegram.Length - 2);
        }

        /// <summary>
        /// Answers each inner request with the entry keyed by its Id + 1 (one with no entry is left
        /// out) and wraps the answers in one transport reply.
        /// </summary>
        public string CreateTransportTelegram(Dictionary<byte, Message> telegrams, List<byte[]> statements)
        {
            string answers = "";
            foreach (byte[] statement in statements)
            {
                Message message;
                if (statement[2] < 0xFF && telegrams.TryGetValue((byte)(statement[2] + 1), out message))
                {
                    answers += string.Concat(message.GetCommandInByteArray(statement).Select(b => b.ToString("x2")));
                }
            }

            MessageHeader header = new MessageHeader();
            header.Size = answers.Length / 2 + 6;
            header.Id = 0xFF;
            header.ErrorId = Constants.CorrectCommand;
            string commandInString = header.ToStringInHex() + answers;
            return commandInString + new MessageTail().CalculateCRC(commandInString);
        }

        /// <summary>
        /// Cuts telegrams from start up to end, each by its own length field (low byte first),
        /// stopping at a zero length.
        /// </summary>
        private List<byte[]> Cut(byte[] bytes, int start, int end)
        {
            List<byte[]> telegrams = new List<byte[]>();
            int offset = start;
            while (offset + 1 < end)
            {
                int length = Math.Min(bytes[offset] | bytes[offset + 1] << 8, end - offset);
                if (length == 0)
                {
                    break;
                }
                telegrams.Add(bytes.Skip(offset).Take(length).ToArray());
                offset += length;
            }
            return telegrams;
        }
    }
}
