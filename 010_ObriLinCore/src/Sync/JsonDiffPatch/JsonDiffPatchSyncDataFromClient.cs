/*
 * Pairs a delta received from the client with the ramphastos path it targets. PropertyName and
 * DebugInfo are read from that delta on every access, so the delta must not be null.
 */
using Newtonsoft.Json;
using System.Timers;

namespace ObriLin.Core.Sync.JsonDiffPatch
{
	internal class JsonDiffPatchSyncDataFromClient : ISyncDataFromClient
	{
		public JsonDiffPatchDelta Delta { get; private set; }
		public JsonDiffPatchSyncDataFromClient(JsonDiffPatchDelta delta, string ramphastosPath)
		{
			Delta = delta;
			RamphastosPath = ramphastosPath;
		}

		public string RamphastosPath { get; private set; }
		public string PropertyName
		{
			get
			{
				return Delta.PropertyName;
			}
		}

		public string DebugInfo
		{
			get
			{
				return Delta.OriginalDelta;
			}
		}
	}
}
