/*
 * Declares managed views of two dual COM interfaces, a dispense job and a dispenser, plus a
 * delegate for a dialog-close event, so .NET code can drive an external COM component. No method
 * here has a managed body: ComImport with runtime InternalCall methods makes the runtime forward
 * each call to the COM object through a runtime callable wrapper. IDispenser2 calls hand back
 * Canister2 and Configuration objects, and IDispenseJob2 calls hand back Ingredient2 objects.
 * Strings cross the boundary as BSTRs and object values as VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC {
    /// <summary>
    /// The Guid must equal the interface IID in the server's type library, or the cast from the COM
    /// object fails. Because the interface is dual, member order here fixes the vtable slots, so
    /// reordering or inserting members breaks early-bound calls.
    /// </summary>
    [ComImport]
    [Guid("3C39D814-B999-4529-8BFC-AECDAD0014A0")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IDispenseJob2
    {
        /// <summary>
        /// Late-bound IDispatch callers use these DispId numbers, so each must match the server's
        /// value. The returned interface pointer is wrapped in a runtime callable wrapper.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Ingredient2 AddIngredient();

        /// <summary>
        /// Without PreserveSig, a failure HRESULT from the server, such as one for an out-of-range
        /// Index, is raised as a .NET exception instead of being returned.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Ingredient2 GetIngredientByIndex([In] int Index);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Clear();

        /// <summary>
        /// UnmanagedType.Struct marshals Value as a VARIANT, so numbers, strings and null (sent as
        /// VT_EMPTY) are all accepted. GetAttribute takes the same Name and converts the returned
        /// VARIANT back to object.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object Value);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }

    /// <summary>
    /// The same IID and vtable-order rules hold here even though the attributes are listed in a
    /// different order.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("10996521-93C6-4E72-BFA7-7B498FEA5DDE")]
    public interface IDispenser2
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(8)]
        Canister2 GetCanisterByIndex([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(9)]
        Canister2 GetCanisterById([In, MarshalAs(UnmanagedType.BStr)] string Id);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        void Abort();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartInit([In, MarshalAs(UnmanagedType.BStr)] string ConfigFile);

        /// <summary>
        /// A bool in a COM interface method marshals as VARIANT_BOOL by default. UserLevel is
        /// passed through unchanged as a 32-bit int.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ShowConfigEditor([In] int UserLevel);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartReset();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(14)]
        void StartDispense();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(15)]
        void StartPurge([In, MarshalAs(UnmanagedType.BStr)] string CanisterId);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(16)]
        void StartPurgeAll();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(17)]
        void StartPurgeSmart();

        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ResetSmartPurgeTimer([In, MarshalAs(UnmanagedType.BStr)] string CanisterId);

        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartCleanNozzles();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(20)]
        void StartMoveToFillPosition([In, MarshalAs(UnmanagedType.BStr)] string CanisterId);

        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartMoveToCleaningPosition([In, MarshalAs(UnmanagedType.BStr)] string CanisterId);

        /// <summary>
        /// OnOff is marshaled as VARIANT_BOOL, so true arrives as -1 and false as 0 on the COM
        /// side.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetAgitation([In] bool OnOff);

        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetRecirculation([In] bool OnOff);

        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartShutdown();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(25)]
        void SetDialogButtonPressed([In] int DialogId, [In] int Button);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(26)]
        void SetNozzle([In] bool Opened);

        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartFinishRefill([In, MarshalAs(UnmanagedType.BStr)] string CanisterId);

        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartPrepareDispense();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(29)]
        void StartFinishDispense();

        /// <summary>
        /// The returned Configuration keeps a COM reference alive until its wrapper is released,
        /// either explicitly or at finalization.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(31)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Configuration GetConfiguration();

        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StartPurgeSelective();

        /// <summary>
        /// ACanisterId travels as a BSTR, and a null string reaches the server as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(33)]
        void AddCanisterToPurge([In, MarshalAs(UnmanagedType.BStr)] string ACanisterId);

        /// <summary>
        /// These two members use DispIds 203 and 204; those values come from the server and must
        /// stay as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        void StartDrain([In, MarshalAs(UnmanagedType.BStr)] string AChannelID);

        [DispId(204)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void StopDrain();
    }

    /// <summary>
    /// ComVisible(false) hides the delegate from COM. It takes the same int DialogId that
    /// SetDialogButtonPressed accepts.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnDialogCloseEventHandler([In] int DialogId);
}
