/*
 * Reports how far this context's contrast lies from the contrast of the target context it is
 * compared with. It watches its own AttrContrast and AttrTargetContext. CalculateValue asks the
 * target context for its AttrContrast and subtracts that from the local one. The result stays NaN
 * whenever no comparison is possible.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using MeasGeometryTypeEnum = Selratia.Compute.Abstractions.Enums.MeasGeometryTypeEnum;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrDeltaContrast : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private AttrContrast attrContrast;
    private AttrTargetContext attrTargetContext;
    
    #region  ---core---
    protected override void InitDependencies()
    {
        attrContrast = Context.GetOrCreateAttribute<AttrContrast>();
        WatchDependencyChanges(attrContrast);
        
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        var deltaContrast = double.NaN;
        var differingAttrColorStrength =
            attrTargetContext.Value.GetOrCreateAttribute<AttrContrast>();

        // Skips the subtraction when the target attribute or its value is missing, or when the
        // target context returns this very attribute instance, so a context is never compared with
        // itself. Example: an own contrast of 1.20 and a target of 1.05 give 0.15.
        if (attrContrast != null && differingAttrColorStrength?.Value != null && attrContrast != differingAttrColorStrength)
        {
            var value = attrContrast.Value.Value;
            var differingValue = differingAttrColorStrength.Value.Value;
            deltaContrast = value - differingValue;
        }

        return CalcDoubleResultCompound(deltaContrast);
    }
    #endregion
}
