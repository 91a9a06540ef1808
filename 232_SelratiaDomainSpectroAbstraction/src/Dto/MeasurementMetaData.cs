namespace Selratia.Domain.SpectroAbstraction.Dto;

public class MeasurementMetaData
{
    public MeasurementMetaData()
    {
    }

    /// <summary>
    /// Parameter order differs from property order: patchCount comes before patchHeight.
    /// </summary>
    public MeasurementMetaData(bool isScanModeActive, double? patchWidth, int? patchCount, double? patchHeight, int? rowCount)
    {
        IsScanModeActive = isScanModeActive;
        PatchWidth = patchWidth;
        PatchHeight = patchHeight;
        PatchCount = patchCount;
        RowCount = rowCount;
    }

    public bool IsScanModeActive { get; set; }
    public double? PatchWidth { get; set; }
    public int? PatchCount { get; set; }
    public double? PatchHeight { get; set; }
    public int? RowCount { get; set; }

    /// <summary>
    /// A device that scans one row of patches: no patch height or row count.
    /// </summary>
    public MeasurementMetaData(bool isScanModeActive, double? patchWidth, int? patchCount)
        : this(isScanModeActive, patchWidth, patchCount, null, null)
    {
    }

    /// <summary>
    /// A device that can scan but tells nothing of its patches.
    /// </summary>
    public MeasurementMetaData(bool isScanModeActive)
        : this(isScanModeActive, null, null, null, null)
    {
    }
}
