/*
 * Fills a new array of the requested length from the platform's cryptographic random number
 * generator. A length of zero returns an empty array, and a negative length throws.
 */
using System.Security.Cryptography;

namespace ObriLin.Web.Authentication
{
    /// <summary>
    /// Static helper class for creating random byte sequenes
    /// </summary>
    public static class RandomBytes
    {
        public static byte[] Create(int length)
        {
            var bytes = new byte[length];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);

                return bytes;
            }
        }
    }
}
