/*
 * Receives dispenser event callbacks through the IDispenser2Events interface and relays each one
 * to a handler stored in a public delegate field of the sink object. Every callback method follows
 * the same path: it checks its own delegate field and, when that field is set, invokes it with the
 * arguments unchanged. When the field is null, the event is dropped with no effect and nothing is
 * recorded. The delegate fields are the only state the callbacks read, so whoever assigns them
 * decides which events reach handler code. They can be assigned or replaced at any time after
 * construction. The cookie field sits beside them, but no callback reads it.
 */
namespace DRADETEC
{
    /// <summary>
    /// ClassInterfaceType.None keeps COM interop from exposing an automatic class interface, so COM
    /// sees the sink only through the interfaces it implements. FHidden marks the type as hidden in
    /// type library views.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class IDispenser2Events_SinkHelper : IDispenser2Events
    {
        /// <summary>
        /// There is one field per callback method below, and each starts as null. Assigning a field
        /// replaces any handler already in it. Combining delegates into a field makes its callback
        /// invoke each of them in order, and a ref argument then carries the value left by the last
        /// one.
        /// </summary>
        public IDispenser2Events_OnLogEntryEventHandler m_OnLogEntryDelegate = null;
        public IDispenser2Events_OnInitDoneEventHandler m_OnInitDoneDelegate = null;
        public IDispenser2Events_OnResetDoneEventHandler m_OnResetDoneDelegate = null;
        public IDispenser2Events_OnDispenseProgressEventHandler m_OnDispenseProgressDelegate = null;
        public IDispenser2Events_OnDispenseDoneEventHandler m_OnDispenseDoneDelegate = null;
        public IDispenser2Events_OnPurgeDoneEventHandler m_OnPurgeDoneDelegate = null;
        public IDispenser2Events_OnPurgeAllDoneEventHandler m_OnPurgeAllDoneDelegate = null;
        public IDispenser2Events_OnPurgeSmartDoneEventHandler m_OnPurgeSmartDoneDelegate = null;
        public IDispenser2Events_OnCleanNozzlesDoneEventHandler m_OnCleanNozzlesDoneDelegate = null;
        public IDispenser2Events_OnMoveToFillPositionDoneEventHandler m_OnMoveToFillPositionDoneDelegate = null;
        public IDispenser2Events_OnMoveToCleaningPositionDoneEventHandler m_OnMoveToCleaningPositionDoneDelegate = null;
        public IDispenser2Events_OnCanisterWarningLevelEventHandler m_OnCanisterWarningLevelDelegate = null;
        public IDispenser2Events_OnCanisterEmptyEventHandler m_OnCanisterEmptyDelegate = null;
        public IDispenser2Events_OnShutdownDoneEventHandler m_OnShutdownDoneDelegate = null;
        public IDispenser2Events_OnDialogShowEventHandler m_OnDialogShowDelegate = null;
        public IDispenser2Events_OnDialogCloseEventHandler m_OnDialogCloseDelegate = null;
        public IDispenser2Events_OnPurgeProgressEventHandler m_OnPurgeProgressDelegate = null;
        public IDispenser2Events_OnFinishRefillProgressEventHandler m_OnFinishRefillProgressDelegate = null;
        public IDispenser2Events_OnFinishRefillDoneEventHandler m_OnFinishRefillDoneDelegate = null;
        public IDispenser2Events_OnPrepareDispenseProgressEventHandler m_OnPrepareDispenseProgressDelegate = null;
        public IDispenser2Events_OnPrepareDispenseDoneEventHandler m_OnPrepareDispenseDoneDelegate = null;
        public IDispenser2Events_OnFinishDispenseProgressEventHandler m_OnFinishDispenseProgressDelegate = null;
        public IDispenser2Events_OnFinishDispenseDoneEventHandler m_OnFinishDispenseDoneDelegate = null;
        public IDispenser2Events_OnPurgeSelectiveDoneEventHandler m_OnPurgeSelectiveDoneDelegate = null;
        public IDispenser2Events_OnPurgeRequestedEventHandler m_OnPurgeRequestedDelegate = null;
        public IDispenser2Events_OnPurgeProgressExEventHandler m_OnPurgeProgressExDelegate = null;
        public IDispenser2Events_OnPurgeAllProgressEventHandler m_OnPurgeAllProgressDelegate = null;
        public IDispenser2Events_OnPurgeSmartProgressEventHandler m_OnPurgeSmartProgressDelegate = null;
        public IDispenser2Events_OnDrainStoppedDoneEventHandler m_OnDrainStoppedDoneDelegate = null;
        /// <summary>
        /// This public value starts at 0 and is neither read nor changed anywhere in this class
        /// after construction. Any meaning it carries comes from code that sets it from outside.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// All callbacks share one rule: an exception thrown by the handler is not caught here. It
        /// propagates back out of the interface method to whatever raised the event.
        /// </summary>
        public void OnLogEntry(string TheString)
        {
            if (m_OnLogEntryDelegate != null) { m_OnLogEntryDelegate(TheString); return; }
        }
        public void OnInitDone(int ResultCode, string Message)
        {
            if (m_OnInitDoneDelegate != null) { m_OnInitDoneDelegate(ResultCode, Message); return; }
        }
        public void OnResetDone(int ResultCode, string Message)
        {
            if (m_OnResetDoneDelegate != null) { m_OnResetDoneDelegate(ResultCode, Message); return; }
        }
        /// <summary>
        /// Amount and AmountUnit are passed together without any conversion, so a handler must
        /// interpret Amount in the unit it arrives with. Position and Simulate are likewise
        /// forwarded as received.
        /// </summary>
        public void OnDispenseProgress(int ResultCode, string Message, double Amount, TAmountUnit AmountUnit, string Position, bool Simulate)
        {
            if (m_OnDispenseProgressDelegate != null) { m_OnDispenseProgressDelegate(ResultCode, Message, Amount, AmountUnit, Position, Simulate); return; }
        }
        public void OnDispenseDone(int ResultCode, string Message, string Position)
        {
            if (m_OnDispenseDoneDelegate != null) { m_OnDispenseDoneDelegate(ResultCode, Message, Position); return; }
        }
        public void OnPurgeDone(int ResultCode, string Message)
        {
            if (m_OnPurgeDoneDelegate != null) { m_OnPurgeDoneDelegate(ResultCode, Message); return; }
        }
        public void OnPurgeAllDone(int ResultCode, string Message)
        {
            if (m_OnPurgeAllDoneDelegate != null) { m_OnPurgeAllDoneDelegate(ResultCode, Message); return; }
        }
        public void OnPurgeSmartDone(int ResultCode, string Message)
        {
            if (m_OnPurgeSmartDoneDelegate != null) { m_OnPurgeSmartDoneDelegate(ResultCode, Message); return; }
        }
        public void OnCleanNozzlesDone(int ResultCode, string Message)
        {
            if (m_OnCleanNozzlesDoneDelegate != null) { m_OnCleanNozzlesDoneDelegate(ResultCode, Message); return; }
        }
        public void OnMoveToFillPositionDone(int ResultCode, string Message)
        {
            if (m_OnMoveToFillPositionDoneDelegate != null) { m_OnMoveToFillPositionDoneDelegate(ResultCode, Message); return; }
        }
        public void OnMoveToCleaningPositionDone(int ResultCode, string Message)
        {
            if (m_OnMoveToCleaningPositionDoneDelegate != null) { m_OnMoveToCleaningPositionDoneDelegate(ResultCode, Message); return; }
        }
        public void OnCanisterWarningLevel(string PositionID)
        {
            if (m_OnCanisterWarningLevelDelegate != null) { m_OnCanisterWarningLevelDelegate(PositionID); return; }
        }
        public void OnCanisterEmpty(string PositionID)
        {
            if (m_OnCanisterEmptyDelegate != null) { m_OnCanisterEmptyDelegate(PositionID); return; }
        }
        public void OnShutdownDone(int ResultCode, string Message)
        {
            if (m_OnShutdownDoneDelegate != null) { m_OnShutdownDoneDelegate(ResultCode, Message); return; }
        }
        /// <summary>
        /// Input is passed by reference all the way through. Whatever the handler assigns to it
        /// becomes visible to the caller of OnDialogShow after the call returns. If no handler is
        /// set, Input keeps the value the caller passed in.
        /// </summary>
        public void OnDialogShow(int Handle, int ActionID, string Message, ref object Input, TMessageIcon Icon)
        {
            if (m_OnDialogShowDelegate != null) { m_OnDialogShowDelegate(Handle, ActionID, Message, ref Input, Icon); return; }
        }
        public void OnDialogClose(int Handle)
        {
            // Only the Handle integer is forwarded. Matching it to an earlier OnDialogShow call is
            // up to the handler.
            if (m_OnDialogCloseDelegate != null) { m_OnDialogCloseDelegate(Handle); return; }
        }
        public void OnPurgeProgress(string Rack_Position, bool Simulate)
        {
            if (m_OnPurgeProgressDelegate != null) { m_OnPurgeProgressDelegate(Rack_Position, Simulate); return; }
        }
        public void OnFinishRefillProgress(string Position, TActionCode ActionCode, double LastAmount)
        {
            if (m_OnFinishRefillProgressDelegate != null) { m_OnFinishRefillProgressDelegate(Position, ActionCode, LastAmount); return; }
        }
        public void OnFinishRefillDone(int ResultCode, string Message, string Position)
        {
            if (m_OnFinishRefillDoneDelegate != null) { m_OnFinishRefillDoneDelegate(ResultCode, Message, Position); return; }
        }
        public void OnPrepareDispenseProgress(int ResultCode, string Message, string Position)
        {
            if (m_OnPrepareDispenseProgressDelegate != null) { m_OnPrepareDispenseProgressDelegate(ResultCode, Message, Position); return; }
        }
        public void OnPrepareDispenseDone(int ResultCode, string Message, string Position)
        {
            if (m_OnPrepareDispenseDoneDelegate != null) { m_OnPrepareDispenseDoneDelegate(ResultCode, Message, Position); return; }
        }
        public void OnFinishDispenseProgress(int ResultCode, string Message, string Position)
        {
            if (m_OnFinishDispenseProgressDelegate != null) { m_OnFinishDispenseProgressDelegate(ResultCode, Message, Position); return; }
        }
        public void OnFinishDispenseDone(int ResultCode, string Message, string Position)
        {
            if (m_OnFinishDispenseDoneDelegate != null) { m_OnFinishDispenseDoneDelegate(ResultCode, Message, Position); return; }
        }
        public void OnPurgeSelectiveDone(int ResultCode, string Message)
        {
            if (m_OnPurgeSelectiveDoneDelegate != null) { m_OnPurgeSelectiveDoneDelegate(ResultCode, Message); return; }
        }
        /// <summary>
        /// Request is forwarded as a plain object without casting or inspection, so the handler
        /// must know its actual type. Abort is passed by value, so a handler cannot send a changed
        /// value back through this call.
        /// </summary>
        public void OnPurgeRequested(object Request, bool Abort)
        {
            if (m_OnPurgeRequestedDelegate != null) { m_OnPurgeRequestedDelegate(Request, Abort); return; }
        }
        /// <summary>
        /// Amount is a float here, whereas OnDispenseProgress carries a double. Each value is
        /// forwarded in its own type without widening or rounding.
        /// </summary>
        public void OnPurgeProgressEx(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate)
        {
            if (m_OnPurgeProgressExDelegate != null) { m_OnPurgeProgressExDelegate(Amount, AmountUnit, Rack_Position, Simulate); return; }
        }
        public void OnPurgeAllProgress(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate)
        {
            if (m_OnPurgeAllProgressDelegate != null) { m_OnPurgeAllProgressDelegate(Amount, AmountUnit, Rack_Position, Simulate); return; }
        }
        public void OnPurgeSmartProgress(float Amount, TAmountUnit AmountUnit, string Rack_Position, bool Simulate)
        {
            if (m_OnPurgeSmartProgressDelegate != null) { m_OnPurgeSmartProgressDelegate(Amount, AmountUnit, Rack_Position, Simulate); return; }
        }
        public void OnDrainStoppedDone(int ResultCode, string Message)
        {
            if (m_OnDrainStoppedDoneDelegate != null) { m_OnDrainStoppedDoneDelegate(ResultCode, Message); return; }
        }
        /// <summary>
        /// The constructor is internal, so only code in the same assembly can create the sink. It
        /// sets the cookie to 0, which is also the default value for an int field, and leaves every
        /// delegate field null until assigned.
        /// </summary>
        internal IDispenser2Events_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
}
