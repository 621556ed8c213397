/*
 * Starts the game server as a separate dotnet process for each test, with a temporary data folder
 * holding hint files, and checks the hint menu text and the clear report against the server's
 * printed lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>Runs against the server stand-in, started per test on a free loopback port with a temp data folder.</summary>
public class ServerTests : PlayTest, IDisposable
{
    static Process started;
    static string started_dir;
    static readonly List<string> lines = new List<string>();
    readonly Process server;
    readonly string dir;

    /// <summary>
    /// The server URL must exist before the base constructor runs, so StartServer is static and
    /// hands the process and folder over through static fields.
    /// </summary>
    public ServerTests() : base(StartServer())
    {
        server = started;
        dir = started_dir;
    }

    static string StartServer()
    {
        started_dir = Directory.CreateTempSubdirectory("ui_server").FullName;
        // The file holds a backslash followed by n, and the hint label is expected to show a real
        // line break.
        File.WriteAllText(Path.Combine(started_dir, "1_hint01.txt"), "まず床を\\n見よう");
        File.WriteAllText(Path.Combine(started_dir, "1_answer.txt"), "クロスで拭く");
        // Port 0 lets the OS pick a free loopback port, which is read and released for the server
        // to bind.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        lock (lines) lines.Clear();
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
        info.ArgumentList.Add(port.ToString());
        info.ArgumentList.Add(started_dir);
        started = new Process { StartInfo = info };
        started.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        started.Start();
        started.BeginOutputReadLine();
        if (!WaitFor("server: listening")) throw new InvalidOperationException("the server did not start");
        return "http://127.0.0.1:" + port + "/";
    }

    /// <summary>
    /// Polls the collected output 200 times, 50 ms apart, about 10 s, before giving up.
    /// </summary>
    static bool WaitFor(string text)
    {
        for (int i = 0; i < 200; i++) {
            lock (lines) {
                if (lines.Exists(l => l.Contains(text))) return true;
            }
            Thread.Sleep(50);
        }
        return false;
    }

    public new void Dispose()
    {
        if (!server.HasExited) server.Kill();
        server.WaitForExit();
        Directory.Delete(dir, true);
        base.Dispose();
    }

    // The data holds no 1_hint02.txt: the server answers 404 and hint 2 stays empty.
    [Fact]
    public void HintMenuShowsTheServersTexts()
    {
        var gm = Load("Stage01");
        Run("wait 1.2", "press BtnManager.BtnHintMenuShow", "wait 0.06");
        Assert.Equal("まず床を\n見よう", gm.ui.hint.hint_label.text);
        Assert.Equal("クロスで拭く", gm.ui.hint.answer_label.text);
        Assert.Equal("", gm.ui.hint.hint2_label.text);
    }

    [Fact]
    public void StageClearReachesTheServer()
    {
        var gm = Load("Stage01");
        Run("wait 4.5");
        gm.StartCoroutine(gm.StageClear());
        // The clear is checked only by the server printing "clear: stage=1".
        Assert.True(WaitFor("clear: stage=1"));
    }
}
