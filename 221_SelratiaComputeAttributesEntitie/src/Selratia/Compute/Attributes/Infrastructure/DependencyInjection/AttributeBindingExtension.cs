/*
 * Registers the attribute calculation services with the Microsoft dependency injection container,
 * so callers can resolve the calculator, its mapper and each attribute evaluator from a scope. One
 * extension method adds a scoped descriptor for each type to the given collection and hands the
 * same collection back for chaining. No state is shared between registrations. The call must run
 * before the service provider is built, because descriptors added afterwards are not seen by that
 * provider.
 */
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Evaluators;
using Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;
using Selratia.Compute.Attributes.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Selratia.Compute.Attributes.Infrastructure.DependencyInjection;

/// <summary>
/// DI registrations for the Attributes layer. The attribute calculator, its mapper and the
/// attribute evaluators (LabXyz, Whiteness, ColorStrength, ...) are registered here as scoped
/// services under their concrete types.
/// </summary>
public static class AttributeBindingExtension
{
    /// <summary>
    /// Calling this twice adds every descriptor a second time; resolving a single service then
    /// picks the last registration, while resolving IEnumerable returns both. The order of the
    /// calls below does not matter, because the container builds constructor dependencies only when
    /// a service is requested.
    /// </summary>
    public static IServiceCollection AddAttributes(this IServiceCollection services)
    {
        // The calculator is exposed through its interface here and again under its concrete type
        // on the next line. These are two independent descriptors, so within one scope a request
        // for IAttributeCalculator and a request for AttributeCalculator yield two separate
        // instances.
        services.AddScoped<IAttributeCalculator, AttributeCalculator>();
        services.AddScoped<AttributeCalculator>();
        // Scoped lifetime gives one instance per scope, reused by every resolution inside that
        // scope and disposed with the scope if it implements IDisposable.
        services.AddScoped<CalculatorMapper>();

        // Single-letter / shortcut attribute evaluators
        services.AddScoped<EvaluatorL>();
        // Each evaluator in this and the following groups is registered only as itself, with no
        // interface mapping in this method, so a consumer has to request the concrete class to get
        // one.
        services.AddScoped<EvaluatorA>();
        services.AddScoped<EvaluatorB>();
        services.AddScoped<EvaluatorC>();
        services.AddScoped<EvaluatorH>();
        services.AddScoped<EvaluatorX>();
        services.AddScoped<EvaluatorY>();
        services.AddScoped<EvaluatorZ>();
        services.AddScoped<EvaluatorNormalizedX>();
        services.AddScoped<EvaluatorNormalizedY>();

        // Color-difference evaluators (CMC, CIE94, CIEDE2000, DIN99)
        services.AddScoped<EvaluatorDeltaE>();
        services.AddScoped<EvaluatorDeltaL>();
        services.AddScoped<EvaluatorDeltaA>();
        services.AddScoped<EvaluatorDeltaB>();
        services.AddScoped<EvaluatorDeltaC>();
        services.AddScoped<EvaluatorDeltaH>();
        services.AddScoped<EvaluatorDeltaECmc>();
        services.AddScoped<EvaluatorDeltaLCmc>();
        services.AddScoped<EvaluatorDeltaCCmc>();
        services.AddScoped<EvaluatorDeltaHCmc>();
        services.AddScoped<EvaluatorDeltaE00>();
        services.AddScoped<EvaluatorDeltaE94>();
        services.AddScoped<EvaluatorDin99DeltaValue>();
        services.AddScoped<EvaluatorDin99DeltaL>();
        services.AddScoped<EvaluatorDin99DeltaA>();
        services.AddScoped<EvaluatorDin99DeltaB>();
        services.AddScoped<EvaluatorDin99DeltaC>();
        services.AddScoped<EvaluatorDin99DeltaH>();
        services.AddScoped<EvaluatorDin99DeltaE>();

        // Formula evaluators (StandardRgb, Contrast, Opacity, Gloss, ...)
        services.AddScoped<EvaluatorStandardRgbR>();
        services.AddScoped<EvaluatorStandardRgbG>();
        services.AddScoped<EvaluatorStandardRgbB>();
        services.AddScoped<EvaluatorContrast>();
        services.AddScoped<EvaluatorOpacity>();
        services.AddScoped<EvaluatorInverseOpacity>();
        services.AddScoped<EvaluatorGloss>();
        services.AddScoped<EvaluatorDeltaGloss>();
        services.AddScoped<EvaluatorInstrumentSerialNumber>();
        services.AddScoped<EvaluatorMetamerismIndex1>();
        services.AddScoped<EvaluatorMetamerismIndex2>();
        services.AddScoped<EvaluatorMetamerismIndex3>();
        services.AddScoped<EvaluatorColorInconstancy>();

        // LabXyz / Whiteness / ColorStrength attribute evaluators
        services.AddScoped<EvaluatorLabXyzValue>();
        services.AddScoped<EvaluatorWhitenessBerger>();
        services.AddScoped<EvaluatorWhitenessAstmE313Rev96>();
        services.AddScoped<EvaluatorDeltaXyzValue>();
        services.AddScoped<EvaluatorDeltaX>();
        services.AddScoped<EvaluatorDeltaY>();
        services.AddScoped<EvaluatorDeltaZ>();
        services.AddScoped<EvaluatorDeltaContrast>();
        services.AddScoped<EvaluatorDeltaOpacity>();
        services.AddScoped<EvaluatorDeltaWhitenessAstmE313Rev96>();
        services.AddScoped<EvaluatorStrengthDin55986ColorStrength>();
        services.AddScoped<EvaluatorStrengthLambdaMaxColorStrength>();
        services.AddScoped<EvaluatorStrengthXColorStrength>();
        services.AddScoped<EvaluatorStrengthYColorStrength>();
        services.AddScoped<EvaluatorStrengthZColorStrength>();
        services.AddScoped<EvaluatorStrengthIso787Dash26ColorStrength>();
        services.AddScoped<EvaluatorStrengthSumColorStrength>();
        services.AddScoped<EvaluatorStrengthWsumColorStrength>();
        services.AddScoped<EvaluatorStrengthRalletecColorStrength>();
        services.AddScoped<EvaluatorStrengthLambdaUserColorStrength>();
        services.AddScoped<EvaluatorStrengthDin55603Year2003Dash01ColorStrength>();
        services.AddScoped<EvaluatorDin55980>();
        services.AddScoped<EvaluatorTintIndexAstmE313Rev05>();
        services.AddScoped<EvaluatorTintCie>();
        services.AddScoped<EvaluatorYellownessAstmD1925Rev70>();
        services.AddScoped<EvaluatorYellownessAstmD1925Rev73>();
        services.AddScoped<EvaluatorYellownessAstmE313Rev73>();
        services.AddScoped<EvaluatorYellownessAstmE313Rev96>();
        services.AddScoped<EvaluatorYellownessAstmE313Rev05>();
        services.AddScoped<EvaluatorYellownessAstmE313Rev15>();
        services.AddScoped<EvaluatorBrightnessIso2470>();
        services.AddScoped<EvaluatorAlphaColorScale>();
        services.AddScoped<EvaluatorWhitenessHunter>();
        services.AddScoped<EvaluatorYellownessDin6167>();
        services.AddScoped<EvaluatorCorrelatedHaze>();
        services.AddScoped<EvaluatorDeltaCorrelatedHaze>();

        // Density attribute evaluators (ISO status E and T)
        services.AddScoped<EvaluatorDensityStatusEValue>();
        services.AddScoped<EvaluatorDensityStatusECmyk>();
        services.AddScoped<EvaluatorDensityStatusTValue>();
        services.AddScoped<EvaluatorDensityStatusTCmyk>();
        services.AddScoped<EvaluatorDeltaDensityIsoE>();
        services.AddScoped<EvaluatorDeltaDensityIsoT>();

        // Returning the collection lets the call sit inside a chain of other registration
        // extensions. The registrations themselves take effect only when the provider is built
        // from this collection.
        return services;
    }
}
