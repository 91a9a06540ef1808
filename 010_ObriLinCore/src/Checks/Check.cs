using System;

namespace ObriLin.Core.Checks
{
    /// <summary>
    /// Argument checks shared by ObriLin and the screens built on it.
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// Throws an ArgumentNullException for a null argument, naming the argument and, when
        /// given, the method it was passed to.
        /// </summary>
        public static void ArgumentNullCheck(object argument, string argumentName = null, string methodName = null)
        {
            if (argument != null)
                return;

            var message = methodName == null
                ? "Argument must not be null."
                : $"Argument passed to '{methodName}' must not be null.";
            throw new ArgumentNullException(argumentName ?? "argument", message);
        }
    }
}
