// What every test starts from: a fresh engine, the stand-in server on free ports, a prefs file of
// its own and the host's start scene. The engine clock is stepped with the real time gone.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using GameServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class ClientTest : IDisposable
{
    protected GameServer.GameServer server;
    protected string user = "ann";
    string prefs = Path.GetTempFileName();
    StringWriter log = new StringWriter();
    System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    double last;

    protected void Start(ServerSettings settings)
    {
        settings.Port = 0;
        settings.HttpPort = FreePort();
        server = new GameServer.GameServer();
        server.Start(settings);
        Launch(server.Port);
    }

    // The program starts as the player starts it; the prefs file stays from the last start.
    protected void Launch(int port)
    {
        Quit();
        Engine.Reset();
        Game.betButtons.Clear();
        GameSpin.betButtons.Clear();
        GameJoker.betButtons.Clear();
        GameJoker.grpBetButtons.Clear();
        Debug.writer = log;
        string web = "http://127.0.0.1:" + (server != null ? server.settings.HttpPort : 1);
        Host.Setup(new string[] { "--port", port.ToString(), "--web", web, "--prefs", prefs });
        last = clock.Elapsed.TotalSeconds;
        Frame();
    }

    // As the player does on quit: the connection is closed.
    static void Quit()
    {
        if (Aptitude.SFSConnect.Instance != null)
        {
            Aptitude.SFSConnect.Instance.OnApplicationQuit();
        }
    }

    public void Dispose()
    {
        Quit();
        if (server != null)
        {
            server.Stop();
        }
        Engine.Reset();
        File.Delete(prefs);
    }

    protected static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Frame()
    {
        Thread.Sleep(10);
        double now = clock.Elapsed.TotalSeconds;
        Engine.Step((float)(now - last));
        last = now;
    }

    // Runs frames until done holds; after `seconds` the test fails with what the screen shows.
    protected void Until(Func<bool> done, double seconds, string what)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > end)
            {
                string text = log.ToString();
                Assert.Fail(what + ": not within " + seconds + " s\n" + Host.Do("show") + "\nlog:\n" + text.Substring(Math.Max(0, text.Length - 3000)));
            }
            Frame();
        }
    }

    protected void Wait(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (clock.Elapsed.TotalSeconds < end)
        {
            Frame();
        }
    }

    // A line typed into the host: type, click, key.
    protected void Do(string line)
    {
        Assert.Equal(line + ": ", line + ": " + Host.Do(line));
    }

    // A key pressed for one frame.
    protected void Key(KeyCode key)
    {
        Input.PressKey(key);
        Wait(0.1);
    }

    protected static bool Active(string path)
    {
        GameObject go = Host.Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected static string Text(string path)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no object " + path);
        return go.GetComponent<Text>().text;
    }

    protected static bool Clickable(string path)
    {
        return Host.Find(path).GetComponent<Selectable>().interactable;
    }

    protected void Login(string password)
    {
        Until(delegate { return Clickable("LoginBtn"); }, 5, "login form enabled");
        Do("type UsernameField " + user);
        Do("type PasswordField " + password);
        Do("click LoginBtn");
    }

    // Logs in and opens a game from its lobby tile; returns when its round state (init) is shown.
    protected void Play(string tile, string game)
    {
        Login("pw");
        Until(delegate { return Active("Lobby"); }, 5, "lobby");
        Wait(0.1);
        Do("click " + tile);
        Until(delegate { return Active(game + "/RoomIdTxt") && Text(game + "/RoomIdTxt") != ""; }, 5, game + " init");
    }

    // The seconds left as the game's timer shows them ("12" or "00:12").
    protected int Timer(string game)
    {
        string[] parts = Text(game + "/TimerTxt").Split(':');
        return parts.Length > 1 ? int.Parse(parts[0]) * 60 + int.Parse(parts[1]) : int.Parse(parts[0]);
    }

    // Waits for a round whose betting stays open for at least `seconds` more.
    protected void Betting(string game, int seconds)
    {
        Until(delegate { return !Active(game + "/ButtonBlocker") && Timer(game) >= seconds + 5; }, 40, "betting open in " + game);
    }

    // An SFSObject from key, value pairs, as the server builds its messages.
    protected static ISFSObject Obj(params object[] pairs)
    {
        SFSObject o = new SFSObject();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            string key = (string)pairs[i];
            object v = pairs[i + 1];
            if (v is int) o.PutInt(key, (int)v);
            else if (v is bool) o.PutBool(key, (bool)v);
            else if (v is ISFSArray) o.PutSFSArray(key, (ISFSArray)v);
            else o.PutText(key, (string)v);
        }
        return o;
    }

    protected static ISFSArray Arr(params ISFSObject[] items)
    {
        SFSArray a = new SFSArray();
        foreach (ISFSObject item in items)
        {
            a.AddSFSObject(item);
        }
        return a;
    }

    // Sends a game message to the user through the server and waits until the client has had it.
    protected void Send(string cmd, ISFSObject data)
    {
        server.SendToUser(user, cmd, data);
        Wait(0.3);
    }
}
