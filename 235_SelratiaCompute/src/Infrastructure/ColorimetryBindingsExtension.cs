/*
 * Registers the colorimetry services with Microsoft dependency injection. One extension method
 * maps each calculator, builder and engine interface to its implementing class with a scoped
 * lifetime, then returns the same collection so startup code can chain further calls. No instance
 * is built here: instances are created when a scope first resolves a service. Because of that, the
 * order of these lines does not limit which services can depend on which.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Compute.Infrastructure;

/// <summary>
/// Declared static so that AddColorimetry can be an extension method on IServiceCollection.
/// </summary>
public static class ColorimetryBindingsExtension
{
    /// <summary>
    /// Call this during startup, before the provider is built, because a provider that is already
    /// built does not see descriptors added later. A second call appends a duplicate descriptor for
    /// every interface. Resolving one service still yields a single implementation, since the last
    /// registration wins, but an IEnumerable&lt;T&gt; of any of these interfaces would then yield
    /// two instances.
    /// </summary>
    public static IServiceCollection AddColorimetry(this IServiceCollection services)
    {
        // Scoped means one instance per DI scope, shared by every consumer in that scope, for
        // example one per HTTP request in ASP.NET Core. Resolving these services from the root
        // provider fails when scope validation is enabled.
        services.AddScoped<ISpectrumDtoBuilder, SpectrumDtoBuilder>();
        services.AddScoped<ICieCoordinateCalculator, CieCoordinateCalculator>();
        // The legacy coordinate calculator has its own interface, so it and the calculator on the
        // line above can be injected side by side.
        services.AddScoped<ICieCoordinateCalculatorLegacy, CieCoordinateCalculatorLegacy>();
        services.AddScoped<IDeltaECalculator, DeltaECalculator>();
        services.AddScoped<IDeltaE2000Calculator, DeltaE2000Calculator>();
        services.AddScoped<IDeltaE94Calculator, DeltaE94Calculator>();
        services.AddScoped<IDeltaFmc2Calculator, DeltaFmc2Calculator>();
        services.AddScoped<IDeltaECmcCalculator, DeltaECmcCalculator>();
        services.AddScoped<IDeltaEDin99Calculator, DeltaEDin99Calculator>();
        services.AddScoped<IRgbCoordinateCalculator, RGBCoordinateCalculator>();
        services.AddScoped<IChromaticAdaptationCalculator, ChromaticAdaptationCalculator>();
        services.AddScoped<IArtificialSpectrumBuilder, ArtificialSpectrumBuilder>();
        services.AddScoped<ILightReflectanceValueCalculator, LightReflectanceValueCalculator>();
        services.AddScoped<IDin55980DirectionCalculator, Din55980DirectionCalculator>();
        services.AddScoped<IColorDepthCalculator, ColorDepthCalculator>();
        services.AddScoped<ISmartmatchCalculator, SmartMatchCalculator>();
        services.AddScoped<ISmartmatchUndertoneCalculator, SmartmatchUndertoneCalculator>();
        services.AddScoped<IDensitometryCalculator, DensitometryCalculator>();
        services.AddScoped<IDinDensitometryCalculator, DinDensitometryCalculator>();
        services.AddScoped<IGlobalColorStrengthCalculator, GlobalColorStrengthCalculator>();
        services.AddScoped<IMetamerismIndexCalculator, MetamerismIndexCalculator>();
        services.AddScoped<IHunterCoordinateCalculator, HunterCoordinateCalculator>();
        services.AddScoped<IDin99CoordinateCalculator, Din99CoordinateCalculator>();
        services.AddScoped<ISpotColorToneValueCalculator, SpotColorToneValueCalculator>();
        services.AddScoped<IContrastCalculator, ContrastCalculator>();
        services.AddScoped<IOpacityCalculator, OpacityCalculator>();
        services.AddScoped<IInverseOpacityCalculator, InverseOpacityCalculator>();
        services.AddScoped<IWhitenessCalculator, WhitenessCalculator>();
        services.AddScoped<ITintingCalculator, TintingCalculator>();
        services.AddScoped<IYellownessCalculator, YellownessCalculator>();
        services.AddScoped<IBrightnessIso2470Calculator, BrightnessIso2470Calculator>();
        services.AddScoped<IHazeCalculator, HazeCalculator>();
        services.AddScoped<IDeltaXYZxyCalculator, DeltaXYZxyCalculator>();
        // The engine is registered among the calculators. Any of these services that it takes in
        // its constructor come from the same scope, so it shares those instances with other
        // consumers in that scope.
        services.AddScoped<IColorimetryEngine, ColorimetryEngine>();
        services.AddScoped<IColorStrengthRalletecCalculator, ColorStrengthRalletecCalculator>();
        services.AddScoped<IColorStrengthColorDepthFatiCalculator, ColorStrengthColorDepthFatiCalculator>();
        services.AddScoped<IColorStrengthColorDepthSelfFatiCalculator, ColorStrengthColorDepthSelfFatiCalculator>();
        services.AddScoped<IColorStrengthConcentrationThicknessCalculator, ColorStrengthConcentrationThicknessCalculator>();
        services.AddScoped<IColorStrengthIso787_26Calculator, ColorStrengthIso787_26Calculator>();
        services.AddScoped<IColorStrengthRelativeStrengthSumCalculator, ColorStrengthRelativeStrengthSumCalculator>();
        services.AddScoped<IColorStrengthRelativeStrengthSwlCalculator, ColorStrengthRelativeStrengthSwlCalculator>();
        services.AddScoped<IColorStrengthRelativeStrengthWsumCalculator, ColorStrengthRelativeStrengthWsumCalculator>();
        services.AddScoped<IColorStrengthUserWavelengthCalculator, ColorStrengthUserWavelengthCalculator>();
        services.AddScoped<IColorStrengthXCalculator, ColorStrengthXCalculator>();
        services.AddScoped<IColorStrengthYCalculator, ColorStrengthYCalculator>();
        services.AddScoped<IColorStrengthZCalculator, ColorStrengthZCalculator>();
        services.AddScoped<IColorStrengthDin55603V2003Dash01Calculator, ColorStrengthDin55603V2003Dash01Calculator>();
        // Here the interface and class names differ. Code asking for ITransparencyCalculator gets
        // the DIN 53147 implementation, and switching to another implementation means changing
        // only this mapping.
        services.AddScoped<ITransparencyCalculator, Din53147TransparencyCalculator>();
        services.AddScoped<IJetnessMcCalculator, JetnessMcCalculator>();
        services.AddScoped<IJetnessMyDin55979Rev1989Calculator, JetnessMyDin55979Rev1989Calculator>();
        services.AddScoped<IJetnessDmCalculator, JetnessDmCalculator>();
        services.AddScoped<IJetnessVerbalDmUndertoneAssessment, JetnessVerbalDmUndertoneAssessment>();
        services.AddScoped<IFlopIndexKonicaMinoltaCalculator, FlopIndexKonicaMinoltaCalculator>();
        services.AddScoped<IFlopIndexDuPontAlraLioCalculator, FlopIndexDuPontAlraLioCalculator>();
        services.AddScoped<IMfxIndexCalculator, MfxIndexCalculator>();
        services.AddScoped<IMelaninIndexCalculator, MelaninIndexCalculator>();
        services.AddScoped<IIndividualTypeAngleCalculator, IndividualTypeAngleCalculator>();
        services.AddScoped<IDeltaEEffCalculator, DeltaEEffCalculator>();
        services.AddScoped<IGreyScaleIso105A04Calculator, GreyScaleIso105A04Calculator>();
        services.AddScoped<IGreyScaleIso105A05Calculator, GreyScaleIso105A05Calculator>();
        services.AddScoped<IDeltaAudi2000Calculator, DeltaAudi2000Calculator>();
        services.AddScoped<IAlphaColorScaleCalculator, AlphaColorScaleCalculator>();

        // Returning the same collection lets callers chain calls, for example
        // services.AddColorimetry().AddScoped<...>().
        return services;
    }
}
