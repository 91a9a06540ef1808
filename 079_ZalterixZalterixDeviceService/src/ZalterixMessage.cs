namespace Zalterix.ZalterixDeviceService;

/// <summary>
/// Plain holder for one protocol message. The two-argument constructor leaves Data null, so Data
/// must be set before the message is passed to ZalterixEncoder.encode.
/// </summary>
public class ZalterixMessage
{

  #region "       Members     "

  private string m_messageType;
  private string m_messageName;
  private string m_data;
  #endregion
  #region "       Constructor     "
  public ZalterixMessage()
  {
  }

  public ZalterixMessage(string type,string name )
  {

    m_messageType = type;
    m_messageName = name;
  }

  public ZalterixMessage ( string type, string name, string data )
  {
    m_messageType = type;
    m_messageName = name;
    m_data = data;
  }
  #endregion
  #region "       Properties      "
  public string MessageType {
    get { return m_messageType; }
    set { m_messageType = value; }
  }

  public string MessageName {
    get { return m_messageName; }
    set { m_messageName = value; }
  }

  public string Data {
    get { return m_data; }
    set { m_data = value; }
  }
  #endregion
}
