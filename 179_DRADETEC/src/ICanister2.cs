/*
 * Declares a dual canister interface whose two methods return their data through out or ref
 * parameters rather than return values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	[Guid("F438E13A-27B5-4AC1-AFD7-25941EAB2C50")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface ICanister2
	{
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Refill([In] double NewLevel, out int ResultCode, [MarshalAs(UnmanagedType.BStr)] out string ErrorText);

		/// <summary>
		/// Each colour component is marshalled in both directions, so values the COM side writes
		/// come back in the caller's three variables.
		/// </summary>
		[DispId(205)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ComponentColor([In][Out] ref int pRed, [In][Out] ref int pGreen, [In][Out] ref int pBlue);
	}
}
