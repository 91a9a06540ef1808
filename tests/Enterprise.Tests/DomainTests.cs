/*
 * Unit tests of domain rules, run on values and entities built in memory. They cover mappings of
 * instruments, illuminant/observer codes, spectrum formats and geometries, the tracking state
 * after an amount change, and sample and formulation aggregate helpers. The last class,
 * DomainAttributeTests, builds one dependency injection container per class and gives every
 * measurement context its own scope. It pairs a sample context with a target context, so
 * colour-difference, limit and verdict attributes are computed from two flat reflectance spectra.
 * Its contexts raise property-change notifications when remeasured or retargeted, and the tests
 * read the same attribute object before and after the change to show it follows.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;

namespace Enterprise.Tests
{
    using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
    using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
    using Selratia.Domain.Extensions;
    using Selratia.Produce.Cq.Entities.Constants;

    public class DomainRuleTests
    {
        [Fact]
        public void EachInstrumentGoesToItsOwnComputeModelAndRetiredOnesToUnknown()
        {
            // Instruments with a driver of their own map to the compute model of that driver, and
            // the two retired Spectro models must not be mistaken for a current one.
            Assert.Equal(SpectrometerModelEnum.TordeTro, InstrumentType.SELREREL_LABSCAN_XE.ToCompute());
            Assert.Equal(SpectrometerModelEnum.CylaRia, InstrumentType.SELVERA_SF600.ToCompute());
            Assert.Equal(SpectrometerModelEnum.MelvatiaSF500, InstrumentType.SELVERA_SF500.ToCompute());
            // Selvera100 must not fall through to a current compute model; Unknown is expected.
            Assert.Equal(SpectrometerModelEnum.Unknown, InstrumentType.Selvera100.ToCompute());
        }

        [Fact]
        public void ImportedIlluminantObserverCodesGiveTheSharedPairsAndUndefinedIsRejected()
        {
            // Assert.Same requires From to hand back the shared static pair instances, not new
            // equal ones.
            Assert.Same(StdIlluminantObserver.D65TenDegree, StdIlluminantObserver.From(ImportExportIlluminantObserver.D65Ten));
            Assert.Same(StdIlluminantObserver.LedB1TwoDegree, StdIlluminantObserver.From(ImportExportIlluminantObserver.LedB1Two));
            // Undefined has no pair and must throw NotSupportedException rather than return a
            // default.
            Assert.Throws<NotSupportedException>(() => StdIlluminantObserver.From(ImportExportIlluminantObserver.Undefined));
        }

        [Fact]
        public void ChangingTheAmountOfAStoredRecipeIngredientMarksItModified()
        {
            var ingredient = new JobRecipeIngredient { TrackingState = TrackingState.Unchanged };
            // The ingredient starts Unchanged, as if loaded from storage; a concentration amount
            // is written into GravimetricContent and the state moves to Modified.
            ingredient.SetAmount(12.5, AmountTypeEnum.Concentration);
            Assert.Equal(TrackingState.Modified, ingredient.TrackingState);
            Assert.Equal(12.5, ingredient.GravimetricContent);
        }

        [Fact]
        public void AnUnsupportedOrUnknownSpectrumFormatGivesTheFallback()
        {
            // R3601040 is passed by its int value and still yields the supplied fallback, so this
            // lookup does not accept that format.
            Assert.Same(ColorQualitySpectrumFormat.Wildcard, ColorQualitySpectrumFormat.GetSpectrumFormatByEnumOrDefault(
                (int)ColorQualitySpectrumFormat.SpectrumFormatEnum.R3601040, ColorQualitySpectrumFormat.Wildcard));
            // 99 is used as a code with no format; the given fallback instance itself is returned.
            Assert.Same(ColorQualitySpectrumFormat.NewDefaultMaxRange, ColorQualitySpectrumFormat.GetSpectrumFormatByEnumOrDefault(
                99, ColorQualitySpectrumFormat.NewDefaultMaxRange));
        }

        [Fact]
        public void TheSelectActionIsVisibleUnlessItIsHidden()
        {
            var settings = new JobVisibilityJobExecutionSettings();
            // A new settings object is visible by default; only SelectVisible set to HIDDEN turns
            // IsVisible off.
            Assert.True(settings.IsVisible);
            settings.SelectVisible = GuiElementStateEnum.HIDDEN;
            Assert.False(settings.IsVisible);
        }

        [Fact]
        public void AnSceGeometryIsExportedAsSce()
        {
            // The SCE geometry maps to D8Sce for export, and mapping it back gives the same
            // member, so the round trip is lossless.
            Assert.Equal(ImportExportGeometryType.D8Sce, SpecularGeometryType.D8Sce.ToImportExportGeometryType());
            Assert.Equal(SpecularGeometryType.D8Sce, SpecularGeometryType.D8Sce.ToImportExportGeometryType().ToSpecularGeometryType());
        }
    }
}

namespace Enterprise.Tests
{
    using System;
    using Selratia.Specify.Domain.Enums;
    using Selratia.Specify.Infrastructure.Constants;
    using Xunit;

    public class SpecifyInfrastructureTests
    {
        // IlluminantObserverType.GetIlluminantObserver turns the stored illuminant name and
        // observer of a standard's limits into the illuminant/observer pair of its tolerances.
        [Fact]
        public void ObserverTwoSelectsTheTwoDegreeMemberAndAnyOtherObserverTheTenDegreeOne()
        {
            // Observer 2 picks the Two member and 10 the Ten member for the named illuminant.
            Assert.Equal(IlluminantObserver.D65Two, IlluminantObserverType.GetIlluminantObserver("D65", 2));
            Assert.Equal(IlluminantObserver.D65Ten, IlluminantObserverType.GetIlluminantObserver("D65", 10));
            // The LED members are numbered Ten before Two; the pair must still go by name.
            Assert.Equal(IlluminantObserver.LedB1Two, IlluminantObserverType.GetIlluminantObserver("LedB1", 2));
            // A third illuminant name with observer 10 checks that the name lookup covers more
            // than D65 and LED.
            Assert.Equal(IlluminantObserver.HorizonTen, IlluminantObserverType.GetIlluminantObserver("Horizon", 10));
        }

        [Fact]
        public void UnknownIlluminantOrMissingObserverIsRejected()
        {
            // The illuminant name is matched case-sensitively ("d65" is rejected), and a null
            // observer is rejected too; both throw NotImplementedException.
            Assert.Throws<NotImplementedException>(() => IlluminantObserverType.GetIlluminantObserver("d65", 2));
            Assert.Throws<NotImplementedException>(() => IlluminantObserverType.GetIlluminantObserver("D65", null));
        }
    }
}

namespace Enterprise.Tests
{
    using Xunit;
    using Selratia.Domain.DomainMethods.SampleAggregate;
    using DomainSample = Selratia.Domain.DbEntities.SampleAggregate.Sample;
    using DomainMeasurement = Selratia.Domain.DbEntities.SampleAggregate.Measurement;
    using DomainOverwhiteSpectrum = Selratia.Domain.DbEntities.SampleAggregate.OverwhiteSpectrum;
    using DomainOverblackSpectrum = Selratia.Domain.DbEntities.SampleAggregate.OverblackSpectrum;
    using DomainSolidRecipe = Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe;
    using DomainFormulationParameters = Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters;
    using System.Linq;
    using Selratia.Domain.Constants;

    public class DomainAggregateTests
    {
        // SampleExtensions.SetRenderCorrection (used by the recipe calculation and batch
        // correction code): the correction goes on every over-white spectrum and its paired
        // over-black spectrum, the offset on the sample itself.
        [Fact]
        public void SetRenderCorrectionWritesSpectraAndSampleOffset()
        {
            var sample = new DomainSample();
            var measurement = new DomainMeasurement();
            var withBlack = new DomainOverwhiteSpectrum();
            var black = new DomainOverblackSpectrum();
            // One over-white spectrum has a paired over-black spectrum and the other has none, so
            // the call must handle both.
            withBlack.SetOverblackSpectrum(black);
            var withoutBlack = new DomainOverwhiteSpectrum();
            measurement.AddOverWhiteSpectrum(withBlack);
            measurement.AddOverWhiteSpectrum(withoutBlack);
            sample.AddMeasurement(measurement);

            // The first argument is the instrument correction (1.25), the second the render
            // correction (0.5), as the asserts below show.
            sample.SetRenderCorrection(1.25, 0.5);

            Assert.Equal(1.25, withBlack.InstrumentCorrection);
            Assert.Equal(1.25, black.InstrumentCorrection);
            // The over-white spectrum without an over-black pair still gets the correction; the
            // missing pair must not stop the loop.
            Assert.Equal(1.25, withoutBlack.InstrumentCorrection);
            Assert.Equal(0.5, sample.RenderCorrection);
            // The sample also keeps the instrument correction, next to its render offset.
            Assert.Equal(1.25, sample.InstrumentCorrection);
        }

        [Fact]
        public void InitializedUnitValuesAreCreatedOncePerIngredientTypeAndKeepVolume()
        {
            var parameters = new DomainFormulationParameters();
            var binder = parameters.GetInitializedUnitValues(UnitIngredientType.Binder);
            // A second request for the same ingredient type returns the very same object, so
            // values written to it are kept.
            Assert.Same(binder, parameters.GetInitializedUnitValues(UnitIngredientType.Binder));
            parameters.GetInitializedUnitValues(UnitIngredientType.White);
            // A new type adds one more entry, so Binder plus White give 2 units.
            Assert.Equal(2, parameters.Units.Count);
            // A newly created unit's type is Volume.
            Assert.Equal((int)FORMULATION_TYPE.Volume, binder.UnitType);
        }

        [Fact]
        public void RearrangeBySequenceKeepsBothRowsThatShareASequence()
        {
            var sample = new DomainSample();
            var third = new DomainSolidRecipe { Sequence = 3 };
            var firstA = new DomainSolidRecipe { Sequence = 1 };
            var firstB = new DomainSolidRecipe { Sequence = 1 };
            sample.AddSolidRecipe(third);
            sample.AddSolidRecipe(firstA);
            sample.AddSolidRecipe(firstB);
            // Rows 1, 1, 3 added as 3, 1, 1: the sort keeps both rows of sequence 1, in the order
            // they were added, ahead of 3.
            sample.RearrangeSolidRecipeRowsBySequence();
            Assert.Equal(new[] { firstA, firstB, third }, sample.SolidRecipes.ToArray());
        }
    }
}

namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Compute.Infrastructure;
    using Selratia.Domain;
    using Selratia.Domain.Abstractions.Interfaces;
    using Selratia.Domain.Attributes;
    using Selratia.Domain.Attributes.AttributeContextImplementation;
    using Selratia.Domain.Attributes.AttributeImplementation;
    using Selratia.Domain.Attributes.Clusters;
    using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;
    using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
    using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
    using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
    using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;
    using Selratia.Domain.Attributes.AttributeImplementation.DotGain;
    using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
    using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Brightness;
    using Selratia.Domain.Computation;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Constants.Attributes;
    using Selratia.Domain.DbEntities.ColorQualityAggregate;
    using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
    using Selratia.Domain.Interfaces.Computation;
    using Selratia.Domain.Interfaces.Domain;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Xunit;

    #region Domain attributes (054: attribute contexts, limits, colour differences)

    /// <summary>
    /// The domain's attributes resolved from the program's bindings (DomainBindings and the
    /// compute ColorimetryBindings) and evaluated in an attribute context over a measured sample
    /// and its target, as the job measurement evaluations serve them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DomainAttributeTests
    {
        /// <summary>
        /// Lets one DummyLogger type also be registered under IColibriLoggerSingleton.
        /// </summary>
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>
        /// One measured spectrum of a job under one of its conditions, with, for a sample, the
        /// target's context; the condition holds the job's limits.
        /// </summary>
        private sealed class MeasurementContext(IObjectFactory factory, ColorQuality job, JobCondition condition, double[] spectrum, MeasurementContext? target)
            : AttributeContext(factory), IJobMeasEvalContext, IHasJobContext, IHasTargetContext, IHasThicknessAndConcentration, IHasSeSampleKind, IHasJobMeasMetaData
        {
            /// <summary>
            /// The job condition serves as both evaluation and facts condition; the sample and its
            /// target share the same instance.
            /// </summary>
            public IEvaluationCondition EvaluationCondition => condition;
            public IFactsCondition FactsCondition => condition;
            public double[] SpectralData => spectrum;
            public ReadOnlyColibriSpectrum? OverblackSpectralData => null;
            /// <summary>
            /// The first limit whose attribute oid matches, or null when the condition holds none.
            /// </summary>
            public IJobLimit GetLimit(Guid attributeTypeOid) => condition.QcColorQualityLimits.FirstOrDefault(l => l.AttributeTypeOid == attributeTypeOid);
            /// <summary>
            /// Limits with Active false are left out, so an inactive limit cannot fail a
            /// measurement.
            /// </summary>
            public IReadOnlyCollection<IJobLimit> GetActiveLimits() => condition.QcColorQualityLimits.Where(l => l.Active).ToList();
            public JobSettings Settings => job.Settings;
            /// <summary>
            /// Built once per context at construction, from a fresh scope of its own.
            /// </summary>
            public IJobContext JobContext { get; } = JobContextOf(job);
            public JobMeasurement Measurement => null!;
            public double? Gloss => null;
            public double[]? SciSpectralData => null;
            public double[]? SceSpectralData => null;
            public string StandardName => "Target";
            public string SampleName => "Sample";
            /// <summary>
            /// Only the target, built with no target of its own, reports itself on target.
            /// </summary>
            public bool IsOnTarget => target == null;
            public IJobMeasEvalContext TargetContext => target!;
            public double? Concentration => null;
            public double? Thickness => null;
            /// <summary>
            /// Every context reports an opaque sample.
            /// </summary>
            public SeSampleKind? SeSampleKind => Selratia.Domain.Constants.SeSampleKind.Opaque;
            /// <summary>
            /// Init-only; Retarget uses it to give the new target print metadata.
            /// </summary>
            public AbstractJobMeasurementMetaData? MetaData { get; init; }

            /// <summary>The same patch measured again, as when new spectra arrive.</summary>
            public void Remeasure(double[] spectralData)
            {
                // Primary-constructor parameters are mutable captured fields, so assigning the
                // parameter changes what SpectralData returns from now on.
                spectrum = spectralData;
                // The notification lets attributes computed from the spectrum recompute;
                // BrightnessFollowsARemeasuredSpectrum reads the same attribute object before and
                // after.
                OnPropertyChanged(nameof(SpectralData));
            }

            /// <summary>The sample is given another target of the same spectrum with the given print metadata.</summary>
            public void Retarget(AbstractJobMeasurementMetaData metaData)
            {
                // The new target keeps the old target's spectrum and condition, gets a fresh scope
                // and null for its own target, and carries the given metadata.
                target = new MeasurementContext(NewScope(), job, condition, target!.SpectralData, null) { MetaData = metaData };
                // Attributes that read the target, such as the TVI breakdown level, refresh on
                // this notification.
                OnPropertyChanged(nameof(TargetContext));
            }
        }

        /// <summary>
        /// Static, so the container is built once when the class is first used and is shared by
        /// every test in the class.
        /// </summary>
        private static readonly IObjectFactory Root = CreateFactory();

        /// <summary>
        /// Attributes are bound per scope, so every context gets its own scope's factory.
        /// </summary>
        private static IObjectFactory NewScope() => new MicrosoftDependencyInjectionObjectFactory(Root.Create<IServiceScopeFactory>().CreateScope().ServiceProvider);

        private static IJobContext JobContextOf(ColorQuality job)
        {
            // The job context comes from its own scope and must be initialized with the job before
            // attributes read it.
            var context = NewScope().Create<ColorQualityAttributeContext>();
            context.Initialize(job);
            return context;
        }

        private static IObjectFactory CreateFactory()
        {
            var services = new ServiceCollection();
            // The bindings also become the service locator; the ServiceLocator collection keeps
            // other classes that change it from running alongside.
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>();
            // Loggers are registered as instances, so every scope gets the same ones.
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            // The singleton logger interface is registered separately, with its own instance.
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            // The spectrum calculator is bound by the computation part in the program.
            services.AddSingleton<ColibriSpectrumDtoCalculator>();
            // Services of higher parts that this evaluation never calls (user-defined lights, format
            // conversion of a wildcard format, strength adjustment, patch coordinate labels).
            foreach (var unused in new[] { typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), typeof(ISpectrumHelper), typeof(IColorStrengthCalculatorStateless), typeof(INumberToLetterConverter) })
                services.AddSingleton(unused, _ => null!);
            // The program's container builds unregistered concrete types; the one internal attribute
            // that the TVI result needs is therefore not in the domain's bindings.
            services.AddScoped(typeof(AttributeType).Assembly.GetType("Selratia.Domain.Attributes.AttributeImplementation.AttrFulltoneContext"));
            // The factory of the root provider; NewScope wraps a new scope's provider created from
            // it.
            return collection.ObjectFactory;
        }

        /// <summary>
        /// A sample and its target, each a flat (neutral) reflectance, under D65/10° with the
        /// job's ΔE2000 weights 1:1:1 and one limit: ΔE2000 above the tolerance is index 1
        /// ("Failed"), else index 0 ("Passed"), the passed index.
        /// </summary>
        private static MeasurementContext Sample(double targetReflectance, double sampleReflectance, double tolerance)
        {
            var condition = new JobCondition { StdIlluminantEnum = StdIlluminantEnum.D65, StdObserverEnum = StdObserverEnum.Ten, SpectrumFormatEnum = ColorQualitySpectrumFormat.SpectrumFormatEnum.Wildcard };
            // The limit checks the ΔE2000 value against the given tolerance and is active, so
            // AttrAllActiveLimitsPassed takes it into account.
            condition.QcColorQualityLimits.Add(new JobLimit { AttributeTypeOid = AttributeType.DeltaE2000DeltaE.AttributeOid, Active = true, UpperLimitValue = tolerance, AboveUpperLimitIndex = 1, BelowUpperLimitIndex = 0 });
            // PassedIndex 0 is the same index the limit gives below its tolerance.
            var settings = new JobSettings { JobAttributeSettings = new JobAttributeSettings(), PassedIndex = 0, LimitTemplate = new JobLimitTemplate() };
            var job = new ColorQuality { Settings = settings };
            // These template values give the result names "Passed" and "Failed" that the tests
            // compare as strings.
            settings.LimitTemplate.TemplateValues.Add(new JobLimitValueTemplate("Passed", "#00FF00", 0));
            settings.LimitTemplate.TemplateValues.Add(new JobLimitValueTemplate("Failed", "#FF0000", 1));
            // The ΔE2000 weights are set on the configuration keyed by DeltaE2000Result's oid.
            settings.JobAttributeSettings.AddConfiguration(JobAttributeConfiguration.Create(
                AttributeType.DeltaE2000Result.AttributeOid, false, new ParametersDeltaE2000(1, 1, 1)));
            // Each spectrum is 31 equal values, so the colour is neutral and only lightness can
            // differ.
            var flat = (double r) => Enumerable.Repeat(r, 31).ToArray();
            var target = new MeasurementContext(NewScope(), job, condition, flat(targetReflectance), null);
            // The target is built first, with no target of its own; the sample points at it, and
            // each gets its own scope.
            return new MeasurementContext(NewScope(), job, condition, flat(sampleReflectance), target);
        }

        [Fact]
        public void DeltaE2000OfANeutralSampleIsItsLightnessDifferenceOverSL()
        {
            var sample = Sample(50, 60, 5);
            // The attribute's value is a compound: Value holds the number and Result the verdict
            // name.
            var deltaE = sample.GetOrCreateAttribute<AttrDeltaE2000DeltaE>().Value.Value;

            // For neutral colours only lightness differs: ΔE00 = |ΔL| / SL with
            // SL = 1 + 0.015 (L̄ − 50)² / √(20 + (L̄ − 50)²).
            var l = sample.GetOrCreateAttribute<AttrLabCh>().Value.L;
            // The target's lightness is read through the sample's context, by way of its target.
            var lTarget = sample.GetOrCreateAttribute<AttrTargetLabCh>().Value.L;
            // For flat 50 and 60, L comes to about 76.1 and 81.8, so L̄ − 50 ≈ 29.0, SL ≈ 1.43 and
            // ΔE00 ≈ 5.8 / 1.43 ≈ 4.0.
            var d = (l + lTarget) / 2 - 50;
            Assert.True(l > lTarget);
            // The formula's result is compared to five decimals.
            Assert.Equal((l - lTarget) / (1 + 0.015 * d * d / Math.Sqrt(20 + d * d)), deltaE, 5);
            // Equal reflectances give equal lightness and so ΔE00 zero, to six decimals.
            Assert.Equal(0.0, Sample(50, 50, 5).GetOrCreateAttribute<AttrDeltaE2000DeltaE>().Value.Value, 6);
        }

        [Theory]
        [InlineData(5.0, true, "Passed")]
        [InlineData(3.0, false, "Failed")]
        public void ASampleOutsideTheDeltaE2000ToleranceFailsTheJobMeasurement(double tolerance, bool passed, string verdict)
        {
            // With a tolerance of 5, 4.0 is below it: index 0, "Passed" and all limits passed;
            // with 3 it is above: index 1, "Failed".
            var sample = Sample(50, 60, tolerance); // ΔE00 ≈ 4.0

            Assert.Equal(verdict, sample.GetOrCreateAttribute<AttrDeltaE2000DeltaE>().Value.Result);
            Assert.Equal(passed, sample.GetOrCreateAttribute<AttrAllActiveLimitsPassed>().Value.Value);
        }

        [Fact]
        public void TheTargetConditionOfASampleIsTheConditionOfItsTarget()
        {
            var sample = Sample(50, 60, 5);
            // Identity, not equality: the attribute must hand back the target context's own
            // condition object.
            Assert.Same(sample.TargetContext.EvaluationCondition, sample.GetOrCreateAttribute<AttrTargetCondition>().Value);
        }

        [Fact]
        public void RoundingOneAttributeLeavesAnotherOfTheSameValueTypeAvailable()
        {
            var sample = Sample(50, 60, 5);
            var deltaE = sample.GetOrCreateAttribute<AttrDeltaE2000DeltaE>();
            // Rounding is set on the ΔE attribute only, before the second attribute is created.
            deltaE.Decimals = 1;
            var deltaL = sample.GetOrCreateAttribute<AttrDeltaE2000DeltaLPrime>();

            // Both attributes keep the compound double result type, and the ΔL' value is still
            // available after ΔE was rounded.
            Assert.IsType<AttrResultCompoundDouble>(deltaE.ValueAsObject);
            Assert.IsType<AttrResultCompoundDouble>(deltaL.ValueAsObject);
            Assert.True(deltaL.ValueAvailable);
        }

        [Fact]
        public void OverBlackCoordinatesWithoutAnOverBlackSpectrumAreNaN()
        {
            // The context has no over-black spectrum, so the over-black LabCh and XYZxy values are null.
            var sample = Sample(50, 60, 5);
            // All four over-black coordinates, L, a, Y and x, must come out NaN and not throw.
            Assert.True(double.IsNaN(sample.GetOrCreateAttribute<AttrLOverBlack>().Value));
            Assert.True(double.IsNaN(sample.GetOrCreateAttribute<AttrAOverBlack>().Value));
            Assert.True(double.IsNaN(sample.GetOrCreateAttribute<AttrYOverBlack>().Value));
            Assert.True(double.IsNaN(sample.GetOrCreateAttribute<AttrXOverBlack>().Value));
        }

        [Fact]
        public void TheTviBreakdownLevelFollowsTheTviResultWhenTheSampleGetsAnotherTarget()
        {
            var sample = Sample(50, 60, 5);
            // The attribute object is taken once and read again after the retarget, so the test
            // shows the same object follows the new target.
            var level = sample.GetOrCreateAttribute<AttrTviBreakdownLevelPercent>();
            Assert.True(double.IsNaN(level.Value)); // the target has no print metadata

            // A full-tone cyan target: the TVI result carries its breakdown level of 100 percent.
            sample.Retarget(new JobMeasurementMetaDataCmykPrint { Classification = PrintMeasurementClassification.Primary, Cyan = 100 });
            // A primary print with cyan at 100 is a full tone, and the breakdown level reads 100.
            Assert.Equal(100.0, level.Value);
        }

        [Fact]
        public void BrightnessFollowsARemeasuredSpectrum()
        {
            var sample = Sample(50, 60, 5);
            var brightness = sample.GetOrCreateAttribute<AttrBrightnessIso2470>();
            // A flat spectrum of 60 gives a defined brightness before the remeasure.
            Assert.False(double.IsNaN(brightness.Value.Value));

            sample.Remeasure(Enumerable.Repeat(80.0, 31).ToArray());
            // The old attribute must match a fresh sample measured flat at 80, to six decimals, so
            // it recomputed after the remeasure and did not keep its cached value.
            Assert.Equal(Sample(50, 80, 5).GetOrCreateAttribute<AttrBrightnessIso2470>().Value.Value, brightness.Value.Value, 6);
        }
    }

    #endregion
}
