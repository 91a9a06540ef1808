using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcCommons;

/// <summary>
/// Holds the error count by reference so it can be shared between service instances.
/// </summary>
public class QueueStatusKeeper
{
    /// <summary>Gets or sets the error count.</summary>
    internal int ErrorCount { get; set; }
}
