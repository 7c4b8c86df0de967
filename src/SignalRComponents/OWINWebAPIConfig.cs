/*
 * Configures an OWIN pipeline that serves static files from a fixed local folder. It also routes
 * Web API requests by the api/{controller}/{id} template, where id is optional.
 */
using System;
using System.Web.Http;
using Owin;

namespace TCPListener.SignalRComponents
{
    public class OWINWebAPIConfig
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            try
            {
                appBuilder.UseStaticFiles(@"C:\ProgramData\Telbetor\Symulator\Symulators\PQM-711\webFiles");
                var config = new HttpConfiguration();
                config.Routes.MapHttpRoute(
                     name: "DefaultApi",
                     routeTemplate: "api/{controller}/{id}",
                     defaults: new { id = RouteParameter.Optional }
                 );
                appBuilder.UseWebApi(config);
            }
            catch (Exception e)
            {
                // A setup exception is only logged, so startup goes on with whatever middleware
                // was added before the failure.
                Logger.log(e.ToString());
            }
            
            
        }
    }
}
