/*
 * Computes an ISO 2470 brightness value from the spectral data of the context's spectrum
 * attribute. The spectrum attribute is the only dependency and is watched, so a new spectrum
 * triggers recalculation.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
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
using MeasGeometryTypeEnum = Selratia.Compute.Abstractions.Enums.MeasGeometryTypeEnum;


namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Brightness;

public class AttrBrightnessIso2470 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{

    private readonly IBrightnessIso2470Calculator _brightnessIso2470Calculator;
    private AttrSpectrum attrSpectrum;

    public AttrBrightnessIso2470(IBrightnessIso2470Calculator brightnessIso2470Calculator)
    {
        _brightnessIso2470Calculator = brightnessIso2470Calculator;
    }
    
    #region  ---core---
    protected override void InitDependencies()
    {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges(attrSpectrum);
    }
    
    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The null-conditional chain covers a missing attribute value, a missing SpectrumDto and
        // missing spectral data. Any of these gives an empty result.
        var data = attrSpectrum.Value?.SpectrumDto?.SpectralData;
        if (data == null) return new AttrResultCompoundDouble();

        // Unlike the neighbouring attributes, this one wraps the calculator's number with the
        // result constructor directly rather than through CalcDoubleResultCompound, so the result
        // does not pass through that helper.
        return new(_brightnessIso2470Calculator.Calculate(data));
    }
    #endregion
}
