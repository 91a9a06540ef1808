namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Security.Claims;
    using C15.Windows.Biz.QcJobMigration;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Biz.AppState;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject.Export;
    using Selratia.BusinessObject;
    using Selratia.Biz.Interfaces;
    using Selratia.Colorimetry;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Computation.Matching;
    using Selratia.Domain;
    using Selratia.Domain.Computation;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.ColorQualityAggregate;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.QC.Model;
    using Selratia.Services.Configuration;
    using Selratia.Services.Legacy.Auth;
    using Selratia.Spectrometer.Abstractions.Constants;
    using Selratia.UI.Charts;
    using Xunit;

    /// <summary>
    /// The QC verdict of the desktop's business layer with the QC model's display data:
    /// a sample against its standard, both held in typed DataSets filled here.
    /// </summary>
    [Collection("ServiceLocator")]
    public class QcModelTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>The container as BusinessLayerTests.UseProgramBindings builds it.</summary>
        private static void UseProgramBindings()
        {
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<ComputationMatchingBindings>()
                .Add<Selratia.Biz.BizBindings>()
                .Add<C15.C15Bindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // The business objects' colour difference takes the colorimetric calculator from the container.
            services.AddTransient<ColorimetricCalculator>();
            // The signed-in user's state. The desktop start binds UserStateLocale, whose extra services
            // (settings server, tokens, platform) this job never reaches; its base UserStateBase is
            // bound here with the desktop's principal provider and local configuration. QC's column
            // catalogue reads the user's permissions from it.
            services.AddSingleton<IColibriClaimsPrincipalProvider>(_ => new ColibriRichClientClaimsPrincipalProvider(null!));
            services.AddSingleton<IUserState>(sp => new UserStateBase(sp.GetRequiredService<IColibriLoggerSingleton>(), null!, null!,
                sp.GetService<IObjectFactory>()!, new LocalConfigurationManager(), null!,
                sp.GetRequiredService<IColibriClaimsPrincipalProvider>(), null!, null!));
        }

        /// <summary>
        /// A sample with one d/8 measurement (31 points, 400-700 nm) of a flat reflectance.
        /// </summary>
        private static SampleImpl NewSample(string name, SAMPLE_TYPE type, double reflectance)
        {
            var bo = new SampleBO();
            var row = bo.Sample.NewSampleRow();
            row.Sample_OID = Guid.NewGuid();
            row.Name = name;
            row.SampleType = (int)type;
            row.BreakdownLevel = 100;
            bo.Sample.AddSampleRow(row);

            var spectrum = new SpectrumBO();
            var conditions = spectrum.SpectrumConditions.AddSpectrumConditionsRow(
                Guid.NewGuid(), "Reflectance", GeometryType.GEOMETRY_D8.Code, "SPIN", 400, 10, 31, "nm", "absolute",
                (string)SpectrumOriginType.Measured, "Test", "Test", "1", string.Empty, string.Empty, 0, (int)BandpassCorrectedState.Corrected);
            spectrum.AddSpectrum(Enumerable.Repeat(reflectance, 31).ToArray(), 1, false, conditions);
            bo.SetOverWhiteSpectrum(spectrum);
            return new SampleImpl(bo);
        }

        /// <summary>
        /// The standard's ΔE*ab limit of 1.0 under D65/10° (borderline at 80 %), as a limit row
        /// of the standard's sample data set.
        /// </summary>
        private static LimitImpl NewDeltaELimit(SampleImpl standard)
        {
            var limits = standard.SampleBO.Sample_Limits;
            var row = limits.NewSample_LimitsRow();
            row.Sample_Limits_OID = Guid.NewGuid();
            row.Sample_OID = standard.OID;
            row.Light = StdIlluminant.D65.ToString();
            row.Observer = 10;
            row.dE_CIELab = 1.0;
            row.BorderlinePercent = 80;
            row.UseExplicitInnerLimits = false;
            limits.AddSample_LimitsRow(row);
            return new LimitImpl(standard, row);
        }

        /// <summary>
        /// Two flat grey spectra are neutral (a* = b* = 0) under every light, so ΔE*ab is the
        /// difference of their L* = 116·R^(1/3) − 16. Against a standard of 50 % reflectance a
        /// sample of 50.5 % lies ΔE*ab = 0.31 away and passes the limit of 1.0; one of 55 % lies
        /// 2.92 away and fails it. The metamerism and colour inconstancy lights are a QC job's
        /// defaults, A and the fluorescent lamp F11 (weighted from its 5 nm spectrum).
        /// </summary>
        [Fact]
        public void SampleCloseToTheStandardPassesTheDeltaELimitAndAFarOneFails()
        {
            UseProgramBindings();
            // A user without special permissions is signed in, and QC works offline on an exported
            // job (no database), as ExportQCJob.TranslateCompressedXmlToJob installs it.
            var principals = new ColibriRichClientClaimsPrincipalProvider(null!);
            principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity("Test"));
            SelratiaPersistenceManager.Init(new ExportQCJobPersistenceManager(new ExportQCJob()));
            try
            {
                CheckVerdicts();
            }
            finally
            {
                principals.ClaimsPrincipal = null!;
                // Back to no persistence manager (Clear() would also empty SQL Server's connection pools).
                SelratiaPersistenceManager.Init((Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager)null!);
            }
        }

        /// <summary>
        /// The classic client's limit editor takes a limit's attributes by their AttributeIndex
        /// (attrs[(int)attrIndex]), so each attribute must sit at its own index.
        /// </summary>
        [Fact]
        public void EachLimitAttributeSitsAtItsOwnIndex()
        {
            UseProgramBindings();
            var limit = NewDeltaELimit(NewSample("Standard", SAMPLE_TYPE.Standard, 0.50));

            var attributes = Selratia.Biz.Sample.LimitAttribute.GetAllLimitAttributes(limit);

            foreach (var index in new[]
                     {
                         Selratia.Biz.Sample.LimitAttribute.AttributeIndex.ColorStrengthSUM,
                         Selratia.Biz.Sample.LimitAttribute.AttributeIndex.CorrectionFactorStrengthBaseWSUM,
                         Selratia.Biz.Sample.LimitAttribute.AttributeIndex.GreyScaleDifferenceIso105A04,
                     })
            {
                Assert.Equal(index.ToString(), ((Selratia.Biz.Sample.LimitAttribute)attributes[(int)index]).LimitName);
            }
        }

        /// <summary>
        /// A condition that changes only the sample's gloss subtraction reaches the limit.
        /// </summary>
        [Fact]
        public void LimitTakesANewSampleGlossSettingWhenTheStandardsGlossIsUnchanged()
        {
            UseProgramBindings();
            var limit = NewDeltaELimit(NewSample("Standard", SAMPLE_TYPE.Standard, 0.50));
            var light = StdIlluminant.D65.ToString();

            limit.CoordCalcCondition = new CoordCalcConditionImpl(10, light, false, 4.0, false, 4.0);
            limit.CoordCalcCondition = new CoordCalcConditionImpl(10, light, false, 4.0, true, 2.5);

            Assert.True(limit.SubtractGlossSample);
            Assert.Equal(2.5, limit.GlossSubtractionSample);
        }

        /// <summary>
        /// Migrating a classic QC job picks, for each standard, the measurement that best fits the
        /// job's facts filter: under an M1 filter an M1 measurement wins over an M2 one listed first.
        /// </summary>
        [Fact]
        public void JobMigrationPrefersTheMeasurementTakenUnderTheFiltersFilterType()
        {
            static JobMeasurement Measured(FilterType filterType)
            {
                var measurement = new JobMeasurement();
                measurement.SetJobMeasurementData(new JobMeasurementData { Data = new JobMeasurementDataSingle { FilterTypeId = filterType.FilterId } });
                return measurement;
            }
            var underM2 = Measured(FilterType.M2);
            var underM1 = Measured(FilterType.M1);
            var filter = new JobMeasurementDataSingle { FilterTypeId = FilterType.M1.FilterId };

            var best = typeof(ClassicQcJobToColorQualityConverter)
                .GetMethod("TryFindSingleBestMatch", BindingFlags.NonPublic | BindingFlags.Static)!
                .Invoke(null, new object[] { new[] { underM2, underM1 }, filter, "" });

            Assert.Same(underM1, best);
        }

        /// <summary>
        /// The QC spectrum chart shown for a standard with no samples yet draws the standard alone
        /// and leaves its stored measurement in place.
        /// </summary>
        [Fact]
        public void SpectrumChartOfAStandardWithoutSamplesKeepsTheStandardsMeasurement()
        {
            UseProgramBindings();
            var standard = NewSample("Standard", SAMPLE_TYPE.Standard, 0.50);
            var slot = SlotImpl.CreateSlotForGeometry(GeometryType.GEOMETRY_D8.Code);

            new QcSpectrumChartNplot().SetPhysicalSamples(slot, new List<ISample?>(), new List<int>(), standard, -1);

            Assert.True(standard.GetHasSpectrumMeasCollection(slot));
        }

        private static void CheckVerdicts()
        {
            var standard = NewSample("Standard", SAMPLE_TYPE.Standard, 0.50);
            var limit = NewDeltaELimit(standard);
            var slot = SlotImpl.CreateSlotForGeometry(GeometryType.GEOMETRY_D8.Code);

            double L(double r) => 116 * Math.Pow(r, 1.0 / 3) - 16;
            foreach (var (reflectance, passed) in new[] { (0.505, Passed.PASSED), (0.55, Passed.FAILED) })
            {
                var sample = NewSample("Batch " + reflectance, SAMPLE_TYPE.SAMPLE, reflectance);
                var colorDifference = new ColorDifferenceImpl(limit, limit.CoordCalcCondition, standard, sample, null, null, null, null);

                Assert.Same(passed, limit.GetPassed(colorDifference, slot));
                var row = colorDifference.GetColorDifferenceRow(slot);
                Assert.Equal(L(reflectance) - L(0.50), row.dE, 2);
            }
        }
    }
}
