/*
 * Carries outgoing delta text together with the ramphastos path of the object it applies to; both
 * are fixed at construction.
 */
using Newtonsoft.Json;
using System.Timers;

namespace ObriLin.Core.Sync.JsonDiffPatch
{
	internal class JsonDiffPatchSyncDataToClient : ISyncDataToClient
	{
		public string Delta { get; private set; }
		public string RamphastosPath { get; private set; }

		public JsonDiffPatchSyncDataToClient(string ramphastosPath, string delta)
		{
			RamphastosPath = ramphastosPath;
			Delta = delta;
		}
	}
}
