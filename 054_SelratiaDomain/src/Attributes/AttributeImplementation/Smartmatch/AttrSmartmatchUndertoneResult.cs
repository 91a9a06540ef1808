/*
 * Computes the smartmatch undertone delta and level for the current measurement. It does so by
 * comparing the measurement against spectra from other measurements in the same sequence that
 * share its fulltone id. Those spectra are collected into a dictionary keyed by breakdown level,
 * and the substrate is added at level 0. The dictionary is then passed to the undertone calculator
 * together with the configured delta type and the illuminant/observer. When required inputs are
 * missing, the result is a pair of NaN values rather than null, so the delta and level attributes
 * read NaN.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Infrastructure.Mappers;

namespace Selratia.Domain.Attributes.AttributeImplementation.Smartmatch;

using Compute.Abstractions.Common.Colorimetry;


internal class AttrSmartmatchUndertoneResult : AttrWithParameters<SmartMatchUndertoneResultsDto, ParametersSmartmatchUndertoneDelta>,
    IJobMeasEvalAttr
{
    public AttrSmartmatchUndertoneResult(ISmartmatchUndertoneCalculator smartmatchUndertoneCalculator,
        IColibriLogger log)
    {
        this.smartmatchUndertoneCalculator = smartmatchUndertoneCalculator;
        this.log = log;
    }

    /// <summary>
    /// These sibling attributes are fetched or created in the shared Context and registered for
    /// change watching. Other contexts in the sequence are not watched here.
    /// </summary>
    protected override void InitDependencies()
    {
        attrJobMeasMetaDataPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>();
        WatchDependencyChanges(attrJobMeasMetaDataPrint);

        attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
        WatchDependencyChanges(attrSubstrateSpectrum);

        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);

        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        WatchDependencyChanges(attrTargetSpectrum);

        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);
    }

    protected override SmartMatchUndertoneResultsDto CalculateValue()
    {
        var parametersSmartmatchDelta = GetParameter();
        var spectrumDto = attrSpectrum?.Value?.SpectrumDto;
        SpectrumDto substrateSpectrumDto = attrSubstrateSpectrum?.Value?.SpectrumDto;
        // The null-conditional here means a missing parameter set leads to deltaType being null,
        // which triggers the NaN result below.
        var deltaType = parametersSmartmatchDelta?.SmartmatchUndertoneDeltaType;
        var illuminantObserver = attrIlluminantObserver.Value;
        var evalContexts = GetTypedContextWithCheck<IHasAllMeasurementContextsOfThisSequence>().AllMeasurementContextsOfThisSequence;
        // The value -1 stands for "no fulltone id" here and in the loop, and it stops the
        // calculation.
        var fullToneMetaDataId = attrJobMeasMetaDataPrint.Value?.FulltoneId ?? -1;

        if (spectrumDto == null || substrateSpectrumDto == null || deltaType == null || evalContexts == null || fullToneMetaDataId == -1)
        {
            log.Debug($"Not enough data");
            return new SmartMatchUndertoneResultsDto(double.NaN, double.NaN);
        }

        // The sequence is enumerated once into an array before the loop.
        var contextsArray = evalContexts.ToArray();
        var spectraDictionary = new Dictionary<double, SpectrumDto>();

        foreach (var context in contextsArray)
        {
            var attrJobMeasMetaDataPrintThis = context.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>().Value;
            // A missing metadata record counts as Undefined and is therefore skipped.
            var classification = attrJobMeasMetaDataPrintThis?.Classification ?? PrintMeasurementClassification.Undefined;

            if (classification == PrintMeasurementClassification.Substrate ||
                classification == PrintMeasurementClassification.Undefined)
            {
                continue;
            }

            // Only measurements belonging to the same fulltone as this one are kept.
            if ((attrJobMeasMetaDataPrintThis?.FulltoneId ?? -1) != fullToneMetaDataId)
            {
                log.Debug("No or different fulltone ID");
                continue;
            }

            var breakdownLevel = context.GetOrCreateAttribute<AttrTargetBreakdownLevel>()?.Value ?? double.NaN;

            if (double.IsNaN(breakdownLevel))
            {
                log.Debug("No breakdown level percent found.");
                continue;
            }

            var spectrum = context.GetOrCreateAttribute<AttrSpectrum>().Value?.SpectrumDto;

            if (spectrum == null)
            {
                log.Debug("No spectrum found.");
                continue;
            }

            // TryAdd keeps the first spectrum seen for a given breakdown level and ignores later
            // duplicates.
            spectraDictionary.TryAdd(breakdownLevel, spectrum);
        }

        // The substrate is added only after the loop, so it fills level 0 only when no measurement
        // already sits there. For example, measurements at levels 25, 50 and 100 yield four
        // entries, with the substrate at 0.
        spectraDictionary.TryAdd(0d, substrateSpectrumDto);

        // The measured spectrum is passed separately from the dictionary of reference levels.
        return smartmatchUndertoneCalculator.Calculate(spectrumDto, spectraDictionary, deltaType.KParameters, deltaType.DeltaType.ToCompute(), illuminantObserver);
    }

    private ISmartmatchUndertoneCalculator smartmatchUndertoneCalculator;

    private AttrJobMeasMetaDataPrint attrJobMeasMetaDataPrint;
    private AttrSubstrateSpectrum attrSubstrateSpectrum;
    private AttrSpectrum attrSpectrum;
    private AttrTargetSpectrum attrTargetSpectrum;
    private IColibriLogger log;
    private AttrIlluminantObserver attrIlluminantObserver;
}
