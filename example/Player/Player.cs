using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player: does the host's part that Unity would. It loads scene "start", reads one command a
/// line from standard input, runs frames, and prints the active scene, its board and its Texts after
/// each command. Debug.Log and opened addresses go to standard error.
/// </summary>
public static class Player
{
    public static void Main()
    {
        // Unless told otherwise, the code's two fixed addresses go to the stand-in server's usual port
        // on this machine, never to the outside.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_URL_MAP")))
        {
            Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://log.analytics.example:8080=http://127.0.0.1:8765;http://ip-api.com=http://127.0.0.1:8765");
        }
        Boot();
        Console.Out.Write(Screen());
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!Execute(line)) return;
            Console.Out.Write(Screen());
        }
        Execute("quit");
    }

    /// <summary>A fresh start: loads scene "start" and gives the application focus.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.sceneBuilder = Scenes.Build;
        Engine.Start("start");
    }

    /// <summary>Runs one command; false once the application has quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        switch (command)
        {
            case "left": case "right": case "up": case "down": case "reset":
                Input.PressButton(char.ToUpper(command[0]) + command.Substring(1));
                Engine.Step();
                break;
            case "swipe":
                Vector3 to = Direction(words.Length > 1 ? words[1] : "");
                Input.Pointer(true, new Vector3(0f, 0f, 0f));
                Engine.Step();
                Input.Pointer(false, to);
                Engine.Step();
                break;
            case "escape":
                Input.PressKey(KeyCode.Escape);
                Engine.Step();
                break;
            case "click":
                Click(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : null);
                Engine.Step();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "offline": case "online":
                Application.internetReachability = command == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                Engine.Step();
                break;
            case "pause":
                Engine.Broadcast("OnApplicationFocus", false);
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Step();
                break;
            case "resume":
                Engine.Broadcast("OnApplicationPause", false);
                Engine.Broadcast("OnApplicationFocus", true);
                Engine.Step();
                break;
            case "quit":
                Engine.quitRequested = true;
                break;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
        // One idle frame more, so that what the command caused (a loaded scene's first tile, the
        // tile after a move) shows before the print and the next input finds the game waiting.
        if (command != "wait" && command != "quit" && !Engine.quitRequested) Engine.Step();
        if (!Engine.quitRequested) return true;
        Engine.Broadcast("OnApplicationQuit");
        return false;
    }

    /// <summary>The active scene's name, its board (. for an empty cell) and each active Text.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (string row in Rows() ?? new string[0]) screen.AppendLine(row);
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.GetComponent<Text>();
            if (text != null) screen.AppendLine(go.name + ": " + text.text);
        }
        return screen.ToString();
    }

    /// <summary>The board as rows of values, . for an empty cell; null where there is no board.</summary>
    public static string[] Rows()
    {
        string[,] board = Board();
        if (board == null) return null;
        return Enumerable.Range(0, 4).Select(y => string.Join(" ", Enumerable.Range(0, 4).Select(x => board[x, y] ?? "."))).ToArray();
    }

    /// <summary>The values of the active tiles by cell, x across and y down; null where there is no board.</summary>
    public static string[,] Board()
    {
        if (UnityEngine.Object.FindObjectOfType<GridManager>() == null && UnityEngine.Object.FindObjectOfType<Gridmanagerrev>() == null) return null;
        string[,] board = new string[4, 4];
        foreach (GameObject go in Engine.Objects)
        {
            Tile tile = go.GetComponent<Tile>();
            if (tile == null) continue;
            // The grid managers place cell (x, y) at (-1.65 + 1.1 x, 1.65 - 1.1 y).
            int x = (int)Math.Round((go.transform.position.x + 1.65f) / 1.1f);
            int y = (int)Math.Round((1.65f - go.transform.position.y) / 1.1f);
            board[x, y] = tile.value.ToString();
        }
        return board;
    }

    static Vector3 Direction(string name)
    {
        switch (name)
        {
            case "left": return new Vector3(-200f, 0f, 0f);
            case "right": return new Vector3(200f, 0f, 0f);
            case "up": return new Vector3(0f, 200f, 0f);
            default: return new Vector3(0f, -200f, 0f);
        }
    }

    /// <summary>A UI button: calls the public method on the first active component that has it.</summary>
    static void Click(string target, string text)
    {
        int dot = target.LastIndexOf('.');
        string typeName = dot < 0 ? null : target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        foreach (GameObject go in Engine.Objects)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (typeName != null && mb.GetType().Name != typeName) continue;
                MethodInfo method = mb.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (text == null ? 0 : 1));
                if (method == null) continue;
                try
                {
                    method.Invoke(mb, text == null ? new object[0] : new object[] { text });
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target + ")");
                }
                return;
            }
        }
        Console.Error.WriteLine("nothing has " + target);
    }
}
