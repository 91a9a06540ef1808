/*
 * Registers the computation layer's services with the dependency injection container by mapping
 * each interface, or a concrete type, to the implementation that will be handed out when it is
 * resolved. The one override of Register holds a flat list of registrations in which nearly every
 * service is a singleton, and a single spectrum service is transient. Several short interface
 * names exist in both the Domain.Interfaces.Computation and the
 * Compute.Abstractions.Common.Colorimetry.Interfaces namespaces, and both are imported here. Those
 * entries are therefore written with qualified names, and each of the two families gets its own
 * implementation.
 */
using Selratia.Computation.Colorimetry;
using Microsoft.ML;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Icc;
using Selratia.Computation.Numerics.Functions;
using Selratia.Computation.Numerics.Combinatorics;
using Selratia.Computation.GamutFinder;
using Selratia.Framework.DependencyInjection;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;


namespace Selratia.Computation {
  /// <summary>
  /// Derives from ColibriDiBindings, and all of its work is done in the Register override.
  /// </summary>
  public class ComputationBindings : ColibriDiBindings {
    /// <summary>
    /// Registers the specified conatiner.
    /// </summary>
    /// <param name="diContainer">The dependency injection conatiner.</param>
    public override void Register(IContainer diContainer) {

      //New style registrations...
      diContainer.Register<IStatisticalFunctions, StatisticalFunctions>(LifeStyle.Singleton);
      // Partly qualified names such as Numerics.Optimization are resolved by C# outward from the
      // enclosing Selratia.Computation namespace, so this maps to a type under
      // Selratia.Computation.Numerics.Optimization.
      diContainer.Register<IOptimizationService, Numerics.Optimization.OptimizationService>(LifeStyle.Singleton);
      diContainer.Register<IOutlierDetection, Numerics.Outlier.OutlierDetection>(LifeStyle.Singleton);
      // The interface is qualified with Domain.Interfaces.Computation so that it names the domain
      // type rather than a same-named type from another imported namespace.
      diContainer.Register<Domain.Interfaces.Computation.IOutlierCalculator, Outlier.OutlierCalculator>(LifeStyle.Singleton);

      diContainer.Register<IColorGroupService, Colorimetry.Implementations.ColorGroupService>(LifeStyle.Singleton);
      
      diContainer.Register<IColorCoordinateCalculator, Colorimetry.Implementations.ColorCoordinateCalculator>(LifeStyle.Singleton);      
      diContainer.Register<IColorDifferenceCalculator, ColorDifferenceCalculator>(LifeStyle.Singleton);
      diContainer.Register<IContrastOpacityTransparencyCalculator, ContrastOpacityTransparencyCalculator>(LifeStyle.Singleton);
      diContainer.Register<ISValueCalculator, SValueCalculator>(LifeStyle.Singleton);
      // This line and the next register two different interface types that share the short name
      // ISmartmatchUndertoneCalculator, one per namespace family. A consumer receives whichever
      // implementation matches the namespace of the interface it depends on, and dropping the
      // qualifiers would make the name ambiguous.
      diContainer.Register<Domain.Interfaces.Computation.ISmartmatchUndertoneCalculator, Colorimetry.Implementations.SmartmatchUndertoneCalculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.ISmartmatchUndertoneCalculator, Compute.Services.Colorimetry.SmartmatchUndertoneCalculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.ISmartmatchCalculator, Compute.Services.Colorimetry.SmartMatchCalculator>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.ISmartmatchCalculator, Colorimetry.Implementations.SmartmatchCalculator>(LifeStyle.Singleton); // used by ColorDifferenceImpl
      // Calculators that exist in only one family, such as the DeltaECmc one here, are registered
      // once, while names found in both families (assessment, DeltaAudi2000) are registered twice,
      // once per namespace.
      diContainer.Register<Domain.Interfaces.Computation.IDeltaECmcCalculator, Colorimetry.Implementations.DeltaECmcCalculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaE2000Calculator, Compute.Services.Colorimetry.DeltaE2000Calculator>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IDeltaE94Calculator, Colorimetry.Implementations.DeltaE94Calculator>(LifeStyle.Singleton);
      // IDeltaEFmc2Calculator here and IDeltaFmc2Calculator on the next line are distinct
      // interfaces, each with its own implementation.
      diContainer.Register<IDeltaEFmc2Calculator, DeltaEFMC2Calculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaFmc2Calculator, Compute.Services.Colorimetry.DeltaFmc2Calculator>(LifeStyle.Singleton);
      diContainer.Register<IDensitometryCalculatorPoco, Colorimetry.Implementations.DensitometryCalculatorPoco>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IColorAssessmentCalculator, Colorimetry.Implementations.ColorAssessmentCalculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IColorAssessmentCalculator, Compute.Services.Colorimetry.ColorAssessmentCalculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.ISolvotiaColorScaleCalculator, Compute.Services.Colorimetry.SolvotiaColorScaleCalculator>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IDeltaAudi2000Calculator, Colorimetry.Implementations.DeltaAudi2000Calculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaAudi2000Calculator, Compute.Services.Colorimetry.DeltaAudi2000Calculator>(LifeStyle.Singleton);
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IMelaninIndexCalculator, Compute.Services.Colorimetry.MelaninIndexCalculator>(LifeStyle.Singleton);

      diContainer.Register<ILightFactory, Colorimetry.LightFactory>(LifeStyle.Singleton);
      // The formulation services below come from the Selratia.Computation.Formulation namespace,
      // which is reached through the partly qualified Formulation prefix.
      diContainer.Register<IFormulationParametersService, Formulation.FormulationParametersService>(LifeStyle.Singleton);

      diContainer.Register<IFormulationService, Formulation.FormulationService>(LifeStyle.Singleton);
      diContainer.Register<IJobFormulationService, Formulation.JobFormulationService>(LifeStyle.Singleton);
      diContainer.Register<ISubFormulationService, Formulation.SubFormulationService>(LifeStyle.Singleton);

      diContainer.Register<IInkFilmThicknessService, Formulation.InkFilmThicknessService>(LifeStyle.Singleton);
      // ColibriInkFilmThicknessSubroutine is registered under its own concrete type and, on the
      // next line, under IInkFilmThicknessSubroutine. It can therefore be resolved by either type,
      // and whether both requests yield one shared instance is decided by the container.
      diContainer.Register<Formulation.ColibriInkFilmThicknessSubroutine>(LifeStyle.Singleton);
      diContainer.Register<IInkFilmThicknessSubroutine, Formulation.ColibriInkFilmThicknessSubroutine>(LifeStyle.Singleton);
      diContainer.Register<IInkFormulationService, Formulation.InkFormulationService>(LifeStyle.Singleton);
      diContainer.Register<IOpticalDataInkFormulationService, Formulation.OpticalDataInkFormulationService>(LifeStyle.Singleton);

      // SeRcAnalysis keeps no instance state, since its interface members forward to static
      // methods, so a single shared instance serves every consumer.
      diContainer.Register<ISeRcAnalysis, SeRcAnalysis>(LifeStyle.Singleton);

      diContainer.Register<IRenderCorrection, SpectrumCalc.RenderCorrection>(LifeStyle.Singleton);
      diContainer.Register<IGlossComputer, SpectrumCalc.GlossComputer>(LifeStyle.Singleton);
      diContainer.Register<ISpectrumHelper, SpectrumCalc.SpectrumHelper>(LifeStyle.Singleton);
      diContainer.Register<IResolutionStringHelper, SpectrumCalc.ResolutionStringHelper>(LifeStyle.Singleton);
      // Unlike the entries around it, ISpectrumEncrypter is registered as transient, so each
      // resolution creates a new SpectrumEncrypter.
      diContainer.Register<ISpectrumEncrypter, SpectrumCalc.SpectrumEncrypter>(LifeStyle.Transient);
      diContainer.Register<ISpectrumDifference, SpectrumCalc.SpectrumDifference>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IColorimetryEngine, Colorimetry.Implementations.ColorimetryEngine>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.ISpectrumAddSubstract, SpectrumCalc.Implementations.SpectrumAddSubtract>(LifeStyle.Singleton);
      diContainer.Register<IColorStrengthCalculatorStateless, ColorStrengthCalculatorStateless>(LifeStyle.Singleton);
      diContainer.Register<IKubelkaMunkTransform, Colorimetry.Implementations.KubelkaMunkTransform>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IColorDepthCalculator, Colorimetry.Implementations.ColorDepthCalculator>(LifeStyle.Singleton);
      diContainer.Register<IArtificialSpectrumCalculator, ArtificialSpectrum.ArtificialSpectrumCalculator>(LifeStyle.Singleton);
      diContainer.Register<IOverblackSpectrumCalculator, ArtificialSpectrum.OverblackSpectrumCalculator>(LifeStyle.Singleton);
      diContainer.Register<IArtificialSpectrum, Colorimetry.Implementations.ArtificialSpectrum>(LifeStyle.Singleton);
      diContainer.Register<IToneValue, ToneValue>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.ISpotColorToneValueCalculator, Colorimetry.Implementations.SpotColorToneValueCalculator>(LifeStyle.Singleton);
      diContainer.Register<ICmykEstimateCalculator, Colorimetry.Implementations.CmykEstimateCalculator>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.IMidToneSpreadCalculator, Colorimetry.Implementations.MidToneSpreadCalculator>(LifeStyle.Singleton);
      diContainer.Register<ICmykClassifier, Colorimetry.Implementations.CmykClassifier>(LifeStyle.Singleton);
      diContainer.Register<IBreakdownForTviGenerator, Colorimetry.Implementations.BreakdownForTviGenerator>(LifeStyle.Singleton);
      diContainer.Register<ITrendService, Trend.TrendService>(LifeStyle.Singleton);
      diContainer.Register<IInterpolationService, Numerics.Interpolation.InterpolationService>(LifeStyle.Singleton);
      diContainer.Register<ILinAl, Numerics.LinearAlgebra.LinAl>(LifeStyle.Singleton);
      diContainer.Register<IVariousFunctions, VariousFunctions>(LifeStyle.Singleton);
      // The Type-based overload is used because C# does not allow an open generic such as
      // ICombinations<> as a generic method argument. With it, any closed ICombinations<T> is
      // served by Combinations<T>.
      diContainer.Register(typeof(ICombinations<>), typeof(Selratia.Computation.Numerics.Combinatorics.Combinations<>), LifeStyle.Singleton);
      diContainer.Register<ISetOperations, Numerics.SetTheory.SetOperations>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.Numerics.ILinearInterpolation, Numerics.Interpolation.LinearInterpolation>(LifeStyle.Singleton);
      // Lcms is reached through the Selratia.Icc using directive, while its interface is qualified
      // under Icc.Abstractions.Interfaces.
      diContainer.Register<Icc.Abstractions.Interfaces.ILcms, Lcms>(LifeStyle.Singleton);
      diContainer.Register<IViscosityService, Viscosity.ViscosityService>(LifeStyle.Singleton);
      diContainer.Register<IGamutFinderService, GamutFinder.GamutFinderService>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.Computation.KMeans.IKMeansService, KMeans.KMeansService>(LifeStyle.Singleton);
      diContainer.Register<Domain.Interfaces.ISpectrumChartColorGenerator, SpectrumChartColorGenerator>(LifeStyle.Singleton);
      diContainer.Register<IBrillianceIndexCalculator, BrillianceIndexCalculator>(LifeStyle.Singleton);
      
      // Register CQ services
      diContainer.Register<ITransparencyCalculator, Selratia.Compute.Services.Colorimetry.Din53147TransparencyCalculator>(LifeStyle.Singleton);
      // These CQ calculators are written with their full Selratia.Compute.Services.Colorimetry
      // names, although that namespace is also imported.
      diContainer.Register<IBrightnessIso2470Calculator, Selratia.Compute.Services.Colorimetry.BrightnessIso2470Calculator>(LifeStyle.Singleton);
      diContainer.Register<IYellownessCalculator, Selratia.Compute.Services.Colorimetry.YellownessCalculator>(LifeStyle.Singleton);
      diContainer.Register<IGreyScaleIso105A04Calculator, Selratia.Compute.Services.Colorimetry.GreyScaleIso105A04Calculator>(LifeStyle.Singleton);
      diContainer.Register<IGreyScaleIso105A05Calculator, Selratia.Compute.Services.Colorimetry.GreyScaleIso105A05Calculator>(LifeStyle.Singleton);
      diContainer.Register<IDensitometryCalculator, Selratia.Compute.Services.Colorimetry.DensitometryCalculator>(LifeStyle.Singleton);
      diContainer.Register<IDinDensitometryCalculator, Selratia.Compute.Services.Colorimetry.DinDensitometryCalculator>(LifeStyle.Singleton);
      // This interface is qualified because a Domain IMidToneSpreadCalculator is registered
      // separately above with a different implementation.
      diContainer.Register<Compute.Abstractions.Common.Colorimetry.Interfaces.IMidToneSpreadCalculator, Selratia.Compute.Services.Colorimetry.MidToneSpreadCalculator>(LifeStyle.Singleton);
      // ColibriSpectrumDtoCalculator is registered only as its concrete type, so consumers must
      // request that class directly.
      diContainer.Register<Domain.Attributes.AttributeImplementation._Spectrum.ColibriSpectrumDtoCalculator>(LifeStyle.Singleton);
      diContainer.Register<IMetamerismIndexCalculator, Selratia.Compute.Services.Colorimetry.MetamerismIndexCalculator>(LifeStyle.Singleton);
      diContainer.Register<IHazeCalculator, Selratia.Compute.Services.Colorimetry.HazeCalculator>(LifeStyle.Singleton);

      // Register Colorimetry CQ services (New)
      diContainer.Register<ICieCoordinateCalculator, Selratia.Compute.Services.Colorimetry.CieCoordinateCalculator>(LifeStyle.Singleton);
      // The legacy coordinate calculator is registered alongside the new one under its own
      // interface, so both stay resolvable.
      diContainer.Register<ICieCoordinateCalculatorLegacy, Selratia.Compute.Services.Colorimetry.CieCoordinateCalculatorLegacy>(LifeStyle.Singleton);
    }
  }
}
