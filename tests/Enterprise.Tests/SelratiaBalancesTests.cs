using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Balances.Sartorius;
using Selratia.Balances.UI;
using Selratia.Domain;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The balance configuration screen, run under Xvfb.</summary>
[Collection("ServiceLocator")]
public class SelratiaBalancesTests
{
    /// <summary>
    /// The desktop's forms keep their placement and ask the program's type through the service
    /// locator, which the desktop's container fills (the desktop start registers the program type
    /// and the settings file accessor).
    /// </summary>
    internal static void UseDesktopBindings()
    {
        var services = new ServiceCollection();
        services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
            .Add<DomainBindings>()
            .Add<C15.C15Bindings>();
        services.AddSingleton<IColibriLogger>(new DummyLogger());
        services.AddSingleton<Selratia.Startup.Common.Abstractions.IAppType>(Selratia.Startup.Common.AppType.Colibri);
        services.AddTransient<Selratia.Domain.Interfaces.Services.ISettingsFileAccessor, Selratia.Services.Legacy.Windows.Filesystem.SettingsFileAccessor>();
    }

    /// <summary>
    /// The balance was configured on COM3, so the reader is enabled. The configuration form is
    /// opened as BalanceConfigCommand opens it (a modal dialog), the no-port entry is picked in its
    /// port list and OK is pressed: the saved configuration holds "---" and the reader, reloaded
    /// after the change, is disabled.
    /// </summary>
    [Fact]
    public void Picking_no_port_in_the_configuration_form_saves_it_and_disables_the_balance_reader()
    {
        UseDesktopBindings();
        var file = Path.Combine(ColibriPaths.Instance.ConfigurationPath, "SartoriusConfig.config");
        var saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
        try
        {
            var configured = new SartoriusConfigDS();
            configured.Configuration.AddConfigurationRow("COM3");
            SartoriusConfigDS.SaveConfig(configured);
            BalanceReaderBase.Instance.Shutdown();
            Assert.True(BalanceReaderBase.Instance.IsEnabled);

            string[] offered = null;
            var cf = new BalanceConfigurationForm();
            // The pick and the click run once the dialog's message loop is going, as a user's would.
            cf.Shown += (sender, e) => cf.BeginInvoke(new System.Action(() =>
            {
                var ports = (ComboBoxEdit)cf.Controls.Find("comboBoxEditComPort", true).Single();
                offered = ports.Properties.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                ports.SelectedIndex = 0;
                ((SimpleButton)cf.Controls.Find("buttonOK", true).Single()).PerformClick();
            }));
            cf.ShowDialog();
            cf.Dispose();

            Assert.Equal("---", offered[0]);
            Assert.Equal("---", SartoriusConfigDS.GetLocalSartoriusConfigDS().Configuration[0].ComPort);
            Assert.False(BalanceReaderBase.Instance.IsEnabled);
        }
        finally
        {
            BalanceReaderBase.Instance.Shutdown();
            if (saved != null) File.WriteAllBytes(file, saved);
            else File.Delete(file);
        }
    }

    /// <summary>
    /// A reader that was shut down and replaced is finalized later, on the finalizer thread, and its
    /// finalizer shuts it down again: that must leave the reader that replaced it in place.
    /// </summary>
    [Fact]
    public void A_replaced_reader_shut_down_again_leaves_the_current_reader()
    {
        UseDesktopBindings();
        var replaced = BalanceReaderBase.Instance;
        replaced.Shutdown();
        var current = BalanceReaderBase.Instance;
        try
        {
            replaced.Shutdown();
            Assert.Same(current, BalanceReaderBase.Instance);
        }
        finally
        {
            current.Shutdown();
        }
    }
}
