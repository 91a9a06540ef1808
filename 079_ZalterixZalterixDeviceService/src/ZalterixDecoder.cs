using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Zalterix.ZalterixDeviceService;

public class ZalterixDecoder : IDecoder
{
  // *** IDecoder Interface ***
  #region "       IDecoder impl.  "

  public object decode ( Stream source )
  {
    byte[] byMessage = new byte[source.Length]; // byte array for message
    source.Read(byMessage, 0, (int)source.Length); // new message from buffer
    return decode(byMessage);
  }

  /// <summary>
  /// Returns a ZalterixMessage only when TYPE, NAME and a BEGIN_DATA...END_DATA block are all
  /// found; otherwise null. Each field uses its first match.
  /// </summary>
  public object decode ( byte[] package )
  {
    string inString = System.Text.Encoding.UTF8.GetString(package);
    // Without Singleline, "." stops at a line break, so TYPE and NAME end at their line. The lazy
    // data pattern spans lines and stops at the first END_DATA.
    Regex re = new Regex("TYPE: .*");
    Regex rn = new Regex("NAME: .*");
    Regex rd = new Regex("BEGIN_DATA.*?END_DATA",RegexOptions.Singleline);

    Match mt = re.Match(inString);
    Match mn = rn.Match(inString);
    Match md = rd.Match(inString);

    if (mt.Success == true && mn.Success == true && md.Success == true)
    {
      ZalterixMessage msg = new ZalterixMessage();
      msg.MessageType = mt.Value.Replace("TYPE:","").Trim();
      msg.MessageName = mn.Value.Replace("NAME:","").Trim();
      msg.Data = md.Value.Replace("BEGIN_DATA","").Replace("END_DATA","").Trim();
      return msg;
    }
    else
      return null;
  }
  #endregion
}
