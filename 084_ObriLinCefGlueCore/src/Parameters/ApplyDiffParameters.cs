namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// This is deserialized from the applyClientDiff body; Delta is the jsondiffpatch text.
	/// </summary>
	internal class ApplyDiffParameters
	{
		/// <summary>
		/// The ramphastos path of the element which should receive the diff.
		/// </summary>
		public string RamphastosPath { get; set; }

		/// <summary>
		/// The delta itself.
		/// </summary>
		public string Delta { get; set; }
	}
}
