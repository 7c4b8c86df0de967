/*
 * Sets up an OWIN pipeline that allows cross-origin requests from any origin, then maps the
 * SignalR hubs.
 */
using Microsoft.Owin.Cors;
using Owin;

namespace TCPListener.SignalRComponents
{
    public class OWINSignalRConfig
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            appBuilder.UseCors(CorsOptions.AllowAll);
            appBuilder.MapSignalR();

        }
    }
}
