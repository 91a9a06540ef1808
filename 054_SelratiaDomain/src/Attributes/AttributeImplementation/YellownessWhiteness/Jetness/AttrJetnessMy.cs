/*
 * Computes the jetness My value from the XYZ coordinates of the same context, using a calculator
 * injected for the DIN 55979 revision 1989 method. Like AttrJetnessMc, it watches AttrXYZxy and
 * wraps the calculator's number with CalcDoubleResultCompound. AttrJetnessDm combines the two
 * values.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;

public class AttrJetnessMy : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IJetnessMyDin55979Rev1989Calculator _jetnessMyDin55979Rev1989Calculator;
    private AttrXYZxy attrXyz;

    public AttrJetnessMy(IJetnessMyDin55979Rev1989Calculator jetnessMyDin55979Rev1989Calculator)
    {
        _jetnessMyDin55979Rev1989Calculator = jetnessMyDin55979Rev1989Calculator;
    }

    /// <summary>
    /// Reports a fixed norm that matches the type of the injected calculator. The value does not
    /// vary between instances or inputs.
    /// </summary>
    public TechnicalNorm Norm => TechnicalNorm.Din55979Rev1989;
    
    #region  ---core---
    protected override void InitDependencies()
    {
        attrXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
        WatchDependencyChanges(attrXyz);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        CieCoordinatesDto cieCoordinates = attrXyz.Value;

        var jetnessMy = _jetnessMyDin55979Rev1989Calculator.Calculate(cieCoordinates);
        
        return CalcDoubleResultCompound(jetnessMy);
    }
    #endregion
}
