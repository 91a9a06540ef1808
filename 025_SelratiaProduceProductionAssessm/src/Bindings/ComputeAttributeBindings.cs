/*
 * Registers the colorimetry computation services in a dependency-injection container for the
 * production-assessment client. Register first passes the container to two other binding groups.
 * It then maps each calculator interface to its implementation, covering spectrum building, CIE
 * and other coordinate systems, colour difference, colour strength, opacity, whiteness, haze and
 * the colorimetry engine. Every mapping in this method uses the singleton lifestyle, so each
 * container shares one instance of each implementation among all consumers that resolve that
 * interface.
 */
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
        // The two nested binding groups register before the explicit mappings below. What they add
        // is defined in their own classes.
        new ColorimetryBindings().Register(container);
        new AttributeBindings().Register(container);

        // Each line pairs an interface with its concrete type. Under the singleton lifestyle the
        // container reuses one instance for every resolution, so an implementation must not keep
        // per-request state in its fields. A new calculator needs its interface and type added
        // here with the same lifestyle.
        container.Register<ISpectrumDtoBuilder, SpectrumDtoBuilder>(LifeStyle.Singleton);
        container.Register<ICieCoordinateCalculator, CieCoordinateCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaECalculator, DeltaECalculator>(LifeStyle.Singleton);
        container.Register<IDeltaE2000Calculator, DeltaE2000Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaE94Calculator, DeltaE94Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaFmc2Calculator, DeltaFmc2Calculator>(LifeStyle.Singleton);
        container.Register<IDeltaECmcCalculator, DeltaECmcCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaEDin99Calculator, DeltaEDin99Calculator>(LifeStyle.Singleton);
        container.Register<IRgbCoordinateCalculator, RGBCoordinateCalculator>(LifeStyle.Singleton);
        container.Register<IChromaticAdaptationCalculator, ChromaticAdaptationCalculator>(LifeStyle.Singleton);
        container.Register<IArtificialSpectrumBuilder, ArtificialSpectrumBuilder>(LifeStyle.Singleton);
        container.Register<ILightReflectanceValueCalculator, LightReflectanceValueCalculator>(LifeStyle.Singleton);
        container.Register<IColorDepthCalculator, ColorDepthCalculator>(LifeStyle.Singleton);
        container.Register<ISmartmatchCalculator, SmartMatchCalculator>(LifeStyle.Singleton);
        container.Register<IDensitometryCalculator, DensitometryCalculator>(LifeStyle.Singleton);
        container.Register<IGlobalColorStrengthCalculator, GlobalColorStrengthCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRalletecCalculator, ColorStrengthRalletecCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthColorDepthFatiCalculator, ColorStrengthColorDepthFatiCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthColorDepthSelfFatiCalculator, ColorStrengthColorDepthSelfFatiCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthConcentrationThicknessCalculator, ColorStrengthConcentrationThicknessCalculator>(LifeStyle.Singleton);
        // Each colour-strength method has its own interface, so a consumer resolves one specific
        // method rather than a shared strength service. Adding a variant means adding both an
        // interface and a registration line.
        container.Register<IColorStrengthIso787_26Calculator, ColorStrengthIso787_26Calculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthSumCalculator, ColorStrengthRelativeStrengthSumCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthSwlCalculator, ColorStrengthRelativeStrengthSwlCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthRelativeStrengthWsumCalculator, ColorStrengthRelativeStrengthWsumCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthUserWavelengthCalculator, ColorStrengthUserWavelengthCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthXCalculator, ColorStrengthXCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthYCalculator, ColorStrengthYCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthZCalculator, ColorStrengthZCalculator>(LifeStyle.Singleton);
        container.Register<IColorStrengthDin55603V2003Dash01Calculator, ColorStrengthDin55603V2003Dash01Calculator>(LifeStyle.Singleton);
        container.Register<IMetamerismIndexCalculator, MetamerismIndexCalculator>(LifeStyle.Singleton);
        container.Register<IHunterCoordinateCalculator, HunterCoordinateCalculator>(LifeStyle.Singleton);
        container.Register<IDin99CoordinateCalculator, Din99CoordinateCalculator>(LifeStyle.Singleton);
        container.Register<ISpotColorToneValueCalculator, SpotColorToneValueCalculator>(LifeStyle.Singleton);
        container.Register<IContrastCalculator, ContrastCalculator>(LifeStyle.Singleton);
        container.Register<IOpacityCalculator, OpacityCalculator>(LifeStyle.Singleton);
        container.Register<IInverseOpacityCalculator, InverseOpacityCalculator>(LifeStyle.Singleton);
        container.Register<IWhitenessCalculator, WhitenessCalculator>(LifeStyle.Singleton);
        container.Register<ITintingCalculator, TintingCalculator>(LifeStyle.Singleton);
        container.Register<IHazeCalculator, HazeCalculator>(LifeStyle.Singleton);
        container.Register<IDeltaXYZxyCalculator, DeltaXYZxyCalculator>(LifeStyle.Singleton);
        // The engine is registered like the calculators, so every consumer of IColorimetryEngine
        // in a container shares one instance.
        container.Register<IColorimetryEngine, ColorimetryEngine>(LifeStyle.Singleton);
    }
}
