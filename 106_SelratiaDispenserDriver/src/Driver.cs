/*
 * Manual dispensing driver: no device is driven, and each hardware step either reports success at
 * once or is declined. DriverSettings and DriverRecipe store the dispenser row, sample and
 * ingredient mapping. DriverDispense then turns the sample's solid recipe into tab-separated lines
 * of name, dispenser code and amount, and shows them in a DispensingForm until the operator closes
 * it. The form's look comes from a DispenserManualDS configuration read at row 0, kept as XML in
 * ConfigString and rebuilt from that string, or from defaults, whenever it is set. The formatting
 * methods read both the stored dispenser row and that configuration row, so both must exist before
 * they run.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Resources;
using log4net;

using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Controls.UI;
using Selratia.Dispenser.Interfaces;
using Selratia.Ui.Message.Windows;
using System.IO;
using System.Text;

namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// Manual Driver.
	/// </summary>
	public class Driver : DriverBase4Old, IDispenserDriver, IDisposable
	{        
		#region cTor // -----------------------------------
		/// <summary>
		/// Builds the resource manager attached to the calling assembly for this class.
		/// </summary>
        public Driver()
            : base()
		{
            // Display texts such as DISPLAY_NAME are read from the TextRes resources embedded in
            // this assembly.
            resManager = new ResourceManager("Selratia.Dispenser.Driver.TextRes", Assembly.GetExecutingAssembly());
            SUPPLIER_NAME = "Cyvavo";
            DISPENSER_MODEL = "Piston/Fraction";

            // No configuration exists until ConfigString is set or GetConfiguration is called;
            // DriverDispense and DriverFormatAmount both need it.
            _configuration = null;
		}
		#endregion cTor // -----------------------------------

       
        #region Private Data Members // ---------------------
        private static readonly ILog log = LogManager.GetLogger(typeof(Driver));

        private DispenserManualDS _configuration;
        /// <summary>
        /// XML form of _configuration; it changes only when set from outside or when the
        /// configuration dialog is confirmed.
        /// </summary>
        private String _configString;

        // data from Tt
        private SampleDS _sample;
        /// <summary>
        /// Maps ingredient ids to dispenser ingredient rows; filled by DriverRecipe and used for
        /// the code column of the dispense list.
        /// </summary>
        private IDictionary<Guid, DispenserDS.DispenserIngredientRow> _mapping;

        #endregion Private Data Members // ------------------

        #region IDispenserDriver implementation

        public String DisplayName
		{
			get { return resManager.GetString("DISPLAY_NAME"); }
		}


		public String ConfigString
		{
			get { return _configString; }
			set
			{
				_configString = value;
				// Setting the string discards the current dataset and parses the new XML, so edits
				// made to the old dataset are lost.
				RebuildConfiguration();
			}
		}

        public void ConfigurationForm(IDispenserDriver _driver)
        {
            // The dialog edits _configuration in place.
            ConfigurationForm form = new ConfigurationForm(_configuration);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Confirming keeps the edits by serializing them back into the config string.
                StringWriter sw = new StringWriter();
                _configuration.WriteXml(sw);
                _configString = sw.ToString();
            }
            else
            {
                // Cancelling rebuilds the dataset from the last saved string, throwing away any
                // edits the dialog made.
                RebuildConfiguration();
            }
        }

        public DataSet GetConfiguration()
        {
            // Creates the default row on demand, so a dataset is returned even before any config
            // string was set.
            if (_configuration == null)
            {
                CreateDefaultConfiguration();
            }
           return _configuration ;
        }

        public void Dispose()
        {
            Console.WriteLine("Hello from Manual dispose");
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
            // Only weight, volume and shot formulations are supported; any other type is refused.
            switch(formulationType)
            {
                case FORMULATION_TYPE.Weight:
                case FORMULATION_TYPE.Volume:
                case FORMULATION_TYPE.Shots:
                    return true;
                default:
                    return false;
            }
        }

        public int MaxNumberOfCans
        {
            // No limit on cans, since nothing is loaded into a device.
            get { return System.Int32.MaxValue; }
        }

        /// <summary>
        /// The new modifier hides the base member, so calls made through a DriverBase4Old reference
        /// reach the base version instead of this one.
        /// </summary>
        public new void DriverOpen(System.Windows.Forms.Control callbackControl, UsefulDelegates.VoidBoolCallback callback)
        {
            // Success is reported without waiting: BeginInvoke queues the callback with true on
            // the thread that owns callbackControl.
            callbackControl.BeginInvoke(callback, new object[] { true });
        }

        public new bool DriverClose()
        {
            return true;
        }

        public override bool DriverIsMaintenanceAvailable()
        {
            return false;
        }

        public override bool DriverMaintenance(DispenserDS.DispenserRow row,
            IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping)
        {
            log.Info(
                "ManualDispenser: DriverMaintenance");
            // Manual dispensing has no maintenance, so the operator only gets a warning, yet true
            // is returned.
            MessageBoxHelper.Instance.Warning("MANUAL_DISPENSER_NO_CONFIG");
            return true;

        }

        public bool DriverClear()
        {
            return true;
        }

        public bool DriverSettings(DispenserDS.DispenserRow row)
        {
            // The stored row supplies the rounding, shot and formulation settings read by
            // DriverFormatAmount and DriverFormatUnit.
            dispenserRow = row;
            return true;
        }

        public override bool DriverRecipe(DispenserDS.DispenserRow row, TintingDS.CanDataRow canDataRow, ResultDS result, SampleDS sample, 
            IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping, TintingDS.ProductionDataRow pdRow)
        {
            // Nothing is sent anywhere; the inputs are kept for DriverDispense.
            dispenserRow = row;
            _sample = sample;
            _mapping = mapping;
            return true;
        }

        /// <summary>
        /// Parameters are not used by the manual driver.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        /// <returns></returns>
        public override bool DriverParameters(string paramName, string paramValue)
        {
            return true;
        }

        /// <summary>
        /// Shows the recipe to the operator for manual dispensing.
        /// </summary>
        /// <param name="multipleDispense"></param>
        /// <param name="printingRecipe"></param>
        /// <returns></returns>
        public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
        {
            // printingRecipe has to be returned in every parth of this jobe.
            printingRecipe = false; // default value

            DispensingForm form = new DispensingForm();

            // Throws when no configuration row exists, so ConfigString or GetConfiguration must
            // have run first.
            DispenserManualDS.ConfigurationRow row = _configuration.Configuration[0];
            form.HighLightColor  = row.HighLightColor;
            form.NormalColor     = row.NormalColor;
            form.NormalFontSize  = row.NormalSize;
            form.HighLightFontSize=row.HighLightSize;
            form.HighLight       = row.HighLight;

            // The capacity guesses about 64 characters per ingredient line.
            StringBuilder sb = new StringBuilder(_sample.SolidRecipe.Count * 64);
            foreach (SampleDS.SolidRecipeRow sr in _sample.SolidRecipe)
            {
                // A newline goes only between rows, so no empty trailing line reaches the form,
                // whose line stepping and tab measuring split on the same character.
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(sr.IngredientName).Append("\t");  // Text on RichTextBox
                // If a dispenser doesnt have the ingredient the operator should select one.
                if (!_mapping.ContainsKey(sr.Ingredient_OID))
                {
                    // A missing mapping only logs; the code cell stays empty, but the next tab
                    // still keeps the amount in its own column.
                    log.Warn("Manual driver: Trouble with finding ingredient: " + sr.IngredientName);
                }
                else
                {
                    DispenserDS.DispenserIngredientRow ingRow = _mapping[sr.Ingredient_OID];
                    sb.Append(ingRow.Code);                         // Text on RichTextBox
                }

                sb.Append("\t");                            // Text on RichTextBox
                sb.Append(DriverFormatAmount(sr.FormulationConcentration)); // Text on RichTextBox
            }
            form.Recipe = sb.ToString();

            form.DispenseUnit = DriverFormatUnit();

            // ShowDialog blocks until the operator closes the window, and its result is not
            // inspected.
            form.ShowDialog();

            form.Dispose();

            // OK is returned however the form was closed, Cancel included.
            return (int) DRIVER_DISPENSE_RESULT.OK;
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
        /// Formats an amount as pistons and fraction.
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public override string DriverFormatAmount(double amount)
        {
            DispenserManualDS.ConfigurationRow row = _configuration.Configuration[0];

            // Decimal places come from the invariant text of ShotRoundOff with zeros trimmed from
            // both ends: 0.01 gives "0.01", then ".01", so 2 decimals, while 1 gives 0 decimals.
            int iDecimals = dispenserRow.ShotRoundOff.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim('0').Length - 1;

            // Whole pistons by truncation, the rest as a fraction: with 192 shots per piston, 400
            // gives 2 pistons and 16 left over, shown as 2, the piston symbol, then 16.00 at 2
            // decimals.
            int iPiston = (int)(amount / row.PistonShots);
            double dFraction = amount - (iPiston * row.PistonShots);

            string sFormat = "{0:F" + iDecimals.ToString() + "}";

            string sText = string.Empty;
            // Amounts below one piston show only the fraction.
            if (iPiston > 0)
            {
                sText = iPiston.ToString() + " " + row.PistonSymbol + " ";
            }
            sText += string.Format(sFormat, dFraction);

            return sText;
        }

        public override string DriverFormatUnit()
        {
            string s = "?";
            // Formulation types without a case here leave "?"; the shots text shows the shot
            // fraction and the volume of one shot in ml with two decimals.
            switch (dispenserRow.FormulationType)
            {
                case 2: s = literals.GetLiteral("LENGTH_UNIT_litre"); break;
                case 1: s = literals.GetLiteral("WEIGHT_UNIT_kilogram"); break;
                    case 6: s = string.Format("Shots 1/{0:F0} Once = {1:F2} ml", dispenserRow.ShotFraction, dispenserRow.ShotVolume); break;
            }

            return s;
        }
        #endregion IDispenserDriver implementation


        void CreateDefaultConfiguration()
        {
            // Each call adds a row, even to a dataset that already has one, while readers only use
            // row 0.
            if (_configuration == null)
            {
                _configuration = new DispenserManualDS();
            }
            // The defaults are fixed literals, including black as the normal color and blue as the
            // highlight color, stored as ARGB integers.
            DispenserManualDS.ConfigurationRow row = 
                _configuration.Configuration.AddConfigurationRow(192, "P", 12, Color.Black.ToArgb(), true, 24, Color.Blue.ToArgb());
        }

        void RebuildConfiguration()
        {
            if (_configuration != null)
            {
                _configuration.Dispose();
                _configuration = null;
            }

            // Empty or missing XML falls back to the default row.
            if (string.IsNullOrEmpty(_configString))
            {
                CreateDefaultConfiguration();
                return;
            }

            System.IO.StringReader sr = new System.IO.StringReader(_configString);
            _configuration = new DispenserManualDS();
            try
            {
                // Any read failure falls back to adding the default row to the new dataset.
                _configuration.ReadXml(sr);
            }
            catch
            {
                CreateDefaultConfiguration();
            }
       }

        #region Event Kugeln
        bool IDispenserDriver.StartDriverInit()
        {
            // These explicit interface members forward straight to the base class.
            return base.StartDriverInit();
        }

        /// <summary>
        /// Passes the recipe to the base driver.
        /// </summary>
        /// <param name="dispRow"></param>
        /// <param name="canDataRow"></param>
        /// <param name="result"></param>
        /// <param name="sample"></param>
        /// <param name="mapping"></param>
        /// <param name="pdRow"></param>
        /// <returns></returns>
        bool IDispenserDriver.DriverRecipe(DispenserDS.DispenserRow dispRow, TintingDS.CanDataRow canDataRow, ResultDS result,
            SampleDS sample, IngredientMapping mapping, TintingDS.ProductionDataRow pdRow)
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

        event EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
        {
            // Subscriptions made through the interface are stored on the base class event.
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
