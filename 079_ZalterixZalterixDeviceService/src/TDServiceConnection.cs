/*
 * Connects over TCP to a device service, turns the incoming byte stream into ZalterixMessage
 * objects, and offers blocking request/reply calls on top of that. OpenTCPIPConnection starts a
 * chain of asynchronous reads; each DoStreamReceive call appends text to m_buffer, cuts complete
 * frames out with ZalterixFramer, decodes them with ZalterixDecoder, updates the USB/WiFi flags
 * and raises MessageEvent. Request methods such as GetProperty send a message, then pump
 * Application.DoEvents until a reply with the same type and name arrives or the timer sets
 * m_timeout. The receive thread and the waiting caller share m_lastMessage, m_waitForData,
 * m_waitForType and m_timeout. OpenTCPIPConnection must succeed before any request, since it
 * creates the timer the wait logic uses.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net.Sockets;
namespace Zalterix.ZalterixDeviceService;

public class TDServiceConnection
{

  #region   "       Constructor/Destructor   "

  /// <summary>
  /// Points the event log at "TDServiceLog" for writeEventLogEntry and shows a message box if that
  /// source or the "TDService" source is not registered on the local machine.
  /// </summary>
  public TDServiceConnection()
  {
    m_eventLog = new EventLog();
    m_eventLog.Source = "TDServiceLog";
    m_eventLog.Log = "TDServiceLog";

    if ((!EventLog.SourceExists(m_eventLog.Source,".")
        || !EventLog.SourceExists("TDService")))
    {
      MessageBox.Show("Please check if ZALTERIX device service is running!");
    }
  }

  ~TDServiceConnection()
  {
  }

  #endregion

  #region     "       Members (private)     " 

  private EventLog m_eventLog;

  TcpClient m_tCPClient = null;
  NetworkStream m_netStream = null;
  System.Timers.Timer m_tmrTimeout = null;
  bool m_timeout = false;
  /// <summary>
  /// Largest amount a single read can deliver; m_data is reused by every BeginRead, so its bytes
  /// are copied into m_buffer before the next read starts.
  /// </summary>
  private const int BufferSize = 5000000;
  private ZalterixMessage m_lastMessage = null;
  /// <summary>
  /// Received text not yet cut into frames; a partial frame waits here until later reads complete
  /// it.
  /// </summary>
  private string m_buffer = "";
  /// <summary>
  /// An empty m_waitForType means no request is pending; the request methods treat any other value
  /// as busy.
  /// </summary>
  private string m_waitForType = "";
  private string m_waitForName = "";
  /// <summary>
  /// Filled by RaiseMessage when a message matches the pending type and name, and returned by
  /// WaitForMessage.
  /// </summary>
  private string m_waitForData = "";
  private bool m_WiFiconnected = false;
  private bool m_USBconnected = false;
  private byte[] m_data = new byte[BufferSize];
  private int m_timeOutInterval = 20000; // in miliseconds
  private string m_hostName = "localhost"; // can be IP address
  private int m_port = 20102;

  /// <summary>
  /// Values below 15000 ms are raised to 15000, so setting 5000 yields 15000; a running timer picks
  /// up the new interval at once.
  /// </summary>
  public int TimeOutInterval
  {
    get { return m_timeOutInterval; }
    set
    {
      m_timeOutInterval = value;
      if (m_timeOutInterval < 15000)
        m_timeOutInterval = 15000;

      if (m_tmrTimeout != null)
        m_tmrTimeout.Interval = m_timeOutInterval;
    }
  }

  public string HostName
  {
    get { return m_hostName; }
    set { m_hostName = value; }
  }

  public int Port
  {
    get { return m_port; }
    set { m_port = value; }
  }

  /// <summary>
  /// Both flags change only through updateConnectionState, which reacts to incoming messages, and
  /// through Connect, which clears them.
  /// </summary>
  public bool Connected
  {
    get
    {
      return m_USBconnected || m_WiFiconnected;
    }
  }

  public bool USBConnected
  {
    get { return m_USBconnected; }
  }
  #endregion

  #region     "       Methods (public)        "

  public bool OpenTCPIPConnection ()
  {
    return OpenTCPIPConnection(m_hostName,m_port);
  }

  public bool OpenTCPIPConnection ( string host )
  {
    return OpenTCPIPConnection(host, m_port);
  }

  /// <summary>
  /// Closing first drops any earlier client and timer. The TcpClient constructor connects
  /// synchronously and throws on failure, which yields false. The timer is created disabled and
  /// only InitWaitFor starts it.
  /// </summary>
  public bool OpenTCPIPConnection ( string host, int port)
  {
    try
    {
      CloseTCPIPConnection();

      m_hostName = host;
      m_port = port;

      m_tCPClient = new TcpClient(m_hostName, m_port);
      m_netStream = m_tCPClient.GetStream();
      m_netStream.BeginRead(m_data, 0, BufferSize, new AsyncCallback(DoStreamReceive), this);

      m_tmrTimeout = new System.Timers.Timer ();
      m_tmrTimeout.Interval = m_timeOutInterval;
      m_tmrTimeout.Elapsed += new System.Timers.ElapsedEventHandler(m_tmrTimeout_Tick);

      return m_tCPClient.Connected;
    }
    catch ( Exception )
    {
      return false;
    }
  }

  /// <summary>
  /// Elapsed runs on a thread-pool thread; the flag it sets is polled by WaitForMessage and
  /// WaitInitMessage.
  /// </summary>
  void m_tmrTimeout_Tick(object sender, System.Timers.ElapsedEventArgs e)
  {
    m_timeout = true;
  }

  /// <summary>
  ///   This method handles when data is received over the TCP/IP connection.
  /// </summary>
  private void DoStreamReceive ( IAsyncResult ar )
  {
    int iLength = 0;

    // A null client means CloseTCPIPConnection has run; returning without BeginRead ends the read
    // chain.
    if ( m_tCPClient == null)
      return;

    try
    {
      lock ( m_tCPClient.GetStream() )
      {
        try
        {
          // A reset connection is swallowed and leaves iLength at 0; every other failure either
          // returns or reaches the outer catch with iLength 0, so no new read is started in any
          // failure case.
          iLength = m_tCPClient.GetStream().EndRead(ar);
        }
        catch (System.IO.IOException ex)
        {
          if (ex.InnerException is SocketException)
          {
            if (((ex.InnerException as SocketException).SocketErrorCode) != SocketError.ConnectionReset)
            {
              throw ex;
            }
          }
          else
          {
            throw ex;
          }
        }
        catch (Exception)
        {
          return;
        }
      }

      // Zero bytes means the peer closed or reset the connection, so the read chain ends here.
      if ( iLength > 0 )
      {
        Debug.WriteLine("### Data reveived: " + iLength.ToString() + " bytes");

        // On .NET 8 Encoding.Default is UTF-8, matching the framer and decoder. Each read is
        // appended to m_buffer, so a frame split across reads is completed by a later read.
        m_buffer += Encoding.Default.GetString(m_data, 0, iLength);
        m_buffer = m_buffer.TrimStart();

        // nextToken removes each complete frame from m_buffer and returns an empty string once
        // none is left, so the loop leaves any partial frame in place.
        ZalterixFramer tkf = new ZalterixFramer();
        string otoken = "";

        // Pulls every complete frame out of the buffer and stops at the first empty token.
        do
        {
          otoken = tkf.nextToken(ref m_buffer);
          if ( otoken.Length > 0 )
          {
            ZalterixDecoder sd = new ZalterixDecoder();
            ZalterixMessage msg
              = (ZalterixMessage) sd.decode(System.Text.Encoding.UTF8.GetBytes(otoken));

            // Frames marked "INTERNAL: TRUE", and frames the decoder rejects with null, change no
            // state and raise no event.
            bool internalMessage = otoken.Contains("INTERNAL: TRUE");
            if ( msg != null && ! internalMessage )
            {
              Debug.WriteLine(DateTime.Now.ToString("HH:mm.ss.FFF") + " - Raising Message: " + msg.MessageName+ "  Size: " + msg.Data.Length.ToString());
              updateConnectionState(msg);

              RaiseMessage(msg);
            }
          }
        } while (otoken.Length > 0);

        // The next read begins only after this batch is processed, so one read is outstanding at a
        // time and DoStreamReceive calls never overlap on m_buffer.
        if ( m_tCPClient.Connected )
        {
          // resume reading from buffer
          lock ( m_tCPClient.GetStream() )
            m_tCPClient.GetStream().BeginRead(m_data, 0, BufferSize, new AsyncCallback(DoStreamReceive), this);
        }
      }
    }
    catch ( Exception ex )
    {
      Debug.WriteLine("### Receive error: " + ex.Message);
      // The read itself succeeded, so keep receiving after a frame or handler failure.
      TcpClient client = m_tCPClient;
      if ( iLength > 0 && client != null && client.Connected )
      {
        try
        {
          lock ( client.GetStream() )
            client.GetStream().BeginRead(m_data, 0, BufferSize, new AsyncCallback(DoStreamReceive), this);
        }
        catch ( Exception )
        {}
      }
    }
  }

  /// <summary>
  /// The unbraced inner if/else belongs to the outer if. Names are compared case-sensitively, and
  /// Data other than exactly "True" or "False" leaves the flag unchanged.
  /// </summary>
  private void updateConnectionState ( ZalterixMessage msg )
  {
    if ( msg.MessageName == "ConnectionState" || msg.MessageName == "PnPRemove")

      if ( msg.Data == "False")
        m_USBconnected = false;
      else if ( msg.Data == "True")
        m_USBconnected = true;

    if ( msg.MessageName == "WiFiIsConnected" || msg.MessageName == "WiFiConnected" )
      if ( msg.Data == "False")
        m_WiFiconnected = false;
      else if ( msg.Data == "True")
        m_WiFiconnected = true;
  }

  /// <summary>
  /// Fields are cleared before Close so that a read callback running afterwards finds m_tCPClient
  /// null. Always returns true, including when nothing was open.
  /// </summary>
  public bool CloseTCPIPConnection ()
  {
    if ( m_tCPClient != null)
    {
      m_tmrTimeout.Enabled = false; // stop timer
      m_tmrTimeout = null;
      TcpClient client = m_tCPClient;
      m_tCPClient = null;
      m_netStream = null;
      m_buffer = "";
      client.Close();
    }

    return true;
  }

  public class ZalterixMessageEventArgs
  {
    private ZalterixMessage m_message;

    public ZalterixMessageEventArgs()
    { }

    public ZalterixMessageEventArgs(ZalterixMessage msg)
    {
      m_message = msg;
    }

    public ZalterixMessageEventArgs(string type, string name)
    {
      m_message = new ZalterixMessage(type, name);
    }

    public ZalterixMessageEventArgs(string type, string name, string data)
    {
      m_message = new ZalterixMessage(type, name, data);
    }

    public ZalterixMessage Message
    {
      get { return m_message; }
      set { m_message = value; }
    }
  }

  public delegate void MessageEventHandler(object sender, ZalterixMessageEventArgs ea);

  public event MessageEventHandler MessageEvent;

  /// <summary>
  /// Type and name are matched case-insensitively. The event handlers run on the receive callback's
  /// thread, not the UI thread.
  /// </summary>
  private void RaiseMessage ( ZalterixMessage msg )
  {
    if ( m_waitForType.ToUpper() == msg.MessageType.ToUpper()
      && m_waitForName.ToUpper() == msg.MessageName.ToUpper() )
    {
      m_waitForData = msg.Data;
    }

    // Publishes the message for ReceivedAnswer, which polls it from the waiting thread.
    Volatile.Write(ref m_lastMessage, msg);
    RaiseMessageEvent(new ZalterixMessageEventArgs(msg));
  }

  private void RaiseMessageEvent ( ZalterixMessageEventArgs ea )
  {
    if ( MessageEvent != null )
      MessageEvent(this, ea);
  }

  /// <summary>
  /// Does nothing when there is no client or it is not connected; the write is synchronous on the
  /// caller's thread.
  /// </summary>
  public void SendMessage ( string type, string name, string data )
  {
    if ( m_tCPClient == null)
      return;

    if ( m_tCPClient.Connected )
    {
      // without a sleep now and then, the device service gets confused
      Thread.Sleep(100);
      ZalterixMessage msg = new ZalterixMessage(type, name, data);
      ZalterixEncoder te = new ZalterixEncoder();
      byte[] bytes = te.encode(msg);
      m_netStream.Write(bytes, 0, bytes.Length);
    }
  }

  /// <summary>
  /// Records a rejected request in the event log, laid out like a protocol message.
  /// </summary>
  private void writeEventLogEntry ( string messageType,
    string messageName, string retStr )
  {
    string logStr = "TDServiceConnection SEND:" + System.Environment.NewLine;
    logStr += "DATA: BEGIN_MESSAGE" + System.Environment.NewLine;
    logStr += "Type: " + messageType + System.Environment.NewLine;
    logStr += "Name: " + messageName + System.Environment.NewLine;
    logStr += "BEGIN_DATA" + System.Environment.NewLine;
    logStr += retStr + System.Environment.NewLine;
    logStr += "END_DATA" + System.Environment.NewLine;
    logStr += "END_MESSAGE";
    m_eventLog.WriteEntry(logStr);
  }

  #region   "       Wrapped wrapper methods "

  public string GetProperty ( string name )
  {
    // ResetWaitFor disables the timer, which makes ReceivedAnswer in any loop still waiting return
    // true; this call then reports 0x00001002 without sending.
    if ( m_waitForType != "" ) // process still busy with data
    {
      ResetWaitFor();
      string ret = "Error: 0x00001002"
                  + System.Environment.NewLine
                  + "Description: TCP/IP connection busy.";
      writeEventLogEntry("GetProperty",name,ret);
      return ret ;
    }

    // After the busy check passes m_waitForType is empty, so this returns at once; it waits only
    // in Connect and Init, which skip that check.
    WaitInitMessage();
    Debug.WriteLine("GetProperty: " + name);
    string retVal = WaitForMessage("GetProperty", name, "");
    return retVal;
  }

  public string SetProperty ( string name, string data )
  {
    if ( m_waitForType != "" ) // process still busy with data
    {
      ResetWaitFor();
      string ret = "Error: 0x00001002"
                  + System.Environment.NewLine
                  + "Description: TCP/IP connection busy.";
      writeEventLogEntry("SetProperty",name,ret);

      return ret ;
    }

    WaitInitMessage();
    Debug.WriteLine("SetProperty: " + name + "  Value: " + data);
    return WaitForMessage("SetProperty", name, data);
  }

  public string SendMessage ( string name, string data )
  {
    if ( m_waitForType != "" ) // process still busy with data
    {
      ResetWaitFor();
      string ret = "Error: 0x00001002"
                  + System.Environment.NewLine
                  + "Description: TCP/IP connection busy.";
      writeEventLogEntry("SendMessage",name,ret);
      return ret ;
    }

    WaitInitMessage();
    Debug.WriteLine("SendMessage: " + name + "  Value: " + data);
    return WaitForMessage("SendMessage", name, data);
  }

  public string GetValues ( string valueName )
  {
    if ( m_waitForType != "" ) // process still busy with data
    {
      ResetWaitFor();
      string ret = "Error: 0x00001002"
                  + System.Environment.NewLine
                  + "Description: TCP/IP connection busy.";
      writeEventLogEntry("GetValues",valueName,ret);
      return ret ;
    }

    WaitInitMessage();
    Debug.WriteLine("GetValues: " + valueName);
    return WaitForMessage("GetValues", valueName, "");
  }

  /// <summary>
  /// Both flags are cleared so Connected reflects only state reported after this call. InitWaitFor
  /// skips waiting for a "Connect" type unless the data contains "TKRegister" or "TKSpectro", so
  /// Connect("X") returns without a reply.
  /// </summary>
  public string Connect ( string name )
  {
    m_USBconnected = false;
    m_WiFiconnected = false;

    WaitInitMessage();
    Debug.WriteLine("Connect: " + name);
    return WaitForMessage("Connect", "Connect", name);
  }

  /// <summary>
  /// The type "Disconnect" also contains "CONNECT" and the data is empty, so InitWaitFor does not
  /// wait for a reply here either.
  /// </summary>
  public string Disconnect ()
  {
    if ( m_waitForType != "" ) // process still busy with data
    {
      ResetWaitFor();
      string ret = "Error: 0x00001002"
                  + System.Environment.NewLine
                  + "Description: TCP/IP connection busy.";
      writeEventLogEntry("DisConnect","Disconnect",ret);
      return ret;
    }

    WaitInitMessage();
    Debug.WriteLine("Disconnect");
    return WaitForMessage("Disconnect", "Disconnect", "");

  }

  public string Init ( string name )
  {

    WaitInitMessage();
    Debug.WriteLine("Init: " + name);
    return WaitForMessage("Init", "Init", name);
  }
  #endregion
  #endregion

  #region     "       Methods (private)       "

  /// <summary>
  /// Returns 0x00001001 when not connected, 0x00001101 on timeout, or otherwise m_waitForData.
  /// DoEvents keeps the UI pumping while the reply arrives on the receive thread.
  /// </summary>
  private string WaitForMessage ( string type, string name, string data )
  {
    if ( m_tCPClient == null)
      return "Error: 0x00001001" + System.Environment.NewLine
        + "Description: TCP/IP connection not established.";

    Debug.WriteLine("Wait for message: Type: " + type + "  Name: "
      + name + "  Data: " + data);

    if ( m_tCPClient.Connected )
    {
      InitWaitFor(type, name, data);

      SendMessage(type, name, data);
      while ( !m_timeout && ! ReceivedAnswer(type,name))
      {
        Application.DoEvents();
      }

      // Timeout is checked first, so a reply that arrives just after the timer fires is still
      // reported as a timeout.
      if ( m_timeout )
      {
        ResetWaitFor();
        return "Error: 0x00001101" + System.Environment.NewLine
          + "Description: Time out. Device is not responding.";
      }
      else
      {
        ResetWaitFor();
        Debug.WriteLine("Received Message Type: " + type + "  Name: "
          + name + "  Data: " + m_waitForData);
        return m_waitForData;
          }
    }
    else
      return "Error: 0x00001001" + System.Environment.NewLine
        + "Description: TCP/IP connection not established.";
  }

  /// <summary>
  /// Spins while another request is pending, bounded only by m_timeout; now is captured once, so
  /// every debug line shows the same start time.
  /// </summary>
  private void WaitInitMessage ()
  {
    DateTime now = DateTime.Now;

    while (! m_timeout && m_waitForType != "")
    {
      Debug.WriteLine(now.ToLongTimeString() + "- Wait for Type: " + m_waitForType );
      Application.DoEvents();
    }
  }

  /// <summary>
  /// A disabled timer counts as answered, which covers requests InitWaitFor chose not to wait for
  /// and waits cancelled by ResetWaitFor. Only type and name are compared, not data.
  /// </summary>
  private bool ReceivedAnswer ( string type, string name )
  {
    if  ( ! m_tmrTimeout.Enabled )
      return true;

    // the service locale message does not have a counter part message 
    if ( name == "ServiceLocale" )
      return true;

    if ( m_lastMessage == null )
      return false;

    if ( m_lastMessage.MessageType.ToUpper() == type.ToUpper()
      && m_lastMessage.MessageName.ToUpper() == name.ToUpper())
        return true;

    return false;
  }

  /// <summary>
  /// The no-wait branch leaves m_waitForType unset, so later calls do not see the connection as
  /// busy.
  /// </summary>
  private void InitWaitFor ( string type, string name, string data  )
  {
    if ( ! data.Contains("TKRegister")
       && ! data.Contains("TKSpectro")
       && type.ToUpperInvariant().Contains("CONNECT")
       )
    {
      Debug.WriteLine("+++ Not waiting for: " + type + " " + name);
      m_tmrTimeout.Enabled = false;
    }
    else
    {
      Debug.WriteLine("+++ Waiting for: " + type + " " + name);
      // Clearing m_lastMessage keeps a message that arrived earlier from counting as the reply.
      m_lastMessage = null;
      m_waitForType = type;
      m_waitForName = name;
      m_timeout = false;
      // Setting Enabled to false and then true restarts the countdown from the full interval.
      m_tmrTimeout.Enabled = false;
      m_tmrTimeout.Enabled = true;
    }
  }

  /// <summary>
  /// m_waitForData is left intact so WaitForMessage can return it after resetting.
  /// </summary>
  private void ResetWaitFor ( )
  {
    Debug.WriteLine("+++ Resetting wait for: " + m_waitForType + " " + m_waitForName);
    m_tmrTimeout.Enabled = false;
    m_timeout = false;
    m_waitForType = "";
    m_waitForName = "";
  }

  #endregion
}

/// <summary>
/// Turns a raw message, given as a stream or bytes, into a message object.
/// </summary>
public interface IDecoder
{
  object decode ( System.IO.Stream source );
  object decode ( byte[] packet );
}

public interface IEncoder
{
  byte[] encode ( Object o );
}

/// <summary>
/// The string overload returns the next complete frame and removes the consumed text from the
/// referenced string.
/// </summary>
public interface IFramer
{
  byte[] nextToken ( Stream input );
  string nextToken ( ref string input );
}
