using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Text;

namespace WebPage
{
    /// <summary>
    /// Stand-in for the web page host through which a browser drives the VNA window: a web server
    /// on localhost:8081 (the port VnaForm looks for at start) that passes each request's command
    /// to the form over its named pipes (PNAPipeCmd, then the reply on PNAPipeResp). The command
    /// is the request path without its leading "/", e.g. http://localhost:8081/KEYSTART or
    /// /ENTERPARAM;12.5;6; the form's reply is the response body. A HEAD request only tells that
    /// the server runs.
    /// </summary>
    public sealed class WebPageHost : IDisposable
    {
        public const int Port = 8081;
        private readonly HttpListener listener = new HttpListener();

        public WebPageHost()
        {
            listener.Prefixes.Add("http://localhost:" + Port + "/");
            listener.Start();
            listener.BeginGetContext(Serve, null);
        }

        private static DateTime nextExchange = DateTime.MinValue;

        /// <summary>
        /// Sends one command over the form's pipes and returns its reply (the form closes the
        /// reply pipe after it). Here a pipe is a socket: the form takes about 100 ms to close an
        /// exchange's pipes and open new ones, so exchanges are kept 250 ms apart, and one that
        /// still reaches a closing pipe drops and is tried again.
        /// </summary>
        public static string Send(string command)
        {
            lock (typeof(WebPageHost))
            {
                TimeSpan wait = nextExchange - DateTime.Now;
                if (wait > TimeSpan.Zero) System.Threading.Thread.Sleep(wait);
                try
                {
                    return Exchange(command);
                }
                finally
                {
                    nextExchange = DateTime.Now.AddMilliseconds(250);
                }
            }
        }

        private static string Exchange(string command)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (NamedPipeClientStream cmd = new NamedPipeClientStream(".", "PNAPipeCmd", PipeDirection.InOut))
                    {
                        cmd.Connect(5000);
                        StreamWriter writer = new StreamWriter(cmd);
                        writer.WriteLine(command);
                        writer.Flush();
                        using (NamedPipeClientStream resp = new NamedPipeClientStream(".", "PNAPipeResp", PipeDirection.InOut))
                        {
                            resp.Connect(30000);
                            return new StreamReader(resp).ReadToEnd().TrimEnd('\r', '\n');
                        }
                    }
                }
                catch (IOException) when (attempt < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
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
                return; // stopped
            }
            string reply = "";
            string command = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
            if (context.Request.HttpMethod != "HEAD" && command != "")
            {
                try
                {
                    reply = Send(command);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 503;
                    reply = e.Message;
                }
            }
            byte[] body = Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main()
        {
            using (new WebPageHost())
            {
                Console.WriteLine("Web page stand-in on http://localhost:" + Port + "/ (Ctrl+C ends it)");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
