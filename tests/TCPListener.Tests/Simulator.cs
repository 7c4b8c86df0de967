using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TCPListener.Converters;

namespace TCPListener.Tests
{
    /// <summary>
    /// Runs the program's own Main once per test process (the test script starts one process per
    /// test class, in a scratch folder holding a fresh copy of ProgramData) and talks to it on
    /// 127.0.0.1:4001 as a client would.
    /// </summary>
    static class Simulator
    {
        private static readonly object gate = new object();
        private static bool started;

        public static void Start()
        {
            lock (gate)
            {
                if (started) return;
                // The xunit runner moves into the test assembly's folder; the program's files are
                // in the scratch folder that test.sh started it in, which the shell left in PWD.
                System.IO.Directory.SetCurrentDirectory(Environment.GetEnvironmentVariable("PWD") ?? ".");
                new Thread(MyTCPListener.MyTcpListener.Main) { IsBackground = true }.Start();
                for (int i = 0; i < 100 && !started; i++)
                {
                    try { new TcpClient("127.0.0.1", 4001).Close(); started = true; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
            }
        }

        /// <summary>A request telegram: length, Id, ErrorId 0, payload, CRC.</summary>
        public static byte[] Telegram(int id, params byte[] payload)
        {
            string hex = new MessageHeader { Size = payload.Length + 6, Id = id }.ToStringInHex() + string.Concat(payload.Select(b => b.ToString("x2")));
            return HexConverter.StringToByteArray(hex + new MessageTail().CalculateCRC(hex));
        }

        public static byte[] Request(int id, params byte[] payload)
        {
            return Send(Telegram(id, payload));
        }

        /// <summary>Sends raw bytes on a fresh connection and reads one reply telegram by its length field.</summary>
        public static byte[] Send(byte[] request)
        {
            Start();
            using (TcpClient client = new TcpClient("127.0.0.1", 4001))
            {
                client.ReceiveTimeout = 5000;
                NetworkStream stream = client.GetStream();
                stream.Write(request, 0, request.Length);
                byte[] reply = ReadExactly(stream, 2);
                return reply.Concat(ReadExactly(stream, (reply[0] | reply[1] << 8) - 2)).ToArray();
            }
        }

        public static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new SocketException((int)SocketError.ConnectionReset);
                read += n;
            }
            return buffer;
        }

        /// <summary>True when the reply's last two bytes are the CRC of the rest.</summary>
        public static bool CrcChecks(byte[] reply)
        {
            string hex = BitConverter.ToString(reply).Replace("-", "").ToLower();
            return new MessageTail().CalculateCRC(hex.Substring(0, hex.Length - 4)) == hex.Substring(hex.Length - 4);
        }
    }
}
