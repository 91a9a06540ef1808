/*
 * Computes the DIN99 colour difference between this context's AttrLabCh99 and the AttrLabCh99 of a
 * separate target context reached through IHasTargetContext. The target context may not exist yet
 * when InitDependencies runs. So the target attribute is resolved either there or on a later
 * CalculateValue call, and the initialized flag ensures it is looked up and watched only once. The
 * calculator's deltas are repacked into a DeltaE99Cluster. Missing inputs or exceptions give null.
 */
using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.DIN99;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;

public class AttrDinE99Result : AttributeCore<DeltaE99Cluster>, IJobMeasEvalAttr
{
    private IColibriLogger log;
    private IDeltaECalculator deltaECalculator;
    private AttrLabCh99 measAttrLabCh99 = null!;
    private AttrLabCh99 targetAttrLabCh99 = null!;
    /// <summary>
    /// Set once the target context's AttrLabCh99 has been resolved and watched. It stays false for
    /// as long as the context offers no target context.
    /// </summary>
    private bool initialized;

    public AttrDinE99Result(IColibriLogger log, IDeltaECalculator deltaECalculator)
    {
        this.log = log;
        this.deltaECalculator = deltaECalculator;
    }

    protected override void InitDependencies()
    {
        measAttrLabCh99 = Context.GetOrCreateAttribute<AttrLabCh99>();
        
        if (Context is IHasTargetContext { TargetContext: AttributeContext targetAttributeContext })
        {
            targetAttrLabCh99 = targetAttributeContext.GetOrCreateAttribute<AttrLabCh99>();
            WatchDependencyChanges(targetAttrLabCh99);
            WatchDependencyChanges(measAttrLabCh99);
            initialized = true;
        }
        else
        {
            //The context gets set up later. So we must wait until the first value request for this attribute...
            WatchDependencyChanges(measAttrLabCh99);
        }
    }

    protected override DeltaE99Cluster? CalculateValue()
    {
        if (ReferenceEquals(Context, Context.GetLinkedContext<JobMeasEvalAttributeContext>()))
        {
            return null;
        }
        
        try
        {
            // Each call retries the target lookup until it succeeds. Until then targetAttrLabCh99
            // is still null, so target is null and the method logs at debug level and returns
            // null.
            if (!initialized)
            {
                if (Context is IHasTargetContext { TargetContext: AttributeContext targetAttributeContext })
                {
                    targetAttrLabCh99 = targetAttributeContext.GetOrCreateAttribute<AttrLabCh99>();
                    WatchDependencyChanges(targetAttrLabCh99);
                    initialized = true;
                }
            }

            measAttrLabCh99 = Context.GetOrCreateAttribute<AttrLabCh99>();

            LabChDto? target  = targetAttrLabCh99?.Value;
            LabChDto? measurementLab = measAttrLabCh99?.Value;

            if (target is null || measurementLab is null)
            {
                log.Debug("Could not evaluate DeltaLabCh99.");
                return null;
            }

            var result = deltaECalculator.Calculate(target, measurementLab);

            // The constructor arguments are positional in the order E, L, A, B, C, H; swapping any
            // two would mislabel the components read by the DIN99 delta attributes.
            return new DeltaE99Cluster(result.DeltaE, result.DeltaL, result.DeltaA, result.DeltaB, result.DeltaC, result.DeltaH);
        }
        catch (Exception e)
        {
            log.Error(e);

            return null;
        }
    }
}
