/*
 * Supplies default refractive-index curves of 43, 36, 31 or 16 values, each sampled from one fixed
 * 43-entry table using a start offset and a stride chosen for that length.
 * DefaultRefractiveIndex.Get checks the requested length and builds its table on every call.
 * DefaultRefractiveIndexOfBinder.Value reads a shared static copy of the same values and does no
 * check.
 */
namespace Selratia.Computation.Matching.Calculation;

public class DefaultRefractiveIndex
{
    public static double[] Get43()
    {
        return Get(43);
    }

    public static double[] Get36()
    {
        return Get(36);
    }

    public static double[] Get31()
    {
        return Get(31);
    }

    public static double[] Get16()
    {
        return Get(16);
    }

    public static double[] Get(int n)
    {
        // Only these four lengths have a start and step mapping below, so any other length is
        // rejected here instead of being sampled.
        if (n != 43 && n != 36 && n != 31 && n != 16)
        {
            throw new ApplicationException("wrong format in DefaultRefractiveIndex");
        }
        var RI43 = new double[]
        {
            1.5200, 1.5200, 1.5200,
            1.5150, 1.5120, 1.5070,
            1.5030, 1.5010, 1.4990,
            1.4975, 1.4960, 1.4945,
            1.4930, 1.4920, 1.4910,
            1.4900, 1.4890, 1.4880,
            1.4870, 1.4865, 1.4860,
            1.4855, 1.4850, 1.4845,
            1.4840, 1.4830, 1.4820,
            1.4820, 1.4820, 1.4815,
            1.4810, 1.4805, 1.4800,
            1.4795, 1.4790, 1.4790,
            1.4790, 1.4790, 1.4790,
            1.4790, 1.4790, 1.4790, 1.4790
        };
        var oriStart = 0;
        var oriStep = 0;
        switch (n)
        {
            case 43:
                oriStart = 0;
                oriStep = 1;
                break;
            // Length 36 drops the first two entries and reads indices 2 through 37.
            case 36:
                oriStart = 2;
                oriStep = 1;
                break;
            // Length 31 reads indices 4 through 34.
            case 31:
                oriStart = 4;
                oriStep = 1;
                break;
            // Length 16 reads every second entry from index 4, that is 4, 6, …, 34, so it spans
            // the same range as length 31 at half the density.
            case 16:
                oriStart = 4;
                oriStep = 2;
                break;
        }
        var result = new double[n];
        for (var i = 0; i < n; i++)
        {
            result[i] = RI43[oriStart];
            oriStart += oriStep;
        }
        return result;
    }
}

public static class DefaultRefractiveIndexOfBinder
{
    /// <summary>
    /// Samples the table the same way as DefaultRefractiveIndex.Get. Any other n leaves the start
    /// and step at 0, so all n entries equal the table's first value, and n of 0 returns an empty
    /// array.
    /// </summary>
    public static double[] Value(int n)
    {
        var result = new double[n];
        var oriStart = 0;
        var oriStep = 0;
        switch (n)
        {
            case 43:
                oriStart = 0;
                oriStep = 1;
                break;
            case 36:
                oriStart = 2;
                oriStep = 1;
                break;
            case 31:
                oriStart = 4;
                oriStep = 1;
                break;
            case 16:
                oriStart = 4;
                oriStep = 2;
                break;
        }
        for (var i = 0; i < n; i++)
        {
            result[i] = Ri43[oriStart];
            oriStart += oriStep;
        }
        return result;
    }

    /// <summary>
    /// Read by every call to Value, and it holds the same 43 values as the table in
    /// DefaultRefractiveIndex.Get.
    /// </summary>
    private static readonly double[] Ri43 = new double[]
  {
            1.5200, 1.5200, 1.5200,
            1.5150, 1.5120, 1.5070,
            1.5030, 1.5010, 1.4990,
            1.4975, 1.4960, 1.4945,
            1.4930, 1.4920, 1.4910,
            1.4900, 1.4890, 1.4880,
            1.4870, 1.4865, 1.4860,
            1.4855, 1.4850, 1.4845,
            1.4840, 1.4830, 1.4820,
            1.4820, 1.4820, 1.4815,
            1.4810, 1.4805, 1.4800,
            1.4795, 1.4790, 1.4790,
            1.4790, 1.4790, 1.4790,
            1.4790, 1.4790, 1.4790, 1.4790
  };
}
