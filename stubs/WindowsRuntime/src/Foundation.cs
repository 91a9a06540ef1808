// Stand-in for the Windows Runtime Bluetooth LE API: the async operation, event handler and buffer types.
using System;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>An asynchronous Windows Runtime operation; here always over a .NET task.</summary>
    public interface IAsyncOperation<TResult>
    {
        Task<TResult> Task { get; }
    }

    internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        public AsyncOperation(TResult result) { Task = System.Threading.Tasks.Task.FromResult(result); }
        public Task<TResult> Task { get; }
    }
}

namespace Windows.Storage.Streams
{
    /// <summary>A Windows Runtime byte buffer.</summary>
    public interface IBuffer
    {
        uint Length { get; }
    }

    internal sealed class ByteBuffer : IBuffer
    {
        internal readonly byte[] Data;
        public ByteBuffer(byte[] data) { Data = data; Length = (uint)data.Length; }
        public uint Length { get; }
    }
}

namespace System
{
    /// <summary>Turns a Windows Runtime operation into a task.</summary>
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task<TResult> AsTask<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return source.Task;
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    /// <summary>Wraps a byte array as a Windows Runtime buffer.</summary>
    public static class WindowsRuntimeBufferExtensions
    {
        public static global::Windows.Storage.Streams.IBuffer AsBuffer(this byte[] source)
        {
            return new global::Windows.Storage.Streams.ByteBuffer(source);
        }
    }
}

namespace Windows.Security.Cryptography
{
    public static class CryptographicBuffer
    {
        /// <summary>Copies the buffer's bytes (up to its Length) into a new array; null for a null buffer.</summary>
        public static void CopyToByteArray(Windows.Storage.Streams.IBuffer buffer, out byte[] value)
        {
            if (buffer == null)
            {
                value = null;
                return;
            }
            var data = ((Windows.Storage.Streams.ByteBuffer)buffer).Data;
            value = new byte[buffer.Length];
            Array.Copy(data, value, (int)buffer.Length);
        }
    }
}
