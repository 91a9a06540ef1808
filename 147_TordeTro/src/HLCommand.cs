/*
 * Sends framed text commands over a serial port and waits for the reply. Transact wraps a command
 * as SOH, three hex digits of body length, the character 1, the body and a four-digit hex
 * checksum, writes it, then polls until a reply arrives or a timer ends the wait. COMEvent gathers
 * incoming text in buffer, cuts out one complete frame and passes it to CheckData. CheckData
 * stores the body in parameter and runs DataReady on the BackgroundWorker that Transact created,
 * so Transact must have run before any frame can be handled. DataReady either marks an
 * acknowledgement, raises OnButtonPressed, or raises HaveData, whose handler copies the body into
 * transactReturn.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Timers;
using System.Threading;
using System.ComponentModel;

namespace TordeTro;

public class HLCommand
{
    private const string SOH = "\x01";
    private SerialPort port;
    private int baudRate = 9600;
    private string parameter;
    private string buffer = "";
    private bool timeout;
    private bool dataComplete;
    private BackgroundWorker workThread;
    public EventHandler OnButtonPressed;
    private string transactReturn = "";

    public delegate void HaveDataEventHandler();
    private HaveDataEventHandler HaveDataEvent;
    public event HaveDataEventHandler HaveData
    {
        add { HaveDataEvent += value; }
        remove { HaveDataEvent -= value; }
    }

    private void COMEvent(object e, SerialDataReceivedEventArgs sender)
    {
        // Short sleeps between reads let a burst of bytes arrive, so one call tends to see a whole
        // frame.
        Thread.Sleep(10);
        while (port.BytesToRead > 0)
        {
            buffer += port.ReadExisting();
            Thread.Sleep(10);
        }

        // Four characters are the SOH and the three hex length digits, the least needed to size
        // the frame.
        if (buffer.Length < 4) return;
        try
        {
            // Frame size is the body length plus 9: SOH, three length digits, one more header
            // character and four checksum digits; a length field of 002 gives 11.
            int len = (int.Parse(buffer.Substring(1, 3), NumberStyles.HexNumber)) + 9;
            // When too much has arrived, a frame at position 0 is checked and a following frame
            // kept; otherwise keep only the text from the last SOH and check it again.
            if (buffer.Length > len)
            {
                if (buffer.StartsWith(SOH, StringComparison.Ordinal))
                {
                    string rest = buffer.Substring(len);
                    CheckData(buffer.Substring(0, len));
                    // The remainder is kept only when CheckData has emptied the buffer, meaning
                    // the worker started, and only if the remainder begins a new frame.
                    if (buffer.Length == 0 && rest.StartsWith(SOH, StringComparison.Ordinal)) buffer = rest;
                }
                else
                {
                    // With no SOH the buffer is left as it is for later bytes; otherwise
                    // everything before the last SOH is dropped and the method runs again on the
                    // trimmed text.
                    int iPos = buffer.LastIndexOf(SOH);
                    if (iPos > 0)
                    {
                        buffer = buffer.Substring(iPos, buffer.Length - iPos);
                        COMEvent(e, sender);
                    }
                }
            }
            else if (buffer.Length == len)
            {
                CheckData(buffer);
            }
        }
        catch
        {
            // Any failure, such as non-hex length digits, drops everything received so far.
            buffer = "";
        }
    }

    private void CheckData(string sData)
    {
        // The body starts after the SOH, the length digits and the fifth header character, and it
        // leaves out the four checksum characters.
        parameter = sData.Substring(5, int.Parse(sData.Substring(1, 3), NumberStyles.HexNumber));

        try
        {
            // RunWorkerAsync throws while the worker is still busy; that exception is swallowed
            // and buffer is then kept.
            workThread.RunWorkerAsync();
            buffer = "";
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Runs on the worker thread, and the first character of the body picks the handling.
    /// </summary>
    private void DataReady(object sender, DoWorkEventArgs e)
    {
        switch (parameter.Substring(0, 1))
        {
            case "X": // ACK
                // An acknowledgement ends the Transact wait with transactReturn still empty.
                dataComplete = true;
                break;
            case "K":
                // A K frame does not end a waiting Transact, which keeps polling.
                if (OnButtonPressed != null) OnButtonPressed(this, new EventArgs());
                break;
            default:
                try
                {
                    if (HaveDataEvent != null) HaveDataEvent();
                }
                catch { }
                break;
        }

        // Cleared only after the handlers run, so HLCommand_HaveData has already copied the body.
        parameter = "";
    }

    /// <summary>
    /// This is the only place port is created, so Close and Dispose need Open to have been called
    /// first.
    /// </summary>
    public void Open(string portName, int rate)
    {
        baudRate = rate;
        port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
        port.DataReceived += new SerialDataReceivedEventHandler(COMEvent);
        port.ReceivedBytesThreshold = 1;
        port.Open();
    }

    public void Close()
    {
        if (port.IsOpen) port.Close();
    }

    public void Dispose()
    {
        if (port.IsOpen) port.Close();
    }

    private static string BuildHeader(int iBodyLength)
    {
        // Lengths above 4095 wrap, since only three hex digits fit in the header.
        iBodyLength = iBodyLength & 0x0FFF;
        return SOH + iBodyLength.ToString("X3") + "1";
    }

    private static string Checksum(string sBuffer)
    {
        long lCount = 0;

        byte[] bytes = Encoding.ASCII.GetBytes(sBuffer);
        foreach (byte b in bytes)
        {
            // For a body of AB the header text SOH0021AB sums to 327, which is 0x147, so the
            // checksum is 0147; sums are kept to 16 bits.
            lCount += b;
        }

        lCount = lCount & 0xFFFF;
        return lCount.ToString("X4");
    }

    /// <summary>
    /// Fires once on a timer thread, since AutoReset is off, and the empty transactReturn tells the
    /// caller the wait timed out.
    /// </summary>
    private void OnTimeout(object source, ElapsedEventArgs e)
    {
        transactReturn = "";
        parameter = "";
        buffer = "";
        timeout = true;
    }

    public string Transact(string sCommand, int timeoutInSecs)
    {
        // Turns off the Windows Forms cross-thread check for the whole process.
        System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
        System.Timers.Timer timeoutTimer = new System.Timers.Timer();
        timeoutTimer.Interval = (timeoutInSecs * 1000d);
        timeoutTimer.AutoReset = false;
        timeoutTimer.Elapsed += new ElapsedEventHandler(OnTimeout);

        string hd = BuildHeader(sCommand.Length) + sCommand;
        string pkt = hd + Checksum(hd);

        // Stale input and state are cleared before sending, so leftovers from an earlier exchange
        // cannot complete this call.
        port.DiscardInBuffer();
        transactReturn = "";
        parameter = "";
        buffer = "";
        dataComplete = false;
        workThread = new BackgroundWorker();
        workThread.DoWork += new DoWorkEventHandler(DataReady);

        HaveData += new HaveDataEventHandler(HLCommand_HaveData);
        port.Write(pkt);
        timeoutTimer.Enabled = true;
        timeout = false;

        do
        {
            // Blocks the calling thread until another thread sets dataComplete or timeout.
            Thread.Sleep(20); // wait for HaveData event
        } while (!dataComplete && !timeout);

        // Detaching here keeps handlers from piling up across calls.
        HaveData -= new HaveDataEventHandler(HLCommand_HaveData);
        timeoutTimer.Enabled = false;
        return (transactReturn);
    }

    private void HLCommand_HaveData()
    {
        transactReturn = parameter;
        dataComplete = true;
    }
}
