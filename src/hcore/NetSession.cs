/*
 * Runs remote calls over TCP, either as a client connection or as connections accepted on
 * loopback. Send writes a request and, for a two-way call, parks the Call in pending under a fresh
 * id. The reader thread hands each frame to System.Instance.Post, and Receive then does one of two
 * things: it runs a request through System.Instance.Dispatch and writes back a reply, or it
 * matches a reply to its pending Call. Expired lets the caller drop calls whose deadline has
 * passed. When reading fails the connection counts as closed, Send refuses further calls, and
 * System.Instance.Closed is posted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace hcore
{
    /// <summary>
    /// One TCP connection. Frames are an int length and a body: a request (interface, object id,
    /// method id, call id or 0 for one-way, the call's fields), a reply (call id, the saved fields)
    /// or an error reply (call id, message). A reader thread hands frames to System.Update.
    /// </summary>
    public class NetSession
    {
        /// <summary>
        /// This is the first byte of every frame; Receive treats any byte other than Request as a
        /// reply, unless it is Error.
        /// </summary>
        const byte Request = 0, Reply = 1, Error = 2;

        TcpClient client;
        Stream stream;
        int nextCallId;
        /// <summary>
        /// Holds the two-way calls waiting for an answer, keyed by call id; an entry leaves on a
        /// reply, an error reply or Expired.
        /// </summary>
        Dictionary<int, Call> pending = new Dictionary<int, Call>();
        Dictionary<string, Servlet> servlets = new Dictionary<string, Servlet>();
        bool closed;

        NetSession(TcpClient client)
        {
            this.client = client;
            // Turns off Nagle's algorithm so that each small frame is sent at once instead of
            // being held back to merge with later data.
            client.NoDelay = true;
            stream = client.GetStream();
        }

        /// <summary>Starts reading: what arrives is queued for Update from then on.</summary>
        NetSession Start()
        {
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
            return this;
        }

        public static NetSession Connect(string host, int port)
        {
            return new NetSession(new TcpClient(host, port)).Start();
        }

        /// <summary>Accepts connections on loopback; each new session goes to onAccept during Update.</summary>
        public static TcpListener Listen(int port, Action<NetSession> onAccept)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        // AcceptTcpClient blocks until a client connects; once the listener
                        // returned to the caller is stopped it throws, and that exception ends
                        // this loop through the catch below.
                        NetSession session = new NetSession(listener.AcceptTcpClient());
                        System.Instance.Post(delegate
                        {
                            System.Instance.Add(session);
                            onAccept(session);
                        });
                        // Reading starts here on the accept thread, so frames may be queued before
                        // the posted delegate has added the session and called onAccept.
                        session.Start();
                    }
                }
                catch (Exception)
                {
                }
            });
            accept.IsBackground = true;
            accept.Start();
            return listener;
        }

        /// <summary>Serves calls on this connection only, whatever object id they name.</summary>
        public void Add(Servlet servlet)
        {
            // Servlets are keyed by InterfaceName, so a second servlet for the same interface
            // replaces the first.
            servlets[servlet.InterfaceName()] = servlet;
        }

        public void Close()
        {
            closed = true;
            // Closing the client makes the reader thread's pending read fail, so Read then posts
            // System.Instance.Closed for this session.
            client.Close();
        }

        internal Servlet Find(string interfaceName)
        {
            Servlet servlet;
            // servlet is left null when no servlet of that name was added.
            servlets.TryGetValue(interfaceName, out servlet);
            return servlet;
        }

        internal bool Send(ObjectProxy proxy, Call call)
        {
            if (closed)
                return false;
            int callId = 0;
            if (!call.oneWay)
            {
                // Ids count up from 1, leaving 0 to mark a one-way call; the call is put in
                // pending before its frame is written.
                callId = ++nextCallId;
                pending[callId] = call;
            }
            NetOutStream frame = new NetOutStream();
            frame.Write(Request);
            frame.Write(proxy.Interface);
            frame.Write(proxy.Id);
            frame.Write(call.methodId);
            frame.Write(callId);
            // The argument bytes go last with no length of their own, and the frame's length
            // bounds them; they are the count and the tagged fields from Call.SetCount and Set.
            frame.Write(call.args.ToArray());
            return Write(frame);
        }

        internal List<Call> Expired(DateTime now)
        {
            // Ids are gathered first and removed in a second loop, so pending is not changed while
            // it is being enumerated. A call whose deadline is still DateTime.MaxValue never
            // appears here.
            List<int> ids = new List<int>();
            foreach (KeyValuePair<int, Call> p in pending)
            {
                if (p.Value.deadline <= now)
                    ids.Add(p.Key);
            }
            List<Call> expired = new List<Call>();
            foreach (int id in ids)
            {
                expired.Add(pending[id]);
                pending.Remove(id);
            }
            return expired;
        }

        bool Write(NetOutStream frame)
        {
            byte[] body = frame.ToArray();
            try
            {
                // The lock keeps a frame's length and body next to each other when more than one
                // thread writes to the connection.
                lock (stream)
                {
                    stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
                    stream.Write(body, 0, body.Length);
                }
                return true;
            }
            catch (Exception e)
            {
                LogSystem<LogicLog>.Error("send failed: " + e.Message);
                return false;
            }
        }

        void Read()
        {
            try
            {
                BinaryReader reader = new BinaryReader(stream);
                while (true)
                {
                    // This blocks until a whole length arrives. Any failure, including the peer
                    // closing the stream, leaves the loop through the catch.
                    byte[] body = reader.ReadBytes(reader.ReadInt32());
                    // Each frame is posted as its own delegate, so Receive runs wherever posted
                    // work runs, not on this reader thread.
                    System.Instance.Post(delegate { Receive(body); });
                }
            }
            catch (Exception)
            {
            }
            closed = true;
            System.Instance.Post(delegate { System.Instance.Closed(this); });
        }

        void Receive(byte[] body)
        {
            NetInStream inStream = new NetInStream(body);
            byte kind = inStream.ReadByte();
            if (kind == Request)
            {
                string interfaceName = inStream.ReadString();
                long id = inStream.ReadInt64();
                int methodId = inStream.ReadInt32();
                int callId = inStream.ReadInt32();
                NetOutStream outStream = new NetOutStream();
                string error = null;
                try
                {
                    // Dispatch gets the stream positioned just after the call id, so what it reads
                    // starts at the call's own fields.
                    System.Instance.Dispatch(this, interfaceName, id, methodId, inStream, outStream);
                }
                catch (Exception e)
                {
                    // The innermost exception's message is what the caller receives in the error
                    // reply.
                    error = e.GetBaseException().Message;
                    LogSystem<LogicLog>.Error(interfaceName + "." + methodId + ": " + e.GetBaseException());
                }
                // A one-way call gets no answer even when it failed; the failure is only logged
                // above.
                if (callId == 0)
                    return;
                NetOutStream frame = new NetOutStream();
                frame.Write(error == null ? Reply : Error);
                frame.Write(callId);
                // Results are written raw with no length, so the receiver takes everything after
                // the call id as the reply.
                if (error == null)
                    frame.Write(outStream.ToArray());
                else
                    frame.Write(error);
                Write(frame);
                return;
            }
            int replyId = inStream.ReadInt32();
            Call call;
            // A reply whose call is no longer pending is dropped, for example one that Expired has
            // already removed.
            if (!pending.TryGetValue(replyId, out call))
                return;
            pending.Remove(replyId);
            if (kind == Error)
            {
                call.Fail(new InternerErrorException(inStream.ReadString()));
                return;
            }
            call.done = true;
            // Everything after the kind byte and the call id is the reply. For a 25-byte body the
            // position here is 5, so 20 bytes are kept for Call.Get.
            call.reply = inStream.ReadBytes(body.Length - (int)inStream.BaseStream.Position);
            call.NotifyReady();
        }
    }
}
