using System;

namespace Lorvenex.Internal
{
    /// <summary>
    /// Argument checks shared by the instrument code.
    /// </summary>
    public static class Guard
    {
        public static void ThrowArgumentNullException(object value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
        }
    }
}
