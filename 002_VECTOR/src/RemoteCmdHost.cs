using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace VECTOR
{
    /// <summary>
    /// Serves the remote commands (RemoteCmdDecoder) on a TCP port of this machine: each read from
    /// a client is one command, and the decoder's reply goes back as ASCII. The form shown is the
    /// decoder's item 0; its handlers run on the form's thread.
    /// </summary>
    public class RemoteCmdHost : IDisposable
    {
        public const int DefaultPort = 1893;

        private readonly RemoteCmdDecoder decoder = new RemoteCmdDecoder();
        private readonly TcpListener listener;
        private Form currentForm;

        public RemoteCmdHost(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "RemoteCmdHost" }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Makes form the one the commands reach (null: none, every command answers "???").
        /// </summary>
        public void SetCurrentForm(Form form)
        {
            lock (decoder)
            {
                decoder.RemoveAllRemoteCmdInterfaceItem();
                currentForm = form;
                if (form is IRemoteCmd remote)
                {
                    decoder.AddRemoteCmdInterfaceItem(remote);
                }
            }
        }

        /// <summary>
        /// Decodes one command and returns its reply. The lock is never held while waiting for the
        /// form's thread, which takes it itself in SetCurrentForm.
        /// </summary>
        public string Execute(string command)
        {
            Form form;
            lock (decoder)
            {
                form = currentForm;
                if (form == null)
                {
                    return Decode(command);
                }
            }
            try
            {
                return (string)form.Invoke(new Func<string>(() => Decode(command)));
            }
            catch (Exception)
            {
                // The form is closing or has no window yet.
                return "???";
            }
        }

        private string Decode(string command)
        {
            int encodingType;
            lock (decoder)
            {
                return decoder.DecodeCommand(command, out encodingType);
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[4096];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] reply = Encoding.ASCII.GetBytes(Execute(Encoding.ASCII.GetString(buffer, 0, read)));
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (Exception)
                {
                    // The client went away.
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
