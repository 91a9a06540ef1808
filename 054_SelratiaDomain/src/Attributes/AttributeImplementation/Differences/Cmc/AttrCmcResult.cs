/*
 * Computes the CMC colour difference between the target LabCh and the measured LabCh held in the
 * same attribute context. InitDependencies fetches or creates both LabCh attributes and watches
 * them. CalculateValue reads them together with the CMC parameters and passes L and C to the
 * calculator as the lightness and chroma weights. Missing inputs or any exception give null, which
 * the CMC component attributes turn into NaN.
 */
using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;

public class AttrCmcResult : AttrWithParameters<DeltaECmcResultDto, ParametersCmc>, IJobMeasEvalAttr
{
    private IColibriLogger log;
    private IDeltaECmcCalculator deltaECmcCalculator;
    private AttrLabCh sampleAttrLabCh = null!;
    private AttrTargetLabCh targetAttrLabCh = null!;
    
    public AttrCmcResult(IColibriLogger log, IDeltaECmcCalculator deltaECmcCalculator)
    {
        this.log = log;
        this.deltaECmcCalculator = deltaECmcCalculator;
    }

    protected override void InitDependencies()
    {
        sampleAttrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
        targetAttrLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();

        WatchDependencyChanges(sampleAttrLabCh);
        WatchDependencyChanges(targetAttrLabCh);
    }

    protected override DeltaECmcResultDto? CalculateValue()
    {
        // Nothing is computed in the linked JobMeasEvalAttributeContext itself; null is returned
        // there before any input is read.
        if (ReferenceEquals(Context, Context.GetLinkedContext<JobMeasEvalAttributeContext>()))
        {
            return null;
        }
    
        try
        {
            var parameters = GetParameter();

            LabChDto? targetLabCh = targetAttrLabCh.Value;
            LabChDto? measurementLabCh = sampleAttrLabCh.Value;

            // All three inputs must be present. A single null is enough to log an error and return
            // null.
            if (targetLabCh is null || measurementLabCh is null || parameters is null)
            {
                log.ErrorFormat("targetLabCh == null || measurementLabCh == null || parameters==null");
                return null;
            }

            double l = parameters.L;
            double c = parameters.C;

            var deltaECmcResultDto = deltaECmcCalculator.Calculate(targetLabCh, measurementLabCh, l, c);

            return deltaECmcResultDto;
        }
        catch (Exception e)
        {
            // Exceptions are logged with Name and swallowed, so callers only ever see null on
            // failure.
            log.ErrorFormat("Error in {0}: {1}.", Name, e);
            return null;
        }
    }
}
