/*
 * Covers both sides of a call. A caller fills a Call with Init, then SetCount, then that many Set
 * calls, and may give it a deadline with WaitTimeout. It passes the Call with an ObjectProxy,
 * which forwards it to System.Instance.OutGoing. NetSession later either sets reply and done and
 * calls NotifyReady, or calls Fail. On the serving side, a Servlet names its interface and decodes
 * requests in Process, and its constructor can register it with System.Instance.
 */
using System;

namespace hcore
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg);

    public class runtime_exception : Exception
    {
        public runtime_exception(string message) : base(message)
        {
        }
    }

    /// <summary>Hooks the generated proxies raise around every two-way call.</summary>
    /// <summary>An error the server raised while handling a call (its error reply).</summary>
    public class InternerErrorException : runtime_exception
    {
        public InternerErrorException(string message) : base(message)
        {
        }
    }

    public static class share
    {
        public static Action<ObjectProxy> on_start_rpc;
        public static Action on_end_rpc;
        public static Callback<runtime_exception> exception_callback;
    }

    public class Method
    {
        string name;
        int id;
        bool oneWay;
        int timeout;

        public Method(string name, int id, bool oneWay, int timeout)
        {
            this.name = name;
            this.id = id;
            this.oneWay = oneWay;
            this.timeout = timeout;
        }

        public int MethodId()
        {
            return id;
        }

        public bool OneWay()
        {
            return oneWay;
        }

        public int Timeout()
        {
            return timeout;
        }
    }

    /// <summary>
    /// One outgoing call: the arguments as tagged fields after their count, and for a two-way call
    /// the reply fields, read by index with Get.
    /// </summary>
    public class Call
    {
        internal int methodId;
        internal bool oneWay;
        /// <summary>
        /// Holds the count from SetCount followed by each Set field, in call order. The count must
        /// equal the number of Set calls, since the reader takes that many tags.
        /// </summary>
        internal NetOutStream args = new NetOutStream();
        internal byte[] reply;
        /// <summary>
        /// DateTime.MaxValue means no deadline: NetSession.Expired never picks the call until
        /// WaitTimeout sets one.
        /// </summary>
        internal DateTime deadline = DateTime.MaxValue;
        internal bool done;
        Callback<runtime_exception> onError;

        public void Init(int methodId, bool oneWay, Callback<runtime_exception> onError = null)
        {
            this.methodId = methodId;
            this.oneWay = oneWay;
            this.onError = onError;
        }

        public void SetCount(int count)
        {
            args.WriteCount(count);
        }

        public void Set<T>(int index, T value)
        {
            // When T is object, the value's own type picks the encoding. Set<object>(2, 5) writes
            // tag (2 << 4) | 3 = 35 followed by an int. A null object stays typed as object and is
            // written as length -1.
            Type type = typeof(T) == typeof(object) && value != null ? value.GetType() : typeof(T);
            Serializer.Save(args, index, type, value);
        }

        public void WaitTimeout(int timeout)
        {
            // The deadline is measured in UTC milliseconds from now and is set only while no
            // answer has come, so the time passed to NetSession.Expired must also be UTC.
            if (!done)
                deadline = DateTime.UtcNow.AddMilliseconds(timeout);
        }

        public T Get<T>(int index)
        {
            // reply must already have been set by a reply frame. Fields are read from the start on
            // every call, with no count before them, until the bytes run out. Fields with other
            // indexes are skipped by their data type, and an absent index gives default(T).
            NetInStream inStream = new NetInStream(reply);
            while (!inStream.AtEnd())
            {
                ushort tag = inStream.ReadCount();
                if (Serializer.ParseFieldIndex(tag) != index)
                {
                    Serializer.SkipBuffer(Serializer.ParseDataType(tag), inStream);
                    continue;
                }
                object value = null;
                Serializer.Load(inStream, Serializer.ParseDataType(tag), typeof(T), ref value);
                return (T)value;
            }
            return default(T);
        }

        public virtual void NotifyReady()
        {
        }

        internal void Fail(runtime_exception e)
        {
            // A failure also counts as done, but NotifyReady is not called for it; onError, when
            // given, receives the exception.
            done = true;
            if (onError != null)
                onError(e);
        }
    }

    public class AsyncCall : Call
    {
    }

    public class ObjectProxy
    {
        public string Interface;
        public long Id;
        /// <summary>The connection calls go through; null means the client's connection (System.Session).</summary>
        public NetSession Session;

        public ObjectProxy(string inf, long id)
        {
            Interface = inf;
            Id = id;
        }

        public void OutGoing(Method method, Call call)
        {
            System.Instance.OutGoing(this, call);
        }
    }

    public interface IProxyFactory
    {
        ObjectProxy CreateProxy(long id);
    }

    public abstract class Servlet
    {
        public long Id;

        public Servlet(bool reg, long id)
        {
            Id = id;
            // With reg true, the servlet is registered during construction, before the subclass
            // constructor body has run.
            if (reg)
                System.Instance.RegisterServlet(this);
        }

        public abstract string InterfaceName();

        public abstract void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type);
    }

    /// <summary>A servlet that is told which connection each call arrives on.</summary>
    public abstract class SessionServlet : Servlet
    {
        public NetSession Session;

        public SessionServlet(bool reg, long id) : base(reg, id)
        {
        }
    }
}
