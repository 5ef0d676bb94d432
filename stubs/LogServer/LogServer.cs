// Stand-in for the Agile log server and the ip-api.com lookup, not those services: one HTTP server on
// 127.0.0.1. POST /log.js answers 200 and prints each form it gets as one line of JSON; GET /json
// answers as ip-api.com does for the caller's address, from a table file, with ip-api's failure
// answer for an address that the table lacks.
// Start: mono LogServer.exe PORT TABLE   (TABLE: ip-table.tsv beside it, one address a line)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;

public class LogServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
    private readonly TextWriter output;

    /// <summary>Every form posted to /log.js, in the order that they came.</summary>
    public readonly List<Dictionary<string, string>> Forms = new List<Dictionary<string, string>>();

    /// <summary>The table: a header line of ip-api field names, the first being query (the address).</summary>
    public LogServer(int port, string tableFile, TextWriter output)
    {
        this.output = output;
        string[] lines = File.ReadAllLines(tableFile).Where(l => l.Trim().Length > 0).ToArray();
        string[] header = lines[0].Split('\t');
        foreach (string line in lines.Skip(1))
        {
            string[] cells = line.Split('\t');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int i = 0; i < header.Length && i < cells.Length; i++) row[header[i]] = cells[i];
            table[cells[0]] = row;
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        LogServer server = new LogServer(int.Parse(args[0]), args[1], Console.Out);
        server.Start();
        Console.Out.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
        Console.Out.Flush();
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    private void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(Serve, null);
        }
        catch (Exception)
        {
            return;
        }
        string answer = "";
        int status = 200;
        string path = context.Request.Url.AbsolutePath;
        if (context.Request.HttpMethod == "POST" && path == "/log.js")
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            Dictionary<string, string> fields = form.AllKeys.ToDictionary(k => k, k => form[k]);
            lock (Forms)
            {
                Forms.Add(fields);
                output.WriteLine("log.js " + JsonConvert.SerializeObject(fields));
                output.Flush();
            }
            answer = "OK";
        }
        else if (context.Request.HttpMethod == "GET" && path == "/json")
        {
            string address = context.Request.RemoteEndPoint.Address.ToString();
            Dictionary<string, object> reply = new Dictionary<string, object>();
            Dictionary<string, string> row;
            if (table.TryGetValue(address, out row))
            {
                reply["status"] = "success";
                foreach (var cell in row) reply[cell.Key] = cell.Value;
            }
            else
            {
                reply["status"] = "fail";
                reply["message"] = "invalid query";
                reply["query"] = address;
            }
            answer = JsonConvert.SerializeObject(reply);
            context.Response.ContentType = "application/json; charset=utf-8";
        }
        else
        {
            status = 404;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
