/*
 * Builds a service container the way the desktop's bindings do, creates the simulator driver
 * through its object factory, and hosts the driver's configuration control in a shown form. It
 * then edits the cut-off text box and checks what the driver's configuration row stores.
 */
namespace Enterprise.Tests
{
    using System;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Computation;
    using Selratia.Domain;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Services.Legacy.Windows;
    using Simulator;
    using Xunit;

    /// <summary>
    /// Driver configuration controls as the instrument settings show them.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriverConfigAndWebViewTests
    {
        /// <summary>
        /// The simulator's cut-off field, emptied while the user edits it, keeps the stored
        /// cut-off; the digits typed next are stored.
        /// </summary>
        [Fact]
        public void SimulatorCutOffFieldEmptiedWhileEditingKeepsTheStoredValue()
        {
            var services = new ServiceCollection();
            // The service-locator flag is why the class joins the "ServiceLocator" collection,
            // which keeps xUnit from running it alongside other tests in that collection.
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<Selratia.Compute.Infrastructure.ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            var driver = (SimulatorSpectroDriver)Activator.CreateInstance(typeof(SimulatorSpectroDriver), collection.ObjectFactory)!;
            var config = ((Selratia.Biz.Datasets.SimulationConfigDS)driver.ConfigurationDS).Configuration[0];
            // A known value of 400 is set first, so the empty edit can be checked against it.
            config.CutOff = 400;

            using (var form = new System.Windows.Forms.Form())
            {
                var control = driver.ConfigurationControl;
                form.Controls.Add(control);
                // Showing the form creates the control's window handles before any text is set.
                form.Show();
                // The search looks through nested controls, and indexing with [0] throws if the
                // box is missing.
                var cutOff = control.Controls.Find("textEditCutOff", true)[0];

                cutOff.Text = "";
                Assert.Equal(400, config.CutOff);

                cutOff.Text = "420";
                Assert.Equal(420, config.CutOff);
            }
            // The driver is disposed only after the form that hosted its control has been
            // disposed.
            driver.Dispose();
        }
    }
}
