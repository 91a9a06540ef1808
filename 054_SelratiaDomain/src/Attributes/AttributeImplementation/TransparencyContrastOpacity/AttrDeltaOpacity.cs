/*
 * Computes the difference between this context's opacity and the opacity of its target context.
 * Only the local AttrOpacity is watched. The target's attribute is looked up again on each
 * calculation through IHasTargetContext.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using MeasGeometryTypeEnum = Selratia.Compute.Abstractions.Enums.MeasGeometryTypeEnum;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrDeltaOpacity : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private AttrOpacity attrOpacity;
    
    #region  ---core---
    protected override void InitDependencies()
    {
        attrOpacity = Context.GetOrCreateAttribute<AttrOpacity>();
        WatchDependencyChanges(attrOpacity);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        var deltaOpacity = double.NaN;

        // When the context does not implement IHasTargetContext, this lookup yields null and the
        // result stays NaN.
        AttrOpacity? differingAttrOpacity = (Context as IHasTargetContext)?.TargetContext
            .GetOrCreateAttribute<AttrOpacity>();
            

        // The same-instance check keeps a context from being compared with itself. Example: an own
        // opacity of 92.0 and a target of 89.5 give 2.5.
        if (differingAttrOpacity?.Value != null && attrOpacity != differingAttrOpacity)
        {
            var value = attrOpacity.Value.Value;
            var differingValue = differingAttrOpacity.Value.Value;
            deltaOpacity = value - differingValue;
        }

        return CalcDoubleResultCompound(deltaOpacity);
    }
    #endregion
}
