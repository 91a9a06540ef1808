/*
 * Loads dispenser machine configuration and per-PC site settings into static state, loads and
 * caches one driver object per machine, and runs manual dispensing, automatic can dispensing,
 * maintenance and recipe or label printing through the driver of the current machine. Callers
 * obtain the shared object through InitAndReturnInstance, which rebuilds it when the local
 * settings were saved after the last build. Each operation first checks that the machine's driver
 * file exists, then calls ActivateMachine to make that machine's driver the one held in the static
 * dispenseDriver field. It stores its arguments in instance fields, subscribes a handler that
 * removes itself on OnInitDone, and starts driver init. The init handlers read those fields; can
 * dispensing then restarts on every OnDispenseDone until the production row's can count is
 * reached, and finally closes the driver and clears the fields. Printing starts a new STA thread
 * per request.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Data.Sample;
using Selratia.DataLayer;
using Selratia.Dispenser.Interfaces;
using Selratia.Dispenser.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Reporting;
using Selratia.Ui.Factory;
using Selratia.Ui.Message.Windows;
using log4net;
using Literals = Selratia.Localization.Abstractions.Literals;
using CanDataRow = Selratia.Biz.Datasets.TintingDS.CanDataRow;
using ProductionDataRow = Selratia.Biz.Datasets.TintingDS.ProductionDataRow;
using ProductionDataDataTable = Selratia.Biz.Datasets.TintingDS.ProductionDataDataTable;
using Thread = System.Threading.Thread;
#endregion

// ReSharper disable once CheckNamespace
namespace Selratia.Dispenser
{
    /// <summary>
    /// Provides means to operate the dispensers of Selratia.
    /// </summary>
    public class DispenserUI : DriverBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DispenserUI));

        private IDataBrowser dataBrowser;

        /// <summary>
        /// Backing field for SelratiaMainWindow; it becomes the owner of the manual and density
        /// forms, and CheckDensity uses it to run the density dialog on the UI thread.
        /// </summary>
        private RootForm    selratiaMainWindow;

        /// <summary>
        /// A reference to the single instance.
        /// </summary>
        private static DispenserUI instance;

        /// <summary>
        /// Time of the last rebuild in InitAndReturnInstance. Until the first build it is
        /// default(DateTime) with zero ticks, so the first call always rebuilds.
        /// </summary>
        private static DateTime lastInstanciation;

        /// <summary>
        /// Raised with null sender and null arguments by the LastConfigChangeDateTime setter, and
        /// only when the stored value actually changes.
        /// </summary>
        public static event EventHandler ConfigChangedHandler;

        /// <summary>
        /// Handed to DispenserReport.CreateReport by Print for every recipe and label report.
        /// </summary>
        private readonly IReportMaker reportMaker = ServiceLocator.ObjectFactory.Create<IReportMaker>();

        /// <summary>
        /// Machine configuration (dispensers, dispenser ingredients, colorant sets) filled by
        /// ReloadConfig from the database or the local cache; while it is null, every lookup in
        /// this class finds nothing.
        /// </summary>
        private static                 DispenserDS      dispenserDs;

        /// <summary>
        /// Per-PC site settings read from DispenserConfigBase.ConfigFileName; after
        /// InitAndReturnInstance, DispenserParameters always holds a row 0, which the static
        /// properties and Print read directly.
        /// </summary>
        private static DispenserSiteDS dispenserLocal;

        /// <summary>
        /// Machine OID to loaded driver, so each machine's driver assembly is instantiated only
        /// once; ActivateMachine creates the table lazily and a rebuild of the instance does not
        /// clear it.
        /// </summary>
        private static Hashtable dispenserMachines;

        /// <summary>
        /// DispenserType to the first driver loaded for that type; later drivers of the same type
        /// receive it in ModuleInit.
        /// </summary>
        private static Hashtable dispenserModules;

        /// <summary>
        /// Driver of the most recently activated machine. Every operation and every event handler
        /// works on this single field, so activating another machine redirects all later calls to
        /// that machine's driver.
        /// </summary>
        private static                 Selratia.Dispenser.Interfaces.IDispenserDriver dispenseDriver;

        /// <summary>
        /// Set by ActivateMachine; the static maintenance handler uses it because it has no
        /// instance fields to read.
        /// </summary>
        private static Guid currentMachineOid;

        /// <summary>
        /// Can to dispense to.
        /// </summary>
        private CanDataRow canDataRow;

        /// <summary>
        /// Results the minimizing the usage.
        /// </summary>
        private ResultDS                              result;

        /// <summary>
        /// Recipe to dispense as the first recipe of the result.
        /// </summary>
        private DispenserWorkingSample dispenserWorkingSample;

        /// <summary>
        /// Additional information for the dispense.
        /// </summary>
        private ProductionDataRow      productionDataRow;

        /// <summary>
        /// Passed through to label printing and to DispenseCans after the manual form closes;
        /// cleared when dispensing ends.
        /// </summary>
        private PropertiesDS customRecipeProperties;

        private PropertiesDS customPdProperties;

        /// <summary>
        /// The display form of the manual dispenser.
        /// </summary>
        private ManualDispenseForm      mdForm;

        /// <summary>
        /// Cans produced in the current DispenseCans run only; it is reset to 0 per run and
        /// reported in progress events, while productionDataRow.NumberProducedCans can also include
        /// cans from earlier runs.
        /// </summary>
        private int numberOfProducedCans;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispenserUI"/> class.
        /// </summary>
        public DispenserUI()
        {
            // Empty constructor
        }

        /// <summary>
        /// Initializations the and return instance.
        /// </summary>
        /// <returns>The found instance.</returns>
        public static DispenserUI InitAndReturnInstance()
        {
            // Rebuilds when no instance exists or when SaveLocalSiteSetting moved
            // LastConfigChangeDateTime past the last build. Example: a build stamped with ticks
            // 100 and a later save stamping 150 gives 150 > 100, so the next call rebuilds.
            if (instance == null || lastConfigChangeDateTime.Ticks > lastInstanciation.Ticks)
            {
                instance        = new DispenserUI();
                dispenserLocal  = new DispenserSiteDS();
                // A missing file leaves the dataset empty, and the default row below is added.
                if (File.Exists(DispenserConfigBase.ConfigFileName))
                {
                    try
                    {
                        dispenserLocal.ReadXml(DispenserConfigBase.ConfigFileName);
                    }
                    catch (Exception)
                    {
                        // An unreadable or invalid file is discarded as a whole, so the defaults
                        // below apply instead of partly loaded tables.
                        dispenserLocal.Clear();
                    }
                }

                // Guarantees row 0 exists, because the code below and several static members index
                // DispenserParameters[0] without a check.
                if (dispenserLocal.DispenserParameters.Count == 0)
                {
                    // Positional values follow the column order of the typed table: empty strings,
                    // Guid.Empty, ManualCanSizes true, RecipeSaveMode 0, and the localized "NONE"
                    // literal for default quality and customer.
                    dispenserLocal.DispenserParameters.AddDispenserParametersRow(
                        "",                                                      //LabelSiteName
                        "",                                                      //LabelSiteAdress1
                        "",                                                      //LabelSiteAdress2
                        "",                                                      //LabelSiteCityPhone
                        "",                                                      //LabelPrinter
                        "",                                                      //LabelProdPrinter
                        "",                                                      //AutoSaveTemplate
                        true,                                                    //ManualCanSizes
                        "",                                                      //DispenserLocalConfig
                        0,                                                       //RecipeSaveMode
                        Guid.Empty,                                              //UserGroupForPriceCalcOid
                        Guid.Empty,                                              //DefaultCanLocal
                        Literals.Instance.GetLiteral("NONE"),                    //DefaultQuality
                        Literals.Instance.GetLiteral("NONE"),                    //DefaultCustomer
                        Guid.Empty,                                              //DefaultRecipeFolder
                        Guid.Empty                                               //DefaultCanFolder
                    );
                }

                //make sure there are no null values in newly added columns
                //usually this should be done automatically by C8 upgrade mechanism.
                var dispenserParametersRow = dispenserLocal.DispenserParameters[0];
                // Typed DataSet getters throw on DBNull, so each nullable column gets an empty
                // default before any property reads it.
                if (dispenserParametersRow.IsLabelSiteNameNull())
                    dispenserParametersRow.LabelSiteName = "";
                if (dispenserParametersRow.IsLabelSiteAdress1Null())
                    dispenserParametersRow.LabelSiteAdress1 = "";
                if (dispenserParametersRow.IsLabelSiteAdress2Null())
                    dispenserParametersRow.LabelSiteAdress2 = "";
                if (dispenserParametersRow.IsLabelSiteCityPhoneNull())
                    dispenserParametersRow.LabelSiteCityPhone = "";
                if (dispenserParametersRow.IsLabelPrinterNull())
                    dispenserParametersRow.LabelPrinter = "";
                if (dispenserParametersRow.IsLabelProdPrinterNull())
                    dispenserParametersRow.LabelProdPrinter = "";
                if (dispenserParametersRow.IsRecipeSaveModeNull())
                    dispenserParametersRow.RecipeSaveMode = 0;
                if (dispenserParametersRow.IsAutoSaveTemplateNull())
                    dispenserParametersRow.AutoSaveTemplate = "";
                if (dispenserParametersRow.IsUserGroupForPriceCalcOIDNull())
                    dispenserParametersRow.UserGroupForPriceCalcOID = Guid.Empty;

                // If ReloadConfig throws, lastInstanciation is not stamped and stays older than
                // lastConfigChangeDateTime, so the next call tries the rebuild again.
                ReloadConfig();
                lastInstanciation = DateTime.Now;
            }
            else
            {
                // Reuses the instance and reloads machine configuration only if it was never
                // loaded.
                LoadInitialConfig();
            }

            return instance;
        }

        /// <summary>
        /// Manuals the dispense.
        /// </summary>
        public void ManualDispense()
        {
            // Builds a throwaway production row for a dispense without recipe or can: named
            // "Manual", bound to the PC's default machine and the current user, with UTC
            // timestamps.
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            ProductionDataRow p = new ProductionDataDataTable().AddProductionDataRow(
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                Guid.Empty,
                0,
                "Manual",
                "",
                1,
                "",
                "",
                0,
                DateTime.UtcNow,
                DateTime.UtcNow,
                DateTime.UtcNow,
                "",
                0,
                Guid.Empty,
                DefaultMachineOid(),
                "",
                1,
                DateTime.UtcNow,
                "",
                "",
                "",
                1,
                0,
                "",
                userState.GetUserId(),
                0,
                0);

            // Null can, result and sample are allowed here: ShowManualDispenserForm substitutes an
            // empty sample. If no site row is connected to this PC, the machine OID is Guid.Empty,
            // no dispenser row matches, and the driver check shows its warning.
            ManualDispense(null, null, null, p, null, null);
        }

        /// <summary>
        /// Initializes dispense with the specified parameters.
        /// <remarks>The current machine row secifies the number of decimals to be used when entering colorant amounts</remarks>
        /// </summary>
        /// <param name="canDataRowParam">The can to dispense to.</param>
        /// <param name="resultParam">The result minimizing the usage.</param>
        /// <param name="sampleDsParam">The sample dispenser working sample.</param>
        /// <param name="productionDataRowParam">Additional information for the dispense.</param>
        /// <param name="customRecipePropertiesParam">ScNAme - Custom Recipe Properties.</param>
        /// <param name="customPdPropertiesParam">ScNAme - Custom PD Properties.</param>
        /// <returns>
        /// If dispense could be initialized.
        /// </returns>
        public bool ManualDispense(CanDataRow      canDataRowParam,               ResultDS                          resultParam,
                                   DispenserWorkingSample sampleDsParam,                    ProductionDataRow productionDataRowParam,
                                   PropertiesDS       customRecipePropertiesParam,   PropertiesDS                      customPdPropertiesParam)
        {
            // Shows a warning naming the driver file and aborts when the dispenser row or its
            // driver assembly is missing, so ActivateMachine is never asked to load an absent
            // file.
            if (!ExistsDriverFileWithErrorMessage(productionDataRowParam.Machine_OID))
            {
                Log.Warn("ManualDispense -> false");
                return false;
            }

            Log.Info("ManualDispense -> ActivateMachine");
            ActivateMachine(productionDataRowParam.Machine_OID);
            // Remains null only when no driver was ever activated, because ActivateMachine keeps
            // the previous driver when it cannot load a new one.
            if (dispenseDriver != null)
            {
                Log.Info("ManualDispense -> CreateManualDispenseForm");
                // The form and its window handle must exist before init, because the init callback
                // fills and shows it.
                CreateManualDispenseForm();
                // Stored before StartDriverInit because DispenseDriver_OnInitDone_ManualDispense
                // and the form's Closed handler read these fields, not the parameters.
                canDataRow                     = canDataRowParam;
                result                         = resultParam;
                dispenserWorkingSample         = sampleDsParam;
                productionDataRow              = productionDataRowParam;
                this.customRecipeProperties    = customRecipePropertiesParam;
                this.customPdProperties        = customPdPropertiesParam;
                // The handler unsubscribes itself, so each call gets exactly one init callback.
                // The return value reports whether init could be started; success or failure of
                // the init itself arrives in OnInitDone.
                dispenseDriver.OnInitDone      += DispenseDriver_OnInitDone_ManualDispense;
                dispenseDriver.DriverSettings(GetDispenserRow(productionDataRow.Machine_OID));
                var ret = dispenseDriver.StartDriverInit();
                Log.Info("ManualDispense -> ret: " + ret);
                return ret;
            }

            Log.Warn("ManualDispense -> no dispenseDriver");
            return false;
        }

        private void DispenseDriver_OnInitDone_ManualDispense(object sender, OnInitDoneEventArgs e)
        {
            // Unsubscribing first keeps a later init started by DispenseCans or Maintenance from
            // opening the manual form again. On failure this handler shows nothing.
            dispenseDriver.OnInitDone -= DispenseDriver_OnInitDone_ManualDispense;
            if (e.Success)
            {
                IngredientMapping ingredientMapping = GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID);
                // Maps dispenser ingredients to the colorant set of the production row before the
                // driver receives the recipe.
                dispenseDriver.SetIngredients(ingredientMapping, null);
                ShowManualDispenserForm();
            }
        }

        /// <summary>
        /// Creates the manual dispense form.
        /// </summary>
        private void CreateManualDispenseForm()
        {
            // Created once and reused, so FormClosed is attached only once and ShowInTaskbar is
            // applied only at creation.
            if (mdForm == null)
            {
                mdForm = new ManualDispenseForm { MainWindow = SelratiaMainWindow };
                // Reading Handle forces WinForms to create the window handle, which cross-thread
                // invokes on the form require.
                IntPtr h = mdForm.Handle; // Needs ToBe called to allow InvokeInMainThread
                mdForm.FormClosed += ManualDispenseForm_Closed;
                if (ShowInTaskbar)
                    mdForm.ShowInTaskbar = true;
                // Processes pending window messages so the new form is fully set up before the
                // driver starts.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Shows the manual dispenser form.
        /// </summary>
        private void ShowManualDispenserForm()
        {
            Log.Info("ShowManualDispenserForm()");
            IngredientMapping     ingredientMapping = GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID);
            DispenserDS.DispenserRow dispenserRow    = GetDispenserRow(productionDataRow.Machine_OID);
            // ManualDispense() passes no sample; an empty SampleBO with the default unit factor
            // lets DriverRecipe and the Closed handler proceed.
            if (dispenserWorkingSample == null)
            {
                dispenserWorkingSample = new DispenserWorkingSample(new SampleBO(), DispenserWorkingSample.DefaultUnitAdjustmentFactor);
            }
            // The driver receives the recipe before the form reads DisplayName and Canisters from
            // it.
            dispenseDriver.DriverRecipe(dispenserRow, canDataRow, result, dispenserWorkingSample.SampleBo, ingredientMapping, productionDataRow);
            mdForm.DispenserName = dispenseDriver.DisplayName;
            mdForm.Canisters     = dispenseDriver.Canisters;
            IngredientMapping im = GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID);
            mdForm.IngredientMapping = im;
            // The can row sets the decimal places for entering amounts; without a can row, or with
            // no value, the form uses 5.
            if (canDataRow != null && !canDataRow.IsNumberOfDecimalsNull())
                mdForm.NumberOfDecimals = canDataRow.NumberOfDecimals;
            else
                mdForm.NumberOfDecimals = 5;
            // A null multiplier counts as 1.
            mdForm.Multiplier = (dispenserRow.IsMultiplierNull()) ? 1 : dispenserRow.Multiplier;
            mdForm.FormulationType = (FORMULATION_TYPE) dispenserRow.FormulationType;
            Log.Info("ShowManualDispenserForm() 'Halbzeit'");

            IDictionary<string, double> amounts = new Dictionary<string, double>();
            // Prefills the form. The key is the dispenser ingredient code, or the recipe
            // ingredient name when the code is empty; recipe rows without a dispenser ingredient
            // row are skipped. Indexer assignment lets a later row with the same key replace an
            // earlier one, so two rows mapped to code "K1" leave only the second value.
            if (dispenserWorkingSample != null && ((SampleDS) dispenserWorkingSample.SampleBo).SolidRecipe.Count > 0)
            {
                foreach (SampleDS.SolidRecipeRow row in ((SampleDS) dispenserWorkingSample.SampleBo).SolidRecipe)
                {
                    DispenserDS.DispenserIngredientRow dispenserIngredientRow = im.GetDispenserIngredientRow(row.Ingredient_OID);
                    if (dispenserIngredientRow != null)
                    {
                        string name = dispenserIngredientRow.Code.Length > 0 ? dispenserIngredientRow.Code : row.IngredientName;
                        double value = row.FormulationConcentration;
                        amounts[name] = value;
                    }
                }
            }
            mdForm.Amounts = amounts;
            Log.Info("ShowManualDispenserForm() ShowIt");
            mdForm.ShowIt();
            Log.Info("ShowManualDispenserForm() End");
        }

        /// <summary>
        /// Manual Dispenser Form closed event handler.
        /// </summary>
        private void ManualDispenseForm_Closed(object sender, EventArgs e)
        {
            // Only an OK result dispenses; on any other result the stored fields stay as they are.
            if (mdForm.DialogResult == DialogResult.OK)
            {
                SampleDS temp = new SampleDS();
                // With no sample at all, one "Manual" sample row with a new sequential OID is
                // created. Otherwise Merge copies the rows into temp, so clearing SolidRecipe
                // below works on this copy and not on the caller's dataset.
                if ((dispenserWorkingSample?.SampleBo == null) || (dispenserWorkingSample.SampleBo.Sample.Count == 0))
                {
                    temp.Sample.AddSampleRow(
                        SequentialGuidCreator.NewGuid()
                        , 6
                        , Guid.Empty
                        , Guid.Empty
                        , "Manual"
                        , ""
                        , 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0,
                        DateTime.UtcNow,
                        DateTime.UtcNow,
                        0, 0.0M
                        ,false,100,false,100, "", 0, DateTime.UtcNow,
                        0, 0, 0, "", 0, 0, false, "");
                }
                else
                {
                    temp.Merge(dispenserWorkingSample.SampleBo);
                }

                // Keeps the previous unit adjustment factor, or the default when there was no
                // sample.
                dispenserWorkingSample = new DispenserWorkingSample(new SampleBO(temp), dispenserWorkingSample?.UnitAdjustmentFactor ?? DispenserWorkingSample.DefaultUnitAdjustmentFactor);
                // The recipe is rebuilt from the amounts edited in the form only.
                dispenserWorkingSample.SampleBo.SolidRecipe.Clear();

                IngredientMapping ingredientMapping = GetIngredientMapping(
                    productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID);


                int rowindex = 0;
                // Each form entry becomes one solid recipe row under Sample[0] with indexes 0, 1,
                // 2 and so on; the code or name key is turned back into the first ingredient OID
                // the mapping returns for it.
                foreach (KeyValuePair<string, double> kvp in mdForm.Amounts)
                {
                    Guid locOid = ingredientMapping.GetIngredientIDs(kvp.Key).GetEnumerator().FirstElement();

                    dispenserWorkingSample.SampleBo.SolidRecipe.AddSolidRecipeRow(
                        dispenserWorkingSample.SampleBo.Sample[0],
                        rowindex, locOid, 2, "", 0,
                        kvp.Value, 0, "", 0, 0,
                        100, 1, "", 0, 0, 0,
                        1, 100, 0, 0, 0, false,
                        0, "", "", 0, 1, "",
                        0, 100, 0, "", "");
                    rowindex++;
                }

                // The can count entered in the form replaces the stored one, and the produced
                // count restarts at 0, so the dispense loop runs exactly that many cans.
                if (productionDataRow != null)
                {
                    productionDataRow.NumberOfCans         = mdForm.NumberOfCans;
                    productionDataRow.NumberProducedCans = 0;
                }

                // Starts a full dispense with the edited recipe; DispenseCans activates the
                // machine and runs a fresh driver init.
                DispenseCans(canDataRow, result, dispenserWorkingSample, productionDataRow, customRecipeProperties, customPdProperties);
            }
        }

        public bool DispenseCans(CanDataRow canDataRowParam, ResultDS resultParam,
                                 DispenserWorkingSample sampleDsParam, ProductionDataRow productionDataRowParam,
                                 PropertiesDS customRecipePropertiesParam, PropertiesDS customPdPropertiesParam)
        {
            // Same driver file gate as ManualDispense; the warning is shown here.
            if (!ExistsDriverFileWithErrorMessage(productionDataRowParam.Machine_OID))
            {
                return false;
            }
            ActivateMachine(productionDataRowParam.Machine_OID);
            if (dispenseDriver != null)
            {
                // Also needed for automatic dispensing, because the form's handle is used for
                // invokes on the UI thread.
                CreateManualDispenseForm();
                // Resets the counter for this run only; productionDataRow.NumberProducedCans is
                // left as passed.
                numberOfProducedCans                                          = 0;
                this.canDataRow                                               = canDataRowParam;
                this.result                                                   = resultParam;
                this.dispenserWorkingSample                                   = sampleDsParam;
                this.productionDataRow                                        = productionDataRowParam;
                this.customRecipeProperties                                   = customRecipePropertiesParam;
                this.customPdProperties                                       = customPdPropertiesParam;
                // One-shot subscription; the handler removes itself before acting.
                dispenseDriver.OnInitDone                                     += DispenseDriver_OnInitDone_DispenseCan;
                dispenseDriver.DriverSettings(GetDispenserRow(productionDataRow.Machine_OID));
                return dispenseDriver.StartDriverInit();
            }

            return false;
        }

        private void DispenseDriver_OnInitDone_DispenseCan(object sender, OnInitDoneEventArgs e)
        {
            // Removed first so later inits for other operations do not trigger a can dispense.
            dispenseDriver.OnInitDone -= DispenseDriver_OnInitDone_DispenseCan;
            if (e.Success)
            {
                // A rejected density check returns without dispensing and without closing the
                // driver.
                if (!CheckDensity())
                    return;
                // If DriverClear returns false, nothing further happens and no message is shown.
                if (dispenseDriver.DriverClear())
                {
                    IngredientMapping      ingredientMapping = GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID);
                    DispenserDS.DispenserRow dispenserRow      = GetDispenserRow(productionDataRow.Machine_OID);
                    dispenseDriver.DriverRecipe(dispenserRow, canDataRow, result, dispenserWorkingSample.SampleBo, ingredientMapping, productionDataRow);
                    // Label auto-print runs on its own thread, so printing overlaps the dispense.
                    if (canDataRow != null && !canDataRow.IsLabelAutoPrintNull() && canDataRow.LabelAutoPrint)
                    {
                        PrintLabel(canDataRow, result, dispenserWorkingSample, productionDataRow, customRecipeProperties, customPdProperties, null);
                    }

                    // Missing counts get defaults: produced 0, and NumberOfCans as TotalAmount /
                    // CanAmount rounded up. Example: 10.5 / 4 = 2.625, rounded up to 3 cans.
                    if (productionDataRow.IsNumberProducedCansNull())
                        productionDataRow.NumberProducedCans = 0;
                    if (productionDataRow.IsNumberOfCansNull())
                        productionDataRow.NumberOfCans = (int) Math.Ceiling(productionDataRow.TotalAmount / productionDataRow.CanAmount);
                    // Removing before adding keeps exactly one subscription even if an earlier run
                    // left the handler attached.
                    dispenseDriver.OnDispenseDone -= DispenseDriver_OnDispenseDone;
                    dispenseDriver.OnDispenseDone += DispenseDriver_OnDispenseDone;
                    // Dispenses one batch; DispenseDriver_OnDispenseDone restarts the dispense
                    // until the can count is met.
                    dispenseDriver.StartDispense();
                    return;
                }
            }
            else
            {
                // Init failure warns with the driver's display name, or "???" when no driver
                // exists.
                MessageBoxHelper.Instance.Warning("DRIVER_NOT_INSTALLED", dispenseDriver == null ? "???" : dispenseDriver.DisplayName);
            }
        }

        private bool CheckDensity()
        {
            // Passes when densities match. Otherwise it passes if the user setting says to ignore
            // mismatches, or else asks the user on the UI thread.
            if (DensityMismatchForm.CheckDensity(GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID), dispenseDriver.Canisters))
                return true;
            else
            {
                if (DensityMismatchForm.IgnoreMismatches)
                {
                    Log.Warn("DensityMismatchForm.CheckDensity has a mismatch! But the user selected/has in its userSettings.xml: IgnoreMismatches");
                    return true;
                }

                // The string names the public method ShowDensityMismatchForm, invoked on the UI
                // thread; renaming or changing that method's return type breaks this call and the
                // bool cast.
                return (bool) SelratiaMainWindow.InvokeInMainThread(this, "ShowDensityMismatchForm");
            }
        }

        /// <summary>
        /// Shows the mismatch dialog for the current machine's mapping and canisters; ShowIt's
        /// result decides whether dispensing continues.
        /// </summary>
        public bool ShowDensityMismatchForm()
        {
            var d = new DensityMismatchForm
            {
                IngredientMapping = GetIngredientMapping(productionDataRow.Machine_OID, productionDataRow.ColorantSet_OID),
                Canisters         = dispenseDriver.Canisters,
                MainWindow        = SelratiaMainWindow,
                DispenserName     = dispenseDriver.DisplayName
            };
            return d.ShowIt();
        }

        private void DispenseDriver_OnDispenseDone(object sender, OnDispenseDoneEventArgs e)
        {
            Log.Info("DispenseDriver_OnDispenseDone");

            // test if there is still something to dispense
            if (e.RemainingRecipe != null)
            {
                // A remaining recipe whose concentrations sum above 0.000001 turns a reported
                // success into a failure. Example: a remainder of 0.0000005 counts as fully
                // dispensed, while 0.01 fails the can.
                double sum = 0;
                foreach (SampleDS.SolidRecipeRow sol in e.RemainingRecipe.SolidRecipe)
                {
                    sum += sol.FormulationConcentration;
                }

                if (sum > 0.000001)
                {
                    Log.Info("DispenseDriver_OnDispenseDone: Not dispensing everything");
                    e.Success = false;
                }
            }

            if (e.Success)
            {
                Log.Info("DispenseDriver_OnDispenseDone: Everything went well. Fine! Increase the number of produced cans");
                // With no production row, the details are only logged and no cans are counted;
                // flow falls through to the end and closes the driver.
                if (productionDataRow == null)
                {
                    Log.Error("e.Success but productionDataRow==null -> Looks like Bug 2278 that wasn't reproducible in 3.6.4.7296\nEventData:");
                    Log.Error("e.ErrorText: " + e.ErrorText);
                    Log.Error("e.ResultCode: " + e.ResultCode);
                }

                if (productionDataRow != null)
                {
                    // Both counters grow by the driver's count for this batch; the progress event
                    // carries the count for this run.
                    productionDataRow.NumberProducedCans += e.NumberOfJustDispensedCans;
                    numberOfProducedCans                 += e.NumberOfJustDispensedCans;
                    var p = new OnDispenseProgressEventArgs(true, e.ResultCode, e.ErrorText)
                    {
                        NumberOfProducedCans = numberOfProducedCans
                    };
                    FireOnDispenseProgress(p);
                    // More cans are due, so the same recipe is dispensed again and the handler
                    // stays attached. Example: NumberOfCans 3 restarts after cans 1 and 2 and
                    // stops after can 3.
                    if (productionDataRow.NumberOfCans > productionDataRow.NumberProducedCans)
                    {
                        dispenseDriver.StartDispense();
                        return;
                    }
                }
            }

            // Reached on failure or once all cans are done: the handler is detached, the driver
            // closed and all stored fields cleared before the caller gets the same event
            // arguments, including a Success that was forced to false.
            dispenseDriver.OnDispenseDone -= DispenseDriver_OnDispenseDone;
            dispenseDriver.DriverClose();
            canDataRow      = null;
            result          = null;
            dispenserWorkingSample   = null;
            productionDataRow        = null;
            customRecipeProperties = null;
            customPdProperties     = null;
            Log.Info("DispenseDriver_OnDispenseDone: FireOnDispenseDone");
            FireOnDispenseDone(e);
        }

        /// <summary>
        /// Maintenances the specified dispenser oid.
        /// </summary>
        /// <param name="machineOid">Machine OID.</param>
        /// <returns>
        /// If maintenance could be initialized.
        /// </returns>
        public bool Maintenance(Guid machineOid)
        {
            // Same driver check and activation as dispensing, but no recipe fields are stored; the
            // static handler works from currentMachineOid.
            if (!ExistsDriverFileWithErrorMessage(machineOid))
            {
                return false;
            }
            ActivateMachine(machineOid);
            if (dispenseDriver != null)
            {
                CreateManualDispenseForm();
                dispenseDriver.OnInitDone    += DispenseDriver_OnInitDone_Maintenance;
                dispenseDriver.DriverSettings(GetDispenserRow(machineOid));
                return dispenseDriver.StartDriverInit();
            }

            return false;
        }

        private static void DispenseDriver_OnInitDone_Maintenance(object sender, OnInitDoneEventArgs e)
        {
            dispenseDriver.OnInitDone -= DispenseDriver_OnInitDone_Maintenance;
            if (e.Success)
            {
                // Guid.Empty as colorant set gives the mapping for the machine without a colorant
                // set filter.
                IngredientMapping      ingredientMapping = GetIngredientMapping(currentMachineOid, Guid.Empty);
                DispenserDS.DispenserRow dispenserRow      = GetDispenserRow(currentMachineOid);
                // Subscribed on each successful maintenance init; the completion handler takes no
                // action.
                dispenseDriver.OnMaintenanceDone += DispenseDriver_OnMaintenanceDone;
                dispenseDriver.StartMaintenance(dispenserRow, ingredientMapping);
            }
            else
            {
                MessageBoxHelper.Instance.Warning("DRIVER_NOT_INSTALLED", dispenseDriver == null ? "???" : dispenseDriver.DisplayName);
            }
        }

        private static void DispenseDriver_OnMaintenanceDone(object sender, OnMaintenanceDoneEventArgs e)
        {
            // nothing to do
        }

        /// <summary>
        /// Check if the maintenance is available
        /// </summary>
        /// <param name="machineOid">Machine OID.</param>
        /// <returns>
        /// If maintenance is available.
        /// </returns>
        public static bool IsMaintenanceAvailable(Guid machineOid)
        {
            // Guid.Empty reports available without any check or activation.
            if (Guid.Empty == machineOid)
            {
                return true;
            }

            if (!IsDriverFileExist(machineOid))
            {
                return false;
            }
            // Checking availability activates the machine, so it also changes the driver that
            // later operations use.
            ActivateMachine(machineOid);
            if (dispenseDriver == null)
                return false;
            return dispenseDriver.DriverIsMaintenanceAvailable();
        }

        /// <summary>
        /// Copies the first dispenser row with this OID, plus its ingredient and colorant set rows,
        /// into the caller's dataset with ImportRow. Returns false when the configuration is not
        /// loaded or the OID is unknown.
        /// </summary>
        public static bool MachineInfo(Guid machineOid, DispenserDS dispenserInfo)
        {
            if (dispenserDs != null)
            {
                foreach (DispenserDS.DispenserRow dispenserRow in dispenserDs.Dispenser)
                {
                    if (dispenserRow.Dispenser_OID == machineOid)
                    {
                        var t = dispenserInfo.Dispenser;
                        t.ImportRow(dispenserRow);
                        foreach (DispenserDS.DispenserIngredientRow dispenserIngredientRow in dispenserDs.DispenserIngredient)
                        {
                            if (dispenserIngredientRow.Dispenser_OID == machineOid)
                            {
                                var tt = dispenserInfo.DispenserIngredient;
                                tt.ImportRow(dispenserIngredientRow);
                            }
                        }

                        foreach (DispenserDS.DispenserColorantSetRow dispenserColorantSetRow in dispenserDs.DispenserColorantSet)
                        {
                            if (dispenserColorantSetRow.Dispenser_OID == machineOid)
                            {
                                var d = dispenserInfo.DispenserColorantSet;
                                d.ImportRow(dispenserColorantSetRow);
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The first site row marked as connected to this PC decides; Guid.Empty when none is
        /// marked or the site settings were never loaded.
        /// </summary>
        public static Guid DefaultMachineOid()
        {
            if (dispenserLocal != null)
            {
                foreach (DispenserSiteDS.DispenserSiteRow dispenserSiteRow in dispenserLocal.DispenserSite)
                {
                    if (dispenserSiteRow.IsConnectedToThisPC)
                        return dispenserSiteRow.Dispenser_OID;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Determines the unit of dispenser for ft (g or ul)
        /// </summary>
        /// <remarks>
        /// It calls the specific dispense driver which determines the unit from his DriverSpecific text.
        /// </remarks>
        /// <param name="ft">Type of the formulation.</param>
        /// <returns>unitOf dispenser</returns>
        public override DOSAGE_UNIT UnitOfDispenserForFT(FORMULATION_TYPE ft)
        {
            // Activates the PC's default machine lazily when no driver is current yet.
            if (dispenseDriver == null)
            {
                ActivateMachine(DefaultMachineOid());
            }
            if (dispenseDriver != null)
                return dispenseDriver.UnitOfDispenserForFT(ft);

            Log.Warn("! UnitOfDispenserForFT no dispenseDriver -> returning default Unit");
            // Without a driver, liquid formulation types count as volumetric and all others as
            // weight.
            if (ft == FORMULATION_TYPE.LIQUID || ft == FORMULATION_TYPE.LIQUID_CONTAINER)
                return DOSAGE_UNIT.VOLUMETRIC;
            return DOSAGE_UNIT.WEIGHT;
        }

        /// <summary>
        /// Determines the folders the user can access for the can read/write search results
        /// </summary>
        /// <returns>
        /// OIDs of the folders
        /// </returns>
        public static ISet<Guid> CanFoldersTheUserCanAccess()
        {
            // Collects every folder OID that GetFolders puts into the dataset for the Can folder
            // type; no further filter is applied here.
            ISet<Guid> locationOids            = new HashSet<Guid>();
            var        folders = new FolderDS();

            FolderDO folderManagerDo = new FolderDO(FolderType.Can);
            folderManagerDo.GetFolders(folders, FolderType.Can);
            // The data object is disposed right after the fill; only the filled dataset is used
            // afterwards.
            folderManagerDo.Dispose();
            foreach (FolderDS.FolderRow folderRow in folders.Folder)
            {
                locationOids.Add(folderRow.Folder_OID);
            }

            return locationOids;
        }

        /// <summary>
        /// Machines the list.
        /// </summary>
        /// <param name="colorantSetOid">The colorant set oid.</param>
        /// <param name="machineListFilter"></param>
        /// <returns>OIDS of all machines that may handle the colorantSetOid</returns>
        public static ICollection<Guid> MachineList(Guid colorantSetOid, MachineListFilter machineListFilter)
        {
            // Only dispensers linked to the colorant set qualify. All takes every one; OnlyLocal
            // also requires a site row on this PC; any other filter also requires that row to be
            // connected. Example: A connected, B with an unconnected site row, C with no site row
            // gives A,B,C, then A,B, then A.
            ICollection<Guid> oids = new Collection<Guid>();
            if (dispenserDs != null)
            {
                foreach (DispenserDS.DispenserColorantSetRow dispenserColorantSetRow in dispenserDs.DispenserColorantSet)
                {
                    if (dispenserColorantSetRow.ColorantSet_OID == colorantSetOid)
                    {
                        if (machineListFilter == MachineListFilter.All)
                        {
                            oids.Add(dispenserColorantSetRow.Dispenser_OID);
                            continue;
                        }

                        foreach (DispenserSiteDS.DispenserSiteRow dispenserSiteRow in dispenserLocal.DispenserSite)
                        {
                            if (dispenserColorantSetRow.Dispenser_OID == dispenserSiteRow.Dispenser_OID)
                            {
                                if (machineListFilter == MachineListFilter.OnlyLocal)
                                {
                                    oids.Add(dispenserColorantSetRow.Dispenser_OID);
                                    break;
                                }

                                if (!dispenserSiteRow.IsConnectedToThisPC)
                                {
                                    break;
                                }

                                oids.Add(dispenserColorantSetRow.Dispenser_OID);
                                break;
                            }
                        }
                    }
                }
            }

            return oids;
        }

        /// <summary>
        /// Initializes print recipe with the specified parameters.
        /// <remarks>Delegates the printing to a new STA thread</remarks>
        /// </summary>
        /// <param name="canDataRowParam">The can to dispense to.</param>
        /// <param name="resultParam">The result minimizing the usage.</param>
        /// <param name="sample">The sample dispenser working sample.</param>
        /// <param name="productionDataRowParam">Additional information for the dispense.</param>
        /// <param name="customRecipePropertiesParam">ScNAme - Custom Recipe Properties.</param>
        /// <param name="customPdPropertiesParam">ScNAme - Custom PD Properties.</param>
        public void PrintRecipe(CanDataRow canDataRowParam, ResultDS resultParam,
                                DispenserWorkingSample sample, ProductionDataRow productionDataRowParam,
                                PropertiesDS customRecipePropertiesParam, PropertiesDS customPdPropertiesParam)
        {
            // Even printing requires the machine's driver file; a missing one shows the warning
            // and prints nothing.
            if (!ExistsDriverFileWithErrorMessage(productionDataRowParam.Machine_OID))
            {
                return;
            }
            // WinForms printing and dialogs need a single-threaded apartment, so the job runs on a
            // new STA thread with the arguments packed in an array.
            var thread = new Thread(PrintRecipeSync);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Name = "PrintThread";
            thread.Start(new object[]
            {
                canDataRowParam, resultParam, sample, productionDataRowParam, customRecipePropertiesParam,
                customPdPropertiesParam
            });
        }

        /// <summary>
        /// Method for delegation of the printing to a new thread
        /// </summary>
        /// <param name="data">Anonymous</param>
        internal void PrintRecipeSync(object data)
        {
            // When a form exists and this thread is not its UI thread, the method re-invokes
            // itself on the first open form's thread and returns, so the print runs there while
            // this thread waits. Without open forms it prints on the STA thread.
            if (Application.OpenForms.Count > 0)
            {
                if (Application.OpenForms[0].InvokeRequired)
                {
                    try
                    {
                        Application.OpenForms[0].Invoke(new PrintRecipeSyncDelegate(PrintRecipeSync), data);
                    }
                    catch (Exception e)
                    {
                        MessageBoxHelper.Instance.FatalError(e);
                    }

                    return;
                }
            }

            try
            {
                // Unpacking goes by position, so the order must match the arrays built in
                // PrintRecipe and PrintLabel; a seventh element, present only for labels, carries
                // report settings.
                var parameters              = (object[]) data;
                var canDataRowL             = (CanDataRow) parameters[0];
                var resultL                 = (ResultDS) parameters[1];
                var sample                  = (DispenserWorkingSample) parameters[2];
                var productionDataRowL      = (ProductionDataRow) parameters[3];
                var customRecipePropertiesL = (PropertiesDS) parameters[4];
                var customPdPropertiesL     = (PropertiesDS) parameters[5];
                ReportSettingsImpl reportSettingsImpl = null;
                if (parameters.Length > 6)
                {
                    reportSettingsImpl = (ReportSettingsImpl) parameters[6];
                }

                // Recipe print settings come from the user settings for the current database
                // connection.
                Print(
                    canDataRowL,
                    resultL,
                    sample,
                    productionDataRowL,
                    customRecipePropertiesL,
                    customPdPropertiesL,
                    UserSettings.Instance.GetPrintSettingsDispenserRecipe(
                        SelratiaPersistenceManager.Instance.ConnectionString)
                        , reportSettingsImpl
                    );
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        /// <summary>
        /// Prints a dispenser recipe
        /// </summary>
        /// <param name="canDataRowL">The can to dispense to.</param>
        /// <param name="resultL">The result minimizing the usage.</param>
        /// <param name="sample">The sample dispenser working sample.</param>
        /// <param name="productionDataRowL">Additional information for the dispense.</param>
        /// <param name="customRecipePropertiesL">ScNAme - Custom Recipe Properties.</param>
        /// <param name="customPdPropertiesL">ScNAme - Custom PD Properties.</param>
        /// <param name="printSettings"></param>
        /// <param name="reportSettingsImpl"></param>
        private void Print(CanDataRow canDataRowL, ResultDS resultL,
                           DispenserWorkingSample sample,
                           ProductionDataRow productionDataRowL,
                           PropertiesDS customRecipePropertiesL, PropertiesDS customPdPropertiesL, PrintSettings printSettings,
                           ReportSettingsImpl reportSettingsImpl)
        {
            // The loop runs from the last row down and skips deleted rows, whose values throw when
            // read. Each concentration is divided by the unit adjustment factor; example: 2500
            // with factor 1000 prints as 2.5.
            var sb = new SampleBO(sample.SampleBo);
            //convert back to g or ml with unit adjustment factor 1
            for (var index = sb.SolidRecipe.Count - 1; index >= 0; index--)
            {
                SampleDS.SolidRecipeRow solidRecipeRow = sb.SolidRecipe[index];
                if (solidRecipeRow.RowState != DataRowState.Deleted)
                {
                    var value = solidRecipeRow.FormulationConcentration;
                    solidRecipeRow.FormulationConcentration /= sample.UnitAdjustmentFactor;
                    var newValue = solidRecipeRow.FormulationConcentration;
                    Log.DebugFormat("Converting back solid recipe '{0}' with formulation amount from '{1}' to '{2}' because of unit adjustment factor of '{3}'.", solidRecipeRow.IngredientName, value, newValue, sample.UnitAdjustmentFactor);
                }
            }
            // The report header values come from site parameters row 0.
            DispenserReport.CreateReport(dispenserLocal.DispenserParameters[0], canDataRowL,
                resultL, sb, productionDataRowL, customRecipePropertiesL, customPdPropertiesL, printSettings, reportSettingsImpl, reportMaker
            );
        }

        /// <summary>
        /// Prints a dispenser label
        /// </summary>
        /// <param name="canDataRowParam">The can to dispense to.</param>
        /// <param name="resultParam">The result minimizing the usage.</param>
        /// <param name="sampleParam">The sample dispenser working sample.</param>
        /// <param name="productionDataRowParam">Additional information for the dispense.</param>
        /// <param name="customRecipePropertiesParam">ScNAme - Custom Recipe Properties.</param>
        /// <param name="customPdPropertiesParam">ScNAme - Custom PD Properties</param>
        /// <param name="reportSettingsImpl"></param>
        public void PrintLabel(CanDataRow canDataRowParam, ResultDS resultParam,
                               DispenserWorkingSample sampleParam,
                               ProductionDataRow productionDataRowParam,
                               PropertiesDS customRecipePropertiesParam, PropertiesDS customPdPropertiesParam, ReportSettingsImpl reportSettingsImpl)
        {
            Log.Info("PrintLabel");

            // The same driver file gate as dispensing applies before a label can print.
            if (!ExistsDriverFileWithErrorMessage(productionDataRowParam.Machine_OID))
            {
                return;
            }

            // The seven-element array includes report settings, which PrintLabelSync unpacks as
            // index 6.
            var thread = new Thread(PrintLabelSync);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Name = "PrintThread";
            thread.Start(new object[]
            {
                canDataRowParam, resultParam, sampleParam, productionDataRowParam, customRecipePropertiesParam,
                customPdPropertiesParam, reportSettingsImpl
            });
        }

        internal void PrintLabelSync(object data)
        {
            // Unlike PrintRecipeSync this does not marshal to a form, so the label prints on the
            // STA thread itself.
            Log.Info("PrintLabelSync");

            var parameters              = (object[]) data;
            var canDataRowParam         = (CanDataRow) parameters[0];
            var dsNew                   = new ResultBO((ResultDS) parameters[1]);
            var sample                  = (DispenserWorkingSample) parameters[2];
            var productionDataRowParam  = (ProductionDataRow) parameters[3];
            var customRecipePropertiesL = (PropertiesDS) parameters[4];
            var customPdPropertiesL     = (PropertiesDS) parameters[5];
            ReportSettingsImpl reportSettingsImpl = null;
            if (parameters.Length > 6)
            {
                reportSettingsImpl = (ReportSettingsImpl) parameters[6];
            }

            // Copies equal labels per can times cans, plus the additional labels; each part keeps
            // its default when the row or value is missing. Example: 2 per can, 3 cans and 1
            // additional give 7; all defaults give 1.
            var numberOfAdditionalLabels = 0;
            var numberTotalLabels        = 1;
            var numberPerCan             = 1;
            if (canDataRowParam != null        &&
                !canDataRowParam.IsNumberOfAdditionalLabelsNull()
               )
            {
                numberOfAdditionalLabels = canDataRowParam.NumberOfAdditionalLabelsVal;
            }

            if (canDataRowParam != null        &&
                !canDataRowParam.IsNumberOfLabelsPerCanNull()
               )
            {
                numberPerCan = canDataRowParam.NumberOfLabelsPerCan;
            }

            if (productionDataRowParam != null &&
                !productionDataRowParam.IsNumberOfCansNull()
               )
            {
                numberTotalLabels = productionDataRowParam.NumberOfCans;
            }

            var totalCopies = (short) (numberPerCan * numberTotalLabels + numberOfAdditionalLabels);

            try
            {
                PrintSettings printSettings = UserSettings.Instance.GetPrintSettingsDispenserLabel(SelratiaPersistenceManager.Instance.ConnectionString);
                printSettings.Copies = totalCopies;
                Print(canDataRowParam, dsNew, sample,
                    productionDataRowParam, customRecipePropertiesL, customPdPropertiesL, printSettings, reportSettingsImpl);
                // The printed-label counter is advanced only when it already has a value.
                if (productionDataRowParam != null && !productionDataRowParam.IsNumberPrintedLabelsNull())
                {
                    productionDataRowParam.NumberPrintedLabels += totalCopies;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                MessageBoxHelper.Instance.Error(LiteralsResx.PrintLabelError);
            }
        }

        /// <summary>
        /// Gets the dispenser row.
        /// </summary>
        /// <param name="machineOid">The machine oid.</param>
        /// <returns></returns>
        private static DispenserDS.DispenserRow GetDispenserRow(Guid machineOid)
        {
            // Linear scan for the first dispenser row with this OID; null when the configuration
            // is not loaded or the OID is unknown.
            if (dispenserDs != null)
            {
                foreach (DispenserDS.DispenserRow dispenserRow in dispenserDs.Dispenser)
                {
                    if (dispenserRow.Dispenser_OID == machineOid)
                    {
                        return dispenserRow;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether [is driver file exist] [the specified machine oid].
        /// </summary>
        /// <param name="machineOid">The machine oid.</param>
        /// <returns></returns>
        private static bool IsDriverFileExist(Guid machineOid)
        {
            DispenserDS.DispenserRow row = GetDispenserRow(machineOid);
            if (row == null)
                return false;
            // The driver assembly must sit in the shared spectrometer and dispenser driver folder
            // under the file name from the dispenser row.
            return File.Exists(Path.Combine(ColibriPaths.Instance.SpectrometerAndDispenserDriverPath, row.DispenserDriver));
        }

        private static string GetDriverFileName(Guid machineOid)
        {
            DispenserDS.DispenserRow row = GetDispenserRow(machineOid);
            // An empty name is returned for an unknown machine, so the warning still has a value
            // to show.
            if (row == null)
                return "";
            return row.DispenserDriver;
        }

        /// <summary>
        /// Central gate for the public operations: shows the "driver not available" warning and
        /// returns whether the file exists.
        /// </summary>
        private static bool ExistsDriverFileWithErrorMessage(Guid machineOid)
        {
            bool exists = IsDriverFileExist(machineOid);
            if (!exists)
            {
                MessageBoxHelper.Instance.Warning("DRIVER_NOT_AVAILABLE", GetDriverFileName(machineOid));
            }
            return exists;
        }

        /// <summary>
        /// Activates the machine.
        /// </summary>
        /// <param name="machineOid">The machine oid.</param>
        private static void ActivateMachine(Guid machineOid)
        {
            Log.Debug("ActivateMachine " + machineOid);
            // Both caches are created on first use.
            if (dispenserModules == null)
            {
                dispenserModules = new Hashtable();
            }

            if (dispenserMachines == null)
            {
                dispenserMachines = new Hashtable();
            }

            IDispenserDriver newDispenseDriver = null;

            // A Hashtable indexer returns null for a missing key, which marks a machine whose
            // driver is not loaded yet.
            var alreadyInitializedMachine = dispenserMachines[machineOid];

            DispenserDS.DispenserRow dispenserRow = GetDispenserRow(machineOid);
            // An unknown machine leaves both dispenseDriver and currentMachineOid unchanged.
            if (dispenserRow == null)
            {
                Log.Warn("ActivateMachine GetDispenserRow(" + machineOid + ") nothing found!");
                return;
            }

            var moduleInitializer = dispenserModules[dispenserRow.DispenserType];
            // Set before loading, so it names the requested machine even if its driver file is
            // missing.
            currentMachineOid = machineOid;
            if (alreadyInitializedMachine != null)
            {
                newDispenseDriver = (IDispenserDriver) alreadyInitializedMachine;
                Log.Debug("ActivateMachine alreadyInitializedMachine " + newDispenseDriver.DisplayName);
            }
            else
            {
                string driverName = Path.Combine(ColibriPaths.Instance.SpectrometerAndDispenserDriverPath, dispenserRow.DispenserDriver);
                Log.Debug("ActivateMachine have to load class driverName: " + driverName);
                if (File.Exists(driverName))
                {
                    // Instantiates the type named by the namespace constant plus ".Driver" from
                    // the machine's assembly and hands it the machine-specific configuration text.
                    newDispenseDriver = (IDispenserDriver) ClassLoaderHelper.CreateInstance(driverName, DispenserDriverNamespace + ".Driver");
                    newDispenseDriver.ConfigString = dispenserRow.DispenserSpecific;
                    Log.Info("ActivateMachine loaded DisplayName " + newDispenseDriver.DisplayName);
                    dispenserMachines.Add(machineOid, newDispenseDriver);
                    // The first driver of a dispenser type becomes that type's module initializer
                    // and gets ModuleInit(null). Example: a second machine of the same type later
                    // gets ModuleInit with the first machine's driver.
                    if (moduleInitializer == null)
                    {
                        dispenserModules.Add(dispenserRow.DispenserType, newDispenseDriver);
                        newDispenseDriver.ModuleInit(null);
                    }
                    else
                        newDispenseDriver.ModuleInit((IDispenserDriver) moduleInitializer);
                }
                else
                {
                    // A missing file leaves newDispenseDriver null, so the current driver stays in
                    // place.
                    Log.Info("!ActivateMachine driver file NOT FOUND: " + driverName);
                }
            }

            // On a switch, the new driver receives the previous one, possibly null, through
            // ModuleChange before it becomes current; activating the same driver again does
            // nothing.
            if ((newDispenseDriver != null) && (dispenseDriver != newDispenseDriver))
            {
                newDispenseDriver.ModuleChange(dispenseDriver);
                dispenseDriver = newDispenseDriver;
            }
        }

        /// <summary>
        /// Namespace prefix of the class that ActivateMachine instantiates from each driver
        /// assembly.
        /// </summary>
        public const string DispenserDriverNamespace = "Selratia.Dispenser.Driver";

        private static IngredientMapping GetIngredientMapping(Guid machineOid, Guid colorantSetOid)
        {
            // Always built from the shared machine configuration.
            return IngredientMapping.GetIngredientMapping(machineOid, colorantSetOid, dispenserDs);
        }

        private static void ReloadConfig()
        {
            try
            {
                TintingDO tintingDo = new TintingDO();

                // The field is replaced before the query, so after a double failure it holds this
                // new dataset and not the previous one.
                dispenserDs = new DispenserDS();

                tintingDo.GetAllDispenser(dispenserDs);
                // A successful database read also refreshes the local cache that later offline
                // loads use.
                DispenserConfigBase.SaveDispensersIntoLocalCache(dispenserDs);
            }
            catch (Exception e)
            {
                // An ArgumentNullException is logged as the expected offline case; any other
                // failure is logged as a database error, and both go on to the cache.
                if (e is ArgumentNullException) Log.Info("'OK' expected Exception during offline dispensing -> try with local cache", e);
                else Log.Info("DB access to GetAllDispenser failed -> try with local cache", e);

                Log.Info("DB access to GetAllDispenser failed -> trying with local cache");
                try
                {
                    dispenserDs = DispenserConfigBase.LoadDispensersFromLocalCache();
                }
                catch (Exception e2)
                {
                    Log.Info("Exception from DB read + Exception from local file read! :-(", e2);
                    // The rethrow passes the cache exception to the caller; InitAndReturnInstance
                    // then skips its timestamp.
                    throw;
                }
            }
        }

        /// <summary>
        /// Loads the initial config.
        /// </summary>
        private static void LoadInitialConfig()
        {
            // Loads only when the configuration was never loaded; a loaded configuration is not
            // refreshed.
            if (dispenserDs == null)
            {
                ReloadConfig();
            }
        }


        public RootForm SelratiaMainWindow
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return selratiaMainWindow;
            }

            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                selratiaMainWindow = value;
            }
        }

        public IDataBrowser DataBrowser
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return dataBrowser;
            }

            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                dataBrowser = value;
            }
        }

        /// <summary>
        /// Reads row 0 without a guard, so InitAndReturnInstance must have run first.
        /// </summary>
        public static string AutoSaveTemplate => dispenserLocal.DispenserParameters[0].AutoSaveTemplate;

        /// <summary>
        /// The stored integer is cast straight to the enum; an undefined number passes through
        /// unchecked.
        /// </summary>
        public static TINTING_RECIPE_SAVE_MODE RecipeSaveMode => (TINTING_RECIPE_SAVE_MODE) dispenserLocal.DispenserParameters[0].RecipeSaveMode;

        public static Guid UserGroupForPriceCalcOid
        {
            get
            {
                // Unlike the other static settings, this getter builds the instance itself when
                // the site settings are missing.
                if (dispenserLocal == null) InitAndReturnInstance();
                var groupOid = dispenserLocal.DispenserParameters[0].UserGroupForPriceCalcOID;

                var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                // Without a claims principal the configured group is returned; a user in that
                // group also gets it. Otherwise the user's default folder-access group is used
                // when it is set, else the configured group.
                if (userState.Principal.GetClaimsPrincipal() == null) return groupOid;

                if (userState.IsInColibriGroup(groupOid)) return groupOid;

                var defaultUserGroupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                if (defaultUserGroupOid != Guid.Empty) return defaultUserGroupOid;

                return groupOid;
            }

            set
            {
                // Writes the file only when the value changes, which avoids needless saves and
                // config-change events.
                if (value != dispenserLocal.DispenserParameters[0].UserGroupForPriceCalcOID)
                {
                    dispenserLocal.DispenserParameters[0].UserGroupForPriceCalcOID = value;
                    SaveLocalSiteSetting();
                }
            }
        }

        /// <summary>
        /// Creates the configuration folder with full permissions for everyone, writes the site
        /// XML, opens the file to everyone, and bumps LastConfigChangeDateTime. That raises
        /// ConfigChangedHandler and makes the next InitAndReturnInstance rebuild.
        /// </summary>
        public static void SaveLocalSiteSetting()
        {
            Log.Info("SaveLocalSiteSetting");
            var createConfigOperations   = ServiceLocator.ObjectFactory.Create<IFileService>();
            createConfigOperations.CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);
            dispenserLocal.WriteXml(DispenserConfigBase.ConfigFileName);
            createConfigOperations.GiveFullPermissionToEverybody(DispenserConfigBase.ConfigFileName);
            LastConfigChangeDateTime = DateTime.Now;
        }

        /// <summary>
        /// Gets or sets LastConfigChangeDateTime
        /// </summary>
        public static DateTime LastConfigChangeDateTime
        {
            get => lastConfigChangeDateTime;

            set
            {
                // An equal value is ignored, so subscribers are notified only on real changes.
                if (value.Equals(lastConfigChangeDateTime)) return;
                lastConfigChangeDateTime = value;
                if (ConfigChangedHandler != null)
                    ConfigChangedHandler(null, null);
            }
        }

        /// <summary>
        /// Set when the type is initialized, so it is already later than the unset
        /// lastInstanciation on the first call.
        /// </summary>
        private static DateTime lastConfigChangeDateTime = DateTime.Now;

        /// <summary>
        /// Applied only when CreateManualDispenseForm first builds the form.
        /// </summary>
        public bool ShowInTaskbar { get; set; }

        public void UpdateSavedRecipeWithProducedQuantities(ResultBO resultBo, SampleDS actualSampleDs)
        {
            // Goes to the driver of whichever machine was activated last.
            dispenseDriver.UpdateSavedRecipeWithProducedQuantities(resultBo, actualSampleDs);
        }

        /// <summary>
        /// Signature used to re-invoke PrintRecipeSync on a form's UI thread through
        /// Control.Invoke.
        /// </summary>
        public delegate void PrintRecipeSyncDelegate(object data);
    }
}
