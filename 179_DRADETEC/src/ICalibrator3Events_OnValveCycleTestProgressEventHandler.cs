/*
 * Delegate with the same two parameters as OnValveCycleTestProgress, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[ComVisible(false)]
	public delegate void ICalibrator3Events_OnValveCycleTestProgressEventHandler([In] int ChannelId, [In] double AmountDispensed);
}
