namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// This parameters is used to to request a total view model resync.
	/// </summary>
	internal class RequestResyncParameter
	{
		/// <summary>
		/// The ramphastos path of the element which should receive the diff.
		/// </summary>
		public string RamphastosPath { get; set; }
	}
}
