using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Handler for the OnPurgeProgress event of IDispenser2Events; its parameters mirror the event method, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDispenser2Events_OnPurgeProgressEventHandler(string Rack_Position, bool Simulate);
}
