using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player as a fresh install against the stand-in log server, and reads what it shows.
/// </summary>
public static class Harness
{
    static LogServer server;
    public static StringWriter Log;

    /// <summary>A fresh install (its own data folder), started by the player in scene "start".</summary>
    public static string Boot(string dataPath = null)
    {
        if (server == null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new LogServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ip-table.tsv"), TextWriter.Null);
            server.Start();
            string local = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://log.analytics.example:8080=" + local + ";http://ip-api.com=" + local);
        }
        lock (server.Forms) server.Forms.Clear();
        dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game4096-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("UNITY_OPERATING_SYSTEM", null);
        Log = new StringWriter();
        Console.SetError(Log);
        Player.Boot();
        return dataPath;
    }

    /// <summary>
    /// The player as a program of its own on that install, so a start is a fresh one down to the
    /// code's statics: it reads the commands, then quits. Boot first, for the server.
    /// </summary>
    public static void Fresh(string dataPath, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe"))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.EnvironmentVariables["UNITY_PERSISTENT_DATA_PATH"] = dataPath;
        using (Process player = Process.Start(start))
        {
            player.StandardInput.Write(string.Join("\n", commands) + "\n");
            player.StandardInput.Close();
            player.StandardError.ReadToEndAsync();
            player.StandardOutput.ReadToEnd();
            player.WaitForExit();
        }
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Player.Execute(command);
    }

    /// <summary>The forms that the server got for that event, waiting a little for them to come.</summary>
    public static List<Dictionary<string, string>> Sent(string eventType, int atLeast = 1)
    {
        for (int i = 0; ; i++)
        {
            List<Dictionary<string, string>> found;
            lock (server.Forms) found = server.Forms.Where(f => f["event_type"] == eventType).ToList();
            if (found.Count >= atLeast || i == 50) return found;
            Thread.Sleep(100);
        }
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static GameObject Named(string name)
    {
        return Engine.Objects.First(go => go.name == name);
    }

    public static string Text(string name)
    {
        return Named(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Lays out the grid manager's board: rows of values, . for an empty cell.</summary>
    public static void SetBoard(MonoBehaviour grid, params string[] rows)
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        List<GameObject> tiles = (List<GameObject>)grid.GetType().GetField("tiles", any).GetValue(grid);
        GameObject[] prefabs = (GameObject[])grid.GetType().GetField("tilePrefabs", any).GetValue(grid);
        MethodInfo toWorld = grid.GetType().GetMethod("GridToWorldPoint", any);
        foreach (GameObject go in tiles) SimplePool.Despawn(go);
        tiles.Clear();
        for (int y = 0; y < 4; y++)
        {
            string[] cells = rows[y].Split(' ');
            for (int x = 0; x < 4; x++)
            {
                if (cells[x] == ".") continue;
                int power = (int)Math.Round(Math.Log(int.Parse(cells[x]), 2));
                Vector2 at = (Vector2)toWorld.Invoke(null, new object[] { x, y });
                GameObject go = SimplePool.Spawn(prefabs[Math.Min(power, prefabs.Length) - 1], at, Quaternion.identity);
                go.GetComponent<Tile>().power = power;
                tiles.Add(go);
            }
        }
    }

    public static int Count(string[] rows)
    {
        return rows.Sum(r => r.Split(' ').Count(c => c != "."));
    }
}
