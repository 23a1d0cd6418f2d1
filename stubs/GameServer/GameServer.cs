// Stand-in for the game server (which cannot be had): a console program on loopback that serves the
// first commit's server skeletons through hcore, one session per connected client.
using System;
using System.Net.Sockets;
using System.Threading;
using hcore;

public static class GameServer
{
    public static TcpListener Start(int port)
    {
        RpcInit.InitAll();
        return NetSession.Listen(port, delegate(NetSession session)
        {
            session.Add(new ServerRole());
        });
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : hcore.System.Setting("ServerPort", "17301"));
        Start(port);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
        while (true)
        {
            hcore.System.Instance.Update();
            Thread.Sleep(1);
        }
    }
}

/// <summary>The Role interface of one client's session.</summary>
public class ServerRole : RoleServlet
{
    public ServerRole() : base(false, 0)
    {
    }

    public override void postLogin()
    {
    }

    /// <summary>Runs no command: answers with the one it got.</summary>
    public override string handleCmd(string cmd)
    {
        return "handleCmd: " + cmd;
    }

    public override void reConnect()
    {
    }
}
