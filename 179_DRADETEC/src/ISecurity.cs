using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// The dispenser's challenge/response handshake, implemented by Dispenser2Class. Its IID is not known
    /// from the code, so it is declared without one.
    /// </summary>
    public interface ISecurity
    {
        void Authenticate([MarshalAs(UnmanagedType.BStr)][In] string Challenge, [MarshalAs(UnmanagedType.BStr)][In][Out] ref string Response);
    }
}
