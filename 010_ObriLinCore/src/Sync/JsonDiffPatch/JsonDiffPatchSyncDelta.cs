/*
 * Bundles the three values that travel together for one diff, in either direction. The fields stay
 * public and writable after construction, and the constructor copies its arguments without any
 * checks.
 */
using System.Linq;
using System.Timers;

namespace ObriLin.Core.Sync.JsonDiffPatch
{
	/// <summary>
	/// Json diff delta, sent to and from client.
	/// </summary>
	public class JsonDiffPatchSyncDelta
	{
		/// <summary>
		/// Ramphastos path this delta refers on.
		/// </summary>
		public string RamphastosPath;
		/// <summary>
		/// The delta.
		/// </summary>
		public string Delta;
		/// <summary>
		/// Hash of resulting object for client.
		/// </summary>
		public string Hash;

		/// <summary>
		/// Creates new sync delta.
		/// </summary>
		/// <param name="ramphastosPath">Path of object on vie-model.</param>
		/// <param name="delta">Json diff delta.</param>
		/// <param name="hash">Hash of resulting object on client.</param>
		public JsonDiffPatchSyncDelta(string ramphastosPath, string delta, string hash)
		{
			RamphastosPath = ramphastosPath;
			Delta = delta;
			Hash = hash;
		}
	}
}
