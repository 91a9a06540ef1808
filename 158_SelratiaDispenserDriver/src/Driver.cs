/*
 * Drives a Dispenser2 component: StartDriverInit creates it, subscribes to its callbacks and
 * builds the DispenserForm that shows progress, dialogs and status text. Three kinds of state are
 * kept: the configuration dataset rebuilt from ConfigString, a per-machine state dataset loaded by
 * ModuleInit and saved by ModuleChange, and the recipe, mapping and dispenser row passed to
 * DriverRecipe or StartMaintenance. Dispense callbacks feed the form and the used-canister table,
 * while canister counters and smart purge dates live in the state dataset. Canister and machine
 * row lookups need both StartDriverInit and ModuleInit to have run, since they use the component's
 * id and the loaded state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Dispenser.Interfaces;
using Selratia.Dispenser.UI;
using Selratia.Domain.Constants;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using DRADETEC;
using log4net;

namespace Selratia.Dispenser.Driver
{
	public class Driver : DriverBase, IDispenserDriver
	{
		/// <summary>
		/// Base name of the state file; SaveDriverState appends .config, giving the same name
		/// LoadDriverState reads.
		/// </summary>
		private const string DriverName = ("DRADETEC");

		#region Fields

		private static readonly ILog Log = LogManager.GetLogger("DRADETEC.Driver");
		/// <summary>
		/// Canister counters and machine purge dates; null until ModuleInit calls LoadDriverState,
		/// and changes stay in memory until SaveDriverState writes them.
		/// </summary>
		private DriverStateDS driverStateDS;
		/// <summary>
		/// Last component id reported for each canister by dispense progress; a later report for
		/// the same canister overwrites the earlier one.
		/// </summary>
		private readonly IDictionary<string, string> usedCanister = new Dictionary<string, string>();
		private readonly IDictionary<string, DRADETEC.Ingredient2> canisterIngredientsMapping = new Dictionary<string, DRADETEC.Ingredient2>();
		/// <summary>
		/// Maps a component id to the ids it is split into; RemainingAmounts sums the remainders of
		/// those ids when the plain id is not in the job.
		/// </summary>
		private readonly IDictionary<string, List<string>> ingredientComponentMapping = new Dictionary<string, List<string>>();
		private readonly string[] canisterSplitKeys = {"_1", "_2", "_3", "_4", "_5", "_6", "_7", "_8", "_9"};
		#endregion

		#region Properties

		/// <summary>
		/// Returns the dictionary itself, not a copy, so entries a caller adds are seen by this
		/// driver.
		/// </summary>
		public IDictionary<string, DRADETEC.Ingredient2> GetCanisterIngredientsMapping()
		{
			return canisterIngredientsMapping;
		}

		public string[] GetCanisterSplitKeys()
		{
			return canisterSplitKeys;
		}

		public string DisplayName
		{
			get
			{
				return GetLiteral("DISPLAY_NAME");
			}
		}

		/// <summary>
		/// Setting the string reparses it at once; an empty or unreadable string yields the default
		/// configuration.
		/// </summary>
		public string ConfigString { get { return configString; }
			set
			{
				configString = value; RebuildConfiguration();
			}
		}

		#endregion

		/// <summary>
		/// The form edits the configuration dataset in place: on OK the edited dataset is
		/// serialized back into configString, and on any other result RebuildConfiguration reparses
		/// the old string, discarding the edits.
		/// </summary>
		public void ConfigurationForm(IDispenserDriver driver)
		{
			var configForm = new ConfigurationForm(configuration);
			if (configForm.ShowDialog() == DialogResult.OK)
			{
				var configStringWriter = new StringWriter();
				configuration.WriteXml(configStringWriter);
				configString = configStringWriter.ToString();
			}
			else
			{
				RebuildConfiguration();
			}

			configForm.Dispose();
		}

		/// <summary>
		/// Hides the base member; builds the default configuration when none exists yet, for
		/// example before ConfigString is first set.
		/// </summary>
		public new DataSet GetConfiguration()
		{
			if (configuration == null)
			{
				CreateDefaultConfiguration();
			}

			return configuration;
		}

		#region dispose

		#region IDisposable Members

		/// <summary>
		/// Disposing only asks the component to shut down; see Shutdown.
		/// </summary>
		public void Dispose()
		{
			Shutdown();
		}

		#endregion

		#endregion dispose

		/// <summary>
		/// Loads the saved state; must precede any call that reads canister or machine rows.
		/// </summary>
		public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
		{
			LoadDriverState();
			return true;
		}

		/// <summary>
		/// Writes the state of the driver being left, so counters and purge dates survive a driver
		/// change.
		/// </summary>
		public bool ModuleChange(IDispenserDriver previousDriver)
		{
			SaveDriverState();
			return true;
		}

		#region driver state

		private void LoadDriverState()
		{
			// Same file SaveDriverState writes; a missing file leaves an empty state dataset whose
			// rows are then created on demand.
			var fileName = Path.Combine(ColibriPaths.Instance.ConfigurationPath, "DRADETEC.config");
			driverStateDS = new DriverStateDS();
			if (File.Exists(fileName))
			{
				driverStateDS.ReadXml(fileName);
				// Marks the loaded rows as unchanged so they do not count as new additions.
				driverStateDS.AcceptChanges();
			}
		}

		internal void SaveDriverState()
		{
			var fileName = Path.Combine(ColibriPaths.Instance.ConfigurationPath, DriverName + ".config");
			var fileService = ObjectFactory.Create<IFileService>();
			// The directory is created before writing because WriteXml does not create missing
			// folders; file permissions can only be set once the file exists.
			fileService.CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);
			driverStateDS.WriteXml(fileName);
			fileService.GiveFullPermissionToEverybody(fileName);
		}

		internal void UpdateLastSmartPurgeDate()
		{
			// Changes only the in-memory machine row; SaveDriverState must run for it to persist.
			// NextSmartPurge counts from this time.
			GetMachineRow().LastSmartPurge = DateTime.Now;
		}

		#endregion

		/// <summary>
		/// The DRADETEC dispenser
		/// </summary>
		public Dispenser2 DradetecDispenser { [DebuggerStepThrough] get { return dradetecDispenser; } }

		/// <summary>
		/// See <see cref="IDispenserDriver"/>
		/// </summary>
		public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
		{
			// Only Solid and SOLVENT formulations are accepted; PIGMENT and every other type are
			// refused.
			switch (formulationType)
			{
				// Grit, Metallic, Mother and Sparkle (types of another version) are refused as the default is.
				case FORMULATION_TYPE.PIGMENT:
					return false;
				case FORMULATION_TYPE.Solid:
				case FORMULATION_TYPE.SOLVENT:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The canisters of the dispenser
		/// </summary>
		public IList<Canister> Canisters
		{
			get
			{
				// Without a component the result is null, not an empty list.
				if (dradetecDispenser == null)
				{
					return null;
				}

				// Each read builds fresh DradetecCanister snapshots, so levels are current at the
				// call but do not update afterwards.
				var canisters = new List<Canister>(dradetecDispenser.CanisterCount);
				for (var i = 0; i < dradetecDispenser.CanisterCount; i++)
				{
					Canister canister = new DradetecCanister(dradetecDispenser.GetCanisterByIndex(i));
					canisters.Add(canister);
				}

				return canisters;
			}
		}

		private void DispenserForm_FormClosingHandler(object sender, FormClosingEventArgs formClosingEventArgs)
		{
			// Closing the window by any route, DriverClose included, releases the dispenser lock.
			Unlock();
		}

		#region Dradetec Events

		static void DradetecDispenser_OnLogEntry(string text)
		{
			// Exceptions are caught here and in the other component callbacks so they are reported
			// through the fatal-error box instead of propagating into the component's event call.
			try
			{
				Log.Info("DRADETEC Driver Log: "+text);
				//Most of the logs are technical, so in this example we store them only in a log file. This procedure will not be called to often.
			}
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

		void DradetecDispenser_OnDialogClose(int dialogId)
		{
			try
			{
				Dialogs.DialogClose(dialogId);
			}
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

		/// <summary>
		/// Logs every dialog request, then hands it to Dialogs together with the buttons the
		/// component passed.
		/// </summary>
		void DradetecDispenser_OnDialogShow(int dialogId, int msgId, string msgText, ref object buttons, TMessageIcon icon)
		{
			try
			{
				Log.Info("DradetecDispenser_OnDialogShow " + dialogId + "/" + msgId + "/" + msgText + "/" + buttons + "/" + icon);
				Dialogs.DialogShow(dialogId, msgId, msgText, buttons, icon);
			}
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

		private Dialogs dialogs;
		private DispenserForm dispenserForm;
		private DispenserDRADETECDriverDS configuration;
		private string configString;
		/// <summary>
		/// Created on first use and bound to the component present at that moment.
		/// </summary>
		private Dialogs Dialogs
		{
			get
			{
				if (dialogs == null)
					dialogs = new Dialogs(dradetecDispenser);
				return dialogs;
			}
		}

		#endregion

		#region IDispenserDriver Members

		/// <summary>
		/// Opens the DRADETEC machine through its component, listens to its events and prepares its
		/// window. When the component cannot be created (not installed, no machine) init is reported
		/// as failed.
		/// </summary>
		public bool StartDriverInit()
		{
			try
			{
				// A COMException here is logged and reported with its error code through
				// FireOnInitDone, and init returns false.
				dradetecDispenser = new Dispenser2();
			}
			catch (COMException ex)
			{
				Log.Error(ex.Message, ex);
				FireOnInitDone(new OnInitDoneEventArgs(false, ex.ErrorCode, ex.Message));
				return false;
			}
			dradetecDispenser.OnLogEntry += DradetecDispenser_OnLogEntry;
			dradetecDispenser.OnDialogShow += DradetecDispenser_OnDialogShow;
			dradetecDispenser.OnDialogClose += DradetecDispenser_OnDialogClose;
			dradetecDispenser.OnDispenseProgress += Dispenser_OnDispenseProgress;
			dradetecDispenser.OnPrepareDispenseDone += DradetecDispenser_OnPrepareDispenseDone;
			dradetecDispenser.OnFinishDispenseDone += DradetecDispenser_OnFinishDispenseDone;
			dradetecDispenser.OnCanisterWarningLevel += Dispenser_OnCanisterWarningLevel;
			dradetecDispenser.OnCanisterEmpty += Dispenser_OnCanisterEmpty;
			// Removed again in its own handler, so one notification triggers the component
			// shutdown once.
			ShutDownNotifier.ShuttingDown += ShutDownNotifier_ShuttingDown;
			// The form receives both this driver and the component; UpdateAll fills it before
			// success is reported.
			dispenserForm = new DispenserForm { Driver = this, DradetecDispenser = dradetecDispenser };
			dispenserForm.FormClosing += DispenserForm_FormClosingHandler;
			dispenserForm.UpdateAll();
			FireOnInitDone(new OnInitDoneEventArgs(true));
			return true;
		}

		/// <summary>
		/// Without a DRADETEC machine the dispense is refused. The component calls that hand a job to
		/// the machine are not in this tree (README), so a connected machine is not driven either.
		/// </summary>
		public void StartDispense()
		{
			if (dradetecDispenser == null)
			{
				FireOnDispenseDone(new OnDispenseDoneEventArgs(false));
				return;
			}
			throw new NotSupportedException("The DRADETEC dispense job calls are not available.");
		}

		public bool DriverClose()
		{
			// Unlocks first; closing the form then fires DispenserForm_FormClosingHandler, which
			// unlocks as well.
			Unlock();
			dispenserForm.Close();
			return true;
		}

		void ShutDownNotifier_ShuttingDown(object sender, EventArgs e)
		{
			// Unsubscribes before disposing so a later notification cannot start the shutdown
			// again.
			ShutDownNotifier.ShuttingDown -= ShutDownNotifier_ShuttingDown;
			Dispose();
		}

		void Shutdown()
		{
			// Without a component there is nothing to stop; shutdown errors are only logged, so
			// disposal does not throw from here.
			if (dradetecDispenser != null)
			{
				try
				{
					dradetecDispenser.StartShutdown();
				}
				catch (Exception ex)
				{
					Log.Error(ex.Message, ex);
				}
			}
		}

		/// <summary>
		/// Zuordnung Ingredienten des Farbmittels auf Flasche.
		/// </summary>
		/// <param name="sample">Sample</param>
		public void SetIngredients(IngredientMapping anIngredientMapping, SampleDS sample)
		{
			dispenserForm.SetIngredients(anIngredientMapping, sample);
		}

		public bool StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping ingMapping)
		{
			// Row and mapping are stored even when the call then fails, replacing those of an
			// earlier recipe.
			dispenserRow = row;
			ingredientMapping = ingMapping;
			if (dradetecDispenser != null)
			{
				// Returns false without a component or when the lock cannot be taken; otherwise
				// the window is shown without a sample and the lock is released right after.
				if (Lock())
				{
					dispenserForm.SetIngredients(ingMapping, null);
					ShowWindow();
					Unlock();
					return true;
				}
				return false;
			}

			return false;
		}

		public bool DriverClear()
		{
			return true;
		}

		/// <summary>
		/// The driver settings to work with
		/// </summary>
		/// <param name="row">The dispenser settings row</param>
		public bool DriverSettings(DispenserDS.DispenserRow row)
		{
			dispenserRow = row;
			return true;
		}

		/// <param name="row">The row with the dispenser information</param>
		public bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow canData, ResultDS result, SampleDS sample, IngredientMapping ingMapping, TintingDS.ProductionDataRow pdRow)
		{
			// Row, sample and mapping are taken over only when a component exists; the result just
			// reports whether one does.
			var result1 = dradetecDispenser != null;
			if (result1)
			{
				dispenserRow = row;
				sampleDS = sample;
				ingredientMapping = ingMapping;
				ShowWindow();
			}

			return result1;
		}
		#endregion

		#region private

		private void ShowWindow()
		{
			// A minimized window is restored first so Activate brings it forward at normal size.
			if (dispenserForm.WindowState == FormWindowState.Minimized)
			{
				dispenserForm.WindowState = FormWindowState.Normal;
			}
			dispenserForm.Visible = true;
			dispenserForm.Activate();
		}

		/// <summary>
		/// Recipe of the current job, set by DriverRecipe; RemainingAmounts works on a copy of it.
		/// </summary>
		private SampleDS sampleDS;
		private IngredientMapping ingredientMapping;
		private Dispenser2 dradetecDispenser;

		/// <summary>
		/// Uses the first configuration row's tolerance as the ingredient's minimum amount; a null
		/// or zero tolerance leaves the component's value untouched. Example: tolerance 0.05 sets
		/// MinimumAmount to 0.05.
		/// </summary>
		private void AddMinimalAmount(IIngredient2 ingredient)
		{
			var configRow = configuration.Configuration[0];
			var tolerance = configRow.IsToleranceNull() ? 0 : configRow.Tolerance;
			if (Math.Abs(tolerance) > Double.Epsilon) {
				ingredient.MinimumAmount = tolerance;
			}
		}

		/// <summary>
		/// Prepare and finish results are only logged; nothing else reacts to them.
		/// </summary>
		private void DradetecDispenser_OnFinishDispenseDone(int resultCode, string errorText, string errorSource)
		{
			Log.Info("DRADETEC Driver DradetecDispenserOnOnFinishDispenseDone result: " + resultCode + "/" + errorText + "/" + errorSource);
		}

		private void DradetecDispenser_OnPrepareDispenseDone(int resultCode, string errorText, string errorSource)
		{
			Log.Info("DRADETEC Driver DradetecDispenserOnOnPrepareDispenseDone result: " + resultCode + "/" + errorText + "/" + errorSource);
		}

		private void Dispenser_OnCanisterWarningLevel(string canisterId)
		{
			// Shows a localized warning naming the canister in the form's status text; unlike the
			// empty event, it is not logged.
			var txt = literals.GetLiteral("LEVEL_IN_CANISTER_BELOW_WARNING_LEVEL", canisterId);
			dispenserForm.StatusText = txt;
		}

		private void Dispenser_OnCanisterEmpty(string canisterId)
		{
			Log.Info("DRADETEC Dispenser_OnCanisterEmpty result: " + canisterId);
			var txt = literals.GetLiteral("CANISTER_EMPTY", canisterId);
			dispenserForm.StatusText = txt;
		}

		#region driver state

		/// <summary>
		/// Adds the amount to both DispensedLiters and TotalDispensedLiters and stamps LastUsage;
		/// an unknown canister gets a new row first. Example: 0.25 added to 1.5 and 40 gives 1.75
		/// and 40.25.
		/// </summary>
		internal void AddProducedLiters(string canisterId, double amountLiter)
		{
			var canisterRow = GetCanisterRow(canisterId);
			canisterRow.DispensedLiters += amountLiter;
			canisterRow.TotalDispensedLiters += amountLiter;
			canisterRow.LastUsage = DateTime.Now;
		}

		/// <summary>
		/// Builds a copy of the current recipe in which each solid row's FormulationConcentration
		/// holds what is still to dispense, with the original kept in FormulationConcentration_1.
		/// Returns null when the total left is below 0.000001, otherwise the copy with its changes
		/// accepted.
		/// </summary>
		private SampleDS RemainingAmounts {
			get {
				var remainingAmount = 0d;
				var remainingSample = new SampleDS();
				try
				{
					// A merge that breaks constraints is logged, and the partly filled copy is
					// used anyway.
					remainingSample.Merge(sampleDS);
				}
				catch (ConstraintException ex) {
					Log.Warn("copy of original recipe for remaining amounts calculation -> constraint exception", ex);
					Log.Warn("go on anyway!");
				}
				var stringBuilder = new StringBuilder();
				foreach (var sampleDsSolidRecipeRow in remainingSample.SolidRecipe) {
					sampleDsSolidRecipeRow.FormulationConcentration_1 = sampleDsSolidRecipeRow.FormulationConcentration;
					var ingredientRow = ingredientMapping.GetDispenserIngredientRow(sampleDsSolidRecipeRow.Ingredient_OID);
					// An unmapped ingredient cannot be dispensed: its whole amount counts toward
					// the total, and its row keeps the full concentration.
					if (ingredientRow == null) {
						remainingAmount += sampleDsSolidRecipeRow.FormulationConcentration;
						Log.Warn("Not dispensable amount: " + sampleDsSolidRecipeRow.IngredientName + ": " + sampleDsSolidRecipeRow.FormulationConcentration);
						continue;
					}
					if (ingredientRow.IngredientDispenseType == (int)IngredientDispenseType.Regular) {
						// The mapping's Code is the component id when set, else the ingredient
						// name.
						var ingredientComponentId = (ingredientRow.Code.Length > 0) ? ingredientRow.Code : sampleDsSolidRecipeRow.IngredientName;
						var ingredient2 = GetIngredientByComponentId(dradetecDispenser, ingredientComponentId);
						var remainingOld = 0d;
						// When the id is not in the job, the remainders of its split ids are
						// summed; two split ids left at 0.3 and 0.1 give 0.4. An id with no match
						// anywhere counts as 0.
						if (ingredient2 == null) {
							List<string> split;
							if (ingredientComponentMapping.TryGetValue(ingredientComponentId, out split)) {
								foreach (var s in split) {
									ingredient2 = GetIngredientByComponentId(dradetecDispenser, s);
									if (ingredient2 != null) {
										remainingOld += GetRemainingAmount(ingredient2);
									}
								}
							}
						}
						else {
							remainingOld = GetRemainingAmount(ingredient2);
						}

						sampleDsSolidRecipeRow.FormulationConcentration = remainingOld;
						remainingAmount += remainingOld;
						stringBuilder.Append(ingredientComponentId).Append(" ").Append(remainingOld).Append('\n');
						
						if (remainingOld > 1e-10)
						{
							Log.Info("remainingAmount: " + ingredientComponentId + ": " + remainingOld);
						}
					}
					else if (ingredientRow.IngredientDispenseType == (int)IngredientDispenseType.Dummy) {
						sampleDsSolidRecipeRow.FormulationConcentration = 0;
					}
				}

				// When every remainder is 0, null tells callers nothing is left to dispense.
				if (remainingAmount < 0.000001) {
					remainingSample = null;
				}
				else
				{
					Log.Info("DRADETEC remaining amount > 0! " + remainingAmount + " -> commit changes\n" + stringBuilder);
					remainingSample.AcceptChanges();
				}

				return remainingSample;
			}
		}

		private static double GetRemainingAmount(IIngredient2 ingredient2) {
			// Only a shortfall counts as a remainder; overdosing gives 0: preferred 5,
			// dispensed 5.2 gives 0.
			return Math.Max(0d, ingredient2.PreferredAmount - ingredient2.DispensedAmount);
		}

		/// <summary>
		/// Linear scan of the current dispense job; the first ingredient whose ComponentId equals
		/// the id exactly, case-sensitively, is returned, and null when none does.
		/// </summary>
		internal static Ingredient2 GetIngredientByComponentId(Dispenser2 dradetecDispenser, string componentId)
		{
			for (var i = 0; i < dradetecDispenser.DispenseJob.IngredientCount; i++) {
				var ingredient2 = dradetecDispenser.DispenseJob.GetIngredientByIndex(i);
				if (ingredient2.ComponentId == componentId) {
					return ingredient2;
				}
			}
			return null;
		}

		#endregion

		private void Dispenser_OnDispenseProgress(int ingredientIndex, string ingredientComponentId, double amountDispensed, TAmountUnit amountDispensedUnit, string canisterId, bool completed)
		{
			Log.Info("DRADETEC Dispenser_OnDispenseProgress ingredientComponentId: " + ingredientComponentId + "/completed:" + completed + " (amountDispensed " + amountDispensed + " " + amountDispensedUnit + " canisterId " + canisterId + ")");
			// Thread.Name can be set only once, so it is set only while still empty; this labels
			// the component's callback thread.
			if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
			{
				Thread.CurrentThread.Name = "DRADETECDispenser";
			}
			dispenserForm.OnDispenseProgress(ingredientIndex, ingredientComponentId, amountDispensed, amountDispensedUnit, canisterId, completed);
			usedCanister[canisterId] = ingredientComponentId;
		}

		/// <summary>
		/// Finds the row by dispenser id and canister id and adds a new one when missing, so
		/// callers never receive null.
		/// </summary>
		internal DriverStateDS.CanisterRow GetCanisterRow(string canisterId)
		{
			var canisterRow = driverStateDS.Canister.FindByDispenserIdCanisterId(dradetecDispenser.Id, canisterId);
			if (canisterRow == null)
			{
				canisterRow = (DriverStateDS.CanisterRow)driverStateDS.Canister.AddCanisterRow(dradetecDispenser.Id, canisterId, DateTime.MinValue, DateTime.Now, 0, 0);
			}
			return canisterRow;
		}
		/// <summary>
		/// Same find-or-add for the machine row; NextSmartPurge treats a LastSmartPurge of
		/// DateTime.MinValue as no purge recorded.
		/// </summary>
		internal DriverStateDS.MachineRow GetMachineRow()
		{
			var machineRow = driverStateDS.Machine.FindByDispenserId(dradetecDispenser.Id);
			if (machineRow == null)
			{
				machineRow = (DriverStateDS.MachineRow)driverStateDS.Machine.AddMachineRow(dradetecDispenser.Id, DateTime.MinValue);
			}
			return machineRow;
		}

		/// <summary>
		/// Grams are divided by density; any other unit is returned unchanged. Example: 120 grams
		/// at density 1.2 gives 100.
		/// </summary>
		internal static double GetAmountInLiter(double amount, double density, TAmountUnit amountDispensedUnit)
		{
			if (amountDispensedUnit == TAmountUnit.auGrams)
			{
				amount = amount / density;
			}
			return amount;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// ResourceManager erzeugen
		/// </summary>
		public Driver()
		{
			// Literals come from this assembly's TextRes resources; configuration stays null until
			// ConfigString is set or GetConfiguration is called.
			resManager = new ResourceManager("Selratia.Dispenser.Driver.TextRes", Assembly.GetExecutingAssembly());
			SUPPLIER_NAME = "Fast & Fluid";
			DISPENSER_MODEL = "DRADETEC Dispenser";
			configuration = null;
		}

		#endregion

		#region Configuration

		private void CreateDefaultConfiguration()
		{
			configuration = new DispenserDRADETECDriverDS();

			// One row with an empty path and the values 12, 180, 200 and 0, which are also the
			// defaults ValidateConfiguration fills into null columns.
			configuration.Configuration.AddConfigurationRow("", 12, 180, 200, 0);
		}

		public static void ValidateConfiguration(DispenserDRADETECDriverDS configurationDS)
		{
			// Only the first row is checked; a dataset with no rows throws here, which the catch
			// in RebuildConfiguration turns into the defaults.
			var row = configurationDS.Configuration[0];
			if (row.IsDRADETECConfigurationPathNull())
				row.DRADETECConfigurationPath = "";
			if (row.IsToleranceNull())
				row.Tolerance = 0;
			if (row.IsSmartPurgeIntervallHoursNull())
				row.SmartPurgeIntervallHours = 12;
			if (row.IsCanisterMaintenanceIntervallDaysNull())
				row.CanisterMaintenanceIntervallDays = 180;
			if (row.IsCanisterMaintenanceLitresNull())
				row.CanisterMaintenanceLitres = 200;
		}

		private void RebuildConfiguration()
		{
			if (configuration != null)
			{
				// The old dataset is dropped before reading, so a failed read ends in defaults
				// rather than the previous settings.
				configuration.Dispose();
				configuration = null;
			}

			if (!string.IsNullOrEmpty(configString))
			{
				var sr = new StringReader(configString);
				configuration = new DispenserDRADETECDriverDS();
				try
				{
					// A read that fails part-way is discarded, since CreateDefaultConfiguration
					// replaces the whole dataset.
					configuration.ReadXml(sr);
					ValidateConfiguration(configuration);
				}
				catch
				{
					//if there is a problem with the configuration, it is rebuilded to default settings.
					CreateDefaultConfiguration();
				}
			}
			else
			{
				CreateDefaultConfiguration();
			}
		}

		#endregion
		internal bool NeedSmartPurge
		{
			get
			{
				// A purge is due once the current time reaches NextSmartPurge; with no purge
				// recorded, NextSmartPurge is the current time, so a purge is due at once.
				return DateTime.Now.CompareTo(NextSmartPurge) >= 0;
			}
		}

		internal DateTime LastSmartPurge
		{
			get
			{
				return GetMachineRow().LastSmartPurge;

			}
		}

		internal DateTime NextSmartPurge
		{
			get
			{
				var machineRow = GetMachineRow();
				var configurationRow = configuration.Configuration[0];
				// Example: a last purge at 08:00 with 12 hours gives 20:00, so NeedSmartPurge is
				// false at 19:59 and true from 20:00.
				var smartPurgeIntervallHours = configurationRow.SmartPurgeIntervallHours;
				var lastSmartPurge = machineRow.LastSmartPurge;
				if (lastSmartPurge == DateTime.MinValue)
					return DateTime.Now;
				return lastSmartPurge.AddHours(smartPurgeIntervallHours);
			}
		}
	}
}
