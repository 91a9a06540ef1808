using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

/// <summary>
/// interface for instruments that can perform 2-dimension scans
/// </summary>
public interface ITwoDimensionsScanCapableDriver
    : IOneDimensionScanCapableDriver, IScanCapableDriver
{
    #region FX13 scan settings

    /// <summary>
    /// Gets or sets the height of the patch.
    /// Set it to define the height of each of the patches in a job.
    /// </summary>
    /// <value>The height of the patches.</value>
    double PatchHeight { get; set; }

    /// <summary>
    /// Gets or sets the number of rows.
    /// Set it to define the count of rows (strips) of patches in a job. Patches in one line are lined up
    /// next to each other, rows are put underneath each other in 2D.
    /// 1 row means, the instrument returns 1 strip of patches as a result instead of 1 entire 2D scanned area.
    /// </summary>
    /// <value>The number of rows (strips).</value>
    int RowCount { get; set; }

    #endregion
}
