namespace Selratia.Licensing.Services
{
  public static partial class DeterministicHash
  {
    /// <summary>
    ///   The string hash of the 32 bit .NET Framework 4.8 runtime: two interleaved hashes over the
    ///   string read as 32 bit words (two chars each, little endian, the terminating zero char
    ///   included when the length is odd), combined at the end.
    /// </summary>
    private static int GetHashCodeNet48_32Bit_unsafe(string str)
    {
      unchecked
      {
        var hash1 = (5381 << 16) + 5381;
        var hash2 = hash1;
        var index = 0;
        var length = str.Length;
        while (length > 2)
        {
          hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Word(str, index);
          hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ Word(str, index + 2);
          index += 4;
          length -= 4;
        }

        if (length > 0)
        {
          hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Word(str, index);
        }

        return hash1 + hash2 * 1566083941;
      }
    }

    /// <summary>
    ///   The 32 bit word made of the chars at index and index + 1; past the end a char reads as 0,
    ///   as the terminator of a .NET Framework string does.
    /// </summary>
    private static int Word(string str, int index)
    {
      int low = index < str.Length ? str[index] : 0;
      int high = index + 1 < str.Length ? str[index + 1] : 0;
      return low | (high << 16);
    }
  }
}
