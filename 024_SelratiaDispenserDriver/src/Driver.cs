using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Dispenser.Driver.UniversalBatchingSystemItems;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using log4net;
using log4net.Util;
using Selratia.Biz.Datasets;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Spectrometer.Abstractions.Constants;



namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// Builds a batching-system recipe from the last computed result, scales every driver-dispensed
	/// ingredient to a share of the total and writes it, with target and actual reflectance, to the
	/// configured recipe file.
	/// </summary>
	public class Driver : DriverBase4Old, IDispenserDriver, IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Driver));
		private UniversalBatchingSystemDriverDS _configuration;
		private string _configString;
		private TintingDS.CanDataRow _canDataRow;
		private TintingDS.ProductionDataRow _productionDataRow;
		private SampleDS _sample;
		private ResultDS _result;
		IDictionary<Guid, DispenserDS.DispenserIngredientRow> _mapping;
		/// <summary>
		/// Every line of the recipe file ends with CR LF, built from these two characters.
		/// </summary>
		private const char Cr = (char)0x0D;
		private const char Lf = (char)0x0A;
		public const char Tab = (char)0x09;
		private SampleImpl sampleImpl;
		private readonly string lineBreak = $"{Cr}{Lf}";

		#region Constructor

		public Driver()
		{
			resManager = new ResourceManager("Colibri.Dispenser.Driver.TextRes", Assembly.GetExecutingAssembly());
			SUPPLIER_NAME = "Cyvavo";
			DISPENSER_MODEL = "Universal Batching System Driver dispenser";
			_configuration = null;
		}

		#endregion
		
		#region Properties: DisplayName, ConfigString

		public string DisplayName => resManager.GetString("DISPLAY_NAME");

		/// <summary>
		/// Setting this always rebuilds the configuration dataset, so a stored string takes effect
		/// at once.
		/// </summary>
		public string ConfigString
		{
			get => _configString;
			set
			{
				_configString = value;
				RebuildConfiguration();
			}
		}

		#endregion
        
		#region Methodes :   ConfigurationForm
		
		/// <summary>
		/// On OK the edited dataset is kept and serialised back into the stored string; on cancel
		/// it is rebuilt from that string, which drops the dialog's edits.
		/// </summary>
		public void ConfigurationForm(IDispenserDriver _driver)
		{
			ConfigurationForm dialog = new ConfigurationForm(_configuration);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				StringWriter writer = new StringWriter();
				_configuration.WriteXml(writer);
				_configString = writer.ToString();
			}
			else
				this.RebuildConfiguration();
		}
		#endregion

		#region Methodes :   GetConfiguration
		
		/// <summary>
		/// Gets the driver configuration, creating a default one when none exists.
		/// </summary>
		/// <returns></returns>
		public DataSet GetConfiguration()
		{
			if (_configuration == null)
				CreateDefaultConfiguration();

			return this._configuration;
		}
		#endregion

		#region IDispenserDriver Members
		
		public void Dispose() {} // Driver class holds no resources   
		
		/// <summary>
		/// Returns true when no initialization is needed.
		/// </summary>
		/// <param name="alreadyInitializedDriver"></param>
		/// <returns></returns>
		public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
		{
			return true;
		}

		/// <summary>
		/// Returns true when no changes in configuration is needed.
		/// </summary>
		/// <param name="previousDriver"></param>
		/// <returns></returns>
		public bool ModuleChange(IDispenserDriver previousDriver)
		{
			return true; // currently no initializations needed 
		}
		/// <summary>
		/// Asks the driver if the given formulation type is supported.
		/// </summary>
		/// <param name="formulationType"></param>
		/// <returns>True if the formulation type is supported.</returns>
		public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
		{
			// Only FACTOR, ML100G and PARTS are accepted; every other type, including unknown
			// ones, is refused.
			switch (formulationType)
			{
				// ML, MG, GRAMPERKG and GRAMPERLITER (another version's names) were refused here, as the default does.
				case FORMULATION_TYPE.FACTOR:
				case FORMULATION_TYPE.LIQUID:
				case FORMULATION_TYPE.PARTS:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// This dispenser is capable of support unlimted number of cans.
		/// </summary>
		public int MaxNumberOfCans => int.MaxValue;

		/// <summary>
		/// Reports a successful opening of the driver through the callback on the control's thread.
		/// </summary>
		public void DriverOpen(Control callbackControl, UsefulDelegates.VoidBoolCallback callback)
		{
			// BeginInvoke posts the call to the control's thread and returns at once; it always
			// reports success.
			callbackControl.BeginInvoke(callback, new object[] { true });
		}

		public bool DriverClose()
		{
			return true;
		}

		/// <summary>
		/// Used to know if call a drivermaintance o skip it based on maintenance interval calculations
		/// </summary>
		/// <returns>bool</returns>
		public override bool DriverIsMaintenanceAvailable()
		{
			return false;
		}

		public override bool DriverMaintenance(DispenserDS.DispenserRow row, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping)
		{
			log.Info("UniversalBatchingSystemDispenser: DriverMaintenance");
			int inputIngredientOrder = 1;
			string inputIngredientCode = string.Empty;
			double inputAmount = 0.0d;
			var driverConfigorationRow = _configuration.Configuration[0];
			if (inputIngredientOrder == 1 && inputAmount != 0.0d)
			{
				UniversalBatchingSystemRecipe universalBatchingSystemRecipe = new UniversalBatchingSystemRecipe();
				universalBatchingSystemRecipe.RecipeId = "Color";
				universalBatchingSystemRecipe.AssortmentId = "ColorantSet";
				universalBatchingSystemRecipe.Components.Add(new Component() { Id = inputIngredientCode, PartQuantity = inputAmount });
				CreateFormulaFile(false, universalBatchingSystemRecipe);
			}
			return true;
		}

		public bool DriverClear()
		{
			return true;
		}

		public bool DriverSettings(DispenserDS.DispenserRow row)
		{
			dispenserRow = row;

			return true;
		}

		/// <summary>
		/// Only stores the arguments; DriverDispense reads them later, so this must run before it.
		/// </summary>
		public override bool DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping, TintingDS.ProductionDataRow pdRow)
		{
			dispenserRow = dispRow;
			_canDataRow = canDataRow;
			_result = result;
			_sample = sample;
			_mapping = mapping;
			_productionDataRow = pdRow;
			return true;
		}

		/// <summary>
		/// No parameters are needed by this driver.
		/// </summary>
		/// <param name="paramName">Parameter</param>
		/// <param name="paramValue">Parameter value</param>
		/// <returns>True</returns> 
		public override bool DriverParameters(string paramName, string paramValue)
		{
			return true;
		}

		/// <summary>
		/// Start dispensing: writes the recipe file for the batching system.
		/// </summary>
		/// <returns>Number of dispenses, 0 on failure</returns>
		public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
		{
			// Returns the number of dispenses, or 0 after showing an error.
			log.Info("Universal Batching System driver: DriverDispense()");
			int result = 0;
			printingRecipe = false;
			StringBuilder infoDispense = new StringBuilder(200);

			bool missingIngredientCode = false;
			string missingIngredients = "";

			string errMsg = string.Empty;
			// in case of full manual dispensing
			if (_result == null && _sample.SolidRecipe.Count > 0)
			{
				errMsg = literals.GetLiteral("MANUAL_DISPENSING_NOT_SUPPORTED");
				log.Warn("Universal Batching System driver: DriverDispense() -> errMsg: " + errMsg);
				MessageBox.Show(errMsg);
				return result;
			}

			// in case of repair order hast got no result
			if (_result == null)
			{
				errMsg = literals.GetLiteral("NOTHING_TO_DISPENSE");
				log.Warn("Universal Batching System driver: DriverDispense() -> errMsg: " + errMsg);
				MessageBox.Show(errMsg);
				return result;
			}

			// use last recipe matching the target sample
			ResultDS.ResultRow resultRow = _result.Result.Last();

			UniversalBatchingSystemRecipe universalBatchingSystemRecipe = new UniversalBatchingSystemRecipe();

			universalBatchingSystemRecipe.IsCorrection = false;
			universalBatchingSystemRecipe.RecipeId = resultRow.Name;

			universalBatchingSystemRecipe.RecipeInfo = resultRow.ColorantsetName;
			universalBatchingSystemRecipe.CreationDate = resultRow.CreationDate;
			universalBatchingSystemRecipe.UseLeftovers = false;

			IUnitHelper unitHelper = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUnitHelper>();
			// Factor from the can's dosage unit to millilitres, applied to every ingredient amount
			// below.
			double unitConversionFactor = unitHelper.UnitConversionFactor(_canDataRow.DosageUnitEnum, DOSAGE_UNIT.MILLI_LITER);
			bool mlPerKgDosage = _canDataRow.DosageUnitEnum == DOSAGE_UNIT.MILLI_LITER;

			universalBatchingSystemRecipe.AssortmentId = resultRow.ColorantsetName;
			universalBatchingSystemRecipe.AssortmentInfo = resultRow.ColorantSet.ToString();

			SampleBO targetSampleImpl = Samples.GetSample(resultRow.Target_Sample_OID);
			universalBatchingSystemRecipe.MeasValue.MeasurementCondition = MeasuringCondition(targetSampleImpl);
			universalBatchingSystemRecipe.MeasValue.Remission = GetReflectanceValues(targetSampleImpl);

			universalBatchingSystemRecipe.ActRecipe.Remission = GetReflectanceValues(_sample);
			universalBatchingSystemRecipe.ActRecipe.MeasurementCondition = MeasuringCondition(_sample);

			sampleImpl = new SampleImpl(_sample.Sample[0].Sample_OID);
			universalBatchingSystemRecipe.InkFilmThickness = sampleImpl.Thickness;
			universalBatchingSystemRecipe.WeightPerArea = 1.0;

			// Density enters the conversion only for ML100G; all other types use 1.
			bool dosePerVolume = unitHelper.GetFormulationTypeFromDosageUnit(_canDataRow.DosageUnitEnum) == FORMULATION_TYPE.LIQUID;
			double totalFormulation = 0.0d;
			foreach (SampleDS.SolidRecipeRow solidRecipieRow in _sample.SolidRecipe)
			{
				// Amounts of 0.00001 or less are skipped and logged; they add nothing to the total
				// and are neither listed nor written.
				if (solidRecipieRow.FormulationConcentration > 0.00001d)
				{
					if (_mapping.ContainsKey(solidRecipieRow.Ingredient_OID))
					{
						DispenserDS.DispenserIngredientRow dispenserIngredientRow = _mapping[solidRecipieRow.Ingredient_OID];
						double density = 1.0d;
						if (dosePerVolume)
							density = dispenserIngredientRow.Density;

						// Overwrites the sample's own rows, so later readers of the sample see the
						// converted values.
						solidRecipieRow.FormulationConcentration = unitConversionFactor * solidRecipieRow.FormulationConcentration * density;
						// The ML dosage unit gets a further factor of 1000 on top of the unit
						// conversion.
						if(mlPerKgDosage)
							solidRecipieRow.FormulationConcentration = solidRecipieRow.FormulationConcentration * 1000.0;
						solidRecipieRow.FormulationConcentration_1 = unitConversionFactor * solidRecipieRow.FormulationConcentration_1 * density;
						// The total covers every mapped ingredient above the threshold, manual
						// ones included, and becomes the recipe Quantity.
						totalFormulation += solidRecipieRow.FormulationConcentration;

						if (dispenserIngredientRow.IngredientType == (int)IngredientType.Leftover)
						{
							universalBatchingSystemRecipe.UseLeftovers = true;
						}

						if (dispenserIngredientRow.IngredientDispenseType == (int)INGREDIENT_DISPENSE_TYPE.AUTOMATICALLY_DISPENSE)
						{
							// An empty dispenser code falls back to the ingredient name, so the
							// file always carries an ID.
							string code = dispenserIngredientRow.Code.Length > 0 ? dispenserIngredientRow.Code : solidRecipieRow.IngredientName;
							Component component = new Component();
							component.Id = code;
							component.Info = solidRecipieRow.IngredientName;
							component.PartQuantity = solidRecipieRow.FormulationConcentration;
							universalBatchingSystemRecipe.Components.Add(component);
						}
						else if (dispenserIngredientRow.IngredientDispenseType == (int)INGREDIENT_DISPENSE_TYPE.MANUALLY_DISPENSE) // manual dispensing
						{
							if (infoDispense.Length != 0)
								infoDispense.Append("\n");

							infoDispense.Append(solidRecipieRow.IngredientName);

							if (dispenserIngredientRow.Code.Length > 0)
								infoDispense.Append(" (").Append(dispenserIngredientRow.Code).Append(")");

							infoDispense.Append(" : ").Append(DriverFormatAmount(solidRecipieRow.FormulationConcentration));
						}
					}
					else
					{
						// Cannot find recipe ingredient => ignore this ingredient, but display a warning after dispensing
						log.Warn("Universal Batching System driver: Trouble with finding ingredient: " + solidRecipieRow.IngredientName);
						missingIngredientCode = true;
						// Each name is prefixed with a newline so the list starts on its own line
						// after the heading.
						missingIngredients = missingIngredients + "\n" + solidRecipieRow.IngredientName;
					}
				}
				else
				{
					log.Warn("Universal Batching System driver: ingredient amount too small: " + solidRecipieRow.FormulationConcentration.ToString() + " " + solidRecipieRow.IngredientName);
				}
			}

			// Add a calculation helper so that the composition sums up to 1
			universalBatchingSystemRecipe.Quantity = totalFormulation;

			double compositionSum = 0.0d;
			Component largestComponent = null;
			foreach (var component in universalBatchingSystemRecipe.Components)
			{
				// Turns the amount into a share of the total; for example amounts 30 and 10 with
				// total 40 become 0.75 and 0.25.
				var ingredientPartCount = component.PartQuantity / totalFormulation;
				compositionSum += ingredientPartCount;
				component.PartQuantity = ingredientPartCount;
				// Find the largest component so that we can correct any potential rounding errors
				if (largestComponent == null || component.PartQuantity > largestComponent.PartQuantity)
					largestComponent = component;
			}

			if (Math.Abs(compositionSum - 1d) >= 0.00001d || Math.Abs(1d - compositionSum) >= 0.00001d)
			{
				// There is a rounding error, update the largest component
				if (largestComponent != null)
				{
					// The correction is 1 - sum and goes onto the largest share; a sum of 0.99998
					// adds 0.00002 to it.
					compositionSum -= 1d;
					compositionSum = -compositionSum;
					largestComponent.PartQuantity = largestComponent.PartQuantity + compositionSum;
				}
			}

			// add header to info output
			if (infoDispense.Length > 0)
				infoDispense.Insert(0, literals.GetLiteral("INGREDIENT_TO_ADD_MANUALLY") + DriverFormatUnit() + ") :\n");

			// Add the message about missing ingredients
			if (missingIngredientCode)
				infoDispense.Insert(0, literals.GetLiteral("ONE_INGREDIENT_IS_MISSING") + ":" + missingIngredients);

			// The result is the number of dispenses, never below 1 when the file is written.
			try
			{
				result = CreateFormulaFile(multipleDispense, universalBatchingSystemRecipe);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				log.Error("Universal Batching System driver: DriverDispense() -> CreateFormulaFile failed", ex);
				result = 0;
			}

			bool success = result > 0;
			if (!success)
				errMsg = literals.GetLiteral("CANNOT_CREATE_FILE_FOR_ALRALIO");

			if (!success)
			{
				log.Warn("Universal Batching System driver: DriverDispense() -> errMsg: " + errMsg);
				MessageBox.Show(errMsg);
			}
			else if (infoDispense.Length > 0)
			{
				log.Info("Universal Batching System driver: DriverDispense() -> infoDispense: " + infoDispense);
				MessageBox.Show(infoDispense.ToString(), literals.GetLiteral("INFO_ABOUT_DISPENSING"), MessageBoxButtons.OK);
			}

			log.Info("Universal Batching System driver: DriverDispense() -> done: " + success.ToString());

			if (success)
				return result;
			else
				return 0;
		}

		/// <summary>
		/// Writes INI-style sections with a tab after each '=' and CR LF line ends, then replaces
		/// the target file and may start the batching program.
		/// </summary>
		private int CreateFormulaFile(bool multipleDispense, UniversalBatchingSystemRecipe universalBatchingSystemRecipe)
		{
			UniversalBatchingSystemDriverDS.ConfigurationRow data = _configuration.Configuration[0];
			string recipeFileName = data.UniversalBatchingSystemDriverFormulaFullPath;
			
			// write to a temporary file first, then copy it to the good directory
			string tempFileName = recipeFileName + ".tmp";
			StreamWriter stream = File.CreateText(tempFileName);
			
			// Recipe header
			stream.Write($"[Recipe]{lineBreak}");
			stream.Write($"ProtocolVersion={'\t'}{universalBatchingSystemRecipe.ProtocolVersion}{lineBreak}");
			stream.Write($"Type={'\t'}{universalBatchingSystemRecipe.RecipeType}{lineBreak}");
			stream.Write($"ID={'\t'}{universalBatchingSystemRecipe.RecipeId}{lineBreak}");
			stream.Write($"Info={'\t'}{universalBatchingSystemRecipe.RecipeInfo}{lineBreak}");
			stream.Write($"Date={'\t'}{universalBatchingSystemRecipe.DosageDateString}{lineBreak}");
			stream.Write($"UseLeftovers={'\t'}{universalBatchingSystemRecipe.UseLeftoversString}{lineBreak}");
			stream.Write($"Quantity={'\t'}{universalBatchingSystemRecipe.QuantityString}{lineBreak}");
			stream.Write($"AddInkQuantityFactor={'\t'}{universalBatchingSystemRecipe.AddInkQuantityFactorString}{lineBreak}");
			stream.Write($"IFT={'\t'}{universalBatchingSystemRecipe.InkFilmThicknessString}{lineBreak}");
			stream.Write($"WeightPerArea={'\t'}{universalBatchingSystemRecipe.WeightPerAreaString}{lineBreak}");
			// Assortment info
			stream.Write($"{lineBreak}[Assortment]{lineBreak}");
			stream.Write($"ID={'\t'}{universalBatchingSystemRecipe.AssortmentId}{lineBreak}");
			stream.Write($"Info={'\t'}{universalBatchingSystemRecipe.AssortmentInfo}{lineBreak}");
			// Component sections are numbered from 1: [Component1], [Component2] and so on.
			int componentOrder = 1;
			foreach (Component component in universalBatchingSystemRecipe.Components)
			{
				stream.Write($"{lineBreak}[Component{(componentOrder++)}]{lineBreak}");
				stream.Write($"ID={'\t'}{component.Id}{lineBreak}");
				stream.Write($"Info={'\t'}{component.Info}{lineBreak}");
				stream.Write($"Part={'\t'}{component.PartQuantityString}{lineBreak}");
			}
			
			// Measure meas value
			stream.Write($"{lineBreak}[MeasValue]{lineBreak}");
			// The condition is followed by a tab and the literal Abs.
			stream.Write($"M_Cond={'\t'}{universalBatchingSystemRecipe.MeasValue.MeasurementCondition}{'\t'}Abs{lineBreak}");
			// the actual meas value
			stream.Write($"Remission={universalBatchingSystemRecipe.MeasValue.RemissionString}{lineBreak}");
			// current recipe meas value
			stream.Write($"{lineBreak}[ActRecipe]{lineBreak}");
			stream.Write($"M_Cond={'\t'}{universalBatchingSystemRecipe.ActRecipe.MeasurementCondition}{'\t'}Abs{lineBreak}");
			stream.Write($"Remission={universalBatchingSystemRecipe.ActRecipe.RemissionString}{lineBreak}");

			stream.Close();
			stream.Dispose();

			int numberOfDispenses = 1;
			if (multipleDispense)
			{
				// Remaining cans, at least 1; for example 5 ordered and 3 produced gives 2, and 5
				// produced also gives 1.
				numberOfDispenses = Math.Max(1, _productionDataRow.NumberOfCans - _productionDataRow.NumberProducedCans);
			}

			// Add 'wait' for about 5 sec. in total looking for file busy (in windows)
			for (int ii = 0; ii < 10 && File.Exists(recipeFileName); ii++)
				Thread.Sleep(500);

			// File.Delete does not throw when the file is absent, and File.Move throws if the
			// target exists, so the delete must come first.
			File.Delete(recipeFileName);
			File.Move(tempFileName, recipeFileName);

			// Try to execute the dispenser driver exe if configured and flag is set.
			if (data.DispenseRecipeOnce && data.UniversalBatchingSystemDriverExePath.Length > 0)
			{
				// Surrounding spaces are trimmed so a trailing " %1" can still be matched.
				string exePath = data.UniversalBatchingSystemDriverExePath.Trim();

				// We need to split group and filename manually because process start freaks out if we give ber one string and it contains a space.
				// We assume that the EXE details are always at the beginning and that additional data only comes afterwards.
				// We use %1 as the indicator for the recipe file path, which you will have already configured in the EXE settings.
				const string startArg = " %1";

				string startArguments = null;
				if (exePath.EndsWith(startArg))
				{
					// Remove the suffix from the path and set the starting arguments to the full path to the recipe file.
					exePath = exePath.Substring(0, exePath.Length - startArg.Length);

					// The path is quoted so a recipe path with spaces stays one argument; without
					// " %1" no arguments are passed.
					startArguments = "\"" + data.UniversalBatchingSystemDriverFormulaFullPath + "\"";
				}

				// Starts the program without waiting for it to finish or checking its result.
				Process.Start(exePath, startArguments);
			}

			return numberOfDispenses;
		}

		/// <summary>
		/// Uses only the first spectrum-conditions row; any cut-off other than the two handled
		/// gives "No".
		/// </summary>
		private string MeasuringCondition(SampleDS sampleDs)
		{
			string condition = "No";
			if (sampleDs.SpectrumConditions[0].CutOff == (int)SPECTRUM_FILTER_TYPE.D65)
				condition = "D65";
			else if (sampleDs.SpectrumConditions[0].CutOff == (int)SPECTRUM_FILTER_TYPE.POL)
				condition = "Pol";
			return condition;
		}

		/// <summary>
		/// Reads the first spectrum row and converts it into the Spectro_10as layout.
		/// </summary>
		private double[] GetReflectanceValues(SampleDS measValue)
		{
			ISpectrumHelper spectrumHelper = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<ISpectrumHelper>();
			double[] measValues = spectrumHelper.SpectrumStringToArray(measValue.Spectrum[0].YData);
			double[] reflectanceValues = spectrumHelper.ConvertSpectrumFormat(measValues, SpectrumFormat.R3801036);
			return reflectanceValues;
		}

		public override bool DriverInitializeFormatAmount(double[] amounts)
		{
			//no initialization needed when manually dispensing
			return true;
		}

		/// <summary>
		/// Decimals follow the shot round-off: 0.01 gives "0.01", trimmed to ".01", length 3, so
		/// F2; 0.5 gives F1; 1 or 10 give F0.
		/// </summary>
		public override string DriverFormatAmount(double amount)
		{
			// max precicion
			string precision = "F" + (dispenserRow.ShotRoundOff.ToString().Trim('0').Length - 1).ToString();
			return amount.ToString(precision);
		}


		#endregion


		#region Other Methods
		private void CreateDefaultConfiguration()
		{
			_configuration = new UniversalBatchingSystemDriverDS();

			// A single row with empty strings and false, so Configuration[0] always exists.
			_configuration.Configuration.AddConfigurationRow("", "", false);
		}

		/// <summary>
		/// Using stored string in the crrent object, builds the _configuration object (a dataset, actually).
		/// Used to rebuild the dataset when ConfigString set and we don't need the form to interact with anything.
		/// </summary>
		private void RebuildConfiguration()
		{
			// The old dataset is disposed before it is replaced.
			if (_configuration != null)
			{
				_configuration.Dispose();
				_configuration = null;
			}

			// A null or empty string leads to the default here.
			if (string.IsNullOrEmpty(_configString))
			{
				CreateDefaultConfiguration();
				return;
			}

			StringReader reader = new StringReader(_configString);
			_configuration = new UniversalBatchingSystemDriverDS();
			try
			{
				// Malformed XML falls back to the default dataset, while the stored string stays
				// unchanged.
				_configuration.ReadXml(reader);
			}
			catch
			{
				CreateDefaultConfiguration();
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// The interface members below only forward to the base class.
		/// </summary>
		event EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
		{
			add => base.OnInitDone += value;
			remove => base.OnInitDone -= value;
		}

		event EventHandler<OnMaintenanceDoneEventArgs> IDispenserDriver.OnMaintenanceDone
		{
			add => base.OnMaintenanceDone += value;
			remove => base.OnMaintenanceDone -= value;
		}

		event EventHandler<OnDispenseDoneEventArgs> IDispenserDriver.OnDispenseDone
		{
			add => base.OnDispenseDone += value;
			remove => base.OnDispenseDone -= value;
		}
		
		bool IDispenserDriver.StartDriverInit()
		{
			return base.StartDriverInit();
		}

		bool IDispenserDriver.DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping,
			TintingDS.ProductionDataRow pdRow)
		{
			return base.DriverRecipe(dispRow, canDataRow, result, sample, mapping, pdRow);
		}

		
		void IDispenserDriver.StartDispense()
		{
			base.StartDispense();
		}

		bool IDispenserDriver.StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping)
		{
			return base.StartMaintenance(row, mapping);
		}
		#endregion         
	}
}
