/*
 * Computes the CIEDE2000 difference between the target LabCh and the measured LabCh of the same
 * context, weighted by the three factors from ParametersDeltaE2000. InitDependencies fetches or
 * creates both LabCh attributes and watches them. CalculateValue reads them with the parameters
 * and hands them to the calculator, and the delta E 2000 component attributes read the result.
 * Missing inputs or exceptions give null.
 */
using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public class AttrDeltaE2000Result : AttrWithParameters<DeltaE2000ResultDto, ParametersDeltaE2000>, IJobMeasEvalAttr
{
    private IColibriLogger log;
    private IDeltaE2000Calculator deltaE2000Calculator;
    private AttrLabCh measAttrLabCh = null!;
    private AttrTargetLabCh targetAttrLabCh = null!;

    public AttrDeltaE2000Result(IColibriLogger log, IDeltaE2000Calculator deltaE2000Calculator)
    {
        this.log = log;
        this.deltaE2000Calculator = deltaE2000Calculator;
    }

    protected override void InitDependencies()
    {
        measAttrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
        targetAttrLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
        
        WatchDependencyChanges(targetAttrLabCh);
        WatchDependencyChanges(measAttrLabCh);
    }

    protected override DeltaE2000ResultDto? CalculateValue()
    {
        // Returns null without reading inputs when this context is the linked
        // JobMeasEvalAttributeContext itself.
        if (ReferenceEquals(Context, Context.GetLinkedContext<JobMeasEvalAttributeContext>()))
        {
            return null;
        }
        
        try
        {
            var parametersDeltaE2000 = GetParameter();

            LabChDto? targetLabCh = targetAttrLabCh.Value;
            LabChDto? measurementLabCh = measAttrLabCh.Value;
            
            if (targetLabCh is null || measurementLabCh is null || parametersDeltaE2000 is null)
            {
                log.ErrorFormat("targetLabCh == null || measurementLabCh == null || parametersDeltaE2000 == null");
                return null;
            }

            // Kl, Kc and Kh follow target and measurement in that order. For example, factors of
            // 1, 1 and 1 are passed as Calculate(target, measurement, 1, 1, 1).
            var deltaE2000 = deltaE2000Calculator.Calculate(targetLabCh, measurementLabCh, parametersDeltaE2000.DeltaE2000Kl, parametersDeltaE2000.DeltaE2000Kc, parametersDeltaE2000.DeltaE2000Kh);

            return deltaE2000;
        }
        catch (Exception e)
        {
            // Unlike the CMC results, only the exception is logged here, without the attribute
            // Name, and null is returned.
            log.Error(e);
            return null;
        }
    }
}
