// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers the two requests
// the game makes: GET time (its current time) and GET uservalue (ecpm and ltv from uservalue.json).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Program
    {
        public const int DefaultPort = 17300;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            Start(port);
            Console.WriteLine($"game server on http://127.0.0.1:{port}/ (time, uservalue); Ctrl+C ends it");
            Task.Delay(-1).Wait();
        }

        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(() => Serve(listener));
            return listener;
        }

        static async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath.Trim('/');
                string body = path == "time" ? DateTime.Now.ToString("o")
                    : path == "uservalue" ? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "uservalue.json"))
                    : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
                Console.WriteLine($"[server] GET /{path} {context.Response.StatusCode}");
            }
        }
    }
}
