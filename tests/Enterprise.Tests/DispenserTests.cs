using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Biz.Datasets;
using Selratia.Dispenser;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Xunit;

namespace Enterprise.Tests
{
    [Collection("ServiceLocator")]
    public class DispenserTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>
        /// The program's bindings DispenserUI resolves through the service locator (its report
        /// maker); the desktop's own report bindings are not built yet, so C13Bindings serve.
        /// </summary>
        internal static void UseProgramBindings()
        {
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<Selratia.Reporting.C13Bindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
        }

        /// <summary>
        /// A dispenser whose driver plug-in is not installed next to the program has no machine to
        /// talk to: DispenseCans warns and refuses before any driver is loaded. The machine list is
        /// the local cache DispenserUI falls back to when the database cannot be reached.
        /// </summary>
        [Fact]
        public void DispensingOnAMachineWhoseDriverIsNotInstalledIsRefused()
        {
            var machineOid = Guid.NewGuid();
            const string driverFile = "Dispenser.Driver.NotInstalled.dll";
            var dispensers = new DispenserDS();
            dispensers.Dispenser.AddDispenserRow(machineOid, "Test", driverFile, "Test machine", 29.57, 384, 1, 0, 0, "", 1, "Site", DateTime.UtcNow, 1);
            Directory.CreateDirectory(Path.GetDirectoryName(DispenserConfigBase.DispenserLocalCacheFileName));
            dispensers.WriteXml(DispenserConfigBase.DispenserLocalCacheFileName);

            UseProgramBindings();
            var dispenserUi = DispenserUI.InitAndReturnInstance();
            // Without a database the machine list comes from the local cache.
            Assert.True(DispenserUI.MachineInfo(machineOid, new DispenserDS()));

            var tinting = new TintingDS();
            var production = tinting.ProductionData.NewProductionDataRow();
            production.ProductionData_OID = Guid.NewGuid();
            production.Machine_OID = machineOid;
            production.ColorantSet_OID = Guid.NewGuid();
            tinting.ProductionData.AddProductionDataRow(production);

            string shownMessage = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box == null) return;
                var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                shownMessage = text?.GetValue(box) as string ?? box.Text;
                box.Close();
            };
            timer.Start();
            bool started;
            try
            {
                started = dispenserUi.DispenseCans(null, new ResultDS(), null, production, null, null);
            }
            finally
            {
                timer.Stop();
            }

            Assert.False(started);
            Assert.NotNull(shownMessage);
            Assert.Equal(Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("DRIVER_NOT_AVAILABLE"), shownMessage);
        }

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
            return dir?.FullName ?? "/work/main";
        }

        /// <summary>
        /// A machine without a saved configuration hands the UDCP driver plug-in a null
        /// configuration string: the driver keeps its default configuration.
        /// </summary>
        [Fact]
        public void UdcpDriverTakesTheDefaultConfigurationWhenNoneIsSaved()
        {
            var driverFile = Path.Combine(RepositoryRoot(), "154_SelratiaDispenserDriver", "bin", "Debug", "net48", "Dispenser.Driver.UDCP.dll");
            var driver = (Selratia.Dispenser.Interfaces.IDispenserDriver)Selratia.Ui.Factory.ClassLoaderHelper.CreateInstance(driverFile, DispenserUI.DispenserDriverNamespace + ".Driver");

            driver.ConfigString = null;

            var configurationSet = (DataSet)driver.GetType().GetMethod("GetConfiguration").Invoke(driver, null);
            Assert.Equal("C:\\FormulaFiles\\UDCPDispenser", configurationSet.Tables["Configuration"].Rows[0]["DriverFormulaDirectoryPath"]);
        }

        /// <summary>
        /// The Dromont driver plug-in, loaded by file and class name as the dispenser module loads it, dispenses a
        /// recipe held in memory by writing the formula exchange file the dispenser program reads:
        /// each colorant's code with its amount.
        /// </summary>
        [Fact]
        public void DromontDriverWritesTheRecipeIntoItsFormulaExchangeFile()
        {
            var driverFile = Path.Combine(RepositoryRoot(), "153_SelratiaDispenserDriver", "bin", "Debug", "net48", "Dispenser.Driver.Dromont.dll");
            var driver = (Selratia.Dispenser.Interfaces.IDispenserDriver)Selratia.Ui.Factory.ClassLoaderHelper.CreateInstance(driverFile, DispenserUI.DispenserDriverNamespace + ".Driver");
            Assert.Equal("Dromont", driver.DisplayName);

            var folder = Path.Combine(Path.GetTempPath(), "dromont-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var formulaFile = Path.Combine(folder, "Formula.dat");
            // The driver's own configuration data set, written as the machine configuration stores it.
            var configurationSet = (DataSet)driver.GetType().GetMethod("GetConfiguration").Invoke(driver, null);
            var row = configurationSet.Tables["Configuration"].Rows[0];
            row["DromontDriverFormulaFullPath"] = formulaFile;
            row["DromontDriverExePath"] = "";
            using (var writer = new StringWriter())
            {
                configurationSet.WriteXml(writer);
                driver.ConfigString = writer.ToString();
            }

            var dispensers = new DispenserDS();
            var machine = dispensers.Dispenser.AddDispenserRow(Guid.NewGuid(), "Dromont", driverFile, "Dromont", 29.57, 384, 0.001, 0, 0,
                driver.ConfigString, (int)Selratia.Domain.Constants.FORMULATION_TYPE.Volume, "Site", DateTime.UtcNow, 1);
            var red = Guid.NewGuid();
            var white = Guid.NewGuid();
            var mapping = new System.Collections.Generic.Dictionary<Guid, DispenserDS.DispenserIngredientRow>
            {
                [red] = dispensers.DispenserIngredient.AddDispenserIngredientRow(Guid.NewGuid(), machine.Dispenser_OID, red, Guid.Empty, "Red", "R1", "", 0, 0, 1.2),
                [white] = dispensers.DispenserIngredient.AddDispenserIngredientRow(Guid.NewGuid(), machine.Dispenser_OID, white, Guid.Empty, "White", "W7", "", 0, 0, 1.5),
            };

            var sample = new SampleDS();
            var sampleRow = sample.Sample.NewSampleRow();
            sampleRow.Sample_OID = Guid.NewGuid();
            sampleRow.Name = "Ocean";
            sample.Sample.AddSampleRow(sampleRow);
            foreach (var (oid, name, amount, sequence) in new[] { (red, "Red", 0.0125, 1), (white, "White", 0.5, 2) })
            {
                var recipe = sample.SolidRecipe.NewSolidRecipeRow();
                recipe.SolidRecipe_OID = Guid.NewGuid();
                recipe.Sample_OID = sampleRow.Sample_OID;
                recipe.Sequence = sequence;
                recipe.Ingredient_OID = oid;
                recipe.Ingredient_Type = 0;
                recipe.IngredientName = name;
                recipe.FormulationConcentration = amount;
                sample.SolidRecipe.AddSolidRecipeRow(recipe);
            }

            var tinting = new TintingDS();
            var can = tinting.CanData.NewCanDataRow();
            can.CanData_OID = Guid.NewGuid();
            can.Name = "1 l";
            tinting.CanData.AddCanDataRow(can);
            var production = tinting.ProductionData.NewProductionDataRow();
            production.ProductionData_OID = Guid.NewGuid();
            tinting.ProductionData.AddProductionDataRow(production);

            var driverBase = (DriverBase4Old)driver;
            Assert.True(driver.DriverSettings(machine));
            Assert.True(driverBase.DriverRecipe(machine, can, null, sample, mapping, production));
            int cans;
            // Dispensing a recipe typed in by hand runs under the manual tinting context, as the classic client's
            // manual tinting command runs it: no database behind the sample.
            using (new Selratia.Domain.ExecutionContexts.ManualTintingContext())
            {
                cans = driverBase.DriverDispense(false, out _);
            }

            Assert.Equal(1, cans);
            var lines = File.ReadAllLines(formulaFile);
            Assert.Equal("@RUN", lines[0]);
            Assert.Contains("@CLR \"Ocean\"", lines);
            Assert.Contains("@CNT \"R1\" 0.012500 \"W7\" 0.500000", lines);
            Assert.Equal("@END", lines.Last());
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The machine configuration offers the dispenser drivers installed in the program folder
        /// (ColibriPaths.SpectrometerAndDispenserDriverPath), each by its display name. The program
        /// folder is the desktop's build output, where the build puts every driver plug-in; the
        /// configuration runs in a domain based on that folder, as in the program.
        /// </summary>
        [Fact]
        public void MachineConfigurationListsEveryBuiltDriverByItsDisplayName()
        {
            var desktopFolder = Path.Combine(RepositoryRoot(), "242_SelratiaStartupMain", "bin", "Debug", "net48");
            var testFolder = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup
            {
                ApplicationBase = desktopFolder,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            };
            var domain = AppDomain.CreateDomain("desktop", null, setup);
            System.Collections.Generic.Dictionary<string, string> drivers;
            try
            {
                var program = (DesktopDomainMachineConfiguration)domain.CreateInstanceFromAndUnwrap(
                    Path.Combine(testFolder, "Enterprise.Tests.dll"), typeof(DesktopDomainMachineConfiguration).FullName);
                drivers = program.ListDrivers(testFolder);
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            // Every driver file in the folder is offered ...
            var installed = Directory.GetFiles(desktopFolder, DispenserConfigMachine.DISPENSER_DRIVER_BASE_FILE_NAME + ".*.dll").Select(Path.GetFileName).OrderBy(f => f);
            Assert.Equal(installed, drivers.Values.OrderBy(f => f));
            // ... under its display name.
            Assert.Equal("Dispenser.Driver.Dromont.dll", drivers["Dromont"]);
            Assert.Equal("Dispenser.Driver.Manual.dll", drivers["Manual"]);
            Assert.Equal("Dispenser.Driver.UDCP.dll", drivers["UDCP"]);
            Assert.Equal("Dispenser.Driver.Demo.dll", drivers["Demo"]);
            Assert.Equal("Dispenser.Driver.PrismaPro.dll", drivers["PrismaPro"]);
            Assert.Equal("Dispenser.Driver.ManualMettler.dll", drivers["Manual Mettler"]);
            Assert.Equal("Dispenser.Driver.DRADETEC.dll", drivers["DRADETEC"]);
        }
    }

    /// <summary>
    /// The desktop's side of <see cref="DispenserTests.MachineConfigurationListsEveryBuiltDriverByItsDisplayName"/>,
    /// created in the domain based on the program folder. An assembly that folder does not hold is taken from
    /// the test's folder.
    /// </summary>
    public sealed class DesktopDomainMachineConfiguration : MarshalByRefObject
    {
        public System.Collections.Generic.Dictionary<string, string> ListDrivers(string assemblyFolder)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(assemblyFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            return ListDriversOfMachineConfiguration();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Collections.Generic.Dictionary<string, string> ListDriversOfMachineConfiguration()
        {
            DispenserTests.UseProgramBindings();
            // The list MachineConfig offers in its driver column: display name -> file name.
            return new System.Collections.Generic.Dictionary<string, string>(new DispenserConfigMachine().Driver);
        }
    }
}
