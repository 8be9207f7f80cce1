// Stand-in for the two web services SDKManager calls: the time service (www.hko.gov.hk, GetNetTime)
// and the redeem-code service (www.activity-service.example, TryActivityCode). A small HTTP server
// on 127.0.0.1 at a free port, started once by LocalServices.Start(), which points both host names
// at it through Host.HostMap. The time service answers "0=<Unix time in milliseconds>", the form
// GetNetTime's pattern 0=(\d{10})\d+ reads; the redeem service refuses every code with an "error".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

public static class LocalServices
{
    public const string TimeHost = "www.hko.gov.hk";
    public const string RedeemHost = "www.activity-service.example";

    static readonly object _lock = new object();
    static TcpListener _listener;

    /// <summary>The port the server listens on (0 before Start).</summary>
    public static int Port { get; private set; }

    /// <summary>Starts the server once and maps the hosts to it; returns the port.</summary>
    public static int Start()
    {
        lock (_lock)
        {
            if (_listener == null)
            {
                _listener = new TcpListener(IPAddress.Loopback, 0);
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                Task.Run(AcceptLoop);
            }
            Host.HostMap[TimeHost] = "127.0.0.1:" + Port;
            Host.HostMap[RedeemHost] = "127.0.0.1:" + Port;
            return Port;
        }
    }

    static async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = await _listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var head = new List<byte>();
                var one = new byte[1];
                while (!EndsWithBlankLine(head))
                {
                    if (await stream.ReadAsync(one, 0, 1) == 0) return;
                    head.Add(one[0]);
                }
                string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                string[] request = lines[0].Split(' ');
                string path = request.Length > 1 ? request[1] : "/";
                int length = 0;
                foreach (string line in lines)
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
                var body = new byte[length];
                for (int read = 0; read < length;)
                {
                    int n = await stream.ReadAsync(body, read, length - read);
                    if (n == 0) break;
                    read += n;
                }
                int status = Answer(path, Encoding.UTF8.GetString(body), out string text);
                byte[] content = Encoding.UTF8.GetBytes(text);
                string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + content.Length + "\r\nConnection: close\r\n\r\n";
                await stream.WriteAsync(Encoding.ASCII.GetBytes(header));
                await stream.WriteAsync(content);
            }
            catch (Exception) { }
        }
    }

    static bool EndsWithBlankLine(List<byte> b)
        => b.Count >= 4 && b[b.Count - 4] == '\r' && b[b.Count - 3] == '\n' && b[b.Count - 2] == '\r' && b[b.Count - 1] == '\n';

    static int Answer(string path, string body, out string text)
    {
        if (path.StartsWith("/cgi-bin/gts/time5a.pr"))
        {
            text = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return 200;
        }
        if (path.StartsWith("/activity/use-code/"))
        {
            string code = "";
            foreach (string pair in body.Split('&'))
                if (pair.StartsWith("code=")) code = WebUtility.UrlDecode(pair.Substring(5));
            text = JsonSerializer.Serialize(new Dictionary<string, object> { { "error_code", 1 }, { "error", "invalid code" }, { "code", code } });
            return 200;
        }
        text = "not found";
        return 404;
    }
}
