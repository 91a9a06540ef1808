using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnDialogShow event of IDispenser2Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnDialogShowEventHandler(int Handle, int ActionID, string Message, ref object Input, TMessageIcon Icon);
}
