/*
 * Declares the events the dispenser raises through COM: a sink implementing this dispatch
 * interface is called when an operation finishes (the Done members, each with a ResultCode and
 * Message), while it runs (the Progress members), and for log entries, canister levels and
 * dialogs. Being IDispatch-only, the interface is reached by dispatch, not through a vtable.
 */
using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Outgoing (source) interface of the dispenser; its IID is the one IDispenser2Events_EventProvider asks the connection point for.
    /// </summary>
    [ComImport]
    [Guid("D7B9F8DB-A04D-4221-9708-39A2713C1656")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface IDispenser2Events
    {
        void OnLogEntry(string TheString);
        void OnInitDone(int ResultCode, string Message);
        void OnResetDone(int ResultCode, string Message);
        void OnDispenseProgress(int ResultCode, string Message, double Amount, TAmountUnit AmountUnit, string Position, bool Simulate);
        void OnDispenseDone(int ResultCode, string Message, string Position);
        void OnPurgeDone(int ResultCode, string Message);
        void OnPurgeAllDone(int ResultCode, string Message);
        void OnPurgeSmartDone(int ResultCode, string Message);
        void OnCleanNozzlesDone(int ResultCode, string Message);
        void OnMoveToFillPositionDone(int ResultCode, string Message);
        void OnMoveToCleaningPositionDone(int ResultCode, string Message);
        /// <summary>
        /// The canister events carry only a position id, no result code or message.
        /// </summary>
        void OnCanisterWarningLevel(string PositionID);
        void OnCanisterEmpty(string PositionID);
        void OnShutdownDone(int ResultCode, string Message);
        /// <summary>
        /// Input is passed by reference, so the sink can hand a value back to the dispenser through
        /// it; OnDialogClose receives an int Handle as well.
        /// </summary>
        void OnDialogShow(int Handle, int ActionID, string Message, ref object Input, TMessageIcon Icon);
        void OnDialogClose(int Handle);
        void OnPurgeProgress(string Rack_Position, bool Simulate);
        void OnFinishRefillProgress(string Position, TActionCode ActionCode, double LastAmount);
        void OnFinishRefillDone(int ResultCode, string Message, string Position);
        void OnPrepareDispenseProgress(int ResultCode, string Message, string Position);
        void OnPrepareDispenseDone(int ResultCode, string Message, string Position);
        void OnFinishDispenseProgress(int ResultCode, string Message, string Position);
        void OnFinishDispenseDone(int ResultCode, string Message, string Position);
        void OnPurgeSelectiveDone(int ResultCode, string Message);
        void OnPurgeRequested(object Request, bool Abort);
        /// <summary>
        /// These three progress events carry the amount as float, unlike the double in
        /// OnDispenseProgress.
        /// </summary>
        void OnPurgeProgressEx(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate);
        void OnPurgeAllProgress(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate);
        void OnPurgeSmartProgress(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate);
        void OnDrainStoppedDone(int ResultCode, string Message);
    }
}
