/*
 * Drives a single-can tinting dispenser through a COM object reached via FmDispenseWrapper,
 * turning a sample's solid recipe into code and amount arrays for one DefineTask call followed by
 * Dispense. The host calls ModuleInit first so that dispenserDriver points at the instance owning
 * the shared wrapper, then DriverOpen to create and initialise it. DriverRecipe stores the recipe
 * context that DriverDispense later reads, and Dispose releases the COM object. Settings live in a
 * one-row DispenserPrismaProDS rebuilt from ConfigString XML, with defaults as the fallback.
 * Around each dispense the host main window is minimised and then restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Services.Colorants;
using Selratia.Ui.Message.Windows;
using log4net;

namespace Selratia.Dispenser.Driver
{
    public class Driver : DriverBase4Old, IDispenserDriver, IDisposable
	{
		static readonly ILog   Log = LogManager.GetLogger(typeof (Driver));
		
		/// <summary>
		/// Settings parsed from ConfigString. CreateDefaultConfiguration adds exactly one row, and
		/// DriverMaintenance reads row 0 without checking the count.
		/// </summary>
		private DispenserPrismaProDS _configuration = null;
		/// <summary>
		/// Raw XML behind _configuration. Setting it through ConfigString reparses it, while
		/// ConfigurationForm writes it back directly after an OK.
		/// </summary>
		private string         _configString;
		/// <summary>
		/// Instance whose prismaPro is actually used: either this one or the driver passed to
		/// ModuleInit, so several Driver objects can share one COM connection. It is null until
		/// ModuleInit runs, and DriverOpen, DriverMaintenance and DriverDispense dereference it
		/// without a check.
		/// </summary>
		private Driver         dispenserDriver = null;
        /// <summary>
        /// Wrapper created lazily by DriverOpen. Only the copy on dispenserDriver is read, and it
        /// is reset to null after a failed open or on Dispose.
        /// </summary>
        private FmDispenseWrapper prismaPro = null;
		/// <summary>
		/// Recipe context saved by DriverRecipe. A null _canDataRow makes DriverDispense take the
		/// manual path.
		/// </summary>
		private TintingDS.CanDataRow _canDataRow;
		private SampleDS             _sample;
		private IDictionary<Guid, DispenserDS.DispenserIngredientRow> _mapping;
		/// <summary>
		/// Host window state captured by MinimizeColibri and put back by RestoreColibri, so the two
		/// must run as a pair.
		/// </summary>
		private FormWindowState		oldWindowState;

		public Driver()
		{
			// The resource strings behind DisplayName come from this manager.
			resManager = new ResourceManager("Colibri.Dispenser.Driver.TextRes"
                , Assembly.GetExecutingAssembly());

			this.SUPPLIER_NAME  = "Cyvavo";
			this.DISPENSER_MODEL = "PrismaPro dispenser";

			_configuration = null;
		}

		//import of function AllowSetForegroundWindow from dll user32.dll
        [DllImport("user32.dll", EntryPoint="AllowSetForegroundWindow")]
        static extern bool AllowSetForegroundWindow(int dwProcessId);


		#region IDispenserDriver     
        #region Public properties
        public string DisplayName
        {
            get { return resManager.GetString("DISPLAY_NAME"); }
        }


		public string ConfigString
		{
			get { return _configString; }
			// Every assignment disposes the current dataset and reparses, so in-memory edits not
			// yet written back are lost.
			set { _configString = value; RebuildConfiguration(); }
		}

        public int MaxNumberOfCans
        {
            // A dispense always covers exactly one can.
            get { return 1; }
        }
        #endregion

        #region Public methods
		public void ConfigurationForm(IDispenserDriver a)
		{
			// The form edits _configuration in place. OK serialises it into _configString, while
			// any other result reparses the stored string to undo the edits.
			ConfigurationForm f = new ConfigurationForm(_configuration);
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StringWriter out1 = new StringWriter();
                _configuration.WriteXml(out1);
                _configString = out1.ToString();
            }
            else
            {
                RebuildConfiguration();
            }
		}

        public DataSet GetConfiguration()
        {
            // Supplies defaults lazily when no configuration has been built yet.
            if (_configuration == null)
            {
                CreateDefaultConfiguration();
            }
            return _configuration;
        }

        public void Dispose()
        {
            // Only the shared instance's COM object is released. The wrapper is then dropped, so a
            // later DriverOpen would build a new one.
            if (dispenserDriver != null)
            {
                if (dispenserDriver.prismaPro != null && dispenserDriver.prismaPro.MyFMDispense != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dispenserDriver.prismaPro.MyFMDispense);
                    dispenserDriver.prismaPro = null;
                }

            }
        }
        #endregion Public methods
		#endregion
		
		
		#region IsCanDispenser Implementation



		public bool ModuleInit(IDispenserDriver alreadyInitializedDriver)
		{
			// A null argument makes this instance the owner of the COM wrapper. Otherwise the
			// given driver is reused, and it must be a Driver or the cast throws
			// InvalidCastException.
			if (alreadyInitializedDriver == null)
				dispenserDriver = this;
			else
				dispenserDriver = (Driver)alreadyInitializedDriver;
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
                // CUSTOM, FLUO, GLITTER, MOTHER_PEARL (another version's types) are refused like every type not listed.
                case FORMULATION_TYPE.NORMAL:
                case FORMULATION_TYPE.TINTOLINE:
                case FORMULATION_TYPE.Shots:
                           return true;
            }
            return false;
        }

        public override bool DriverOpen()
        {
            Log.Info($"Driver 'Prisma Pro' DriverOpen()");

            // Init runs only once per shared wrapper, so a second DriverOpen after a success
            // returns true at once.
            bool ret = true;
            if (dispenserDriver.prismaPro == null)
            {
                // The wait form stays up during COM creation and Init and is closed in finally on
                // every path.
                WaitForm wf = new WaitForm();
                wf.Show();
                System.Threading.Thread.Sleep(300);
                try
                {
                    // Creating the COM object inside the try means a COMException from creation or
                    // Init becomes a fatal error message instead of escaping.
                    dispenserDriver.prismaPro = new FmDispenseWrapper();
                    int rc = dispenserDriver.prismaPro.Init();
                    // Init returns 0 on success. Any other code is logged and shown together with
                    // the wrapper's last error text.
                    if (rc != 0)
                    {
                        string gLog = dispenserDriver.prismaPro.GetLastErrorMsg();
                        Log.Error($"Prisma Pro error code: {rc} / error message: {gLog}");
                        MessageBoxHelper.Instance.Error($"Prisma Pro error code: {rc} / error message: {gLog}");
                        ret = false;
                    }
                }
                catch (COMException ce)
                {
                    System.Threading.Thread.Sleep(300);
                    Log.Error(ce.Message, ce);
                    MessageBoxHelper.Instance.FatalError(ce);
                    ret = false;
                }
                finally
                {
                    wf.Close();
                    wf.Dispose();    
                }
            }
            // After any failure, an existing wrapper is shut down and dropped, so the next
            // DriverOpen retries from scratch rather than reusing a half-initialised connection.
            if (!ret && dispenserDriver.prismaPro != null)
            {
                dispenserDriver.prismaPro.Shutdown();
                System.Threading.Thread.Sleep(1000);
                dispenserDriver.prismaPro = null;
            }
            return ret;
        }

        public bool DriverClose()
		{
           
			return true;
		}

        /// <summary>
        /// Lets the user dispense one component by hand or open the dispenser's own window. With
        /// DisplayInputRecipe set, InputRecipeForm returns a code and an amount. A non-zero amount
        /// becomes a one-element task with total 0 and both unit ids 0, dispensed with the
        /// DirectDispense setting. A zero amount (the Maintenance button, or the form skipped)
        /// shows the dispenser main window instead. Cancel does nothing, and the method returns
        /// false only when no wrapper exists.
        /// </summary>
        public override bool DriverMaintenance(DispenserDS.DispenserRow row
			                              	 , IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping)
		{
			Log.Info("PrismaProDispenser: DriverMaintenance");
			DialogResult res = DialogResult.OK;
			string code = string.Empty;
			double amount = 0.0;

			DispenserPrismaProDS.ConfigurationRow p = _configuration.Configuration[0];
			if (p.DisplayInputRecipe)
			{
				this.dispenserRow = row;

                InputRecipeForm f = new InputRecipeForm();
				f.DispenserIngredients = mapping;
				res = f.ShowDialog();
				code = f.Code;
				amount = f.Amount;
				f.Close();
				f.Dispose();
			}
            // This check comes after the form, so the user's input is discarded when the dispenser
            // was never opened.
            if (dispenserDriver.prismaPro == null)
            {
                Log.Error(Literals.Instance.GetLiteral("PRISMAPRO_NOT_INSTALLED"));
                MessageBoxHelper.Instance.Error("PRISMAPRO_NOT_INSTALLED");
                return false;
            }

			if (res == DialogResult.OK)
			{
				
				if (amount != 0.0)
				{
					string[] arrayCode;
					double[] arrayAmount;

					arrayCode = new string[1];
					arrayAmount = new double[1];
					arrayCode[0] = code;
					arrayAmount[0] = amount;


					// A non-zero DefineTask result skips dispensing without any message.
					if (dispenserDriver.prismaPro.DefineTask(0, 0, 0, arrayCode, arrayAmount) == 0)
					{
						MinimizeColibri();
						dispenserDriver.prismaPro.Dispense(p.DirectDispense);
						RestoreColibri();
					}
				}
				else
				{
					MinimizeColibri();
					dispenserDriver.prismaPro.ShowMainWindow();
					RestoreColibri();
				}
			}
			return true;
		}


		private void MinimizeColibri()
		{
			// -1 lets any process take the foreground, so the dispenser's window can come to the
			// front while the host is minimised.
			AllowSetForegroundWindow(-1);
			Form window = DispenserUI.InitAndReturnInstance().SelratiaMainWindow;
			oldWindowState = window.WindowState;
			window.WindowState = FormWindowState.Minimized;
			System.Threading.Thread.Sleep(50);
		}

		private void RestoreColibri()
		{
			DispenserUI.InitAndReturnInstance().SelratiaMainWindow.WindowState = oldWindowState;
		}

		public bool DriverClear()
		{
			return true;
		}

		public bool DriverSettings(DispenserDS.DispenserRow row)
		{
			this.dispenserRow = row;
			return true;
		}

        /// <summary>
        /// Only stores its arguments. The recipe is turned into a task later by DriverDispense,
        /// whose recipe branch depends on canDataRow being non-null here.
        /// </summary>
        public override bool DriverRecipe(DispenserDS.DispenserRow row
			                            , TintingDS.CanDataRow         canDataRow
			                            , ResultDS                     result
			                            , SampleDS                     sample
			                            , IDictionary<Guid, DispenserDS.DispenserIngredientRow> mapping
                                        , TintingDS.ProductionDataRow  pdRow)
		{
			this.dispenserRow = row;
			_canDataRow       = canDataRow;
			_sample           = sample;
			_mapping          = mapping;

			return true;
		}

        public override bool DriverParameters(string paramName, string paramValue)
		{
			return true;
		}

		/// <summary>
		/// Builds and runs one dispense from _sample and _mapping, returning 1 on success and 0
		/// otherwise. Each solid recipe row above 0.00001 is either sent to the dispenser, listed
		/// for manual addition, or flagged as missing from the mapping. Errors are shown in a
		/// message box. On success, any manual or missing list is shown with a yes/no print
		/// question, and Yes sets printingRecipe.
		/// </summary>
		public override int DriverDispense(bool multipleDispense, out bool printingRecipe)
		{
			Log.Info("PrismaPro DriverDispense()");
			printingRecipe = false;
			DispenserPrismaProDS.ConfigurationRow p = null;
			bool driverDispenseRecipe = false;
			// The recipe path needs both the settings and the can row from DriverRecipe. It uses
			// the can's total or prefilled amount and the DirectDispense setting.
			if (_configuration != null && _configuration.Configuration.Count > 0 && _canDataRow != null)
			{
				Log.Info("_configuration & _canDataRow existing");
				p = _configuration.Configuration[0];
				driverDispenseRecipe = true;
			}
			else
			{
                //done only when DriverRecipe is not called before
				Log.Info("offline configuration / manual dispensing");
				// In this path p is never read later, because dispensing runs in direct mode and
				// the total is summed from the recipe.
				_configuration = (DispenserPrismaProDS)GetConfiguration();
				if (_configuration != null && _configuration.Configuration.Count > 0)
				{
					Log.Info("_configuration now ready");
					p = _configuration.Configuration[0];
				}
			}
			string codeToBeAddManually = string.Empty;
            bool recipeIsMissingSomeIng = false;
            string codeAndAmountList = "";

            ArrayList listOfCodeArrayList = new ArrayList();
            ArrayList listOfAmountArrayList = new ArrayList();
			
			
			foreach (SampleDS.SolidRecipeRow sr in _sample.SolidRecipe)
            {
				// Rows at or below the threshold are neither dispensed nor reported.
				if (sr.FormulationConcentration > 0.00001)
				{
					// An unmapped ingredient is only reported. The rest of the recipe is still
					// dispensed, and the missing name heads the message shown after a successful
					// dispense.
					if (!_mapping.ContainsKey(sr.Ingredient_OID))
					{
						Log.Warn($"PrismaPro driver: Trouble with finding ingredient: {sr.IngredientName}");
						//In the case of an incorrect bridge the driver should not trigger.
						//Even after that, the driver can't dispense correctly the recipe.
						//The team has to  fill driver's config with the right dispenser's ingredients' code and give maximum fexibility.
                   
                        recipeIsMissingSomeIng = true;
                        codeAndAmountList += ("\n" + sr.IngredientName);
 
					}
					else
					{
						DispenserDS.DispenserIngredientRow ingredientRow = _mapping[sr.Ingredient_OID];

						// Dispense types other than automatic and manual match neither branch, so
						// the row is skipped.
						if (ingredientRow.IngredientDispenseType == (int)INGREDIENT_DISPENSE_TYPE.AUTOMATICALLY_DISPENSE)
						{
								// Without a dispenser code, the ingredient name is sent as the
								// component name. Codes and amounts are added in the same order,
								// which keeps the two lists index-aligned for DefineTask.
								if (ingredientRow.Code != string.Empty)
                                {
								    Log.Info("ingredientRow.Code: " + ingredientRow.Code);
								    listOfCodeArrayList.Add(ingredientRow.Code);
                                } else {
								    Log.Info("recipeRow.IngredientName: " + sr.IngredientName);
								    listOfCodeArrayList.Add(sr.IngredientName);
                                }
							
							double amount = sr.FormulationConcentration;
							// Shot formulations convert the concentration: for example, 24 with
							// ShotFraction 48 and ShotVolume 30 gives 24 / 48 * 30 / 1000 = 0.015.
							// A zero ShotFraction sends 0 instead of dividing.
							if (dispenserRow.FormulationType == (int)FORMULATION_TYPE.Shots)
							{
								if (dispenserRow.ShotFraction != 0)
								    amount = ((double)amount / dispenserRow.ShotFraction) * dispenserRow.ShotVolume / 1000.0;
								else
								    amount = 0;
							}
							Log.Info("amount: " + amount);
							listOfAmountArrayList.Add(amount);
						}
						else if (ingredientRow.IngredientDispenseType == (int)INGREDIENT_DISPENSE_TYPE.MANUALLY_DISPENSE)
						{
							// Builds one line per manual ingredient, in the form name (code) :
							// amount, with the amount formatted by DriverFormatAmount.
							if (codeToBeAddManually.Length > 0)
								codeToBeAddManually += "\n";
							codeToBeAddManually += sr.IngredientName;
							if (ingredientRow.Code != string.Empty)
								codeToBeAddManually += (" (" + ingredientRow.Code + ")");
							codeToBeAddManually += (" : " + DriverFormatAmount(sr.FormulationConcentration));							
						}
					}
				}
			}
            
			if (codeToBeAddManually.Length > 0)
			{
                codeToBeAddManually = this.literals.GetLiteral("INGREDIENTS_TO_ADD_MANUALLY") + DriverFormatUnit() + ") :\n" + codeToBeAddManually;
			}
            // The missing list is inserted ahead of the manual header and the print question is
            // appended last, so the text reads missing list, manual list, question.
            if (recipeIsMissingSomeIng == true)
                codeToBeAddManually = codeToBeAddManually.Insert(0, literals.GetLiteral("ONE_INGREDIENT_IS_MISSING") + ":" + codeAndAmountList);
						
			if (codeToBeAddManually.Length > 0)
			{
				codeToBeAddManually += this.literals.GetLiteral("WANT_TO_PRINT_RECIPE");
			}
			
            // ToArray with an element type yields typed string and double arrays, which
            // FmDispenseWrapper.DefineTask casts back for logging.
            string[] _arrayCode = (string[])listOfCodeArrayList.ToArray(typeof (string));
            double[] _arrayAmount = (double[])listOfAmountArrayList.ToArray(typeof (double));

			double amountToDispense = 0.0;


            // TINTOLINE maps to unit id 1 and every other type to 0. This value is passed as the
            // component unit id, while drivForm, taken from the can row when one exists, is passed
            // as the unit id of the total.
            int formulationType = (dispenserRow.FormulationType == (int)FORMULATION_TYPE.TINTOLINE) ? 1 : 0;
            int drivForm = formulationType;
			if (driverDispenseRecipe)
			{
				// DisplayCanUseCanTotal chooses the can's total amount over its prefilled amount.
				amountToDispense = p.DisplayCanUseCanTotal ? 
                    _canDataRow.TotalAmount : _canDataRow.PrefilledAmount;
                drivForm = (_canDataRow.FormulationType == (int)FORMULATION_TYPE.TINTOLINE) ? 1 : 0;
			}
			else
			{
				// Without a can row, the total is the sum of the automatic amounts, for example
				// 0.5 + 1.25 = 1.75.
				foreach (double a in _arrayAmount)
                    amountToDispense += a;
			}
			bool prismaProDispense = false;
			string errorMessage = string.Empty;
            Log.Info("Driver calling dispenserDriver.prismaPro.DefineTask");
			// A missing wrapper and a non-zero DefineTask result both end in the error box. The
			// null test comes first, so DefineTask is never called on null.
			if (dispenserDriver.prismaPro == null || dispenserDriver.prismaPro.DefineTask(amountToDispense, drivForm, formulationType, _arrayCode, _arrayAmount) != 0)
            {
                if (dispenserDriver.prismaPro == null)
                {
                    Log.Error("FmDispenseWrapper is null!");
                    errorMessage = literals.GetLiteral("PRISMAPRO_CANNOT_DISPENSE_RECIPE") + "\n" + "FmDispenseWrapper is null!";
                }
                else
                {
				    string lastErrMsg = dispenserDriver.prismaPro.GetLastErrorMsg();
                    Log.Info("dispenserDriver.prismaPro.GetLastErrorMsg: " + lastErrMsg);
                    errorMessage = literals.GetLiteral("PRISMAPRO_CANNOT_DISPENSE_RECIPE") + "\n" + lastErrMsg;
                }
			}
			else
			{
                Log.Info("DefineTask was OK now MinimizeColibri & prismaPro.Dispense");
				MinimizeColibri();
				int ret;
				if (driverDispenseRecipe)
				{
					// Manual dispenses always run in direct mode, while the recipe path follows
					// the DirectDispense setting.
					ret = dispenserDriver.prismaPro.Dispense(p.DirectDispense);
				}
				else
				{
					ret = dispenserDriver.prismaPro.Dispense(true);
				}
				RestoreColibri();
				
				// Dispense returns 0 on success. Any other result fetches the dispenser's last
				// error text.
				if (ret == 0)
				{
					Log.Debug("dispense was OK");
					prismaProDispense = true;
				}
				else
				{
					string lastErrMsg = dispenserDriver.prismaPro.GetLastErrorMsg();
                    Log.Info($"prismaPro.Dispense -> Error: {lastErrMsg}");

					errorMessage = literals.GetLiteral("PRISMAPRO_ERROR_DISPENSING") + "\n" + lastErrMsg;
				}
			}

			if (!prismaProDispense)
			{
				Log.Info($"PrismaPro error: {errorMessage}");
				MessageBox.Show(errorMessage, this.literals.GetLiteral("ERROR")
					                         , MessageBoxButtons.OK
					                         , MessageBoxIcon.Error);
			}
			else if (codeToBeAddManually.Length > 0)
			{
				Log.Info($"PrismaPro infoDispense: {codeToBeAddManually}");
				if (MessageBox.Show(codeToBeAddManually, this.literals.GetLiteral("INFO_ABOUT_DISPENSING")
					                		           , MessageBoxButtons.YesNo) 
                                   == DialogResult.Yes)
				{
					printingRecipe = true;
				}
			}
			return prismaProDispense ? 1 : 0;
		}

        public override bool DriverIsConfigurationChanged()
		{
			return false;
		}

       public override bool DriverIsMaintenanceAvailable ()
		{
			return true;
		}

        public override bool DriverInitializeFormatAmount(double[] amounts)
		{
			return true;
		}

        public override string DriverFormatAmount(double amount)
        {
            // The number of decimal places comes from ShotRoundOff's text: 0.01 trims to .01,
            // length 3, giving F2. Likewise 0.5 gives F1 and 1 gives F0.
            string format = "F" + (dispenserRow.ShotRoundOff.ToString().Trim('0').Length - 1);
            return amount.ToString(format);
        }

        public override string DriverFormatUnit()
        {
            string unit = "?";
            // Unlisted formulation types show as ?. For Shots, ShotFraction 48 and ShotVolume 30.8
            // give Shots 1/48 Once = 30.80 ml.
            switch (dispenserRow.FormulationType)
            {
                case (int)FORMULATION_TYPE.NORMAL:
                case (int)FORMULATION_TYPE.TINTOLINE:
                    unit =
                        new FormulationType(FORMULATION_TYPE.TINTOLINE).GetFormulationType(
                            (FORMULATION_TYPE)dispenserRow.FormulationType);
                    break;
                case (int)FORMULATION_TYPE.Shots:
                    unit = String.Format("Shots 1/{0:F0} Once = {1:F2} ml", dispenserRow.ShotFraction, dispenserRow.ShotVolume);
                    break;
            }
            return unit;
        }

		#endregion



		#region Configuration methods

		/// <summary>
		/// Adds the single settings row that the rest of the class reads as row 0.
		/// </summary>
		private void CreateDefaultConfiguration()
		{
			_configuration = new DispenserPrismaProDS();
			_configuration.Configuration.AddConfigurationRow(true //DisplayInputRecipe
				                                           ,false //UseFml
				                                           ,false //DisplayCanUseCanTotal
			                                              );
                       
		}

		private void RebuildConfiguration()
		{
			// The previous dataset is disposed before any replacement is built.
			if (_configuration != null)
			{
				this._configuration.Dispose();
				_configuration = null;
			}
			// A null or empty string gives the defaults.
			if (string.IsNullOrEmpty(_configString))
			{
				CreateDefaultConfiguration();
				return;
			}
			
			StringReader sr = new StringReader(_configString);
			_configuration = new DispenserPrismaProDS();
			// Any read failure, such as malformed XML, replaces the partly filled dataset with
			// defaults, so _configuration is never left null here.
			try
			{
				_configuration.ReadXml(sr);
			}
			catch
			{
				CreateDefaultConfiguration();
			}
		}
		#endregion // Configuration methods
	}
}
