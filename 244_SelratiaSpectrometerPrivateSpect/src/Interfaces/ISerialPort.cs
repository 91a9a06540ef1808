/*
 * Port abstraction implemented by both wrappers: callers open it, set timeouts and handshake,
 * exchange lines or characters, discard buffers and dispose it asynchronously; Handshake can only
 * be set, not read.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

public interface ISerialPort : IAsyncDisposable
{
    void Open();
    void Close();

    string ReadLine();
    void WriteLine(string cmd);

    int ReadTimeout { get; set; }
    int WriteTimeout { get; set; }

    Handshake Handshake { set; }

    public bool IsOpen { get; }

    public int BytesToRead { get; }

    void DiscardInBuffer();
    void DiscardOutBuffer();
    char ReadChar();
    string ReadExisting();
}
