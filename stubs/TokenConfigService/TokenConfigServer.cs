// Stand-in for the token configuration service at TokenConfigServiceURL: answers every request
// with status 200 and the JSON text of a file, read anew each time, or 404 while the file is missing.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace TokenConfigService
{
    /// <summary>
    /// Start runs a background loop that answers requests one after another until Dispose closes
    /// the listener, which makes the pending wait throw and ends the loop.
    /// </summary>
    public class TokenConfigServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string filePath;

        public TokenConfigServer(string prefix, string filePath)
        {
            this.filePath = filePath;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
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
                    // The listener was closed.
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            string body;
            if (File.Exists(filePath))
            {
                response.ContentType = "application/json";
                body = File.ReadAllText(filePath);
            }
            else
            {
                response.StatusCode = 404;
                body = "No token configuration file at " + filePath;
            }
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url} -> {response.StatusCode}");
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
