/*
 * Plain data holder for a sync-info boundary pair and a debug output setting.
 */
namespace ObriLin.Core.Configuration
{
	public class DetailedSyncDebugConfig
	{
		public int                   SyncInfoLowerBoundary;
		public int                   SyncInfoUpperBoundary;
		public DetailedSyncDebugOutput DetailedSyncDebugOutput;
	}
}
