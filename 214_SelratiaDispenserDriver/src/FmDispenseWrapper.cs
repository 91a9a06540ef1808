/*
 * Puts a logging layer over the dispenser's COM object. Each IFmDispense call is logged with its
 * arguments, forwarded to the object created in the constructor, and its integer result is logged
 * and passed back; Driver treats 0 as success. Driver creates one wrapper per open connection,
 * calls Init before DefineTask and Dispense, and calls GetLastErrorMsg after a non-zero result.
 * MyFMDispense exposes the raw COM object so that Driver.Dispose can release it with
 * Marshal.ReleaseComObject.
 */
using System.Windows.Forms;
using Dispenser;
using log4net;

namespace Selratia.Dispenser.Driver
{
	public class FmDispenseWrapper : IFmDispense
	{		
		private static readonly ILog   Log = LogManager.GetLogger(typeof (FmDispenseWrapper));
		readonly bool debug = false;

        /// <summary>
        /// The wrapped COM object. Once Driver.Dispose has released it through MyFMDispense, any
        /// call through it fails.
        /// </summary>
        private IFmDispense myFMDispense = null;

        public FmDispenseWrapper()
		{
            Log.Info("Constructor PrismaPro driver - FmDispenseWrapper");
			debug = false;
			// Creating the COM object can throw COMException, which Driver.DriverOpen catches
			// because it constructs the wrapper inside its try.
			myFMDispense = new FmDispenseClass();
            Log.Info("Constructor PrismaPro driver - FmDispenseWrapper done");
        }

        #region IFmDispense Membres
        
        public int Init()
		{
            Log.Debug("PrismaPro driver - FmDispenseWrapper Init");
			if (debug == true)
			{
				MessageBox.Show("PrismaPro Debug Mode\n"+ "Init", "Debug", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
				return 0;
				
			}
			int retourFmDispense;
			retourFmDispense = myFMDispense.Init();
            Log.Info($"PrismaPro driver - FmDispenseWrapper myFMDispense.Init() done: {retourFmDispense}");

			return retourFmDispense;
		} 

			
		public string GetLastErrorMsg()
		{
            Log.Debug("PrismaPro driver - FmDispenseWrapper GetLastErrorMsg");
			if (debug == true)
			{
				return "No Error!";
			}
			
			string retourFmDispense;
			retourFmDispense = myFMDispense.GetLastErrorMsg();
            Log.Info($"PrismaPro driver - FmDispenseWrapper GetLastErrorMsg > {retourFmDispense}");

			return retourFmDispense;
		} 

			
		/// <summary>
		/// Names and amounts arrive as object so they reach COM unchanged; they are only inspected
		/// for logging. A length mismatch is logged as an error, but the call still goes through.
		/// </summary>
		public int DefineTask(double rAmountToDispense, int nAmountToDispenseUnitId, int nComponentUnitId, object vComponentNames, object vComponentAmounts)
		{
            Log.Debug($"PrismaPro driver - DefineTask: rAmountToDispense: {rAmountToDispense}; nAmountToDispenseUnitId: {nAmountToDispenseUnitId}; nComponentUnitId: {nComponentUnitId}");
            if (vComponentNames != null && vComponentNames is string[])
            {
                string[] vInfoNames = (string[])vComponentNames;
                double[] vInfoAmounts = (double[])vComponentAmounts;
                if (vInfoNames.Length == vInfoAmounts.Length)
                {
                    Log.Debug($"PrismaPro driver - DefineTask: arrayCode.Length: {vInfoNames.Length}");
                    // Logs one line per component, pairing names and amounts by index.
                    for (int i = 0; i < vInfoNames.Length; i++)
                    {
                        Log.Debug($"PrismaPro driver - DefineTask: array data: {i}: {vInfoNames[i]}: {vInfoAmounts[i]}");
                    }
                }
                else
                {
                    Log.Error($"PrismaPro driver - DefineTask: arrayCode.Length: {vInfoNames.Length} !!! arrayAmount.Length: {vInfoAmounts.Length} ");
                }
            }
			if (debug == true)
			{
				return 0;
			}
			
			int retourFmDispense;
			retourFmDispense = myFMDispense.DefineTask(rAmountToDispense, nAmountToDispenseUnitId, nComponentUnitId, vComponentNames, vComponentAmounts);
            Log.Info($"PrismaPro driver - FmDispenseWrapper DefineTask > {retourFmDispense}");

			return retourFmDispense;
		}

			
		/// <summary>
		/// bDirect comes from the DirectDispense setting, or is true for manual dispenses in
		/// Driver.
		/// </summary>
		public int Dispense(bool bDirect)
		{
            Log.Debug($"PrismaPro driver - Dispense: bDirect: {bDirect}");
			if (debug == true)
			{
				MessageBox.Show("PrismaPro Debug Mode\n"+ "Dispense", "Debug", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
				return 0;
			}
			int retourFmDispense;
			retourFmDispense = myFMDispense.Dispense(bDirect);
            Log.Info($"PrismaPro driver - FmDispenseWrapper Dispense > {retourFmDispense}");

			return retourFmDispense;
		}

			
		/// <summary>
		/// Driver calls this after a failed open, before dropping the wrapper.
		/// </summary>
		public int Shutdown()
		{
            Log.Debug("PrismaPro driver - Shutdown");
            if (debug == true)
			{
				MessageBox.Show("PrismaPro Debug Mode\n"+ "Shutdown", "Debug", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
				return 0;
			}
			int retourFmDispense;
			retourFmDispense = myFMDispense.Shutdown();
            Log.Info($"PrismaPro driver - FmDispenseWrapper Shutdown > {retourFmDispense}");

            return retourFmDispense;
		}

		
        /// <summary>
        /// DriverMaintenance uses this when no single amount was entered.
        /// </summary>
        public int ShowMainWindow()
        {
            Log.Debug("PrismaPro driver - ShowMainWindow");
            if (debug == true)
			{
				MessageBox.Show("PrismaPro Debug Mode\n"+ "ShowMainWindow", "Debug", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
				return 0;
			}
			int retourFmDispense;
			retourFmDispense = myFMDispense.ShowMainWindow();
            Log.Info($"PrismaPro driver - FmDispenseWrapper ShowMainWindow > {retourFmDispense}");

            return retourFmDispense;
		}

			
		/// <summary>
		/// The getter serves Driver.Dispose, which passes the raw object to
		/// Marshal.ReleaseComObject.
		/// </summary>
		public IFmDispense MyFMDispense
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return myFMDispense; }
			[System.Diagnostics.DebuggerStepThrough]
			set { myFMDispense = value; }
		}

        #endregion
    }
}
