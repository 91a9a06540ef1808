using System;
using System.Text;

namespace Zalterix.ZalterixDeviceService;

public class ZalterixEncoder : IEncoder
{

  /// <summary>
  /// Returns null for anything other than a ZalterixMessage. Lines end with Environment.NewLine.
  /// Empty Data adds no line between BEGIN_DATA and END_DATA.
  /// </summary>
  public byte[] encode(Object o)
  {
    if (o is ZalterixMessage)
    {
      ZalterixMessage msg = o as ZalterixMessage;

      string stringToSend = "BEGIN_MESSAGE" + Environment.NewLine;
      stringToSend += "TYPE: " + msg.MessageType + Environment.NewLine;
      stringToSend += "NAME: " + msg.MessageName + Environment.NewLine;
      stringToSend += "BEGIN_DATA" + Environment.NewLine;
      if ( msg.Data.Length > 0)
        stringToSend += msg.Data.Trim() + Environment.NewLine;
      stringToSend += "END_DATA" + Environment.NewLine;
      stringToSend += "END_MESSAGE" + Environment.NewLine;

      return System.Text.Encoding.UTF8.GetBytes(stringToSend);

    }

    return null;
  }
}
