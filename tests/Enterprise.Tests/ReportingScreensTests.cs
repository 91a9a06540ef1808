using System;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Colorimetry;
using Selratia.Compute.Infrastructure;
using Selratia.Computation;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Reporting.Reports;
using Selratia.Services.Legacy.Auth;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>The classic reports (the desktop's print of a standard), built from data held in memory.</summary>
    [Collection("ServiceLocator")]
    public class ReportingScreensTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        private static void UseProgramBindings()
        {
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<Selratia.Biz.BizBindings>()
                .Add<C15.C15Bindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            services.AddTransient<ColorimetricCalculator>();
            services.AddSingleton<IColibriClaimsPrincipalProvider>(_ => new ColibriRichClientClaimsPrincipalProvider(null!));
        }

        /// <summary>The texts of a PDF written by the report's export (one text operator per line).</summary>
        private static string[] PdfTexts(MemoryStream pdf) =>
            Regex.Matches(Encoding.ASCII.GetString(pdf.ToArray()), @"\((.*)\) Tj").Cast<Match>()
                .Select(m => Regex.Unescape(m.Groups[1].Value.Replace(@"\(", "(").Replace(@"\)", ")"))).ToArray();

        /// <summary>
        /// A standard named "Ocean" with one d/8 measurement of a flat 50 % reflectance (31 points,
        /// 400-700 nm) is printed with a new standard report template, as ReportCreator builds the
        /// classic standard report before showing it; the report is exported to PDF. It lists the
        /// standard's attributes, a block for the measurement titled with its instrument and
        /// geometry, and the measurement's spectral data: each wavelength with its 50 %.
        /// </summary>
        [Fact]
        public void StandardReportListsTheMeasurementWithItsSpectralData()
        {
            UseProgramBindings();
            var principals = new ColibriRichClientClaimsPrincipalProvider(null!);
            principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity("Test"));
            // No database: the standard's custom property types come from an offline (exported) QC job.
            SelratiaPersistenceManager.Init(new ExportQCJobPersistenceManager(new ExportQCJob()));
            try
            {
                var bo = new SampleBO();
                var row = bo.Sample.NewSampleRow();
                row.Sample_OID = Guid.NewGuid();
                row.Name = "Ocean";
                row.SampleType = (int)SAMPLE_TYPE.Standard;
                row.BreakdownLevel = 100;
                bo.Sample.AddSampleRow(row);
                var spectrum = new SpectrumBO();
                var conditions = spectrum.SpectrumConditions.AddSpectrumConditionsRow(
                    Guid.NewGuid(), "Reflectance", GeometryType.GEOMETRY_D8.Code, "SPIN", 400, 10, 31, "nm", "absolute",
                    (string)SpectrumOriginType.Measured, "Simulator", "Test", "1", string.Empty, string.Empty, 0, (int)BandpassCorrectedState.Corrected);
                spectrum.AddSpectrum(Enumerable.Repeat(0.5, 31).ToArray(), 1, false, conditions);
                bo.SetOverWhiteSpectrum(spectrum);
                var standard = new SampleImpl(bo);

                var report = new StandardReport(standard, new ReportSettingsImpl(ReportTypeEnum.StandardReport));
                report.CreateReport();
                // A4 in tenths of a millimetre, with 20 mm margins.
                Assert.Equal(2098, report.PageWidth);
                Assert.Equal(200, report.Margins.Left, 0);
                using var pdf = new MemoryStream();
                report.ExportToPdf(pdf);
                var texts = PdfTexts(pdf);

                Assert.Equal("Ocean", texts[Array.IndexOf(texts, "Name") + 1]);
                Assert.Contains("Test (" + GeometryType.GEOMETRY_D8.Code + ")", texts);
                var wavelengths = Enumerable.Range(0, 31).Select(i => (400 + 10 * i).ToString()).ToArray();
                Assert.Equal(wavelengths, texts.Where(t => wavelengths.Contains(t)).ToArray());
                Assert.Equal(31, texts.Count(t => t == 50.0.ToString("0.0")));
            }
            finally
            {
                principals.ClaimsPrincipal = null!;
                SelratiaPersistenceManager.Init((Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager)null!);
            }
        }
    }
}
