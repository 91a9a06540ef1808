/*
 * Declares a disposable channel that accepts string, stream or object requests, plus a Create
 * factory that returns another channel.
 */
using System;
using System.IO;

namespace Selratia.IPC.InterProcessComm;

/// <summary>
/// A simple request/response channel
/// </summary>
public interface IClientChannel : IDisposable {
    string HandleRequest(string request);
    string HandleRequest(Stream request);
    object HandleRequest(object request);
    IClientChannel Create();
}
