/*
 * Computes the jetness Mc value from the XYZ coordinates of the same context. The XYZ attribute is
 * watched, and its value is passed unchanged to the injected calculator. The calculator's number
 * is wrapped by CalcDoubleResultCompound. AttrJetnessDm consumes this result together with
 * AttrJetnessMy.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Localization.Abstractions;


namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;

public class AttrJetnessMc : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IJetnessMcCalculator _jetnessMcCalculator;
    private AttrXYZxy attrXyz;

    public AttrJetnessMc(IJetnessMcCalculator jetnessMcCalculator)
    {
        _jetnessMcCalculator = jetnessMcCalculator;
    }

    #region  ---core---
    protected override void InitDependencies()
    {
        attrXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
        WatchDependencyChanges(attrXyz);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The attribute value is used as a CieCoordinatesDto without a null check, so a missing
        // value reaches the calculator as it is.
        CieCoordinatesDto cieCoordinates = attrXyz.Value;

        var jetnessMc = _jetnessMcCalculator.Calculate(cieCoordinates);
        
        return CalcDoubleResultCompound(jetnessMc);
    }
    #endregion
}
