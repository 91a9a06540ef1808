namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// Result of DriverDispense: the number of dispensed cans (DriverBase4Old.StartDispense reports
	/// success only for a positive count).
	/// </summary>
	public enum DRIVER_DISPENSE_RESULT
	{
		/// <summary>The recipe was dispensed into the one can.</summary>
		OK = 1,
	}
}
