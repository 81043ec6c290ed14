// Stand-in for the game's data server: a static file server on 127.0.0.1 that serves the files of a folder
// (stubs/gamedata) under their relative paths, nothing more.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class GameDataServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;

    public int Port { get; private set; }

    public GameDataServer(string root)
    {
        this.root = Path.GetFullPath(root);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            if (path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path))
            {
                byte[] bytes = File.ReadAllBytes(path);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
