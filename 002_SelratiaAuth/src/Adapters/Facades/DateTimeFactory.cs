/*
 * Exposes DateTime.UtcNow through IDateTimeFactory, returning the current UTC time.
 */
using System;

namespace Selratia.Auth.Adapters.Facades;

public class DateTimeFactory : IDateTimeFactory
{
    public DateTime UtcNow()
    {
        return DateTime.UtcNow;
    }
}
