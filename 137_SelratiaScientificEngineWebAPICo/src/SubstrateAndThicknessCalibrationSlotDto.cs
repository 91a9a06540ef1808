using System.Diagnostics.CodeAnalysis;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Detail view of a substrate+thickness calibration slot.
/// </summary>
public record SubstrateAndThicknessCalibrationSlotDto
{
    /// <summary>
    /// Unique identifier of the slot.
    /// </summary>
    public required Guid Oid { get; init; }

    /// <summary>
    /// Display name of the slot.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Guid of the underlying optical-data calibration slot.
    /// </summary>
    public required Guid OpticalDataCalibrationSlotId { get; init; }

    /// <summary>
    /// Guid of the substrate, or <c>null</c> if not set.
    /// </summary>
    public Guid? SubstrateId { get; init; }

    /// <summary>
    /// Guid of the thickness, or <c>null</c> if not set.
    /// </summary>
    public Guid? ThicknessId { get; init; }

    /// <summary>
    /// Guid of the published calibration, or <c>null</c> if not set.
    /// </summary>
    public Guid? PublishedCalibrationId { get; init; }

    /// <summary>
    /// Guids of all calibration samples currently contained in the slot.
    /// </summary>
    public required HashSet<Guid> CalibrationSampleIds { get; init; }

    /// <summary>
    /// RowVersion for optimistic concurrency.
    /// </summary>
    public byte[]? RowVersion { get; init; }
}
