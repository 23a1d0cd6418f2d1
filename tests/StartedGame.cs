using System;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>The program as ./start runs it, once for all tests: the server stand-in on loopback, then the start class.</summary>
public static class StartedGame
{
    static StartedGame()
    {
        File.Delete("PlayerPrefs.txt");
        File.Delete("DranetixAccounts.txt");
        int port = ((IPEndPoint)GameServer.Start(0).LocalEndpoint).Port;
        Environment.SetEnvironmentVariable("ServerPort", port.ToString());
        Host.Start();
    }

    public static void Ensure()
    {
    }

    /// <summary>Runs frames (in real time) until the screen shows the text, for up to 5 s; returns the screen.</summary>
    public static string Until(string text)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (!TextScreen.Render().Contains(text) && DateTime.UtcNow < end)
        {
            Host.Execute("wait 1");
        }
        return TextScreen.Render();
    }
}
