// Stand-in for the OWIN app builder (Owin), its CORS options (Microsoft.Owin.Cors) and the
// UseCors / UseStaticFiles / UseWebApi / MapSignalR extensions: each records its setting in the
// builder's Properties for WebApp.Start, except MapSignalR, which maps the hubs at once.
using System.Collections.Generic;
using System.Web.Http;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Cors;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }

    public static class AppBuilderExtensions
    {
        internal const string UrlKey = "host.Url", CorsKey = "cors.Options",
            StaticFolderKey = "static.Folder", WebApiKey = "webapi.Configuration";

        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            app.Properties[CorsKey] = options;
            return app;
        }

        /// <summary>Maps every Hub subclass of the loaded assemblies under the address being started.</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            HubRegistry.Map((string)app.Properties[UrlKey]);
            return app;
        }

        /// <summary>The argument is the local folder whose files are served, in Windows form.</summary>
        public static IAppBuilder UseStaticFiles(this IAppBuilder app, string directory)
        {
            app.Properties[StaticFolderKey] = directory;
            return app;
        }

        /// <summary>No controllers exist, so the configuration is only kept.</summary>
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            app.Properties[WebApiKey] = configuration;
            return app;
        }
    }
}

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        /// <summary>Every reply then carries "Access-Control-Allow-Origin: *".</summary>
        public static readonly CorsOptions AllowAll = new CorsOptions();
    }
}
