/*
 * Registers the attribute calculator, its mapper and a long list of evaluator types with the
 * container, each with a singleton lifestyle. Evaluators are registered under their concrete
 * types, one line per type. If an evaluator is left out, EvaluationPair can receive it as null,
 * and its constructor then throws ArgumentNullException with a message that names the attribute
 * type and points at DI registration. Constructor dependencies such as IColorimetryEngine or the
 * brightness and alpha calculators are not registered in this method.
 */
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Attributes.Entities.Evaluators;
using Selratia.Framework.DependencyInjection;
using Selratia.Compute.Attributes.Entities.Evaluators.ColorStrength;
using Selratia.Compute.Attributes.Services;

namespace Selratia.Compute.Attributes.Infrastructure.DependencyInjection;

/// <summary>
/// Represents a collection of service registrations required for attribute-related functionalities.
/// This class provides a streamlined way to register services such as evaluators and calculators
/// from the Compute module into a dependency injection container.
/// </summary>
public class AttributeBindings : ColibriDiBindings
{
    /// <summary>
    /// Registers a collection of attribute-related services within the given dependency injection container.
    /// </summary>
    /// <param name="container">The dependency injection container to which the attribute services will be registered.</param>
    /// <remarks>
    /// This method is responsible for wiring up key components used in attribute processing, including color evaluators,
    /// calculators, and mappers. It ensures that all necessary dependencies are present for consistent and reliable attribute evaluation.
    /// </remarks>
    public override void Register(IContainer container)
    {
        // Requests for IAttributeCalculator resolve to AttributeCalculator.
        container.Register<IAttributeCalculator, AttributeCalculator>(LifeStyle.Singleton);
        // The concrete type is registered too, so it can be resolved directly. Whether both
        // registrations yield one instance depends on the container.
        container.Register<AttributeCalculator>(LifeStyle.Singleton);
        // CalculatorMapper is registered only under its concrete type.
        container.Register<CalculatorMapper>(LifeStyle.Singleton);

        // The shown coordinate evaluators keep no mutable fields, only dependencies captured at
        // construction, so one shared instance per type suffices. EvaluatorA, EvaluatorB and
        // EvaluatorC each take an EvaluatorLabXyzValue, which is registered further down.
        container.Register<EvaluatorL>(LifeStyle.Singleton);
        container.Register<EvaluatorA>(LifeStyle.Singleton);
        container.Register<EvaluatorB>(LifeStyle.Singleton);
        container.Register<EvaluatorC>(LifeStyle.Singleton);
        container.Register<EvaluatorH>(LifeStyle.Singleton);

        // Each type needs its own line. A type absent from this method cannot be resolved through
        // these bindings.
        container.Register<EvaluatorX>(LifeStyle.Singleton);
        container.Register<EvaluatorY>(LifeStyle.Singleton);
        container.Register<EvaluatorZ>(LifeStyle.Singleton);

        container.Register<EvaluatorNormalizedX>(LifeStyle.Singleton);
        container.Register<EvaluatorNormalizedY>(LifeStyle.Singleton);

        // A new evaluator must be added here with the same Singleton lifestyle to stay consistent
        // with the rest of the list.
        container.Register<EvaluatorDeltaE>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaL>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaA>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaB>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaC>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaH>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaECmc>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaLCmc>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaCCmc>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaHCmc>(LifeStyle.Singleton);

        // These are registered as concrete types, like the rest of the evaluators, not under
        // IEvaluator.
        container.Register<EvaluatorDeltaE00>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaE94>(LifeStyle.Singleton);

        container.Register<EvaluatorDin99DeltaValue>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaL>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaA>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaB>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaC>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaH>(LifeStyle.Singleton);
        container.Register<EvaluatorDin99DeltaE>(LifeStyle.Singleton);

        container.Register<EvaluatorStandardRgbR>(LifeStyle.Singleton);
        container.Register<EvaluatorStandardRgbG>(LifeStyle.Singleton);
        container.Register<EvaluatorStandardRgbB>(LifeStyle.Singleton);

        container.Register<EvaluatorContrast>(LifeStyle.Singleton);
        container.Register<EvaluatorOpacity>(LifeStyle.Singleton);
        container.Register<EvaluatorInverseOpacity>(LifeStyle.Singleton);
        container.Register<EvaluatorGloss>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaGloss>(LifeStyle.Singleton);

        container.Register<EvaluatorInstrumentSerialNumber>(LifeStyle.Singleton);

        container.Register<EvaluatorMetamerismIndex1>(LifeStyle.Singleton);
        container.Register<EvaluatorMetamerismIndex2>(LifeStyle.Singleton);
        container.Register<EvaluatorMetamerismIndex3>(LifeStyle.Singleton);

        // EvaluatorColorInconstancy takes IColorimetryEngine and EvaluatorLabXyzValue. Only the
        // latter is registered in this method.
        container.Register<EvaluatorColorInconstancy>(LifeStyle.Singleton);

        // This single shared EvaluatorLabXyzValue serves EvaluatorA, EvaluatorB, EvaluatorC and
        // EvaluatorColorInconstancy, which all take it through their constructors.
        container.Register<EvaluatorLabXyzValue>(LifeStyle.Singleton);

        container.Register<EvaluatorWhitenessBerger>(LifeStyle.Singleton);
        container.Register<EvaluatorWhitenessAstmE313Rev96>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaXyzValue>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaX>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaY>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaZ>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaContrast>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaOpacity>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaWhitenessAstmE313Rev96>(LifeStyle.Singleton);

        // These color strength evaluators come from the ColorStrength namespace imported above and
        // are registered like the others.
        container.Register<EvaluatorStrengthDin55986ColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthLambdaMaxColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthXColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthYColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthZColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthIso787Dash26ColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthSumColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthWsumColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthRalletecColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthLambdaUserColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorStrengthDin55603Year2003Dash01ColorStrength>(LifeStyle.Singleton);
        container.Register<EvaluatorDin55980>(LifeStyle.Singleton);

        container.Register<EvaluatorTintIndexAstmE313Rev05>(LifeStyle.Singleton);
        container.Register<EvaluatorTintCie>(LifeStyle.Singleton);

        container.Register<EvaluatorYellownessAstmD1925Rev70>(LifeStyle.Singleton);
        container.Register<EvaluatorYellownessAstmD1925Rev73>(LifeStyle.Singleton);
        container.Register<EvaluatorYellownessAstmE313Rev73>(LifeStyle.Singleton);
        container.Register<EvaluatorYellownessAstmE313Rev96>(LifeStyle.Singleton);
        container.Register<EvaluatorYellownessAstmE313Rev05>(LifeStyle.Singleton);
        container.Register<EvaluatorYellownessAstmE313Rev15>(LifeStyle.Singleton);

        // EvaluatorBrightnessIso2470 takes an IBrightnessIso2470Calculator, which this method does
        // not register.
        container.Register<EvaluatorBrightnessIso2470>(LifeStyle.Singleton);

        // EvaluatorAlphaColorScale likewise takes an IAlphaColorScaleCalculator that is not
        // registered here.
        container.Register<EvaluatorAlphaColorScale>(LifeStyle.Singleton);

        container.Register<EvaluatorWhitenessHunter>(LifeStyle.Singleton);

        container.Register<EvaluatorYellownessDin6167>(LifeStyle.Singleton);

        container.Register<EvaluatorCorrelatedHaze>(LifeStyle.Singleton);
        container.Register<EvaluatorDeltaCorrelatedHaze>(LifeStyle.Singleton);

        container.Register<EvaluatorDensityStatusEValue>(LifeStyle.Singleton);
        container.Register<EvaluatorDensityStatusECmyk>(LifeStyle.Singleton);
        container.Register<EvaluatorDensityStatusTValue>(LifeStyle.Singleton);
        container.Register<EvaluatorDensityStatusTCmyk>(LifeStyle.Singleton);

        container.Register<EvaluatorDeltaDensityIsoE>(LifeStyle.Singleton);
        // This is the last registration. The method returns nothing and keeps no reference to the
        // container.
        container.Register<EvaluatorDeltaDensityIsoT>(LifeStyle.Singleton);
    }
}
