/*
 * Turns a spectrum-conditions row into a SpectrumCondition by mapping its raw codes onto domain
 * types and handing them to the factory's own Create. The row must be present and carry a values
 * count. An unmatched count or origin stops it with an ApplicationException. A missing instrument
 * type falls back to the simulator.
 */
using System;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.SampleAggregate;

public static class SpectrumConditionFactoryExtensions
{
    /// <summary>
    /// Creates a spectrum condition based on the citrus SC row
    /// </summary>
    public static SpectrumCondition Create(this ISpectrumConditionFactory? spectrumConditionFactory,
        ISpectrumConditionsRow? scRow)
    {
        // A null row or a null values count fails right away, because the spectrum format is taken
        // from that count.
        if (scRow == null ||
            scRow.IsValuesCountNull())
        {
            throw new ApplicationException("spectrum format is null");
        }

        // Only counts of 16, 31 and 36 are accepted; any other count, such as 20, throws.
        var numberOfDataPoints = scRow.ValuesCount switch
        {
            16 => SpectrumFormat.R4002016,
            31 => SpectrumFormat.R4001031,
            36 => SpectrumFormat.R3801036,
            _ => throw new ApplicationException($"Unknown spectrum format: '{scRow.ValuesCount}'")
        };

        var originType = SpectrumOriginType.FromId(scRow.Origin);
        if (originType == null)
        {
            throw new ApplicationException("Unknown origin type: '" + scRow.Origin + "'");
        }

        var instrumentType = InstrumentType.FromId(scRow.InstrumentType);
        if (instrumentType == null)
        {
            //for legacy colibri, SC rows have default origin even if there is no instrument type
            instrumentType = InstrumentType.SIMULATOR;
        }

        var aperture = scRow.Aperture ?? "";

        // The cutoff value is kept only when it lies strictly between 0 and 100, so 50 stays 50
        // while 0, 100 or 420 become 0.
        int filterCutOff = 0;
        if (scRow.CutOff < 100 && scRow.CutOff > 0)
        {
            filterCutOff = scRow.CutOff;
        }

        // FilterType and FilterCutoffType still get the raw CutOff; only the numeric cutoff uses
        // the clamped value.
        var spectrumCondition = spectrumConditionFactory.Create(
            (SpectrumFormat)numberOfDataPoints,
            GeometryType.GetGeometryType(scRow.Geometry),
            SpecularType.GetSpecularTypeByCode(scRow.Specular),
            originType,
            instrumentType,
            scRow.InstrumentSerialNumber,
            aperture,
            FilterType.GetFilterTypeByCode(scRow.CutOff),
            FilterCutoffType.FromCutoffOrNull(scRow.CutOff),
            filterCutOff,
            scRow.GetBandpassCorrectedState()
        );

        return spectrumCondition;
    }
}
