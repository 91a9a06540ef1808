using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnDispenseProgress event of IDispenser2Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnDispenseProgressEventHandler(int ResultCode, string Message, double Amount, TAmountUnit AmountUnit, string Position, bool Simulate);
}
