/*
 * Acts as a dispenser driver that only shows the recipe in a DispensingForm and reports success
 * when the operator leaves that form with OK. Display settings live in a one-row DispenserDemoDS:
 * colors, font sizes, highlighting, precision and the x1000 flag. That row is rebuilt from the
 * ConfigString XML or created with defaults, and written back to the string after the
 * configuration dialog is confirmed. DriverRecipe only stores the dispenser row, sample and
 * mapping. DriverDispense and the formatting methods read that stored state together with
 * configuration row 0, so they need both to exist first. The explicit interface members forward to
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using log4net;

namespace Selratia.Dispenser.Driver
	{
	[Obsolete("Alex Sample: Seems to be same as ManualDispenser Driver")]
	public class Driver : DriverBase4Old, IDispenserDriver
		{
		private static readonly Literals lit = Literals.Instance;
		private static readonly ILog log = LogManager.GetLogger(typeof(Driver));
		/// <summary>
		/// Stays null until ConfigString is set or GetConfiguration runs. DriverDispense,
		/// DriverFormatAmount and DriverFormatUnit read row 0 without checking for null.
		/// </summary>
		private DispenserDemoDS _configuration;
		private string _configString;
		private SampleDS _sample;
		private IDictionary<Guid, DispenserDS.DispenserIngredientRow> _mapping;

		public string DisplayName
			{
			get { return resManager.GetString("DISPLAY_NAME"); }
			}

		public string ConfigString
			{
			get { return _configString; }
			set
				{
				// Setting the string rebuilds the dataset at once and replaces any in-memory
				// edits.
				_configString = value;
				RebuildConfiguration();
				}
			}

		public void ConfigurationForm(IDispenserDriver _driver)
			{
			// The dialog edits the dataset in place. OK serializes it into _configString without
			// rebuilding; any other result rebuilds from the last saved string, which drops the
			// edits.
			ConfigurationForm form = new ConfigurationForm(_configuration);
			if (form.ShowDialog() == DialogResult.OK)
				{
				StringWriter myWriter = new StringWriter();
				_configuration.WriteXml(myWriter);
				_configString = myWriter.ToString();
				}
			else
				{
				RebuildConfiguration();
				}
			}

		public DataSet GetConfiguration()
			{
			if (_configuration == null)
				CreateDefaultConfiguration();

			return _configuration;
			}

		public void Dispose()
			{
			}

		public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
			{
			return true;
			}

		public bool ModuleChange(IDispenserDriver previousDriver)
			{
			return true;
			}

		public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
			{
			switch (formulationType)
				{
				// solidRecipeKilograms, particlesRecipeNumber, particlesRecipeVolume, recipePercent (another version's types) fall to default: false.
				case FORMULATION_TYPE.Weight:
				case FORMULATION_TYPE.Volume:
				case FORMULATION_TYPE.Shots:
					return true;
				default:
					return false;
				}
			}

		/// <summary>
		/// No limit on the number of cans.
		/// </summary>
		public int MaxNumberOfCans
			{
			get { return int.MaxValue; }
			}

		public void DriverOpen(Control callbackControl, Selratia.Controls.UI.UsefulDelegates.VoidBoolCallback callback)
			{
			// No device work is done: success is posted back to the UI thread through BeginInvoke
			// with true.
			callbackControl.BeginInvoke(callback, new object[] { true });
			}

		public bool DriverClose()
			{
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
		/// Only stores the inputs for DriverDispense and the formatting methods; it checks nothing.
		/// </summary>
		public override bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping, TintingDS.ProductionDataRow pdRow)
			{
			dispenserRow = row;
			_sample = sample;
			_mapping = mapping;
			return true;
			}

		public override bool DriverParameters(string paramName, string paramValue)
			{
			return true;
			}

		/// <summary>
		/// Builds one line per solid recipe row: the name, a tab, the dispenser code, a tab and the
		/// formatted amount. The code is left empty, with a warning logged, when the ingredient is
		/// missing from the mapping. Lines are joined with '\n', the separator the form splits on.
		/// The method returns 1 only for DialogResult.OK, which the form sets after the last line
		/// has been stepped past; any other close returns 0. printingRecipe is always false.
		/// </summary>
		public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
			{
			printingRecipe = false;
			using (DispensingForm formDispense = new DispensingForm())
				{
				// The settings must be set before ShowDialog, because the form's Load handler
				// applies them.
				DispenserDemoDS.ConfigurationRow row = _configuration.Configuration[0];
				formDispense.HighLightColor = row.HighLightColor;
				formDispense.NormalColor = row.NormalColor;
				formDispense.NormalFontSize = row.NormalSize;
				formDispense.HighLightFontSize = row.HighLightSize;
				formDispense.HighLight = row.HighLight;
				foreach (SampleDS.SolidRecipeRow solidRow in _sample.SolidRecipe)
					{
					if (formDispense.Recipe.Length > 0)
						formDispense.Recipe += "\n";
					formDispense.Recipe += solidRow.IngredientName + "\t";
					if (!_mapping.ContainsKey(solidRow.Ingredient_OID))
						{
						log.Warn("PrismaPro driver: Trouble with finding ingredient: " + solidRow.IngredientName);
						}
					else
						{
						DispenserDS.DispenserIngredientRow row2 = _mapping[solidRow.Ingredient_OID];
						formDispense.Recipe += row2.Code;
						}
					formDispense.Recipe += "\t";
					formDispense.Recipe += DriverFormatAmount(solidRow.FormulationConcentration);
					}
				formDispense.DispenseUnit = DriverFormatUnit();
				DialogResult formResult = formDispense.ShowDialog();
				if (formResult == DialogResult.OK)
					return 1;
				return 0;
				}
			}

		public override bool DriverIsMaintenanceAvailable()
			{
			return false;
			}

		public override bool DriverMaintenance(DispenserDS.DispenserRow row, IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping)
			{
			log.Info("DemoDispenser: DriverMaintenance");
			MessageBoxHelper.Instance.Warning("DEMO_DISPENSER_NO_CONFIG");
			return true;
			}

		public override bool DriverIsConfigurationChanged()
			{
			return false;
			}

		public override bool DriverInitializeFormatAmount(double[] amounts)
			{
			return true;
			}

		/// <summary>
		/// Precision picks the format, so 2 gives "F2". For formulation types 1 and 2 with
		/// Multiplyx1000 set, 0.0125 becomes 12.5 and prints as "12.50"; other types are not
		/// scaled. Formatting uses the current culture.
		/// </summary>
		public override string DriverFormatAmount(double amount)
			{
			DispenserDemoDS.ConfigurationRow row = _configuration.Configuration[0];
			string format = "F" + row.Precision.ToString();
			double multiplicator = amount;
			if ((dispenserRow.FormulationType == 2) || (dispenserRow.FormulationType == 1))
				{
				multiplicator *= row.Multiplyx1000 ? 1000 : 1;
				}
			return multiplicator.ToString(format);
			}

		/// <summary>
		/// The unit matches the scaling in DriverFormatAmount: type 2 gives millilitre or litre,
		/// type 1 gives gram or kilogram, and type 6 gives a shot text built from the shot fraction
		/// and volume. Any other type gives "?".
		/// </summary>
		public override string DriverFormatUnit()
			{
			DispenserDemoDS.ConfigurationRow row = _configuration.Configuration[0];
			string returnValue = "?";
			switch (dispenserRow.FormulationType)
				{
				case 2:
					returnValue = row.Multiplyx1000 ? lit.GetLiteral("LENGTH_UNIT_millilitre") : lit.GetLiteral("LENGTH_UNIT_litre");
					break;
				case 1:
					returnValue = row.Multiplyx1000 ? lit.GetLiteral("WEIGHT_UNIT_gram") : lit.GetLiteral("WEIGHT_UNIT_kilogram");
					break;
				case 6:
					returnValue = string.Format("Shots 1/{0:F0} Once = {1:F2} ml", dispenserRow.ShotFraction, dispenserRow.ShotVolume);
					break;
				}
			return returnValue;
			}

		private void CreateDefaultConfiguration()
			{
			_configuration = new DispenserDemoDS();
			_configuration.Configuration.AddConfigurationRow(12, Color.Black.ToArgb(), true, 24, Color.Blue.ToArgb(), 2, false);
			}

		/// <summary>
		/// The old dataset is disposed first. A null or empty string, or XML that fails to read,
		/// falls back to the default single row.
		/// </summary>
		private void RebuildConfiguration()
			{
			if (_configuration != null)
				{
				_configuration.Dispose();
				_configuration = null;
				}

			if (string.IsNullOrEmpty(_configString))
				{
				CreateDefaultConfiguration();
				return;
				}
			StringReader myReader = new StringReader(_configString);
			_configuration = new DispenserDemoDS();
			try
				{
				_configuration.ReadXml(myReader);
				}
			catch
				{
				CreateDefaultConfiguration();
				}
			}

		public Driver()
			: base()
			{
			// The resource manager supplies the DisplayName text.
			resManager = new ResourceManager("Colibri.Dispenser.Driver.TextRes", System.Reflection.Assembly.GetExecutingAssembly());
			SUPPLIER_NAME = "Cyvavo";
			DISPENSER_MODEL = "Demo Dispenser";
			_configuration = null;
			}

		#region Interface Implementation

		/// <summary>
		/// These explicit interface implementations route interface calls to the base class
		/// members.
		/// </summary>
		bool IDispenserDriver.StartDriverInit()
			{ return base.StartDriverInit(); }

		bool IDispenserDriver.DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow)
			{ return base.DriverRecipe(dispRow, canDataRow, result,sample,mapping,pdRow); }

		void IDispenserDriver.StartDispense()
			{ base.StartDispense(); }

		bool IDispenserDriver.StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping)
			{ return base.StartMaintenance(row, mapping); }

		event EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
			{
			add { base.OnInitDone += value; }
			remove { base.OnInitDone -= value; }
			}

		event EventHandler<OnMaintenanceDoneEventArgs> IDispenserDriver.OnMaintenanceDone
			{
			add { base.OnMaintenanceDone += value; }
			remove { base.OnMaintenanceDone -= value; }
			}

		event EventHandler<OnDispenseDoneEventArgs> IDispenserDriver.OnDispenseDone
			{
			add { base.OnDispenseDone += value; }
			remove { base.OnDispenseDone -= value; }
			}
		#endregion
		}
	}
