/*
 * Provides delta E 2000 for one print measurement classification only. Subclasses name the
 * classification, and a value is reported only when the target's classification matches it. Both
 * the delta E 2000 attribute and the target classification attribute are watched.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public abstract class AttrDeltaE2000DeltaEForPrintingBase : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaE2000DeltaE attrDeltaE2000DeltaE = null!;
    private AttrTargetPrintMeasurementClassificationType attrTargetPrintMeasurementClassificationType = null!;

    protected abstract PrintMeasurementClassificationType GetClassification();

    protected override void InitDependencies()
    {
        attrDeltaE2000DeltaE = Context.GetOrCreateAttribute<AttrDeltaE2000DeltaE>();

        WatchDependencyChanges(attrDeltaE2000DeltaE);
        attrTargetPrintMeasurementClassificationType = Context.GetOrCreateAttribute<AttrTargetPrintMeasurementClassificationType>();
        WatchDependencyChanges(attrTargetPrintMeasurementClassificationType);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // For example, the spot colour subclass on a target classified as Primary returns an empty
        // compound, whatever the delta E 2000 is.
        if (attrTargetPrintMeasurementClassificationType.Value != GetClassification())
        {
            return new AttrResultCompoundDouble();
        }
        
        double? deltaE2000 = attrDeltaE2000DeltaE.Value?.Value;
        
        // A null inner value also gives an empty compound, not NaN.
        return deltaE2000 is {} value ? CalcDoubleResultCompound(value) : new AttrResultCompoundDouble();
    }
}
