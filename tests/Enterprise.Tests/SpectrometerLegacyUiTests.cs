using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Biz.AppState;
using Selratia.BusinessObject;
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
using Selratia.Services.Configuration;
using Selratia.Services.Legacy.Auth;
using Selratia.Services.Legacy.Windows;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Spectrometer.Legacy.UI;
using Simulator;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>The measurement window (EMeas), run under Xvfb with the simulator as the instrument.</summary>
    [Collection("ServiceLocator")]
    public class SpectrometerLegacyUiTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>
        /// The program's bindings the window and its measure control take from the container, the
        /// signed-in user's state (as DataImportTests binds it) and the measurement API of the
        /// programs without a browser (the local app's).
        /// </summary>
        private static IObjectFactory UseDesktopBindings()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<Selratia.Biz.BizBindings>()
                .Add<C5.C5Bindings>()
                .Add<C15.C15Bindings>()
                .Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            services.AddTransient<ColorimetricCalculator>();
            services.AddSingleton<Selratia.Startup.Common.Abstractions.IAppType>(Selratia.Startup.Common.AppType.Colibri);
            services.AddTransient<ISettingsFileAccessor, Selratia.Services.Legacy.Windows.Filesystem.SettingsFileAccessor>();
            services.AddSingleton<IVersionHelper, Selratia.Services.ApplicationUtils.VersionHelper>();
            services.AddSingleton<Selratia.Domain.SpectroAbstraction.Interfaces.IMeasurementApiV1, Selratia.LocalApp.DummyMeasurementApiV1>();
            services.AddSingleton<IColibriClaimsPrincipalProvider>(_ => new ColibriRichClientClaimsPrincipalProvider(null!));
            services.AddSingleton<IUserState>(sp => new UserStateBase(sp.GetRequiredService<IColibriLoggerSingleton>(), null!, null!,
                sp.GetService<IObjectFactory>()!, new LocalConfigurationManager(), null!,
                sp.GetRequiredService<IColibriClaimsPrincipalProvider>(), null!, null!));
            return collection.ObjectFactory;
        }

        /// <summary>
        /// A user allowed to measure opens the measurement window as EMeasApi.MeasureSpectrum opens
        /// it for a spectrum over white (one reading), with the simulator as the current instrument
        /// and a flat 50 % reflectance under its trigger. Measure is pressed, then OK once the
        /// reading is in: the window hands back one spectrum, of the simulator's conditions, with
        /// that reflectance.
        /// </summary>
        [Fact]
        public void MeasuringOnceInTheMeasurementWindowReturnsTheSimulatorsSpectrum()
        {
            var factory = UseDesktopBindings();
            var principals = new ColibriRichClientClaimsPrincipalProvider(null!);
            principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
                new[] { new Claim(ClaimTypes.Role, Selratia.Permissions.Permission.MeasureAllowed.Id) }, "Test"));
            var driver = (SimulatorSpectroDriver)Activator.CreateInstance(typeof(SimulatorSpectroDriver), factory)!;
            driver.SetRandomness(0);
            var conditions = ((ISpectroDriver)driver).SpectrumConditions.SpectrumConditions[0];
            driver.NextY = Enumerable.Repeat(0.5, conditions.ValuesCount).ToArray();
            CurrentSpectroDriverHelperClass.SetCurrentDriver(driver);

            var steps = new List<string>();
            var ticks = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var window = Application.OpenForms.OfType<EMeasForm>().FirstOrDefault(f => f.Visible);
                if (window == null) return;
                // Given up after about 20 s: the window is closed without a result.
                if (++ticks == 100) window.Close();
                Control Find(string name) => window.Controls.Find(name, true).Single();
                if (steps.Count == 0)
                {
                    steps.Add("measure");
                    window.BeginInvoke(new Action(() => ((SimpleButton)Find("measureButton1")).PerformClick()));
                }
                // The control counts the readings it has taken in.
                else if (steps.Count == 1 && Find("labelNumberAveraged").Text == "1")
                {
                    steps.Add("ok");
                    window.BeginInvoke(new Action(() => ((SimpleButton)Find("simpleButtonOK")).PerformClick()));
                }
            };
            IList<SpectrumBO> spectra;
            timer.Start();
            try
            {
                spectra = EMeasApi.MeasureSpectrum(MEASURE_TYPE.WHITE);
            }
            finally
            {
                timer.Stop();
                // The desktop's close action (which closes the live view) is not bound here: the
                // simulator is closed and unset directly.
                driver.Dispose();
                typeof(CurrentSpectroDriverHelperClass).GetField("currentDriver", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.SetValue(null, null);
                principals.ClaimsPrincipal = null!;
            }

            Assert.Equal(new[] { "measure", "ok" }, steps.ToArray());
            var spectrum = Assert.Single(spectra);
            var row = Assert.Single(spectrum.Spectrum);
            Assert.Equal("Simulator", row.SpectrumConditionsRow.InstrumentType);
            Assert.Equal(Enumerable.Repeat(0.5, conditions.ValuesCount), Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData));
        }
    }
}
