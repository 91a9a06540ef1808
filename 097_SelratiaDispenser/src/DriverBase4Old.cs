using System;
using System.Collections;
using System.Collections.Generic;
using C5;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using System.Data;
using System.Windows.Forms;
using Selratia.Dispenser.UI;
using log4net;

namespace Selratia.Dispenser
{
	#region DriverBase4Old 
	/// <summary>
	/// DriverBase4Old. Base class for old drivers that doesn't fit to the new infrastructure.
	/// Implements some common stuff like event handling and threading
	/// </summary>
	public abstract class DriverBase4Old : DriverBase
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DriverBase4Old));
		private IngredientMapping ingredientMapping;
		protected DriverBase4Old() :
			base()
		{
		}
		#region virtual methods only concerning old sdk driver infrastructure
		/// <summary>
		/// Drivers have to implement this method, that is called when the driver gets the instruction to produce a recipe, but before dispensing
		/// </summary>
		/// <param name="row">The row contains all dispenser properties</param>
		/// <param name="canDataRow">The can to be assigned with the production data</param>
		/// <param name="result">The measurement result after full correction step; used to get volume, strength, fttd (if available) ...</param>
		/// <param name="sample">The recipe DataRow of the sample (color) that to be mixed traversed by pigment OIDs</param>
		/// <param name="pdRow">the associated production data row, used in weight/volume warnings</param>
		/// <param name="mapping">The pigment mapping</param>
		/// <returns>true=success; false otherwise</returns>
		public abstract bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping, TintingDS.ProductionDataRow pdRow);

		/// <summary>
		/// Sets a driver parameter.
		/// </summary>
		/// <param name="paramName">The name of the parameter driver must set</param>
		/// <param name="paramValue">The value of the parameter driver must set</param>
		/// <returns>True on success or false otherwise</returns>
		public abstract bool DriverParameters(string paramName, string paramValue);

		/// <summary>
		/// Dispenses the prepared recipe.
		/// </summary>
		/// <param name="multipleDispense">Whether several cans may be dispensed</param>
		/// <param name="printingRecipe">Whether the recipe is to be printed</param>
		/// <returns>The number of dispensed cans</returns>
		public abstract int DriverDispense(bool multipleDispense, out bool printingRecipe);

		/// <summary>
		/// Runs the maintenance of the dispenser.
		/// </summary>
		/// <param name="row">The row contains all dispenser properties</param>
		/// <param name="mapping">The pigment mapping</param>
		/// <returns>true=success; false otherwise</returns>
		public abstract bool DriverMaintenance(DispenserDS.DispenserRow row, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping);

		/// <summary>
		/// Initializes the amount formatting with the given amounts.
		/// </summary>
		/// <param name="amounts">The amounts</param>
		/// <returns>true=success; false otherwise</returns>
		public abstract bool DriverInitializeFormatAmount(double[] amounts);
		#endregion virtual methods only concerning old sdk driver infrastructure

		#region DriverBase virtual methods impl.
		
		/// <summary>
		/// starts the initilal process after dispenser start for the sdk driver
		/// </summary>
		public bool StartDriverInit()
		{
			// The init done event is raised, and the driver unlocked, whether DriverOpen succeeded
			// or not.
			bool init = DriverOpen();
			FireOnInitDone(new OnInitDoneEventArgs(init));
			return init;
		}

		/// <summary>
		/// used to start the dispense jobs, when dispenser contains constant in reservoir and amounts in mixing chamber
		/// </summary>
		/// <param name="dispRow"></param>
		/// <param name="canDataRow"></param>
		/// <param name="result"></param>
		/// <param name="sample"></param>
		/// <param name="mapping"></param>
		/// <param name="pdRow"></param>
		/// <returns></returns>
		public bool DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow)
		{
			// Kept so that Canisters can later build the live mixer view from the mapping of the
			// last recipe.
			this.ingredientMapping = mapping;
			// The result of the abstract overload is reported to the caller.
			return this.DriverRecipe(dispRow, canDataRow, result, sample, mapping.GetOldDictionaryMapping(), pdRow);
		}

		/// <summary>
		/// starts the production progress
		/// </summary>
		public void StartDispense()
		{
			Log.Info("StartDispense()");
			//UI is lock during driver operation: user is not allowed to manipulate the stuff here
			int nachaFrames = -1;
			bool printingRecipe = false;
			// The return value is the number of dispensed cans. The out printing flag is read but
			// not passed on.
			nachaFrames = this.DriverDispense(true, out printingRecipe);
			Log.Info("StartDispense -> nrDispensedCans: " + nachaFrames);
			// Only a positive can count counts as success, so zero or a negative value reports
			// failure; the count goes with the event.
			this.FireOnDispenseDone(new OnDispenseDoneEventArgs(nachaFrames > 0, nachaFrames));
		}

		/// <summary>
		/// Starts maintenance
		/// </summary>
		/// <param name="row">DispenserRow: dispenser settings</param>
		/// <param name="mapping">IngredientMapping: used pigments</param>
		public bool StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping)
		{
			// The maintenance result goes only into the event; the method itself always returns
			// true.
			bool success = this.DriverMaintenance(row, mapping.GetOldDictionaryMapping());
			// jetzt das Event Maintenance Done versenden
			this.FireOnMaintenanceDone(new OnMaintenanceDoneEventArgs(success));
			return true;
		}

		/// <summary>
		/// Provides all informations needed to display the colorants in a live mixer for the UI level in one object.
		/// This is a rough implementation necessary to make TintomatRegloX live mixer available
		/// </summary>
		public virtual IList<Canister> Canisters
		{
			get
			{
				IList<Canister> canisters = new List<Canister>();

				// Empty until DriverRecipe has stored a mapping.
				if (ingredientMapping != null)
				{
					IList<string> canisterNames = new List<string>();
					foreach (DispenserDS.DispenserIngredientRow ingredientRow in ingredientMapping.GetOldDictionaryMapping().Values)
					{
						string ingredientName = ingredientRow.Code;
						// Several stations can share one colorant code; only the first one seen
						// makes a canister, so each code is listed once.
						if (!canisterNames.Contains(ingredientName))
						{
							canisterNames.Add(ingredientName);

							Canister canister = new Canister(ingredientName, ingredientName);
							// Starts full at 1000 / density. Density 1.25 gives 800 for both the
							// maximum and the current level. A density of 0 would give infinity.
							canister.MaximumLevel = 1000 / ingredientRow.Density;
							canister.CurrentLevel = 1000 / ingredientRow.Density;
							canister.Density = ingredientRow.Density;
							canisters.Add(canister);
						}
					}
				}

				return canisters;
			}
		}

		/// <summary>
		/// Sets the ingredients and their amount in ml in the exact order.
		/// </summary>
		/// <param name="ingrMapping"></param>
		/// <param name="sample"></param>
		public virtual void SetIngredients(IngredientMapping ingrMapping, SampleDS sample) { }

		/// <summary>
		/// optional here: for sdk driver share
		/// </summary>
		public virtual bool DriverOpen() { return true; }
		#endregion DriverBase virtual methods impl.
	}
	#endregion DriverBase4Old 
}
