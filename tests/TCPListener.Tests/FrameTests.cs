/*
 * Checks the frame as a whole rather than single statements: the reply header and CRC byte order,
 * the two web hosts on ports 9000 and 8080, and the hub message sent when a state request arrives.
 * It also checks that the prepared transport replies split into inner telegrams that parse and
 * rebuild unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using TCPListener.Converters;
using Xunit;

namespace TCPListener.Tests
{
    public class FrameTests
    {
        [Fact]
        public void RequestIsAnsweredByTheNextStatement()
        {
            byte[] reply = Simulator.Request(10);
            // Request 10 answers with Id 11, status 6 and no payload, so the reply is six bytes,
            // with the length field 6 stored low byte first.
            Assert.Equal(new byte[] { 6, 0, 11, 6 }, reply.Take(4));
            Assert.Equal(6, reply.Length);
            Assert.True(Simulator.CrcChecks(reply));
            // The CRC itself stays within 16 bits.
            Assert.Equal((uint)(reply[4] | reply[5] << 8), CRC16_IBM.ComputeCRC(reply.Take(4).ToArray()));
        }

        [Fact]
        public void WebHostServesTheStaticFolderOnly()
        {
            Simulator.Start();
            string folder = "C:/ProgramData/Telbetor/Symulator/Symulators/PQM-711/webFiles";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "/name.txt", "served");
            // Port 9000 serves the static folder without a CORS header, hence the null third
            // value.
            Assert.Equal((HttpStatusCode.OK, "served", (string)null), Get("http://localhost:9000/name.txt"));
            Assert.Equal(HttpStatusCode.NotFound, Get("http://localhost:9000/missing.txt").Item1);
            // The hub host allows every origin but has no static folder.
            Assert.Equal((HttpStatusCode.NotFound, "", "*"), Get("http://localhost:8080/name.txt"));
        }

        /// <summary>
        /// A 404 makes GetResponse throw, but the WebException still carries the response, so both
        /// paths read status, body and CORS header the same way.
        /// </summary>
        private static (HttpStatusCode, string, string) Get(string url)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)WebRequest.Create(url).GetResponse();
            }
            catch (WebException e)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            {
                return (response.StatusCode, new StreamReader(response.GetResponseStream()).ReadToEnd(), response.Headers["Access-Control-Allow-Origin"]);
            }
        }

        [Fact]
        public async Task StateRequestTellsHubClientsTheAnalyzerIsConnected()
        {
            Simulator.Start();
            TaskCompletionSource<string> connected = new TaskCompletionSource<string>();
            HubConnection connection = new HubConnection("http://localhost:8080/");
            IHubProxy proxy = connection.CreateHubProxy("SymulatorHub");
            // A termination elsewhere broadcasts "0"; only "1" counts here.
            proxy.On<string>("addMessage", state => { if (state == "1") connected.TrySetResult(state); });
            await connection.Start();
            // Sent only after Start has completed, with the handler already registered, so the
            // broadcast cannot go unheard.
            Simulator.Request(16);
            // WhenAny returns the delay task after five seconds, so Same fails on a timeout
            // instead of hanging.
            Assert.Same(connected.Task, await Task.WhenAny(connected.Task, Task.Delay(5000)));
        }

        [Fact]
        public void PreparedTransportRepliesHoldWellFormedInnerReplies()
        {
            foreach (string hex in new[] { Constants.SendConfigurationTelegram, Constants.SaveConfigurationPointsTelegram })
            {
                byte[] all = HexConverter.StringToByteArray(hex);
                Assert.Equal(all.Length, all[0] | all[1] << 8);
                Assert.True(Simulator.CrcChecks(all));
                int at = 4;
                while (at < all.Length - 2)
                {
                    // Each inner telegram's length comes from its own first two bytes, low byte
                    // first; the hex holds two characters per byte, hence the doubled offset and
                    // length.
                    string inner = hex.Substring(2 * at, 2 * (all[at] | all[at + 1] << 8));
                    // Parsing and rebuilding gives back the same header, payload and CRC.
                    byte[] rebuilt = HexConverter.ParseToMessage(inner).GetCommandInByteArray(null);
                    Assert.Equal(inner, BitConverter.ToString(rebuilt).Replace("-", "").ToLower());
                    at += rebuilt.Length;
                }
                // Ending exactly at the CRC shows the inner telegrams fill the body with nothing
                // left over.
                Assert.Equal(all.Length - 2, at);
            }
        }
    }
}
