using System;
using System.Resources;
using log4net;
using C5;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using System.Data;
using System.Windows.Forms;
using Selratia.Dispenser.UI;
using System.Threading;
using Selratia.Localization.Abstractions;
using Selratia.Services.Colorants;
using Selratia.Utils;

namespace Selratia.Dispenser
{
	#region DriverBase
	/// <summary>
	/// DriverBase. Base class of all dispenser drivers.
	/// Implements some common stuff like event handling and threading
	/// </summary>
	public abstract class DriverBase
	{
		/// <summary>
		/// The default resources.
		/// get a literal via GetLiteral(string key)
		/// </summary>
		protected ResourceManager resManager;

		/// <summary>
		/// The supplier name
		/// </summary>
		protected string SUPPLIER_NAME;

		/// <summary>
		/// The dispenser model
		/// </summary>
		protected string DISPENSER_MODEL;

		/// <summary>
		/// Busy flag of this driver instance; it is set only inside TryLockWithNoWaiting and
		/// cleared by Unlock without taking the mutex, so clearing is a single volatile write.
		/// </summary>
		private volatile bool asyncLock = false;
		/// <summary>
		/// Static, so every driver instance takes the same mutex to test and set its own flag; two
		/// drivers never block each other, they only share the mutex.
		/// </summary>
		private static object mutexForLock = new object();

		/// <summary>
		/// The dispenser row
		/// </summary>
		protected DispenserDS.DispenserRow dispenserRow = null;

		/// <summary>
		/// Literals instance
		/// </summary>
		protected readonly Literals literals;
		
		/// <summary>
		/// fired when the driver has been locked
		/// </summary>
		public event EventHandler<System.EventArgs> OnLock;

		/// <summary>
		/// fired when the driver has been unlocked
		/// </summary>
		public event EventHandler<System.EventArgs> OnUnLock;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriverBase"/> class.
		/// </summary>
		protected DriverBase()
		{
			literals = Literals.Instance;
		}
        
		#region OnInitDone
		/// <summary>
		/// called from the tinting module; after dispenser is initialized
		/// </summary>
		public event EventHandler<OnInitDoneEventArgs> OnInitDone;

		/// <summary>
		/// Protected method fires the event
		/// </summary>
		/// <param name="e">The <see cref="OnInitDoneEventArgs"/> instance containing the event data.</param>
		protected void FireOnInitDone(OnInitDoneEventArgs e)
		{
			// Unlock comes before the event, so a handler that calls Lock again for a follow-up
			// job finds the driver free.
			Unlock();

			OnInitDone.SafeInvoke(this, e);
		}
		#endregion OnInitDone
        
		#region OnMaintenanceDone
		/// <summary>
		/// called from the tinting module; after maintenance is done
		/// </summary>
		public event EventHandler<OnMaintenanceDoneEventArgs> OnMaintenanceDone;

		/// <summary>
		/// Protected method fires the event
		/// </summary>
		/// <param name="e">The <see cref="OnMaintenanceDoneEventArgs"/> instance containing the event data.</param>
		protected void FireOnMaintenanceDone(OnMaintenanceDoneEventArgs e)
		{
			// Released before raising the event so that handlers may start the next locked
			// operation straight away.
			Unlock();

			OnMaintenanceDone.SafeInvoke(this, e);
		}
		#endregion OnMaintenanceDone

		#region OnDispenseDone
		/// <summary>
		/// called from the tinting module; after dispensing has been done
		/// </summary>
		public event EventHandler<OnDispenseDoneEventArgs> OnDispenseDone;

		/// <summary>
		/// Protected method fires the event
		/// </summary>
		/// <param name="e">The <see cref="OnDispenseDoneEventArgs"/> instance containing the event data.</param>
		protected void FireOnDispenseDone(OnDispenseDoneEventArgs e)
		{
			// Released before raising the event; progress events further down do not unlock, only
			// the done events do.
			Unlock();

			OnDispenseDone.SafeInvoke(this, e);
		}
		#endregion OnDispenseDone

		#region OnDispenseProgress
		/// <summary>
		/// called when dispensing is ongoing
		/// </summary>
		public event EventHandler<OnDispenseProgressEventArgs> OnDispenseProgress;

		/// <summary>
		/// Protected method fires the event
		/// </summary>
		/// <param name="e">The <see cref="OnDispenseProgressEventArgs"/> instance containing the event data.</param>
		protected void FireOnDispenseProgress(OnDispenseProgressEventArgs e)
		{
			OnDispenseProgress.SafeInvoke(this, e);
		}
		#endregion OnDispenseProgress

		/// <summary>
		/// Gets a resource string for the given key
		/// </summary>
		/// <param name="literal">The string that will be searched for in the resx files.</param>
		/// <returns>A string for the given key</returns>
        /// <example>
        /// <code>
		/// Console.WriteLine(base.GetLiteral("p_SomePrompt"));
		/// </code>
		/// </example>
		protected string GetLiteral(string literal)
		{
			// Throws if resManager was never set by the derived driver.
			string literalValue = resManager.GetString(literal);
			if(literalValue == null)
			{
				// A missing key returns the key itself, so the operator sees the key text instead
				// of an empty prompt.
				return literal;
			}
			else
			{
				// Resource texts hold the two escape sequences literally, so they are turned into
				// a real newline and the delta sign here.
				literalValue = literalValue.Replace(@"\n", "\n");
				literalValue = literalValue.Replace(@"\u0394", "Δ");
				return literalValue;
			}
		}

		/// <summary>
		/// fires OnLocked-event
		/// </summary>
		private void FireLockEvent()
		{
			OnLock.SafeInvoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// fires OnUnLocked-event
		/// </summary>
		private void FireUnLockEvent()
		{
			OnUnLock.SafeInvoke(this, EventArgs.Empty);
		}

		private bool TryLockWithNoWaiting()
		{
			// Test and set happen under the mutex, so two callers can never both see the flag as
			// false and both take the lock.
			lock(mutexForLock)
			{
				if(asyncLock == false)
				{
					asyncLock = true;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Locks the driver. If the driver is already processing, waits up to 10 seconds for it to become free.
		/// </summary>
		/// <example>
		/// <code>
		/// if( Lock() ){..}
		/// </code></example>
		/// <returns>True if the lock is granted; Otherwise, false.</returns>
		protected bool Lock()
		{
			// Fast path: no wait and no message pumping when the driver is free.
			if(TryLockWithNoWaiting() == true)
			{
				FireLockEvent();
				return true;
			}

			DateTime timeout;
			DateTime startProcess = DateTime.Now;

			// wait for 10 seconds
			// Mixing might take a while! Testing showed: Production of 2 subsequent colors will take longer
			timeout = startProcess.AddMilliseconds(10000);

			do
			{
				// Pumps the message queue so the UI thread can still run the code that calls
				// Unlock; without it a lock held by the UI thread would never be released and the
				// loop would always time out.
				Application.DoEvents();
				if(TryLockWithNoWaiting() == true)
				{
					FireLockEvent();
					return true;
				}
				// Retries about every 100 ms, so roughly 100 attempts before giving up.
				Thread.Sleep(100);
				// Reuses startProcess as the current time for the loop test against the deadline.
				startProcess = DateTime.Now;
			}
			while(startProcess.CompareTo(timeout) < 0);
			return false;
		}

		/// <summary>
		/// Unlocks the driver.
		/// </summary>
		protected void Unlock()
		{
			// Unlock does not check the owner; any call frees the driver, and the unlock event
			// fires even if the driver was not locked.
			this.asyncLock = false;
			this.FireUnLockEvent();
		}

		/// <summary>
		/// returns the unit string in respect of multiplier and formulation-type.
		/// As the amount in PD is in kg,l or ea, we have to calculate the german weight type region 'g,mg,kg ...' or volume
		/// </summary>
		/// <param name="formulationType">Decides which unit string to be returned.</param>
		/// <param name="multiplier">Multiplier value will be used to return right string for weight and volume.</param>
		/// <returns></returns>
		public static string GetDisplayUnit(FORMULATION_TYPE formulationType, double multiplier)
		{
			string unit = "";

			// Multiplier is how many display units make one kg or l: 1000 gives g, 1000000 gives
			// mg, 0.001 gives t. Any other value, 1 included, falls back to kg.
			if(formulationType == FORMULATION_TYPE.Weight) // <=1
			{
				// Exact double comparison, so the multiplier has to be stored as exactly these
				// values; 999.9999 would show kg.
				if(multiplier == 1000)
				{
					unit = "g";
				}
				else if(multiplier == 1000000)
				{
					unit = "mg";
				}
				else if(multiplier == 0.001)
				{
					unit = "t";
				}
				else
				{
					unit = "kg";
				}
			}
			else if(formulationType == FORMULATION_TYPE.Volume) // => 2
			{
				// 10 gives dl, 100 gives cl, 1000 gives ml, 1000000 gives μl; any other value
				// gives l.
				if(multiplier == 10)
				{
					unit = "dl";
				}
				else if(multiplier == 100)
				{
					unit = "cl";
				}
				else if(multiplier == 1000)
				{
					unit = "ml";
				}
				else if(multiplier == 1000000)
				{
					unit = "μl";
				}
				else
				{
					unit = "l";
				}
			}
			// Stays empty for every formulation type other than WEIGHT and VOLUME, SHOTS included.
			return unit;
		}

		/// <summary>
		/// This functions purpose is to tell whether value displayed in dispenser configuration 'Shot Resolution' is changed not.
		/// Driver compare its internal 'Shot Resolution' value with the one stored in dispenser configuration. 
		/// This change is supported only for driver release v6.15 or above. Old release like v6.6, v6.12 etc doesn't support it and will always return false.
		/// </summary>
		/// <returns>True, when value in dispenser config 'shot resolution' is changed.</returns>
		public virtual bool DriverIsConfigurationChanged()
		{
			return false;
		}

		/// <summary>
		/// Drivers implements this method to tell whether maintenance functionliaty will be provided or not
		/// when Maintenance will be disabled then the maintenance button in the UI will be disabled.
		/// </summary>
		/// <returns>true/false</returns>
		public virtual bool DriverIsMaintenanceAvailable()
		{
			return true;
		}

		/// <summary>
		/// Must implemented from all drivers; if a formatting fits not for all drivers: just call recursively to another specific driver
		/// We need it to format differences in decimal places (eg drivers for mixing machines, who dispense per piece for a pigments ...)
		/// </summary>
		/// <returns>the formatted amount in string</returns>
		public virtual string  DriverFormatAmount(double amount)
		{
			// first: we need a format
			int decimals = 2;
			// The threshold stands in for zero because a stored double is rarely exactly 0; at or
			// below it two decimals are used.
			if(this.dispenserRow.ShotRoundOff > 0.000000001) // ==0 is impossible due inaccuracies of rounding
			{
				// The number of decimals follows from the rounding step. ShotRoundOff 0.01 gives
				// -log10 = 2, so F2; 0.5 gives -(int)(-0.30) = 0, so F0; 10 gives -1, and Max
				// lifts it to 0.
				decimals = -(int)Math.Log10(this.dispenserRow.ShotRoundOff);
				decimals = Math.Max(0, decimals);
			}
			string format = "F" + decimals.ToString();
			// The amount is scaled to the display unit first. With multiplier 1000 and
			// ShotRoundOff 0.1, 0.01234 kg becomes "12.3".
			return (this.dispenserRow.Multiplier * amount).ToString(format);
		}

		/// <summary>
		/// Must implemented from all drivers; if a formatting fits not for all drivers: just call recursively to another specific driver
		/// We need it to display units in tinting-module 
		/// </summary>
		public virtual string DriverFormatUnit()
		{
			string unit;
			// Shot dispensers show the shot fraction and volume, e.g. fraction 48 and volume
			// 0.0616 give "Shots 1/48 Once = 0.06 ml"; all other types take the name of their
			// formulation type.
			if((FORMULATION_TYPE)dispenserRow.FormulationType == FORMULATION_TYPE.Shots)
			{
				unit = string.Format("Shots 1/{0:F0} Once = {1:F2} ml", dispenserRow.ShotFraction, dispenserRow.ShotVolume);
			}
			else
			{
				unit = new FormulationType(FORMULATION_TYPE.Weight).GetFormulationType((FORMULATION_TYPE)dispenserRow.FormulationType);
			}

			return unit;
		}

		/// <summary>
		/// The unit the dispenser would use for VOLUME
		/// </summary>
		/// <returns>Unit enum values as "ml" or "ea"</returns>
		public virtual DOSAGE_UNIT VolumeUnitOfDispenser()
		{
			return DOSAGE_UNIT.MILLI_LITER;
		}

		/// <summary>
		/// The unit the dispenser would use for WEIGHT
		/// </summary>
		/// <returns>Unit enum values as "g" or "ea"</returns>
		public virtual DOSAGE_UNIT WeightUnitOfDispenser()
		{
			return DOSAGE_UNIT.GRAMM;
		}

		/// <summary>
		/// The unit the dispenser would use for the given FormulationType
		/// </summary>
		/// <param name="ft">The FormulationType</param>
		/// <returns>unit as DOSAGE_UNIT enum</returns>
		public virtual DOSAGE_UNIT UnitOfDispenserForFT(FORMULATION_TYPE ft)
		{
			// Shots are volume based, so they share the volume unit; every other type, unknown
			// ones included, gets the weight unit.
			if(ft == FORMULATION_TYPE.Volume || ft == FORMULATION_TYPE.Shots)
				return VolumeUnitOfDispenser();
			else
				return WeightUnitOfDispenser();
		}

		/// <summary>
		/// Save the recipe with the actual produced amounts for each colorant of the recipe -> the OID of the produced sample is given
		/// </summary>
		/// <param name="resultDs">The Dataset containing the OID of the produced sample
		/// and the recipe to be saved-->Added OID of the produced sample-->useful for recipe adjustment
		/// </param>
		/// <param name="sampleDs">
		/// Valid when the recipe is produced to check for modified
		/// </param>
		public virtual void UpdateSavedRecipeWithProducedQuantities(ResultDS resultDs, SampleDS sampleDs) {}

	}
	#endregion DriverBase

	#region DriverBase-Base classes for events containing success and errorText. Inherits from System.EventArgs
	/// <summary>
	/// Base class for dispenser-specific events. Contains information whether driver-function (eg maintenance) was successful.
	/// </summary>
	public class DispenserEventArgs : EventArgs
	{
		/// <summary>
		/// Not readonly because Success has a setter, so a handler can still change the outcome;
		/// code and text are fixed at construction.
		/// </summary>
		private Boolean success;
		private readonly Int32 resultCode;
		private readonly String errorText;
		/// <summary>
		/// Initializes a new instance of the <see cref="DispenserEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		public DispenserEventArgs(Boolean success)
		{
			// Result code stays 0 and error text null in this overload.
			this.success = success;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DispenserEventArgs"/> class.
		/// </summary>
		/// <param name="success">Determines if the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		public DispenserEventArgs(Boolean success, Int32 resultCode, String errorText)
		{
			this.success = success;
			this.resultCode = resultCode;
			this.errorText = errorText;
		}

		/// <summary>
		/// gets the flag whether driver-function was successful
		/// </summary>
		public Boolean Success
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.success;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.success = value;
			}
		}

		/// <summary>
		/// result code
		/// </summary>
		public Int32 ResultCode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.resultCode;
			}
		}

		/// <summary>
		/// error text eg for the event-log
		/// </summary>
		public String ErrorText
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.errorText;
			}
		}
	}
	#endregion DriverBase-Base classes for events containing success and errorText

	#region DriverBase-event classes
	/// <summary>
	/// Contains information about the Init-event
	/// </summary>
	public class OnInitDoneEventArgs : DispenserEventArgs
	{
		#region OnInitDoneEventArgs()
		/// <summary>
		/// Initializes a new instance of the <see cref="OnInitDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		public OnInitDoneEventArgs(bool success) :
			base(success)
		{
		}
		#endregion OnInitDoneEventArgs()

		#region OnInitDoneEventArgs()
		/// <summary>
		/// Initializes a new instance of the <see cref="OnInitDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		public OnInitDoneEventArgs(Boolean success, Int32 resultCode, String errorText) :
			base(success, resultCode, errorText)
		{
		}

		#endregion OnInitDoneEventArgs()
	}

	/// <summary>
	/// Contains information about the maintenance event
	/// </summary>
	public class OnMaintenanceDoneEventArgs : DispenserEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OnMaintenanceDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		public OnMaintenanceDoneEventArgs(bool success, int resultCode, string errorText) :
			base(success, resultCode, errorText)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OnMaintenanceDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		public OnMaintenanceDoneEventArgs(bool success) :
			base(success)
		{
		}
	}

	/// <summary>
	/// Contains information about the dispense progress event
	/// </summary>
	public class OnDispenseProgressEventArgs : DispenserEventArgs
	{
		/// <summary>
		/// Starts at 0.
		/// </summary>
		private Int32 numberOfProducedCans = new Int32();

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseProgressEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		public OnDispenseProgressEventArgs(bool success, int resultCode, string errorText) :
			base(success, resultCode, errorText)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseProgressEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		public OnDispenseProgressEventArgs(bool success) :
			base(success)
		{
		}

		/// <summary>
		/// Gets or sets the nr of produced cans.
		/// </summary>
		/// <value>The nr of produced cans.</value>
		public Int32 NumberOfProducedCans
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.numberOfProducedCans;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.numberOfProducedCans = value;
			}
		}
	}
	#endregion DriverBase-event classes

	#region OnDispenseDoneEventArgs
	/// <summary>
	/// Contains information about the event for dispensing-completion
	/// </summary>
	public class OnDispenseDoneEventArgs : DispenserEventArgs
	{
		/// <summary>
		/// used in TinTomat dispensers: The Driver controls the amount in the canister; only the driver knows. 
		/// So the driver evaluates the left over recipe
		/// </summary>
		private SampleDS remainingRecipe = null;
		/// <summary>
		/// Set from the DispenserUI for the current dispense job. Needed to do correct canister control for the next dispense job.
		/// </summary>
		private int numberOfJustDispensedCans = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		/// <param name="nrJustDispensedCans">The nr just dispensed cans.</param>
		public OnDispenseDoneEventArgs(bool success, Int32 nrJustDispensedCans, Int32 resultCode, String errorText) :
			base(success, resultCode, errorText)
		{
			// The overloads without a can count keep the default of one can.
			this.numberOfJustDispensedCans = nrJustDispensedCans;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c> the operation was successful.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="errorText">The error text.</param>
		public OnDispenseDoneEventArgs(bool success, Int32 resultCode, String errorText) :
			base(success, resultCode, errorText)
		{
		}

		#region OnDispenseDoneEventArgs()
		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">Sets a value indicating whether this <see cref="OnDispenseDoneEventArgs"/> is success.</param>
		public OnDispenseDoneEventArgs(bool success)
			: base(success)
		{
		}
		#endregion OnDispenseDoneEventArgs()

		/// <summary>
		/// Initializes a new instance of the <see cref="OnDispenseDoneEventArgs"/> class.
		/// </summary>
		/// <param name="success">if set to <c>true</c>, [success].</param>
		/// <param name="nrJustDispensedCans">The nr just dispensed cans.</param>
		public OnDispenseDoneEventArgs(bool success, int nrJustDispensedCans)
			: base(success)
		{
			this.numberOfJustDispensedCans = nrJustDispensedCans;
		}

		/// <summary>
		/// Gets or sets the remaining recipe. Contains the taken over amounts for the already dispensed cans.
		/// That helps by a restart of the job.
		/// </summary>
		/// <value>Colibri.Biz.Datasets.SampleDS.</value>
		public SampleDS RemainingRecipe
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.remainingRecipe;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.remainingRecipe = value;
			}
		}

		/// <summary>
		/// used in TinTomat dispensers; The UI-Part has to set the number of just dispensed cans, then the driver is able to implement correct the colorant release 
		/// </summary>
		/// <value>The nr just dispensed cans.</value>
		public Int32 NumberOfJustDispensedCans
		{
			get
			{
				return this.numberOfJustDispensedCans;
			}
			set
			{
				this.numberOfJustDispensedCans = value;
			}
		}
	}
	#endregion OnDispenseDoneEventArgs
}
