/*
 * Routes remote calls between local proxies and servlets over NetSession connections, and hands
 * queued work to whichever thread calls Update. Outgoing calls pass through OutGoing to the
 * proxy's own session or the default Session. Incoming ones reach Dispatch, which looks for a
 * servlet on the session first and then in the global registry keyed "interface#id". Posted
 * actions wait in a concurrent queue that Update drains, and Update then fails calls that have
 * timed out. Closed drops a session and fails its remaining calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace hcore
{
    /// <summary>
    /// The RPC hub: proxy factories, registered servlets, the open connections, and the queue of
    /// what arrived on them. Update() runs that queue on the caller's thread (once a frame).
    /// </summary>
    public class System
    {
        public static readonly System Instance = new System();

        /// <summary>The client's connection to the game server.</summary>
        public NetSession Session;
        Dictionary<string, IProxyFactory> factories = new Dictionary<string, IProxyFactory>();
        Dictionary<string, Servlet> servlets = new Dictionary<string, Servlet>();
        List<NetSession> sessions = new List<NetSession>();
        /// <summary>
        /// Only this collection is concurrent, so Post can enqueue from any thread while Update is
        /// the one that dequeues.
        /// </summary>
        ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public void RegisterProxyFactory(string interfaceName, IProxyFactory factory)
        {
            // Registering a name again replaces the earlier factory.
            factories[interfaceName] = factory;
        }

        public ObjectProxy CreateProxy(string interfaceName, long id)
        {
            IProxyFactory factory;
            // An unregistered interface name gives null, not an exception.
            return factories.TryGetValue(interfaceName, out factory) ? factory.CreateProxy(id) : null;
        }

        public void RegisterServlet(Servlet servlet)
        {
            // A servlet whose InterfaceName() is "Login" and whose Id is 0 is stored under
            // "Login#0", the same key shape Dispatch builds. A servlet with an equal key replaces
            // the earlier one.
            servlets[servlet.InterfaceName() + "#" + servlet.Id] = servlet;
        }

        /// <summary>A line KEY=VALUE of Resources/Settings.txt, or an environment variable KEY over it.</summary>
        public static string Setting(string key, string defaultValue)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Settings.txt");
            // The environment variable wins, and the file is read only when the variable is unset.
            // The file is read again on every call.
            string value = Environment.GetEnvironmentVariable(key);
            if (value == null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    // The match is on "KEY=", so "ServerPort=17301" gives "17301" for ServerPort
                    // and is skipped for ServerPortX. The loop does not stop at the first match,
                    // so the last matching line wins.
                    if (line.StartsWith(key + "="))
                        value = line.Substring(key.Length + 1).Trim();
                }
            }
            return value ?? defaultValue;
        }

        /// <summary>Connects to the game server the settings name (ServerAddress, ServerPort).</summary>
        public NetSession Connect()
        {
            // int.Parse throws if the port setting is not a number.
            return Connect(Setting("ServerAddress", "127.0.0.1"), int.Parse(Setting("ServerPort", "17301")));
        }

        public NetSession Connect(string host, int port)
        {
            if (Session != null)
                Session.Close();
            Session = NetSession.Connect(host, port);
            Add(Session);
            return Session;
        }

        public void Update()
        {
            Action action;
            // Actions enqueued by a running action are also taken in this same pass. A throwing
            // action is logged and does not stop the rest.
            while (queue.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogSystem<LogicLog>.Error(e.ToString());
                }
            }
            DateTime now = DateTime.UtcNow;
            // The loop runs over a copy, so adding or removing sessions while calls fail does not
            // disturb it.
            foreach (NetSession session in sessions.ToArray())
            {
                foreach (Call call in session.Expired(now))
                    call.Fail(new runtime_exception("call " + call.methodId + " timed out"));
            }
        }

        internal void Post(Action action)
        {
            queue.Enqueue(action);
        }

        internal void Add(NetSession session)
        {
            sessions.Add(session);
        }

        internal void Closed(NetSession session)
        {
            sessions.Remove(session);
            // DateTime.MaxValue is passed as the time, which is later than any deadline.
            foreach (Call call in session.Expired(DateTime.MaxValue))
                call.Fail(new runtime_exception("connection closed"));
        }

        internal void OutGoing(ObjectProxy proxy, Call call)
        {
            // A proxy bound to a session uses it. Otherwise the call goes out on the client's
            // default Session.
            NetSession session = proxy.Session ?? Session;
            if (session != null && session.Send(proxy, call))
                return;
            // A one-way call has nobody to fail, so it only logs. Other calls fail through Post,
            // so the failure reaches the caller on the Update thread.
            if (call.oneWay)
                LogSystem<LogicLog>.Warn("not connected: call " + proxy.Interface + "." + call.methodId + " dropped");
            else
                Post(delegate { call.Fail(new runtime_exception("not connected")); });
        }

        internal void Dispatch(NetSession session, string interfaceName, long id, int methodId, NetInStream inStream, NetOutStream outStream)
        {
            // Servlets added to the session come before global ones, and the session lookup
            // ignores the id.
            Servlet servlet = session.Find(interfaceName);
            if (servlet == null && !servlets.TryGetValue(interfaceName + "#" + id, out servlet))
                throw new runtime_exception("no servlet " + interfaceName + "#" + id);
            // The session is set before each call, so the servlet can tell which connection it is
            // serving.
            if (servlet is SessionServlet)
                ((SessionServlet)servlet).Session = session;
            servlet.Process(inStream, outStream, methodId, 0);
        }
    }
}
