/*
 * Gives the difference between the transparency of this context and that of its target context,
 * following the same pattern as the opacity delta. The local AttrTransparency is watched in
 * InitDependencies. The target context's attribute is fetched on every CalculateValue call.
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

public class AttrDeltaTransparency : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private AttrTransparency attrTransparency;
    
    #region  ---core---
    protected override void InitDependencies()
    {
        attrTransparency = Context.GetOrCreateAttribute<AttrTransparency>();
        WatchDependencyChanges(attrTransparency);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        var deltaTransparency = double.NaN;

        // A context without IHasTargetContext produces null here, which leaves the NaN default in
        // place.
        AttrTransparency? differingAttrTransparency = (Context as IHasTargetContext)?.TargetContext
            .GetOrCreateAttribute<AttrTransparency>();
            

        // The subtraction is own value minus target value, so a sample less transparent than its
        // target gives a negative delta. Example: 30 minus 34 gives -4.
        if (differingAttrTransparency?.Value != null && attrTransparency != differingAttrTransparency)
        {
            var value = attrTransparency.Value.Value;
            var differingValue = differingAttrTransparency.Value.Value;
            deltaTransparency = value - differingValue;
        }

        return CalcDoubleResultCompound(deltaTransparency);
    }
    #endregion
}
