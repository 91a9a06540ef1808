/*
 * Declares a dual channel interface with one parameterless call, bound at DispId 207, that returns
 * nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[Guid("952990DD-7893-4332-AAB7-8443C9741BBD")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface IChannel2
	{
		[DispId(207)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SelectCalibrationProfile();
	}
}
