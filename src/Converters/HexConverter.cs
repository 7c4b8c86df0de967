/*
 * Converts between hex text and bytes for framed messages. ParseToMessage cuts a hex string into
 * header fields, payload bytes and a trailing checksum, using HexToBytes for the byte parts. The
 * remaining helpers pad, reorder, convert or log hex text independently.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using TCPListener;

namespace TCPListener.Converters
{
    public static class HexConverter
    {
        public static Message ParseToMessage(string statement)
        {
            Message message = new Message();

            message.Header = new MessageHeader();
            // Size spans two bytes with the low byte first, so the hex pairs are swapped before
            // parsing: "0A00" becomes "000A", which is 10.
            message.Header.Size = System.Convert.ToInt32(statement.Substring(2, 2) + statement.Substring(0, 2), 16);
            message.Header.Id = System.Convert.ToInt32(statement.Substring(4, 2), 16);
            message.Header.ErrorId = System.Convert.ToInt32(statement.Substring(6, 2), 16);

            message.Payload = new MessagePayload();
            // The payload is everything between the 8-character header and the final 4 checksum
            // characters, so shorter input makes Substring throw.
            message.Payload.Payload = HexConverter.HexToBytes(statement.Substring(8, statement.Length - 12));

            message.Tail = new MessageTail();
            message.Tail.Crc = HexConverter.HexToBytes(statement.Substring(statement.Length - 4, 4));
            
            return message;
        }

        public static byte[] HexToBytes(string input)
        {
            // With an odd-length input the last hex digit is ignored.
            byte[] dataArray = new byte[input.Length / 2];
            for (int i = 0; i < dataArray.Length; i++)
            {
                dataArray[i] = System.Convert.ToByte(input.Substring(2 * i, 2), 16);
            }

            return dataArray;
        }

        public static byte[] StringToByteArray(string hex)
        {
            try
            {
                // A three-digit value gets a leading zero so pairs line up: "ABC" becomes "0ABC",
                // giving 0x0A and 0xBC.
                if (hex.Length == 3) hex = "0" + hex;
                return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
            }
            catch (Exception ex)
            {
                Logger.log(ex.ToString());
                return null;
            }
        }

        public static void HexToString(byte[] byteTable)
        {
            string hexString = "";
            foreach (byte b in byteTable)
            {
                hexString = hexString + b.ToString("x2").ToUpper();
            }

            Logger.log(hexString);
        }

        public static string ToLittleEndian(string num)
        {
            // GetBytes follows machine byte order; on a little-endian machine "1A2B" yields
            // "2B1A0000".
            byte[] arr = BitConverter.GetBytes(System.Convert.ToInt32(num, 16));
            string littleEndian = "";
            foreach (byte b in arr)
            {
                littleEndian += b.ToString("X2");
            }

            return littleEndian;
        }

        public static string ToBinaryText(int[] numberToConvert)
        {
            return "";
        }

        public static string HexConverted(string strBinary)
        {
            // For example, "1010" parses to 10, formats as "0A" and pads to "000A".
            return System.Convert.ToInt32(strBinary, 2).ToString("X2").PadLeft(4, '0');
        }
    }
}
