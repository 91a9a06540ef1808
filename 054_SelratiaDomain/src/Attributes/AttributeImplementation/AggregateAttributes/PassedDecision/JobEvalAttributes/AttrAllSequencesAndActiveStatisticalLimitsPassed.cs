/*
 * Extends the all-sequences pass result so that active statistical limits on the target
 * measurement-evaluation contexts replace it whenever their highest index is greater. Those limits
 * are found through AttrAllStatisticalLimitsPassed.GetStatisticalLimitAttributes and watched in
 * addition to the base dependencies.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;

public class AttrAllSequencesAndActiveStatisticalLimitsPassed : AttrAllSequencesPassed
{
    /// <summary>
    /// Base dependencies and the AttributeAdded subscription are set up first; the statistical
    /// limits are then watched as found at this moment.
    /// </summary>
    protected override void InitDependencies()
    {
        base.InitDependencies();
        foreach (var attributeCore in AttrAllStatisticalLimitsPassed.GetStatisticalLimitAttributes(Context))
        {
            WatchDependencyChanges(attributeCore);
        }
    }

    protected override AttrResultCompoundNullableBoolean CalculateValue()
    {
        // Starts at -1, meaning no statistical index was found.
        var worstStatisticalLimitIndex = -1;
        foreach (var attributeCore in AttrAllStatisticalLimitsPassed.GetStatisticalLimitAttributes(Context))
        {
            if (attributeCore is ILimitAttribute limitAttribute)
            {
                var index = limitAttribute.Index;
                // GetValueOrDefault turns a null index into 0, so HasValue is the check that keeps
                // null indices from counting as 0.
                if (index.GetValueOrDefault() > worstStatisticalLimitIndex && index.HasValue)
                {
                    worstStatisticalLimitIndex = limitAttribute.Index.Value;
                }
            }
        }

        var baseResult = base.CalculateValue();
        var baseGlobalLimitIndex = baseResult.Index;
        // A comparison of an int with a null int? is false, hence the second clause for a base
        // result without an index. Example: a base index of 1 and a statistical index of 2 give a
        // result built from template entry 2.
        if (worstStatisticalLimitIndex > baseGlobalLimitIndex || (baseGlobalLimitIndex is null && worstStatisticalLimitIndex >= 0))
        {
            var statisticalLimitTemplate = ColorQualitySettings.LimitTemplate.GetByIndex(worstStatisticalLimitIndex);
            if (statisticalLimitTemplate == null)
            {
                return AttrResultCompoundNullableBoolean.Empty();
            }
            // Passed is true only when the index does not exceed PassedIndex, so PassedIndex 1
            // with index 2 gives false.
            return new AttrResultCompoundNullableBoolean(worstStatisticalLimitIndex <= ColorQualitySettings.PassedIndex, worstStatisticalLimitIndex, statisticalLimitTemplate.Name, statisticalLimitTemplate.Color);
        }

        return baseResult;
    }
}
