using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;

namespace VECTOR
{
    /// <summary>
    /// Stand-in for the Windows named-pipe server that VnaForm's web channel opens
    /// (System.IO.Pipes.NamedPipeServerStream in message mode with an access list), which Mono
    /// does not offer on this host. It opens the same named pipe in byte mode: the channel sends
    /// one line each way, so nothing of the messages is lost. In namespace VECTOR, so the form's
    /// code finds it before the framework's class.
    /// </summary>
    public sealed class NamedPipeServerStream : Stream
    {
        private readonly System.IO.Pipes.NamedPipeServerStream pipe;

        public NamedPipeServerStream(string pipeName, PipeDirection direction, int maxNumberOfServerInstances,
            PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize,
            PipeSecurity pipeSecurity)
        {
            pipe = new System.IO.Pipes.NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances,
                PipeTransmissionMode.Byte, options, inBufferSize, outBufferSize);
        }

        public void WaitForConnection()
        {
            pipe.WaitForConnection();
        }

        public override bool CanRead { get { return pipe.CanRead; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return pipe.CanWrite; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { pipe.Flush(); }
        public override int Read(byte[] buffer, int offset, int count) { return pipe.Read(buffer, offset, count); }
        public override void Write(byte[] buffer, int offset, int count) { pipe.Write(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                pipe.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Stand-in for the pipe's access list: a pipe here is a socket of this user, so the rules
    /// are kept but grant nothing more.
    /// </summary>
    public sealed class PipeSecurity
    {
        public void AddAccessRule(PipeAccessRule rule)
        {
        }
    }

    public sealed class PipeAccessRule
    {
        public PipeAccessRule(string identity, PipeAccessRights rights, AccessControlType type)
        {
        }
    }
}
