/*
 * Declares a COM calibrator interface reached through IUnknown rather than IDispatch, so calls
 * bind by vtable slot: the four methods must stay in this order or calls land on the wrong COM
 * method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[Guid("04301AAF-5A5C-4541-882A-292B69812B13")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[ComImport]
	public interface ICalibrator3
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartMeasurement([In] double Amount, [In] int ChannelId, [In] int CleaningRounds);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartInit();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartValveCycleTest([In] int ChannelId);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartMeasurementBySteps([In] int Steps, [In] int ChannelId, [In] int CleaningRounds);
	}
}
