using System;
using System.Net;
using System.Net.Sockets;

namespace TCPListener
{
    /// <summary>
    /// The endpoint that Main binds, and the check whether the client is still there.
    /// </summary>
    public class TCPConnector
    {
        private int port;

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        private IPAddress localAddress;

        public IPAddress LocalAddress
        {
            get { return localAddress; }
            set { localAddress = value; }
        }

        private IPEndPoint localEndPoint;

        public IPEndPoint LocalEndPoint
        {
            get { return localEndPoint; }
            set { localEndPoint = value; }
        }

        public void CreateConnection(int port, string address)
        {
            this.Port = port;
            this.LocalAddress = IPAddress.Parse(address);
            this.LocalEndPoint = new IPEndPoint(this.LocalAddress, port);
        }

        /// <summary>
        /// A socket that polls readable with nothing to read has been closed by the peer.
        /// </summary>
        public bool IsConnected(Socket socket)
        {
            try
            {
                return !(socket.Poll(1, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
