/*
 * Sends transport telegrams (Id 0xFE) that wrap several inner requests and checks how the program
 * answers them in one reply.
 */
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TCPListener.Converters;
using Xunit;

namespace TCPListener.Tests
{
    public class TransportTests
    {
        [Fact]
        public void TwoInnerRequestsAreAnsweredInOneTransportReply()
        {
            // Asked alone first, so their replies are known for the comparison below.
            byte[] first = Simulator.Request(10);
            byte[] second = Simulator.Request(100);

            byte[] reply = Simulator.Send(Simulator.Telegram(0xFE, Simulator.Telegram(10).Concat(Simulator.Telegram(100)).ToArray()));

            // The transport reply carries Id 0xFF and status 6, then the inner replies back to
            // back in request order.
            Assert.Equal(new byte[] { 0xFF, 6 }, reply.Skip(2).Take(2));
            Assert.Equal(first.Concat(second), reply.Skip(4).Take(reply.Length - 6));
            Assert.True(Simulator.CrcChecks(reply));
        }

        [Theory]
        [InlineData(160)]
        [InlineData(70)]
        public void ConfigurationRequestGetsExactlyItsPreparedReply(int firstInnerId)
        {
            string prepared = firstInnerId == 160 ? Constants.SendConfigurationTelegram : Constants.SaveConfigurationPointsTelegram;
            byte[] request = Simulator.Telegram(0xFE, Simulator.Telegram(firstInnerId, 1).Concat(Simulator.Telegram(firstInnerId, 2)).ToArray());
            // Started explicitly because this test opens its own client instead of going through
            // Send.
            Simulator.Start();
            using (TcpClient client = new TcpClient("127.0.0.1", 4001))
            {
                client.ReceiveTimeout = 5000;
                client.GetStream().Write(request, 0, request.Length);
                // Reads exactly the prepared reply's length, then waits half a second so that any
                // extra bytes sent after it would show up in Available.
                byte[] reply = Simulator.ReadExactly(client.GetStream(), prepared.Length / 2);
                Thread.Sleep(500);

                Assert.Equal(HexConverter.StringToByteArray(prepared), reply);
                Assert.Equal(0, client.Available);
            }
        }
    }
}
