using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace Selratia.IPC.NamedPipes;

/// <summary>
/// The server end of one named pipe: waits for a client, reads one message and lets the client go,
/// so the same pipe can take the next client. A message is a 4-byte length followed by that many
/// UTF-8 bytes; a message longer than maxReadBytes is refused.
/// </summary>
public sealed class ServerPipeConnection : IDisposable {
    private readonly NamedPipeServerStream pipe;
    private readonly int maxReadBytes;

    public ServerPipeConnection(string name, uint outBuffer, uint inBuffer, int maxReadBytes, int maxInstances) {
        this.maxReadBytes = maxReadBytes;
        pipe = new NamedPipeServerStream(name, PipeDirection.InOut, maxInstances, PipeTransmissionMode.Byte, PipeOptions.None, (int)inBuffer, (int)outBuffer);
    }

    public IntPtr NativeHandle => pipe.SafePipeHandle.DangerousGetHandle();

    /// <summary>Blocks until a client connects.</summary>
    public void Connect() {
        pipe.WaitForConnection();
    }

    public string Read() {
        var header = ReadExactly(4);
        var length = BitConverter.ToInt32(header, 0);
        if (length < 0 || length > maxReadBytes) {
            throw new IOException("Named pipe message of " + length + " bytes exceeds the limit of " + maxReadBytes + " bytes.");
        }
        return Encoding.UTF8.GetString(ReadExactly(length));
    }

    public void Disconnect() {
        pipe.Disconnect();
    }

    public void Dispose() {
        pipe.Dispose();
    }

    private byte[] ReadExactly(int count) {
        var buffer = new byte[count];
        var read = 0;
        while (read < count) {
            var n = pipe.Read(buffer, read, count - read);
            if (n == 0) {
                throw new EndOfStreamException("Named pipe closed after " + read + " of " + count + " bytes.");
            }
            read += n;
        }
        return buffer;
    }
}
