/*
 * Computes a CMC colour difference between the target LabCh and a sample LabCh that is worked out
 * from the extra adjusted spectrum, not taken from the measured LabCh attribute. InitDependencies
 * fetches or creates four input attributes in the same context and watches each of them.
 * CalculateValue reads the CMC parameters, converts the spectrum to LabCh under the current
 * illuminant and observer, and passes target, sample and the L and C weights to the CMC
 * calculator. A missing input or a thrown exception gives null, never a partial result.
 */
using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;

public class AttrAdjustedCmcResult : AttrWithParameters<DeltaECmcResultDto, ParametersCmc>, IJobMeasEvalAttr
{
    private IColibriLogger log;
    private ICieCoordinateCalculator cieCoordinateCalculator;
    private IDeltaECmcCalculator deltaECmcCalculator;
    private AttrLabCh sampleAttrLabCh = null!;
    private AttrTargetLabCh targetAttrLabCh = null!;
    private AttrIlluminantObserver attrIlluminantObserver = null!;
    private AttrExtraAdjustedSpectrum attrExtraAdjustedSpectrum = null!;

    public AttrAdjustedCmcResult(IColibriLogger log, ICieCoordinateCalculator cieCoordinateCalculator, IDeltaECmcCalculator deltaECmcCalculator)
    {
        this.log = log;
        this.cieCoordinateCalculator = cieCoordinateCalculator;
        this.deltaECmcCalculator = deltaECmcCalculator;
    }

    protected override void InitDependencies()
    {
        sampleAttrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
        targetAttrLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        attrExtraAdjustedSpectrum = Context.GetOrCreateAttribute<AttrExtraAdjustedSpectrum>();

        WatchDependencyChanges(sampleAttrLabCh);
        WatchDependencyChanges(targetAttrLabCh);
        WatchDependencyChanges(attrIlluminantObserver);
        WatchDependencyChanges(attrExtraAdjustedSpectrum);
    }

    protected override DeltaECmcResultDto? CalculateValue()
    {
        // No value is computed when this attribute sits in the context that GetLinkedContext
        // returns for JobMeasEvalAttributeContext; null is returned before any input is read.
        if (ReferenceEquals(Context, Context.GetLinkedContext<JobMeasEvalAttributeContext>()))
        {
            return null;
        }
        
        try
        {
            // Parameters are looked up by the CmcResult attribute's id, not through the
            // parameterless GetParameter that AttrCmcResult uses.
            var parameters = GetParameter(AttributeType.CmcResult.AttributeOid);

            LabChDto? targetLabCh = targetAttrLabCh?.Value;
            ColibriSpectrumDto? spectrum = attrExtraAdjustedSpectrum?.Value;
            var illuminantObserver = attrIlluminantObserver?.Value;

            // This check runs before the spectrum conversion. A null spectrum, null spectral data,
            // an empty data array or a missing illuminant-observer each log at debug level and
            // return null.
            if (spectrum?.SpectrumDto?.SpectralData == null || spectrum.SpectrumDto?.SpectralData.Length == 0 || illuminantObserver == null)
            {
                log.Debug("Missing adjusted spectral data. Cannot calculate adjusted CMC.");
                return null;
            }

            LabChDto? sampleLabCh = cieCoordinateCalculator.LabChFromSpectrum(spectrum.SpectrumDto, illuminantObserver);

            if (targetLabCh is null || sampleLabCh is null || parameters is null)
            {
                log.ErrorFormat("targetLabCh == null || measurementLabCh == null || parametersDeltaE2000 == null");
                return null;
            }

            // For example, L = 2 and C = 1 reach the calculator as Calculate(target, sample, 2,
            // 1).
            double l = parameters.L;
            double c = parameters.C;

            var deltaECmcResultDto = deltaECmcCalculator.Calculate(targetLabCh, sampleLabCh, l, c);

            return deltaECmcResultDto;
        }
        catch (Exception e)
        {
            // Any exception from the parameter lookup, the conversion or the calculation is logged
            // with this attribute's Name and becomes null.
            log.ErrorFormat("Error in {0}: {1}.", Name, e);
            return null;
        }
    }
}
