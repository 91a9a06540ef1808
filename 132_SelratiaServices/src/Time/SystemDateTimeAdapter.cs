using System;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Time;

/// <summary>
///   Operates on the System's time instead of getting it form an internal reference like the TimeServer.
/// </summary>
public class SystemDateTimeAdapter : IDateTimeAdapter
{
    /// <inheritdoc />
    public DateTime UtcNow => DateTime.UtcNow;

    /// <inheritdoc />
    public DateTime Now => DateTime.Now;

    /// <inheritdoc />
    public DateTime Today => DateTime.Today;
}
