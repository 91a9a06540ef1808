using System.Runtime.InteropServices;

namespace Lorvenex.Instruments.COM
{
    /// <summary>
    /// Base COM interface of the instruments.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IInstrument
    {
    }
}
