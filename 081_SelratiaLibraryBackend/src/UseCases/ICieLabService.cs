/*
 * Declares CIELAB color math: a bounding box around a Lab point from a delta E radius, a void
 * Calculate over standard search results given a target Lab with optional delta E and CIEDE2000
 * limits, illuminant observer and kL, kC, kH weights, and boundaries from optional inputs.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.UseCases;

public interface ICieLabService
{
    CieLabBoundingBox GetCieLabBoundingBoxDeltaE(double lStar, double aStar, double bStar, double deltaEStar);

    void Calculate(IReadOnlyList<StandardSearchResult> list, double targetL, double targetA, double targetB,
        double? deltaE, double? deltaE00, IlluminantObserverEnum? illuminantObserverEnum, double? kL00, double? kC00,
        double? kH00);

    CieLabBoundingBox TryGetCieLabBoundaries(double? cieL, double? cieA, double? cieB, double? deltaE,
        double? deltaE00);
}
