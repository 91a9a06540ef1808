using System;
using System.Collections;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Microsoft.Extensions.DependencyInjection;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.ExternalQC.Talmevia.UI;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Services.Legacy.Auth;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The Talmevia external QC window, run under Xvfb. The order fetch itself cannot be run
    /// here: Talmevia's LabsQ client sets WCF's SSL certificate authentication, which Mono does not
    /// implement (NotImplementedException), and Dravavo's dispatcher is reached over a named pipe,
    /// a channel Mono's WCF does not support.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ExternalQcTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>
        /// No LabsQ address has been configured yet (no status entry for the Talmevia settings).
        /// The window is opened as the menu command (ExternalQCTalmeviaCommand) opens it, through
        /// its controller; an order number is typed and "get" is pressed: the fetch is refused with
        /// the instruction to define the Talmevia configuration, and the window shows no jobs.
        /// </summary>
        [Fact]
        public void FetchingAnOrderWithoutLabsQConfigurationIsRefused()
        {
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<C15.C15Bindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
            // The status store (the settings table) holds no entry.
            services.AddSingleton(typeof(IColibriStatusPoco), _ => null!);
            // The window keeps its placement in the settings file on closing (as UseDesktopBindings binds it).
            services.AddSingleton<Selratia.Startup.Common.Abstractions.IAppType>(Selratia.Startup.Common.AppType.Colibri);
            services.AddTransient<ISettingsFileAccessor, Selratia.Services.Legacy.Windows.Filesystem.SettingsFileAccessor>();
            // A user is signed in (the custom property labels are translated to the user's language).
            services.AddSingleton<IColibriClaimsPrincipalProvider>(_ => new ColibriRichClientClaimsPrincipalProvider(null!));
            var principals = new ColibriRichClientClaimsPrincipalProvider(null!);
            principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity("Test"));
            ColibriStatus.Reload();
            // No database: the job's custom property types come from an offline (exported) QC job.
            SelratiaPersistenceManager.Init(new ExportQCJobPersistenceManager(new ExportQCJob()));

            ExternalQCForm window = null;
            try
            {
                new ExternalQCTalmeviaController().StartProcess(null);
                window = Application.OpenForms.OfType<ExternalQCForm>().Single();
                window.Controls.Find("textEditFpNummer", true).OfType<TextEdit>().Single().Text = "FA-4711";
                var getOrder = window.Controls.Find("simpleButtonGetFp", true).OfType<SimpleButton>().Single();

                var refused = Assert.Throws<ArgumentException>(() => getOrder.PerformClick());

                Assert.Contains("TalmeviaExternalQC configuration missing", refused.Message);
                Assert.Contains("External QC Configuration Talmevia", refused.Message);
                Assert.True(window.Visible);
                Assert.Empty((ICollection)window.Controls.Find("gridControlJobs", true).OfType<GridControl>().Single().DataSource);
            }
            finally
            {
                window?.Close();
                ColibriStatus.Reload();
                principals.ClaimsPrincipal = null!;
                SelratiaPersistenceManager.Init((Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager)null!);
            }
        }
    }
}
