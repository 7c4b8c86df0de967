/*
 * Keeps one TCP connection open, asks the SignalR hub on port 8080 to turn the analyzer off, and
 * checks that the program then closes that connection.
 */
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace TCPListener.Tests
{
    /// <summary>Its own process: the turn-off ends the program's receive loop.</summary>
    public class TurnOffTests
    {
        [Fact]
        public async Task TurnOffFromAHubClientClosesTheTcpClient()
        {
            Simulator.Start();
            using (TcpClient client = new TcpClient("127.0.0.1", 4001))
            {
                client.ReceiveTimeout = 5000;
                byte[] request = Simulator.Telegram(10);
                client.GetStream().Write(request, 0, request.Length);
                // One full exchange first, so the connection is being served before the turn-off.
                Assert.Equal(11, Simulator.ReadExactly(client.GetStream(), 6)[2]);

                HubConnection connection = new HubConnection("http://localhost:8080/");
                IHubProxy proxy = connection.CreateHubProxy("SymulatorHub");
                await connection.Start();
                // Poll below then allows up to 5,000,000 microseconds, five seconds, for the
                // program to close the socket.
                await proxy.Invoke("TurnOffAnalyzer", "turnOff");

                // Readable without data means closed: Receive then returns 0 or throws.
                Assert.True(client.Client.Poll(5000000, SelectMode.SelectRead));
                int read;
                try
                {
                    read = client.Client.Receive(new byte[1]);
                }
                catch (SocketException)
                {
                    // A reset close surfaces as an exception and counts as closed, like a
                    // zero-byte read.
                    read = 0;
                }
                Assert.Equal(0, read);
            }
        }
    }
}
