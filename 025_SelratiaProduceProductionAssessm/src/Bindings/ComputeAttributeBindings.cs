using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Infrastructure.DependencyInjection;
using Selratia.Compute.Infrastructure;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Produce.ProductionAssessment.Client.Bindings;

/// <summary>
/// The compute attribute bindings
/// </summary>
public class ComputeAttributeBindings : ColibriDiBindings
{
    /// <inheritdoc />
    public override void Register(IContainer container)
    {
        // These two groups are registered before the single calculators below, so any registration
        // they share for the same interface is the one the lines below replace or add to,
        // depending on how the container treats a repeat registration.
        new ColorimetryBindings().Register(container);
        new AttributeBindings().Register(container);

        // Every service below is registered with the singleton lifestyle, so one instance serves
        // all resolutions and implementations must hold no per-call state.
        container.Register<ISpectrumDtoBuilder, SpectrumDtoBuilder>(LifeStyle.Singelton);
        container.Register<ICieCoordinateCalculator, CieCoordinateCalculator>(LifeStyle.Singelton);
        // Each colour difference formula has its own interface, so consumers ask for the specific
        // formula rather than choosing one at run time.
        container.Register<IDeltaECalculator, DeltaECalculator>(LifeStyle.Singelton);
        container.Register<IDeltaE2000Calculator, DeltaE2000Calculator>(LifeStyle.Singelton);
        container.Register<IDeltaE94Calculator, DeltaE94Calculator>(LifeStyle.Singelton);
        container.Register<IDeltaFmc2Calculator, DeltaFmc2Calculator>(LifeStyle.Singelton);
        container.Register<IDeltaECmcCalculator, DeltaECmcCalculator>(LifeStyle.Singelton);
        container.Register<IDeltaEDin99Calculator, DeltaEDin99Calculator>(LifeStyle.Singelton);
        container.Register<IRgbCoordinateCalculator, RGBCoordinateCalculator>(LifeStyle.Singelton);
        container.Register<IChromaticAdaptationCalculator, ChromaticAdaptationCalculator>(LifeStyle.Singelton);
        container.Register<IArtificialSpectrumBuilder, ArtificialSpectrumBuilder>(LifeStyle.Singelton);
        container.Register<ILightReflectanceValueCalculator, LightReflectanceValueCalculator>(LifeStyle.Singelton);
        container.Register<IColorDepthCalculator, ColorDepthCalculator>(LifeStyle.Singelton);
        container.Register<ISmartmatchCalculator, SmartMatchCalculator>(LifeStyle.Singelton);
        container.Register<IDensitometryCalculator, DensitometryCalculator>(LifeStyle.Singelton);
        container.Register<IGlobalColorStrengthCalculator, GlobalColorStrengthCalculator>(LifeStyle.Singelton);
        // Each colour strength method is registered under its own interface, so a method is chosen
        // by resolving its interface.
        container.Register<IColorStrengthRalletecCalculator, ColorStrengthRalletecCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthColorDepthFatiCalculator, ColorStrengthColorDepthFatiCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthColorDepthSelfFatiCalculator, ColorStrengthColorDepthSelfFatiCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthConcentrationThicknessCalculator, ColorStrengthConcentrationThicknessCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthIso787_26Calculator, ColorStrengthIso787_26Calculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthRelativeStrengthSumCalculator, ColorStrengthRelativeStrengthSumCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthRelativeStrengthSwlCalculator, ColorStrengthRelativeStrengthSwlCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthRelativeStrengthWsumCalculator, ColorStrengthRelativeStrengthWsumCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthUserWavelengthCalculator, ColorStrengthUserWavelengthCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthXCalculator, ColorStrengthXCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthYCalculator, ColorStrengthYCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthZCalculator, ColorStrengthZCalculator>(LifeStyle.Singelton);
        container.Register<IColorStrengthDin55603V2003Dash01Calculator, ColorStrengthDin55603V2003Dash01Calculator>(LifeStyle.Singelton);
        container.Register<IMetamerismIndexCalculator, MetamerismIndexCalculator>(LifeStyle.Singelton);
        container.Register<IHunterCoordinateCalculator, HunterCoordinateCalculator>(LifeStyle.Singelton);
        container.Register<IDin99CoordinateCalculator, Din99CoordinateCalculator>(LifeStyle.Singelton);
        container.Register<ISpotColorToneValueCalculator, SpotColorToneValueCalculator>(LifeStyle.Singelton);
        container.Register<IContrastCalculator, ContrastCalculator>(LifeStyle.Singelton);
        container.Register<IOpacityCalculator, OpacityCalculator>(LifeStyle.Singelton);
        container.Register<IInverseOpacityCalculator, InverseOpacityCalculator>(LifeStyle.Singelton);
        container.Register<IWhitenessCalculator, WhitenessCalculator>(LifeStyle.Singelton);
        container.Register<ITintingCalculator, TintingCalculator>(LifeStyle.Singelton);
        container.Register<IHazeCalculator, HazeCalculator>(LifeStyle.Singelton);
        container.Register<IDeltaXYZxyCalculator, DeltaXYZxyCalculator>(LifeStyle.Singelton);
        // The colorimetry engine is registered last; if it takes the calculators above as
        // dependencies, a singleton engine keeps the singleton instances it receives.
        container.Register<IColorimetryEngine, ColorimetryEngine>(LifeStyle.Singelton);
    }
}
