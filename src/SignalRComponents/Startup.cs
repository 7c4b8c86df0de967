using Microsoft.Owin.Cors;
using Owin;

namespace TCPListener.SignalRComponents
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            // Any connection or hub wire up and configuration should go here
            app.UseCors(CorsOptions.AllowAll);
            // Registered after CORS so that hub requests from other origins are accepted.
            app.MapSignalR();
        }

    }
}
