// Stand-in for the AE game server (store products, purchases, recommended games): an HttpListener on
// 127.0.0.1 at a free port that answers a GET with the file under server/ that the URL's path names
// (query ignored), 404 otherwise. SetAnswer replaces the answer for one path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public sealed class AEServerStub : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, byte[]> answers = new Dictionary<string, byte[]>();
    private readonly string root = Path.Combine(AppContext.BaseDirectory, "server");

    public string Url { get; private set; }

    public AEServerStub()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        listener.BeginGetContext(Answer, null);
    }

    public void SetAnswer(string path, string body)
    {
        lock (answers)
        {
            answers[path] = body == null ? null : Encoding.UTF8.GetBytes(body);
        }
    }

    private void Answer(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(Answer, null);
        }
        catch (Exception)
        {
            return;
        }
        string path = context.Request.Url.AbsolutePath;
        string file = Path.Combine(root, path.TrimStart('/'));
        byte[] body;
        lock (answers)
        {
            if (!answers.TryGetValue(path, out body) && context.Request.HttpMethod == "GET" && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
        }
        if (body == null)
        {
            context.Response.StatusCode = 404;
        }
        else
        {
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
        context.Response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
