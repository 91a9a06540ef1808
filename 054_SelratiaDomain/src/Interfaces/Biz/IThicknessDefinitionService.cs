/*
 * Thickness definition work for colorant sets: relative thickness from spectral data, recommended
 * calibration samples, and adding a 100 percent definition to a list when required.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface IThicknessDefinitionService
{
    /// <summary>
    /// Returns a double, a string and a list of warnings in that tuple order, reports through the
    /// given IProgress and accepts a token; viscosity may be null.
    /// </summary>
    Tuple<double, string, List<ColibriWarning>> CalculateRelativeThickness(double[] spectralData, double expectedPercentage, Guid ingredientOid,
        IReadOnlyColorantSet readOnlyColorantSet, Substrate substrate, SpectrumCondition spectrumCondition, InkDisplayTypeSafe inkDisplayTypeSafe,
        ViscosityUnitObject viscosityUnitObject, double? viscosity, IProgress<ProgressInformation> progress,
        CancellationToken ct);

    IList<Sample> RecommendCalibrationSamples(ColorantSet colorantSet);
    /// <summary>
    /// Returns void and takes the list, so any added definition goes into the passed list.
    /// </summary>
    void Add100PercentDefinitionIfRequired(ICommonColorantSetPreview colorantSet, IList<ThicknessDefinition> list);
}
