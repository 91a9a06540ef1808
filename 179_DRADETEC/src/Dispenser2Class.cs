/*
 * Declares the managed view of a COM dispenser class: the runtime creates the underlying COM
 * object and forwards each extern call to it, so no member here has a managed body. The class
 * implements the dispenser and security interfaces for calls, and the two _Event interfaces so
 * callers can subscribe to IDispenser2Events and ISecurityEvents callbacks as .NET events. Each
 * DispId ties a member to its dispatch slot, and changing one routes the call to a different COM
 * member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
	/// <summary>
	/// The source interfaces are given as one string of null-separated names ending in a double
	/// null, and both named interfaces become event sources for this class.
	/// </summary>
	[ComSourceInterfaces("DRADETEC.IDispenser2Events\0DRADETEC.ISecurityEvents\0\0")]
	[Guid("01DC26D2-03A2-487F-A563-A91DD46F0EC1")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class Dispenser2Class : IDispenser2, Dispenser2, IDispenser2Events_Event, ISecurity, ISecurityEvents_Event
	{
		/// <summary>
		/// Canisters can be fetched here by position or through GetCanisterById by identifier
		/// string, and both return an interface marshalled from the COM side.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Canister2 GetCanisterByIndex([In] int Index);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Canister2 GetCanisterById([MarshalAs(UnmanagedType.BStr)][In] string Id);

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Abort();

		/// <summary>
		/// The configuration file path goes to COM as a BSTR, and the method returns nothing, so
		/// this call does not report whether initialization succeeded.
		/// </summary>
		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartInit([MarshalAs(UnmanagedType.BStr)][In] string ConfigFile);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool ShowConfigEditor([In] int UserLevel);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartReset();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartDispense();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPurge([MarshalAs(UnmanagedType.BStr)][In] string CanisterId);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPurgeAll();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPurgeSmart();

		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ResetSmartPurgeTimer([MarshalAs(UnmanagedType.BStr)][In] string CanisterId);

		[DispId(19)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartCleanNozzles();

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartMoveToFillPosition([MarshalAs(UnmanagedType.BStr)][In] string CanisterId);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartMoveToCleaningPosition([MarshalAs(UnmanagedType.BStr)][In] string CanisterId);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetAgitation([In] bool OnOff);

		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetRecirculation([In] bool OnOff);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartShutdown();

		/// <summary>
		/// Takes two plain integers, and this code gives DialogId and Button no range, so the COM
		/// side decides which values are valid.
		/// </summary>
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetDialogButtonPressed([In] int DialogId, [In] int Button);

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetNozzle([In] bool Opened);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartFinishRefill([MarshalAs(UnmanagedType.BStr)][In] string CanisterId);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPrepareDispense();

		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartFinishDispense();

		/// <summary>
		/// No member uses DispId 30; the ids jump from 29 to 31 and later from 33 to 203.
		/// </summary>
		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Configuration GetConfiguration();

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartPurgeSelective();

		/// <summary>
		/// StartPurgeSelective takes no canister list of its own, while this method names one
		/// canister per call.
		/// </summary>
		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AddCanisterToPurge([MarshalAs(UnmanagedType.BStr)][In] string ACanisterId);

		[DispId(203)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StartDrain([MarshalAs(UnmanagedType.BStr)][In] string AChannelID);

		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void StopDrain();

		/// <summary>
		/// Unlike the other members, this one has no DispId. Response is marshalled in and out as a
		/// BSTR, so the COM side can replace the caller's string before the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Authenticate([MarshalAs(UnmanagedType.BStr)][In] string Challenge, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string Response);
	}
}
