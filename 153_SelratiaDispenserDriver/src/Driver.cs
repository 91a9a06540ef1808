using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Dispenser.Interfaces;
using Selratia.Framework;
using Selratia.Services;
using Selratia.Services.Colorants;
using Selratia.Services.UnitUtils;

namespace Selratia.Dispenser.Driver
{
  /// <summary>
  /// Turns a stored recipe into the formula file read by the external Dromont program, and can then
  /// start that program. The explicit interface members only forward to the base class.
  /// </summary>
  public class Driver : DriverBase4Old, IDispenserDriver, System.IDisposable
	{

		public Driver()
		{
			this.unitHelper = new UnitHelper();
			// Get resources
			resManager = new ResourceManager("Colibri.Dispenser.Driver.TextRes", Assembly.GetExecutingAssembly());

			SUPPLIER_NAME = "Cyvavo";
			DISPENSER_MODEL = "DromontDriver dispenser";

			// Stays null until ConfigString is set or GetConfiguration runs. DriverMaintenance and
			// CreateFormulaFile read configuration.Configuration[0], so one of those must come
			// first.
			configuration = null;
		}

		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Driver));

		private readonly UnitHelper unitHelper;

		bool IDispenserDriver.StartDriverInit()
		{
			return base.StartDriverInit();
		}


		public string DisplayName
		{
			get { return resManager.GetString("DISPLAY_NAME"); }
		}


		bool IDispenserDriver.DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow)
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



		event System.EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
		{
			add { this.OnInitDone += value; }
			remove { this.OnInitDone -= value; }
		}

		event System.EventHandler<OnMaintenanceDoneEventArgs> IDispenserDriver.OnMaintenanceDone
		{
			add { this.OnMaintenanceDone += value; }
			remove { this.OnMaintenanceDone -= value; }
		}

		event System.EventHandler<OnDispenseDoneEventArgs> IDispenserDriver.OnDispenseDone
		{
			add { this.OnDispenseDone += value; }
			remove { this.OnDispenseDone -= value; }
		}



		//-----------------------------------------------
		// Configuration and Configuration handling
		//-----------------------------------------------
		#region Configuration and Configuration handling

		/// <summary>
		/// Configuration string (ConfigString) setter and getter.
		/// Gets string of config values from and sets config values from string.
		/// (Start with empty config string)
		/// </summary>
		public string ConfigString
		{
			get
			{
				return configString;
			}

			// A null or empty string gives the default configuration. Anything else is parsed as
			// XML.
			set
			{
				// Maybe new configString is given, then update driver's configString
				configString = value;

				// ...update configObject
				RebuildConfiguration();
			}
		}

		/// <summary>
		/// Open configuration form
		/// Before objects exist, default config values are used.
		/// </summary>
		/// <param name="driver">driver</param>
		public void ConfigurationForm(IDispenserDriver driver)
		{
			// The form edits this dataset in place. That is why Cancel rebuilds it from
			// configString, and why OK only has to serialize it.
			ConfigurationForm form = new ConfigurationForm(configuration);

			if (form.ShowDialog() == DialogResult.OK)
			{
				StringWriter swConfiguration = new StringWriter();
				// Write current configuration to string writer (swConfiguration)..
				configuration.WriteXml(swConfiguration);
				// ..and store to dispenser settings (can be done later)
				this.configString = swConfiguration.ToString();
			}
			else

			{
				// If cancelled, restore configuration to what it was before
				RebuildConfiguration();
			}
		}

		/// <summary>
		/// Get configuration of driver (alternative: use object-property ConfigString)
		/// </summary>
		/// <returns>driver's configuration values</returns>
		public DataSet GetConfiguration()
		{
			if (configuration == null)
			{
				CreateDefaultConfiguration();
			}
			return configuration;
		}

		private DispenserDromontDriverDS configuration;

		// The configuration string is stored in the dispenser settings in the database.
		// It's set to the driver via the ConfigString property.
		private string configString;

		#endregion

		public void Dispose()
		{
		}


		#region IDispenserDriver Members

		public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
		{
			return true;
		}

		public bool ModuleChange(IDispenserDriver previousDriver)
		{
			return true;
		}

		/// <summary>
		/// Only weight-based formulas can be produced by this driver.
		/// </summary>
		public bool IsDriverFormulationAllowed(Selratia.Domain.Constants.FORMULATION_TYPE formulationType)
		{
			switch (formulationType)
			{
				case Selratia.Domain.Constants.FORMULATION_TYPE.Weight:
					return true;

				default:
					return false;
			}
		}

		#endregion

		public int MaxNumberOfCans
		{
			get { return int.MaxValue; }
		}

		/// <summary>
		/// Reports a successful init before returning, because no connection is opened.
		/// </summary>
		public override bool DriverOpen()
		{
			OnInitDoneEventArgs onInitDoneEventArgs = new OnInitDoneEventArgs(true);

			FireOnInitDone(onInitDoneEventArgs);
			return true;
		}

		public bool DriverClose() { return true; }

		public override bool DriverIsMaintenanceAvailable() { return false; }


		/// <summary>
		/// Lets staff dispense one colourant by hand. When DisplayInputRecipe is off, amount stays
		/// 0 and no file is written. Series, tare and prefill keep their values from the last
		/// recipe.
		/// </summary>
		public override bool DriverMaintenance(DispenserDS.DispenserRow row, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mappingDictionary)
		{
			Log.Info("Dromont: DriverMaintenance");

			// If necessary, input recipe manually
			DialogResult dlgRes = DialogResult.OK;
			string code = string.Empty;
			double amount = 0.0;
			if (configuration.Configuration[0].DisplayInputRecipe)
			{
				dispenserRow = row;

				InputRecipeForm form = new InputRecipeForm();

				// Set the ingredient codes as combobox's items
				form.DispenserIngredients = mappingDictionary;

				// Get unit from Driver and set it to form
				form.InputUnit = DriverFormatUnit();

				// Suspend execution until user closes the form
				dlgRes = form.ShowDialog();

				//  If user clicked (and the form was closed with) "OK"-button, then get
				//  input amount and code.
				code = form.Code;
				amount = form.Amount;

				form.Close();
				form.Dispose();
			}
			// Otherwise send empty formula
			if (dlgRes == DialogResult.OK && amount.NotEqual(0.0))
			{
				IList<string> codes = new List<string>();
				IList<double> amounts = new List<double>();
				codes.Add(code);
				amounts.Add(amount);
				productName = "ColorantSet";
				colorName = "Color";
				baseCode = "Base";
				canName = "Can";
				// Passing false makes the file ask for exactly one can.
				CreateFormulaFile(false, codes, amounts);
			}
			return true;
		}

		/// <summary>
		/// Clears only the product, colour and base names. Can, series, tare and prefill are left
		/// as they are.
		/// </summary>
		public bool DriverClear()
		{
			productName = string.Empty;
			colorName = string.Empty;
			baseCode = string.Empty;

			return true;
		}

		public bool DriverSettings(Selratia.Biz.Datasets.DispenserDS.DispenserRow row)
		{
			dispenserRow = row;
			return true;
		}

		/// <summary>
		/// Only caches the inputs. DriverDispense reads these fields later, so this must run before
		/// it.
		/// </summary>
		public override bool DriverRecipe(Selratia.Biz.Datasets.DispenserDS.DispenserRow row, Selratia.Biz.Datasets.TintingDS.CanDataRow canData,
																 Selratia.Biz.Datasets.ResultDS resultDs, Selratia.Biz.Datasets.SampleDS sampleDs,
																 IDictionary<Guid, DispenserDS.DispenserIngredientRow> mappingDictionary, TintingDS.ProductionDataRow pdRow)
		{
			dispenserRow = row;
			canDataRow = canData;
			result = resultDs;
			sample = sampleDs;
			mapping = mappingDictionary;
			productionDataRow = pdRow;

			// Storing it to class members is enough, dispensing is implemented in DispenseStart.
			return true;
		}

		public override bool DriverParameters(string paramName, string paramValue) { return true; }

		/// <summary>
		/// Returns the number of cans requested in the written file, or 0 when nothing was written.
		/// </summary>
		public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
		{
			printingRecipe = false;

			int dispenseCount = 0;

			// Create the string shown to user when there are ingredients which are
			// missing from config, which can not be dispensed or which are too small to be
			// recognized before too small precision.
			StringBuilder strIngredientError = new StringBuilder(200);
			bool foundMissingIng = false;
			string strPrinted = "";

			IList<string> codes = new List<string>();
			IList<double> amounts = new List<double>();

			string BinderName = new SampleImpl(sample.Sample[0].Sample_OID).GetBinderName();

			foreach (SampleDS.SolidRecipeRow srRow in sample.SolidRecipe)
			{
				// Concentrations of 1E-05 or less are skipped without any message.
				if (srRow.FormulationConcentration > 1E-05)
				{
					if (!(mapping.ContainsKey(srRow.Ingredient_OID)))
					{
						Log.Warn("Dromont driver: Trouble with finding ingredient: " + srRow.IngredientName);
						foundMissingIng = true;
						strPrinted = strPrinted + "\n" + srRow.IngredientName;
						continue;
					}

					DispenserDS.DispenserIngredientRow dispIngredient = mapping[srRow.Ingredient_OID];

					// Up to 8 colourants of dispense type 0 go into the file. codes and amounts
					// always grow together, so both counts are equal. Types other than 0 and 2
					// that arrive before the limit is reached are neither written nor reported.
					if (((codes.Count < 8) && (amounts.Count < 8)) && (dispIngredient.IngredientDispenseType == 0))
					{
						if (dispIngredient.Code.Length > 0)
						{
							codes.Add(dispIngredient.Code);
						}
						else
						{
							// An empty dispenser code falls back to the ingredient name.
							codes.Add(srRow.IngredientName);
						}
						double amount = srRow.FormulationConcentration;
						amounts.Add(amount);
					}
					else if (((codes.Count >= 8) || (amounts.Count >= 8)) || (dispIngredient.IngredientDispenseType == 2))
					{
						if (strIngredientError.Length != 0)
						{
							strIngredientError.Append("\n");
						}

						// Append code name if available, otherwise name
						strIngredientError.Append(srRow.IngredientName);
						if (dispIngredient.Code.Length > 0)
						{
							strIngredientError.Append(" (").Append(dispIngredient.Code).Append(")");
						}
						strIngredientError.Append(" : ").Append(DriverFormatAmount(srRow.FormulationConcentration));
					}

				}
			}


			if (strIngredientError.Length > 0)
			{
				// Append it with the unit
				string unit = DriverFormatUnit();

				// The header goes in at position 0, ahead of the list. The unit and a closing
				// parenthesis follow the literal.
				strIngredientError.Insert(0, literals.GetLiteral("INGREDIENT_TO_ADD_MANUALLY") + unit + ") :\n");
			}

			if (foundMissingIng)
			{
				// This is inserted after the manual-add header, so the missing-ingredient block
				// appears first.
				strIngredientError.Insert(0, literals.GetLiteral("ONE_INGREDIENT_IS_MISSING") + ":" + strPrinted);
			}

			//  Create the formula file only if there are ingredients to add, otherwise
			//   display error message. (In any case do not write the empty formula file.)
			bool ok = false; string error = "";

			// With no dispensable colourant no file is written. The manual-add list is then not
			// shown either, because only the error message appears.
			if (codes.Count == 0)
			{
				error = literals.GetLiteral("NOTHING_TO_DISPENSE");
			}
			else
			{
				productName = (result != null && result.Result[0] != null) ? result.Result[0].ColorantsetName ?? "" : "";

				colorName = "";
				if (result != null && result.Result[0] != null && result.Result[0].Name != null)
				{
					colorName = result.Result[0].Name;
				}
				// Result name and sample name are joined with '|'. For example, "Red" and "S1"
				// give "Red|S1".
				if (sample != null && sample.Sample[0] != null && sample.Sample[0].Name != null)
				{
					if (colorName.Length > 0) colorName = colorName + "|";
					colorName = colorName + sample.Sample[0].Name;
				}

				// The base is the prefilled name if set, otherwise the binder name, otherwise
				// "Base".
				if (canDataRow != null && !canDataRow.IsPrefilledNameNull() && canDataRow.PrefilledName.Length > 0)
				{
					baseCode = canDataRow.PrefilledName;
				}
				else
				{
					baseCode = (!string.IsNullOrEmpty(BinderName)) ? BinderName : "Base";
				}

				canName = canDataRow == null ? "" : canDataRow.Name;

				series = GetSeriesFromCustomProperties();
				// A null column counts as 0.
				tare = (canDataRow != null && !canDataRow.IsBucketTaraNull()) ? canDataRow.BucketTara : 0;
				tolerance = (canDataRow != null && !canDataRow.IsPrefilledToleranceNull()) ? canDataRow.PrefilledTolerance : 0;
				prefilledAmount = (canDataRow != null && !canDataRow.IsPrefilledAmountNull()) ? canDataRow.PrefilledAmount : 0;

				dispenseCount = CreateFormulaFile(multipleDispense, codes, amounts);

				// OK if dispensed to at least 1 can.
				ok = dispenseCount > 0;

				// Error if number of dispensed cans is 0.
				if (!ok)
				{
					error = literals.GetLiteral("CANNOT_CREATE_FILE_FOR_DROMONT");
				}
			}

			if (!ok)
			{
				System.Windows.Forms.MessageBox.Show(error);
			}
			else if (strIngredientError.Length > 0)
			{
				System.Windows.Forms.MessageBox.Show(strIngredientError.ToString(), literals.GetLiteral("INFO_ABOUT_DISPENSING"), System.Windows.Forms.MessageBoxButtons.OK);
			}

			return ok ? dispenseCount : 0;
		}

		public override bool DriverIsConfigurationChanged() { return false; }


		public override bool DriverInitializeFormatAmount(double[] amounts) { return true; }

		public override string DriverFormatAmount(double amount)
		{
			// NOTE: use caller's locale to show amount in the user's preferred locale.
			string formatAmount = "F" + (dispenserRow.ShotRoundOff.ToString(CultureInfo.InvariantCulture).Trim('0').Length - 1).ToString();
			return amount.ToString(formatAmount);
		}

		public override string DriverFormatUnit()
		{
			string formatAmount;
			if (dispenserRow.FormulationType == (int)Selratia.Domain.Constants.FORMULATION_TYPE.Shots)
			{
				// Format Shots Unit, e.g. "Shots 1/8 once = 0.33ml" for example ShotVolume = 2.61 and ShotsFraction = 8
				formatAmount = string.Format("Shots 1/{0:F0} Once = {1:F2} ml", dispenserRow.ShotFraction, dispenserRow.ShotVolume);
			}
			else
			{
				// For anything other than shots, the unit text comes from the formulation type
				// helper.
				Selratia.Services.Colorants.FormulationType ft = new FormulationType(Selratia.Domain.Constants.FORMULATION_TYPE.Weight);
				formatAmount = ft.GetFormulationType((Selratia.Domain.Constants.FORMULATION_TYPE)dispenserRow.FormulationType);
			}
			return formatAmount;
		}


		private void CreateDefaultConfiguration()
		{
			configuration = new DispenserDromontDriverDS();
			configuration.Configuration.AddConfigurationRow(false, @"C:\wuser\DromontDRIVER\DromontDriver.EXE", @"C:\wuser\DromontDRIVER\Formula.dat", false, false, "");
		}

		private void RebuildConfiguration()
		{
			if (configuration != null)
			{
				configuration.Dispose();
				configuration = null;
			}

			// An empty string gives defaults. So does stored XML that fails to parse, because
			// CreateDefaultConfiguration replaces the partly read dataset.
			if (string.IsNullOrEmpty(configString))
			{
				CreateDefaultConfiguration();
			}
			else
			{
				// Set config string to config object
				StringReader srConfiguration = new StringReader(configString);

				configuration = new DispenserDromontDriverDS();
				try
				{
					configuration.ReadXml(srConfiguration);
				}
				catch
				{
					CreateDefaultConfiguration();
				}
			}
		}

		SampleDS sample;
		TintingDS.CanDataRow canDataRow;
		TintingDS.ProductionDataRow productionDataRow;
		ResultDS result;
		IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping;
		string colorName, productName;
		string baseCode;
		string canName;
		string series;

		double tare;
		double tolerance;
		double prefilledAmount;

		const int MaxDromontColors = 8; // The max number of colors Dromont supports


		/// <summary>
		/// Writes the formula to a ".tmp" file and only then moves it into place. That way the
		/// dispenser program never reads a half-written formula.
		/// </summary>
		private int CreateFormulaFile(bool multipleDispense, IList<string> codes, IList<double> amounts)
		{
			DispenserDromontDriverDS.ConfigurationRow configurationRow = configuration.Configuration[0];

			string path = configurationRow.DromontDriverFormulaFullPath;
			string tmppath = path + ".tmp";
			StreamWriter s = File.CreateText(tmppath);
			s.WriteLine("@RUN");                            // Header
			s.WriteLine("@CLR \"" + colorName + "\"");      // Color
			s.WriteLine("@PRD \"" + productName + "\" \"" + productName + "\"");      // Product
			s.WriteLine("@BAS \"" + baseCode + "\"");        // Base
			// "@WGH 1" appears only for WEIGHT. Shot and other types write 0.
			if (dispenserRow.FormulationType == (int)Selratia.Domain.Constants.FORMULATION_TYPE.Weight)
			{
				s.WriteLine("@WGH 1");//gram weight
			}
			else
			{
				s.WriteLine("@WGH 0");//gram volume
			}

			if (dispenserRow.FormulationType == (int)Selratia.Domain.Constants.FORMULATION_TYPE.Shots)
			{
				// A shot volume of 2.61 with fraction 8 gives "@UNT 2.61 8".
				s.WriteLine("@UNT " + dispenserRow.ShotVolume.ToString("N2", CultureInfo.InvariantCulture) + " " + dispenserRow.ShotFraction.ToString());
			}
			else
			{
				// Both settings describe the same scale. An amount of 0.0125 is written as
				// "12.500000" under "@UNT 1 1", or as "0.012500" under "@UNT 1000 1".
				s.WriteLine(configurationRow.MultiplyByThousand ? "@UNT 1 1" : "@UNT 1000 1");  // Units
			}
			int dispenseCount = 1;
			if (multipleDispense)
			{
				// Requests the cans still to make, but at least one. 5 ordered with 2 produced
				// gives 3; 5 ordered with 5 produced still gives 1.
				dispenseCount = Math.Max(1, productionDataRow.NumberOfCans - productionDataRow.NumberProducedCans);
			}
			s.WriteLine("@LQT " + dispenseCount.ToString());           // Qty liquid
			s.WriteLine("@CAN \"" + canName + "\" 1000");         // Container
			s.WriteLine("@FRM 1000");                            // Frame
			s.Write("@CNT");                               // Colourants
			int i = 0;
			foreach (string code in codes)
			{
				// NOTE: code starting with a '#' is expected to be a macro command (pause etc.).
				//        Sub numbers are also expected to be sent exactly as in the string
				//       (since conversion may have to take those sub numbers into account).
				// So, don't care if code doesn't have a space on both sides!
				if (code.StartsWith("#"))
				{
					s.Write(" " + code);
				}
				else
				{
					s.Write(" \"" + code + "\"");
				}
				if (configurationRow.MultiplyByThousand)
				{
					// i walks amounts in step with codes, so both lists must have the same length.
					s.Write(" " + (1000.0 * amounts[i++]).ToString("F6", CultureInfo.InvariantCulture));
				}
				else
				{
					s.Write(" " + amounts[i++].ToString("F6", CultureInfo.InvariantCulture));
				}
			}
			s.WriteLine();
			s.WriteLine("@SER \"" + (series) + "\"");      // Aux Code 
			string tareTxt = tare.ToString("0.####", CultureInfo.InvariantCulture);
			string prefilledAmountTxt = prefilledAmount.ToString("0.####", CultureInfo.InvariantCulture);
			// Tare and prefill are converted from the can's dosage unit to grams only in this
			// mode. This path reads canDataRow. The tolerance is never converted. "0.####" keeps
			// at most four decimals, so 12.5 is written as "12.5".
			if (configurationRow.MultiplyByThousand)
			{
				double factor = unitHelper.UnitConversionFactor(canDataRow.DosageUnitEnum, Selratia.Domain.Constants.DOSAGE_UNIT.GRAMM);

				tareTxt = (tare * factor).ToString("0.####", CultureInfo.InvariantCulture);
				prefilledAmountTxt = (prefilledAmount * factor).ToString("0.####", CultureInfo.InvariantCulture);
			}
			s.WriteLine("@TAR " + tareTxt);           // Tare
			s.WriteLine("@ALW " + tolerance.ToString("0.####", CultureInfo.InvariantCulture));           // Over/under
			s.WriteLine("@PRE " + prefilledAmountTxt);           // Prefill
			s.WriteLine("@END");                           // Footer
			s.Close();
			s.Dispose();

			// Wait in case DromontDriver is still processing the file. Wait max 5 seconds.
			for (int count = 0; count < 10 && File.Exists(path); count++)
			{
				// wait..
				System.Threading.Thread.Sleep(500);
			}

			// Delete existing formula
			File.Delete(path);

			// rename file into final name
			File.Move(tmppath, path);

			// The program is started only when DispenseRecipeOnce is set and an executable path is
			// configured.
			if (configurationRow.DispenseRecipeOnce && configurationRow.DromontDriverExePath.Length > 0)
			{
				//user wants to run the dispenser application for the recipe
				string processName = configurationRow.DromontDriverExePath.Trim();

				//remove default launchparameter "%1" in version 4.1.4.0
				string dispParameter = null;
				// A trailing " %1" is removed, and the formula path is passed as the argument
				// instead. Without it, the program starts with no arguments.
				if (processName.EndsWith(" %1"))
				{
					processName = processName.Substring(0, processName.Length - 3);
					dispParameter = configurationRow.DromontDriverFormulaFullPath;
				}

				Process.Start(processName, dispParameter);
			}

			// and that's how number of containers to dispense is communicated.
			return dispenseCount;
		}

		/// <summary>
		/// Returns an empty string unless a series property type is configured and the can carries
		/// that property. canDataRow is read before any check, so it must be set.
		/// </summary>
		private string GetSeriesFromCustomProperties()
		{
			string series = string.Empty;

			CustomPropertyContainerImpl canDataCPCon = new CustomPropertyContainerImpl(Selratia.Domain.Constants.CustomPropertiesType.CANDATA, canDataRow.CanData_OID);

			string customPropType = configuration.Configuration.Count > 0 && configuration.Configuration[0].SeriesCustomPropertyType != null ?
			configuration.Configuration[0].SeriesCustomPropertyType : string.Empty;

			if (customPropType != string.Empty)
			{
				// Get CANDATA custom property containing series
				ICustomPropertyValue value = canDataCPCon.GetCustomProperty(customPropType);

				if (value != null)
				{
					// Set series if found and of right type
					series = value.AsString;
				}
			}
			return series;
		}

	}
}
