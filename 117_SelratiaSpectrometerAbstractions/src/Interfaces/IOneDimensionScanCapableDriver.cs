using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// Interface for instruments that can perform 1-dimension scans
/// </summary>
public interface IOneDimensionScanCapableDriver : IScanCapableDriver
{
    #region Patch properties

    /// <summary>
    /// Gets an instance of <see cref="PatchWidth" />.
    /// Set it to define the width of the patch in inches or millimeters
    /// (depending on the ColorFormatManager).
    /// </summary>
    /// <value>The patch width.</value>
    double PatchWidth { get; set; }

    /// <summary>
    /// The count of patches used in a scan.
    /// Set it to define the count of patches in a job. Patches are lined up
    /// next to each other in a row.
    /// 1 patch in a row means, the instrument returns 1 spot measurement instead of 1D scan.
    /// </summary>
    int PatchCount { get; set; }

    #endregion
}
