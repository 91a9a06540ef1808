using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Zalterix.ZalterixDeviceService;

public class ZalterixFramer : IFramer
{

  public byte[] nextToken ( Stream input )
  {
    return nextTokenDelimiter(input);
  }

  /// <summary>
  /// Returns "" when input is empty or holds no complete frame. Input is then left unchanged except
  /// for trimming.
  /// </summary>
  public string nextToken ( ref string input )
  {
    if ( input == "" )
      return input;
    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
    MemoryStream ms = new MemoryStream(bytes);
    byte[] rval = nextTokenDelimiter(ms);
    // ms.Position counts UTF-8 bytes, converted here to the chars Substring counts. Only leading
    // whitespace is trimmed, so a partial frame keeps its line ends until the next read completes it.
    int charPosition = System.Text.Encoding.UTF8.GetCharCount(bytes, 0, (int)ms.Position);
    if ( input.Length >= charPosition )
    {
      input = input.Substring(charPosition).TrimStart();
    }
    else
      return input;
    
    if ( rval == null )
      return "";

    return System.Text.Encoding.UTF8.GetString(rval);
  }

  /// <summary>
  /// Assumes input starts at position 0, because match offsets are used as absolute stream
  /// positions.
  /// </summary>
  public static byte[] nextTokenDelimiter ( Stream input )
  {
    int i;
    string sBeginDelimiter = "BEGIN_MESSAGE";
    string sEndDelimiter = "END_MESSAGE";

    if ( (i = input.ReadByte()) == -1 )
      return null;    // End of stream

    // Steps back over the byte read only to detect end of stream.
    if( input.Position > 0 ) input.Position = input.Position - 1;
    // Lazy and Singleline together match the shortest frame across lines. Text before
    // BEGIN_MESSAGE is skipped.
    string delimitString = sBeginDelimiter + ".*?" + sEndDelimiter;

    Regex re = new Regex(delimitString,RegexOptions.Singleline);

    // Read the entire input
    byte[] buff = new byte[input.Length];
    input.Read(buff,0,(int)input.Length);

    // Turn the byte array into a string
    string inString = System.Text.Encoding.UTF8.GetString(buff);

    // See if we can find a message.
    Match m = re.Match(inString);
    if ( m.Success )
    {
      int len = System.Text.Encoding.UTF8.GetByteCount(m.Value);
      byte[] token = new byte[len];

      // m.Index is a char offset, converted here to a byte offset.
      int start = System.Text.Encoding.UTF8.GetByteCount(inString.Substring(0, m.Index));
      System.Array.Copy(buff,start,token,0,len);

      // Found a match.  Seek past the end.
      input.Position = start + len;
      return token;
    }
    //  if we do not find one, then seek back to start
    else
    {
      // With no complete frame, the stream is rewound for the caller.
      input.Position = 0;
      return null; // No match found, return null
    }
  }
}
