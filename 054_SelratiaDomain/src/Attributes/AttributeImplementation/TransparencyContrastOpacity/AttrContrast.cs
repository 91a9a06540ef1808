/*
 * Derives a contrast value by comparing the Lab coordinates measured over white with those
 * measured over black in the same attribute context. Both coordinate attributes are fetched and
 * watched in InitDependencies, so a change to either one recomputes the contrast. CalculateValue
 * passes them to the injected calculator and wraps the number with CalcDoubleResultCompound.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;

public class AttrContrast : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IContrastCalculator _contrastCalculator;
    private AttrLabCh overWhiteLab;
    private AttrLabChOverBlack overBlackLab;
    
    public AttrContrast(IContrastCalculator contrastCalculator)
    {
        _contrastCalculator = contrastCalculator;
    }
    
    #region  ---core---
    protected override void InitDependencies()
    {
        overWhiteLab = Context.GetOrCreateAttribute<AttrLabCh>();
        overBlackLab = Context.GetOrCreateAttribute<AttrLabChOverBlack>();
        WatchDependencyChanges(overWhiteLab);
        WatchDependencyChanges(overBlackLab);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        // Both values are passed without a null check at this level. The argument order, over
        // white first and over black second, must match the calculator's parameters.
        var contrast = _contrastCalculator.Calculate(overWhiteLab.Value, overBlackLab.Value);
        return CalcDoubleResultCompound(contrast);
    }
    #endregion
}
