/*
 * Base for the response interpreters. An Entry names a fixed index and length, and Substring cuts
 * that field out of a response.
 */
namespace GarleVia.StringInterpreter;

public class StringInterpreter
{
#region entry

    protected class Entry
    {
        public Entry(int index, int length)
        {
            Index  = index;
            Length = length;
        }

        public int Index  { get; }
        public int Length { get; }
    };

#endregion

    protected static string Substring(string statusString, Entry entry)
    {
        // Blank input, negative positions or a field ending past the string give "" instead of an
        // exception. For example, index 93 with length 4 needs at least 97 characters.
        if (   string.IsNullOrWhiteSpace(statusString) 
            || entry.Index  < 0
            || entry.Length < 0
            || (entry.Index + entry.Length) > statusString.Length)
        {
            return string.Empty;
        }

        return statusString.Substring(entry.Index, entry.Length);
    }
}
