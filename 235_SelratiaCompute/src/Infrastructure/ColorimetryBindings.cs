/*
 * Registers the colorimetry services with the dependency-injection container. One bindings class
 * overrides Register and maps each calculator, builder and engine interface to a concrete class.
 * All 62 mappings use LifeStyle.Singleton. The class keeps no state and needs no call order beyond
 * the single Register call made on the container passed in.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Compute.Infrastructure;

/// <summary>
/// Subclasses ColibriDiBindings and overrides only Register. With no fields of its own, the class
/// has no effect other than the registrations it makes on the given container.
/// </summary>
public class ColorimetryBindings : ColibriDiBindings
{
    /// <summary>
    /// Each call pairs an interface with the class that serves it. Adding a service means adding
    /// one line with both type arguments, and changing an implementation means editing only the
    /// second type argument.
    /// </summary>
    public override void Register(IContainer container)
    {
        // Every entry passes LifeStyle.Singleton. If the container keeps one shared instance per
        // registration, each implementation here is shared by all its consumers, so per-call data
        // kept in its fields would carry over between callers.
        container.Register<ISpectrumDtoBuilder, SpectrumDtoBuilder>(LifeStyle.Singleton);
        container.Register<ICieCoordinateCalculator, CieCoordinateCalculator>(LifeStyle.Singleton);
        // The legacy CIE calculator has an interface of its own, so it is bound alongside
        // CieCoordinateCalculator rather than replacing it. A consumer gets one or the other
        // depending on which interface it requests.
        container.Register<ICieCoordinateCalculatorLegacy, CieCoordinateCalculatorLegacy>(LifeStyle.Singleton);
        // Each delta E variant sits behind a separate interface, so a consumer needing several
        // formulas requests each one by its own type.
        container.Register<IDeltaECalculator, DeltaECalculator>(LifeStyle.Singleton);
        container.Register<IDeltaE2000Calculator, DeltaE2000Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaE94Calculator, DeltaE94Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaFmc2Calculator, DeltaFmc2Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaECmcCalculator, DeltaECmcCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaEDin99Calculator, DeltaEDin99Calculator>(LifeStyle.Singleton);
        // Names stand as declared: the class RGBCoordinateCalculator differs in casing from its
        // interface IRgbCoordinateCalculator. Keep that spelling when renaming or searching for
        // either type.
        container.Register<IRgbCoordinateCalculator, RGBCoordinateCalculator>(LifeStyle.Singleton);
        container.Register<IChromaticAdaptationCalculator, ChromaticAdaptationCalculator>(LifeStyle.Singleton);
        container.Register<IArtificialSpectrumBuilder, ArtificialSpectrumBuilder>(LifeStyle.Singleton);
        container.Register<ILightReflectanceValueCalculator, LightReflectanceValueCalculator>(LifeStyle.Singleton);
        container.Register<IDin55980DirectionCalculator, Din55980DirectionCalculator>(LifeStyle.Singleton);
        container.Register<IColorDepthCalculator, ColorDepthCalculator>(LifeStyle.Singleton);
        // In the same way, ISmartmatchCalculator maps to SmartMatchCalculator, while the undertone
        // pair on the next line uses the lowercase spelling in both names.
        container.Register<ISmartmatchCalculator, SmartMatchCalculator>(LifeStyle.Singleton);
        container.Register<ISmartmatchUndertoneCalculator, SmartmatchUndertoneCalculator>(LifeStyle.Singleton);
        container.Register<IDensitometryCalculator, DensitometryCalculator>(LifeStyle.Singleton);
        container.Register<IDinDensitometryCalculator, DinDensitometryCalculator>(LifeStyle.Singleton);
        container.Register<IGlobalColorStrengthCalculator, GlobalColorStrengthCalculator>(LifeStyle.Singleton);
        container.Register<IMetamerismIndexCalculator, MetamerismIndexCalculator>(LifeStyle.Singleton);
        container.Register<IHunterCoordinateCalculator, HunterCoordinateCalculator>(LifeStyle.Singleton);
        container.Register<IDin99CoordinateCalculator, Din99CoordinateCalculator>(LifeStyle.Singleton);
        container.Register<ISpotColorToneValueCalculator, SpotColorToneValueCalculator>(LifeStyle.Singleton);
        container.Register<IContrastCalculator, ContrastCalculator>(LifeStyle.Singleton);
        container.Register<IOpacityCalculator, OpacityCalculator>(LifeStyle.Singleton);
        container.Register<IInverseOpacityCalculator, InverseOpacityCalculator>(LifeStyle.Singleton);
        container.Register<IWhitenessCalculator, WhitenessCalculator>(LifeStyle.Singleton);
        container.Register<ITintingCalculator, TintingCalculator>(LifeStyle.Singleton);
        container.Register<IYellownessCalculator, YellownessCalculator>(LifeStyle.Singleton);
        container.Register<IBrightnessIso2470Calculator, BrightnessIso2470Calculator>(LifeStyle.Singleton);
        container.Register<IHazeCalculator, HazeCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaXYZxyCalculator, DeltaXYZxyCalculator>(LifeStyle.Singleton);
        container.Register<IColorimetryEngine, ColorimetryEngine>(LifeStyle.Singleton);
        // The colour-strength variants each have a dedicated interface, so the ISO, DIN,
        // relative-strength and user-wavelength forms are separate bindings rather than options of
        // one class.
        container.Register<IColorStrengthRalletecCalculator, ColorStrengthRalletecCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthColorDepthFatiCalculator, ColorStrengthColorDepthFatiCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthColorDepthSelfFatiCalculator, ColorStrengthColorDepthSelfFatiCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthConcentrationThicknessCalculator, ColorStrengthConcentrationThicknessCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthIso787_26Calculator, ColorStrengthIso787_26Calculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthSumCalculator, ColorStrengthRelativeStrengthSumCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthSwlCalculator, ColorStrengthRelativeStrengthSwlCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthWsumCalculator, ColorStrengthRelativeStrengthWsumCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthUserWavelengthCalculator, ColorStrengthUserWavelengthCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthXCalculator, ColorStrengthXCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthYCalculator, ColorStrengthYCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthZCalculator, ColorStrengthZCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthDin55603V2003Dash01Calculator, ColorStrengthDin55603V2003Dash01Calculator>(LifeStyle.Singleton);
        // Here the interface name does not include the standard: ITransparencyCalculator resolves
        // to Din53147TransparencyCalculator. Switching the transparency implementation therefore
        // changes only this line.
        container.Register<ITransparencyCalculator, Din53147TransparencyCalculator>(LifeStyle.Singleton);
        // Jetness has three calculators plus a verbal undertone assessment, and each is a separate
        // singleton binding.
        container.Register<IJetnessMcCalculator, JetnessMcCalculator>(LifeStyle.Singleton);
        container.Register<IJetnessMyDin55979Rev1989Calculator, JetnessMyDin55979Rev1989Calculator>(LifeStyle.Singleton);
        container.Register<IJetnessDmCalculator, JetnessDmCalculator>(LifeStyle.Singleton);
        container.Register<IJetnessVerbalDmUndertoneAssessment, JetnessVerbalDmUndertoneAssessment>(LifeStyle.Singleton);
        // The two flop-index implementations sit behind two distinct interfaces, so both can be
        // resolved from the same container.
        container.Register<IFlopIndexKonicaMinoltaCalculator, FlopIndexKonicaMinoltaCalculator>(LifeStyle.Singleton);
        container.Register<IFlopIndexDuPontAlraLioCalculator, FlopIndexDuPontAlraLioCalculator>(LifeStyle.Singleton);
        container.Register<IMfxIndexCalculator, MfxIndexCalculator>(LifeStyle.Singleton);
        container.Register<IMelaninIndexCalculator, MelaninIndexCalculator>(LifeStyle.Singleton);
        container.Register<IIndividualTypeAngleCalculator, IndividualTypeAngleCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaEEffCalculator, DeltaEEffCalculator>(LifeStyle.Singleton);
        // The grey-scale calculators for ISO 105-A04 and A05 are separate types, each behind its
        // own interface.
        container.Register<IGreyScaleIso105A04Calculator, GreyScaleIso105A04Calculator>(LifeStyle.Singleton);
        container.Register<IGreyScaleIso105A05Calculator, GreyScaleIso105A05Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaAudi2000Calculator, DeltaAudi2000Calculator>(LifeStyle.Singleton);
        // This is the final binding. Once Register returns, every interface listed above is mapped
        // in the container passed in.
        container.Register<IAlphaColorScaleCalculator, AlphaColorScaleCalculator>(LifeStyle.Singleton);
    }
}
