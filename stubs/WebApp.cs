// Stand-in for Microsoft.Owin.Hosting.WebApp: runs the startup class's Configuration, then serves
// the address with System.Net.HttpListener. A GET returns a file below the static folder; every
// other request gets 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.AspNet.SignalR;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        private class AppBuilder : IAppBuilder
        {
            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        }

        private class Host : IDisposable
        {
            public HttpListener Listener;
            public string Url;

            public void Dispose()
            {
                HubRegistry.Unmap(Url);
                Listener.Close();
            }
        }

        public static IDisposable Start<T>(string url)
        {
            AppBuilder app = new AppBuilder();
            app.Properties[AppBuilderExtensions.UrlKey] = url;
            try
            {
                typeof(T).GetMethod("Configuration", new[] { typeof(IAppBuilder) })
                    .Invoke(Activator.CreateInstance<T>(), new object[] { app });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            listener.Start();
            bool cors = app.Properties.ContainsKey(AppBuilderExtensions.CorsKey);
            object folder;
            app.Properties.TryGetValue(AppBuilderExtensions.StaticFolderKey, out folder);
            // A background thread, so the host never keeps the process alive after Main returns.
            new Thread(() => Serve(listener, cors, (string)folder)) { IsBackground = true }.Start();
            return new Host { Listener = listener, Url = url };
        }

        private static void Serve(HttpListener listener, bool cors, string folder)
        {
            while (listener.IsListening)
            {
                try
                {
                    Answer(listener.GetContext(), cors, folder);
                }
                catch (Exception)
                {
                    // The host was disposed (the loop then ends) or the client went away mid-reply.
                }
            }
        }

        private static void Answer(HttpListenerContext context, bool cors, string folder)
        {
            HttpListenerResponse response = context.Response;
            if (cors) response.AddHeader("Access-Control-Allow-Origin", "*");
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            byte[] body = null;
            if (context.Request.HttpMethod == "GET" && folder != null && path.Length > 0 && !path.Contains(".."))
            {
                try
                {
                    // Opened straight away: under Mono only the open maps the Windows path, File.Exists does not.
                    body = File.ReadAllBytes(folder.TrimEnd('\\') + "\\" + path.Replace('/', '\\'));
                }
                catch (Exception)
                {
                    // Missing or unreadable: 404 below.
                }
            }
            if (body == null)
            {
                response.StatusCode = 404;
            }
            else
            {
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }
    }
}
