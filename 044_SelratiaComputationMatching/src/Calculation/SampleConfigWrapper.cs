/*
 * Builds the scientific engine's sample config from a sample. Thicknesses below 1e-7 throw, and a
 * missing topcoat or titer becomes 0.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.ScientificEngine.Abstractions;
using System;

namespace Selratia.Computation.Matching.Calculation;

public class SampleConfigWrapper
{
    public static SampleConfigDto GetSampleConfigDto(ISamplePoco sample, bool hasOpticalContact)
    {
        var d = sample.SampleThickness;
        if (d < 1e-7)
            throw new InvalidOperationException("d<Epsilon");
        return new SampleConfigDto
        {
            thickness = d,
            has_optical_contact = hasOpticalContact,
            topcoat_thickness = sample.GetTopcoat() ?? 0,
            target_titer = sample.GetTiter() ?? 0,
        };
    }
}
