/*
 * Computes n choose k as a long, giving 0 when k is outside 0..n.
 */
namespace Selratia.Computation.Numerics.Functions
{
    public static class BinomialCoefficient
    {
        public static long NChooseK(int n, int k)
        {
            if (k < 0 || k > n)
            {
                return 0L;
            }

            if (k == 0 || k == n)
            {
                return 1L;
            }

            k = Math.Min(k, n - k);
            long c = 1;

            for (var i = 0; i <= k - 1; i++)
            {
                // Each step stays exact: n=5, k=2 gives c=5, then 5*4/2=10.
                c = (c * (n - i)) / (i + 1);
            }

            return c;
        }
    }
}
