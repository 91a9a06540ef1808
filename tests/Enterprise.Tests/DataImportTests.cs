using Microsoft.Extensions.DependencyInjection;
using Selratia.Biz.AppState;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject.Export;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation.Matching;
using Selratia.Computation;
using Selratia.Compute.Infrastructure;
using Selratia.DataImport.FileConversionUI;
using Selratia.DataImport.HeliosConverter;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Framework.SequentialGuids;
using Selratia.QC.Model;
using Selratia.Services.Configuration;
using Selratia.Services.Legacy.Auth;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Windows.Forms;
using System;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The data import's file conversion screen, run under Xvfb.</summary>
[Collection("ServiceLocator")]
public class DataImportTests
{
    private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

    /// <summary>The container as QcModelTests builds it (program bindings and the signed-in user's state).</summary>
    internal static void UseDesktopBindings()
        {
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<ComputationMatchingBindings>()
                .Add<Selratia.Biz.BizBindings>()
                .Add<C15.C15Bindings>()
                // The desktop's font helper: the data browser's report commands read the print settings.
                .Add<Selratia.Biz.LocalSettings.Windows.BizLocalSettingsWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // The business objects' colour difference takes the colorimetric calculator from the container.
            services.AddTransient<ColorimetricCalculator>();
            services.AddSingleton<Selratia.Startup.Common.Abstractions.IAppType>(Selratia.Startup.Common.AppType.Colibri);
            services.AddTransient<Selratia.Domain.Interfaces.Services.ISettingsFileAccessor, Selratia.Services.Legacy.Windows.Filesystem.SettingsFileAccessor>();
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
    /// A one-sample QTX file is converted to a HELIOS .smp file by the file conversion form as
    /// FileConversionCommand opens it (QTX to HELIOS, task id T1, first sample id 1); the
    /// .smp read back with HeliosReader holds the sample's name and reflectance.
    /// </summary>
    [Fact]
    public void Converting_a_QTX_file_to_HELIOS_writes_the_sample_that_HeliosReader_reads_back()
    {
        UseDesktopBindings();
        // A signed-in user (the readers stamp each measurement with the user id).
        ((ColibriRichClientClaimsPrincipalProvider)Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>())
            .ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity("Test"));
        var dir = Path.Combine(Path.GetTempPath(), "dataimport-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            var reflectance = Enumerable.Range(0, 31).Select(i => 0.20 + 0.01 * i).ToArray();
            var qtx = Path.Combine(dir, "one.qtx");
            File.WriteAllText(qtx,
                "[STANDARD_DATA 1]\r\nSTD_NAME=Red tile\r\nSTD_DATETIME=1104591605\r\nSTD_REFLPOINTS=31\r\nSTD_REFLINTERVAL=10\r\nSTD_REFLLOW=400\r\nSTD_R="
                + string.Join(",", reflectance.Select(r => (r * 100).ToString("0.00", CultureInfo.InvariantCulture))) + "\r\n");

            int converted = 0;
            Exception failure = null;
            var form = new FileConversionForm();
            form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
            {
              try {
                ((DevExpress.XtraEditors.TextEdit)form.Controls.Find("textBoxTaskId", true).Single()).Text = "T1";
                typeof(FileConversionForm).GetField("sampleid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, 1);
                converted = (int)typeof(FileConversionForm).GetMethod("Convert", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { 1, 5, qtx });
              } catch (Exception ex) { failure = ex; }
                form.Close();
            }));
            form.ShowDialog();
            form.Dispose();

            Assert.Null(failure);
            Assert.Equal(1, converted);
            var conditions = new SpectrumConditionsDS();
            conditions.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", "N/A", "Wildcard", 400, 10, 31, "nm", "", "", "", "", "", "", "", 0, 0);
            SampleDS read;
            using (var smp = new StreamReader(Path.Combine(dir, "one.smp")))
            {
                read = HeliosReader.ReadSamples(smp, conditions);
            }
            Assert.Single(read.Sample);
            Assert.Equal("Red tile", read.Sample[0].Name.Trim());
            var y = Selratia.Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(read.Spectrum[0].YData);
            Assert.Equal(31, y.Length);
            for (var i = 0; i < 31; i++) Assert.Equal(reflectance[i], y[i], 3);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// A step-20 spectrum from 360 nm (20 values) is written as QTX from 400 nm: the 16 values
    /// written are those at 400..700 nm, not the first 16 of the spectrum.
    /// </summary>
    [Fact]
    public void QTXWriter_writes_a_step_20_spectrum_from_360_nm_from_its_400_nm_value()
    {
        var reflectance = Enumerable.Range(0, 20).Select(i => 0.10 + 0.01 * i).ToArray();
        var ds = new SampleDS { EnforceConstraints = false };
        var sample = ds.Sample.NewSampleRow();
        sample.Sample_OID = Guid.NewGuid();
        sample.Name = "Step 20";
        ds.Sample.AddSampleRow(sample);
        var conditions = ds.SpectrumConditions.NewSpectrumConditionsRow();
        conditions.SpectrumConditions_OID = Guid.NewGuid();
        conditions.FirstValue = 360;
        conditions.Step = 20;
        conditions.ValuesCount = 20;
        ds.SpectrumConditions.AddSpectrumConditionsRow(conditions);
        var spectrum = ds.Spectrum.NewSpectrumRow();
        spectrum.Spectrum_OID = Guid.NewGuid();
        spectrum.SpectrumConditions_OID = conditions.SpectrumConditions_OID;
        spectrum.YData = Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.SpectrumArrayToString(reflectance);
        ds.Spectrum.AddSpectrumRow(spectrum);

        var stream = new MemoryStream();
        var writer = new StreamWriter(stream);
        new Selratia.DataImport.QTXConverter.QTXWriter().WriteSamples(writer, ds, 1);
        writer.Flush();
        var line = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Split('\n').Single(l => l.StartsWith("STD_R=")).Trim();

        var expected = reflectance.Skip(2).Take(16).Select(r => (r * 100).ToString("0.0000", CultureInfo.InvariantCulture));
        Assert.Equal("STD_R=" + string.Join(",", expected), line);
    }

    /// <summary>
    /// A 45/0 spectrum condition is written to CxF3 as a 45/0 annular single-angle geometry, not
    /// as diffuse illumination with 8 degree viewing.
    /// </summary>
    [Fact]
    public void CxF3_color_specification_of_a_45_0_condition_is_annular()
    {
        var conditions = new SpectrumConditionsDS();
        conditions.SpectrumConditions.AddSpectrumConditionsRow(Guid.NewGuid(), "Reflectance", GeometryType.GEOMETRY_45_0.Code, "N/A", 400, 10, 31, "nm", "", "", "", "", "", "", "", 0, 0);
        var factoryType = typeof(Selratia.DataImport.CxF3Converter.CxF3Writer).Assembly.GetType("Selratia.DataImport.CxF3Converter.CxF3ColorSpecificationFactory");
        var factory = Activator.CreateInstance(factoryType, true);
        factoryType.GetMethod("CreateCxf3ColorSpecification").Invoke(factory, new object[] { new SpectrumConditionsImpl(conditions) });

        var specification = ((Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.ColorSpecification[])
            factoryType.GetProperty("ColorSpecificationCollection").GetValue(factory)).Single();
        var geometry = Assert.IsType<Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.SingleAngleType>(
            specification.MeasurementSpec.GeometryChoice.Item);
        Assert.Equal(Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.ESingleAngleConfigurationType.Annular,
            geometry.SingleAngleConfiguration);
    }

    /// <summary>
    /// When the SpectraMagic NX import is cancelled while a file's standards are converted, the
    /// conversion hands back what it has (nothing yet) rather than null, which the import
    /// deconstructs before it checks the cancel and stops.
    /// </summary>
    [Fact]
    public void SpectraMagicNX_conversion_cancelled_before_the_first_standard_returns_no_standards()
    {
        UseDesktopBindings();
        var importer = new Selratia.DataImport.SpectraMagicNX.SpectraMagicNXImporter { WorkerSupportsCancellation = true };
        importer.CancelAsync();
        var convert = typeof(Selratia.DataImport.SpectraMagicNX.SpectraMagicNXImporter)
            .GetMethod("ConvertSamplesAndSaveAsStandardIfRequired", BindingFlags.NonPublic | BindingFlags.Instance);
        var standardList = new System.Collections.Generic.List<Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz.SmnxBaseData>
        {
            new() { Name = "Red", OutputCount = 1 }
        };

        var (standards, properties) = (Tuple<System.Collections.Generic.IDictionary<int, System.Collections.Generic.IList<SampleImpl>>,
            System.Collections.Generic.List<Selratia.Domain.DbEntities.CustomProperties.Property>>)convert.Invoke(importer,
            new object[] { standardList, true, false, null, false });

        Assert.Empty(standards);
        Assert.Empty(properties);
    }
}
