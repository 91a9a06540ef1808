/*
 * Turns a spectrum into a localized direction label. CalculateValue passes the SpectrumDto of the
 * context's AttrSpectrum to the injected direction calculator, then maps the returned enum member
 * to a string from LiteralsResx. The watch set in InitDependencies makes a spectrum change trigger
 * recalculation.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates;

public class AttrDin55980( IDin55980DirectionCalculator din55980DirectionCalculator ) : AttributeCore<string>, Levels.IJobMeasEvalAttr {
    private AttrSpectrum attrSpectrum = null!;


    protected override void InitDependencies() {
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges( attrSpectrum );
    }

    protected override string CalculateValue() {
        // The spectrum attribute is looked up through the context again rather than read from the
        // cached field. A missing value yields a null spectrum, which goes to the calculator
        // unchanged.
        SpectrumDto? spectrumData = Context.GetOrCreateAttribute<AttrSpectrum>().Value?.SpectrumDto;
        Din55980DirectionEnum din = din55980DirectionCalculator.Calculate( spectrumData );
        // Undefined becomes an empty string. Any member without an arm throws, so a new
        // Din55980DirectionEnum value needs its own arm here.
        return din switch {
            Din55980DirectionEnum.Undefined => "",
            Din55980DirectionEnum.GreenG => LiteralsResx.GreenG,
            Din55980DirectionEnum.RedR => LiteralsResx.RedR,
            Din55980DirectionEnum.YellowGreenYG => LiteralsResx.YellowGreenYG,
            Din55980DirectionEnum.OrangeYR => LiteralsResx.OrangeYR,
            Din55980DirectionEnum.BlueGreenBG => LiteralsResx.BlueGreenBG,
            Din55980DirectionEnum.VioletBR => LiteralsResx.VioletBR,
            Din55980DirectionEnum.BlueB => LiteralsResx.BlueB,
            Din55980DirectionEnum.YellowY => LiteralsResx.YellowY,
            _ => throw new ArgumentOutOfRangeException(),
        };
    }
}
