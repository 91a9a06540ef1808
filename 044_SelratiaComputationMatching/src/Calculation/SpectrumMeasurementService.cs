/*
 * Collects a sample's remission spectra over white and over black for a given spectrum condition
 * and packs them into a Measurement for the engine. The geometry is first replaced by the best one
 * the sample actually has, and both spectra are then read with the same geometry, format and
 * specular setting. Over-white spectra are required; over-black spectra are optional but, when
 * present, must match the over-white count.
 */
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using System;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Calculation;

public class SpectrumMeasurementService
{
    private readonly ISampleService sampleService;
    private readonly IGlossComputer glossComputer;
    private readonly IColibriLoggerSingleton log;

    [DInject]
    public SpectrumMeasurementService(IColibriLoggerSingleton logger, ISampleService sampleService, IGlossComputer glossComputer)
    {
        this.log = logger;
        this.sampleService = sampleService;
        this.glossComputer = glossComputer;
    }

    public Measurement GetMeasurement(AbstractSample sample, SpectrumCondition spectrumCondition)
    {
        var aFormat = FormatDecisionMaker.GetFormatForSe(spectrumCondition);

        var gType = GeometryType.GetGeometryType(spectrumCondition.Geometry);
        gType = sampleService.GetBestAvailableGeometryType(sample, gType);

        // Only the exact value "SPEX" turns on the specular black adapter; any other value,
        // including different casing, leaves it off.
        var specularBlackAdapter = spectrumCondition.Specular == "SPEX";
        // The boolean argument selects the background: false reads over-white spectra and true
        // reads over-black spectra.
        var (overWhites, remissionOverWhite) = sampleService.GetRemissionSpectrum(sample, gType, aFormat, false, specularBlackAdapter);
        var (overBlacks, remissionOverBlack) = sampleService.GetRemissionSpectrum(sample, gType, aFormat, true, specularBlackAdapter);
        log.DebugFormat("abstract sample: over white spectra: {0}, over black spectra: {1}", overWhites.Count, overBlacks.Count);
        if (overWhites.Count < 1)
        {
            throw new ApplicationException("no over white spectra for abstract sample");
        }
        if (overBlacks.Count > 0 && overBlacks.Count != overWhites.Count)
        {
            throw new ApplicationException("abstract sample: over white spectra count != over black spectra count");
        }

        var result = new Measurement
        {
            NumberOfMeasurements = overBlacks.Count > 0 ? 2 : 1,
            HasGloss = glossComputer.Gloss(gType, overWhites[0].SpectrumCondition.Specular, overWhites[0]),
            IsTransmission = gType.IsTransmission,
            RemissionOverWhite = remissionOverWhite,
            RemissionOverBlack = overBlacks.Count > 0 ? remissionOverBlack : Array.Empty<double>(),
            BandpassCorrected = overWhites[0].SpectrumCondition.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute(),
            IsArtificial = overWhites[0].SpectrumCondition.OriginType == SpectrumOriginType.Artificial
        };
        return result;
    }

}
