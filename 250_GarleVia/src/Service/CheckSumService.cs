/*
 * Sums the UTF-16 code units of all but the last five characters, keeps the low 16 bits and
 * returns them as four uppercase hex digits.
 */
using System.Globalization;

namespace GarleVia.Service;
public static class CheckSumService
{
    public static string ComputeCheckSumHexString(string s)
    {
        var sum = 0;
        for (var i = 0; i < s.Length - 5; i++)
        {
            sum += s[i];
        }

        var sum1 = (ushort)sum;
        return sum1.ToString("X4", CultureInfo.InvariantCulture);
    }
}
