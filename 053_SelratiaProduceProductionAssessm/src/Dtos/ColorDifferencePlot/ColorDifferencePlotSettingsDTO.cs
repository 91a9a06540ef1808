/*
 * Records listing the tolerance spaces and illuminant/observer options a colour-difference plot
 * can offer.
 */
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;

public record ColorDifferencePlotSettingsDTO(
    IEnumerable<ColorDifferencePlotToleranceSpaceOptionDTO> ToleranceSpaces,
    IEnumerable<ColorDifferencePlotIlluminantObserverOptionDTO> LotIlluminantObservers);

public record ColorDifferencePlotToleranceSpaceOptionDTO(
    string ToleranceSpaceId,
    IEnumerable<ColorDifferencePlotIlluminantObserverOptionDTO> IlluminantObservers);

/// <summary>
/// The same record type fills both the lot-level list and the list under each tolerance space.
/// </summary>
public record ColorDifferencePlotIlluminantObserverOptionDTO(string Id);
