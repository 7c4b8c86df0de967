/*
 * Hub whose two methods each relay the received string to every connected client, as addMessage or
 * as turnOffAnalyzer.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace TCPListener.SignalRComponents
{
    [HubName("SymulatorHub")]
    public class SymulatorHub : Hub
    {
        public void Send(string isConnected)
        {
            Clients.All.addMessage(isConnected);
        }
        public void TurnOffAnalyzer(string message)
        {
            Clients.All.turnOffAnalyzer(message);

        }
    }
}
