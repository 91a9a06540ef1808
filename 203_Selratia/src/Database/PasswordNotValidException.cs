using System;

namespace Selratia.Database;

/// <summary>
/// Thrown when a user ID and password do not match a stored user.
/// </summary>
public class PasswordNotValidException : Exception
{
    public PasswordNotValidException(string message)
        : base(message)
    {
    }
}
