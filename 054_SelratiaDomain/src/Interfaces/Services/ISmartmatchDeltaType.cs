using System.Diagnostics;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// This is created by reverse engineering from the Smartmatch MBF_Delta_DB table because the delta types are not available via service or API.
/// </summary>
public interface ISmartmatchDeltaType
{
    /// <summary>
    /// Id, Code and KParameters identify the delta type and hold its formula parameters.
    /// </summary>
    string Id { get; }
    string DisplayName { [DebuggerStepThrough] get; }

    int Code { get; }

    double[] KParameters { get; }

    /// <summary>
    /// Links to the persistence delta type enumeration.
    /// </summary>
    Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE DeltaType { get; }
        
    string ToString();
}
