/*
 * Public exception whose single constructor requires a message string for the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class DeadlockException : Exception
    {
        public DeadlockException(string error) : base(error) { }
    }
}
