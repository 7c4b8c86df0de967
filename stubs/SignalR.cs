// Stand-in for the SignalR server (Microsoft.AspNet.SignalR, .Hubs) and its .NET client
// (Microsoft.AspNet.SignalR.Client), joined inside one process: MapSignalR records the hub classes
// under the host's address, a started HubConnection to that address attaches its proxies to them,
// Invoke runs a hub method on a new hub, and Clients.All.name(args) calls the proxies' handlers.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName) => HubName = hubName;

        public string HubName { get; }
    }
}

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub
    {
        public HubClients Clients { get; internal set; }
    }

    public class HubClients
    {
        internal HubClients(HubEndpoint hub) => All = new Broadcast(hub);

        /// <summary>Every proxy started on this hub; call any client method name on it.</summary>
        public dynamic All { get; }

        private class Broadcast : DynamicObject
        {
            private readonly HubEndpoint hub;

            public Broadcast(HubEndpoint hub) => this.hub = hub;

            public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
            {
                Client.HubProxy[] proxies;
                lock (hub.Proxies) proxies = hub.Proxies.ToArray();
                Array.ForEach(proxies, p => p.Receive(binder.Name, args));
                result = Task.CompletedTask;
                return true;
            }
        }
    }

    /// <summary>One hub class mapped at one address, with the proxies started on it.</summary>
    internal class HubEndpoint
    {
        public Type HubType;
        public readonly List<Client.HubProxy> Proxies = new List<Client.HubProxy>();

        /// <summary>Runs the public hub method of that name (any case) and argument count on a new hub.</summary>
        public void Run(string method, object[] args)
        {
            MethodInfo target = HubType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                m.DeclaringType.IsSubclassOf(typeof(Hub)) && string.Equals(m.Name, method, StringComparison.OrdinalIgnoreCase)
                && m.GetParameters().Length == args.Length);
            if (target == null)
            {
                throw new InvalidOperationException("No hub method " + method + "/" + args.Length);
            }
            Hub hub = (Hub)Activator.CreateInstance(HubType);
            hub.Clients = new HubClients(this);
            try
            {
                target.Invoke(hub, target.GetParameters().Select((p, i) => HubRegistry.To(args[i], p.ParameterType)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    internal static class HubRegistry
    {
        /// <summary>Host address without its trailing slash, then hub name; both ignore case.</summary>
        private static readonly Dictionary<string, Dictionary<string, HubEndpoint>> hosts =
            new Dictionary<string, Dictionary<string, HubEndpoint>>(StringComparer.OrdinalIgnoreCase);

        public static void Map(string url)
        {
            Dictionary<string, HubEndpoint> hubs = new Dictionary<string, HubEndpoint>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types.Where(t => t != null && !t.IsAbstract && t.IsSubclassOf(typeof(Hub))))
                {
                    Hubs.HubNameAttribute name = type.GetCustomAttribute<Hubs.HubNameAttribute>();
                    hubs[name != null ? name.HubName : type.Name] = new HubEndpoint { HubType = type };
                }
            }
            lock (hosts) hosts[url.TrimEnd('/')] = hubs;
        }

        public static void Unmap(string url)
        {
            lock (hosts) hosts.Remove(url.TrimEnd('/'));
        }

        /// <summary>The hubs mapped at that address, or null when none is.</summary>
        public static Dictionary<string, HubEndpoint> At(string url)
        {
            Dictionary<string, HubEndpoint> hubs;
            lock (hosts) return hosts.TryGetValue(url.TrimEnd('/'), out hubs) ? hubs : null;
        }

        public static object To(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}

namespace Microsoft.AspNet.SignalR.Client
{
    public interface IHubProxy
    {
        void On<T>(string eventName, Action<T> onData);

        void On<T1, T2>(string eventName, Action<T1, T2> onData);

        /// <summary>Faults when the connection is not started or the hub method throws.</summary>
        Task Invoke(string method, params object[] args);
    }

    public class HubConnection
    {
        private readonly string url;
        private readonly List<HubProxy> proxies = new List<HubProxy>();
        private bool started;

        public HubConnection(string url) => this.url = url;

        public IHubProxy CreateHubProxy(string hubName)
        {
            HubProxy proxy = new HubProxy(hubName);
            proxies.Add(proxy);
            return proxy;
        }

        /// <summary>Faults when no hub, or not every proxy's hub, is mapped at the address.</summary>
        public Task Start()
        {
            Dictionary<string, HubEndpoint> hubs = HubRegistry.At(url);
            if (hubs == null || proxies.Any(p => !hubs.ContainsKey(p.HubName)))
            {
                return Task.FromException(new InvalidOperationException("No such hub is mapped at " + url));
            }
            if (!started)
            {
                started = true;
                proxies.ForEach(p => p.Attach(hubs[p.HubName]));
            }
            return Task.CompletedTask;
        }
    }

    internal class HubProxy : IHubProxy
    {
        private readonly List<(string Name, int Arity, Action<object[]> Call)> handlers = new List<(string, int, Action<object[]>)>();
        private HubEndpoint hub;
        public readonly string HubName;

        public HubProxy(string hubName) => HubName = hubName;

        public void On<T>(string eventName, Action<T> onData) =>
            Add(eventName, 1, a => onData((T)HubRegistry.To(a[0], typeof(T))));

        public void On<T1, T2>(string eventName, Action<T1, T2> onData) =>
            Add(eventName, 2, a => onData((T1)HubRegistry.To(a[0], typeof(T1)), (T2)HubRegistry.To(a[1], typeof(T2))));

        private void Add(string name, int arity, Action<object[]> call)
        {
            lock (handlers) handlers.Add((name, arity, call));
        }

        public Task Invoke(string method, params object[] args)
        {
            HubEndpoint target = hub;
            if (target == null)
            {
                return Task.FromException(new InvalidOperationException("The connection has not been started."));
            }
            return Task.Run(() => target.Run(method, args ?? new object[0]));
        }

        internal void Attach(HubEndpoint endpoint)
        {
            hub = endpoint;
            lock (endpoint.Proxies) endpoint.Proxies.Add(this);
        }

        /// <summary>Calls each handler for that client method (any case) taking that many arguments.</summary>
        internal void Receive(string name, object[] args)
        {
            (string Name, int Arity, Action<object[]> Call)[] matching;
            lock (handlers)
            {
                matching = handlers.Where(h => h.Arity == args.Length && string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
            foreach (var handler in matching)
            {
                try
                {
                    handler.Call(args);
                }
                catch (Exception)
                {
                    // As with a real client, a failing handler stays on the receiving side and
                    // never reaches the hub method or the caller of Invoke.
                }
            }
        }
    }
}
