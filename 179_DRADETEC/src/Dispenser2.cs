using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Coclass interface of Dispenser2Class: IDispenser2 under the same IID, so "new Dispenser2()" creates Dispenser2Class.
    /// </summary>
    [ComImport]
    [Guid("10996521-93C6-4E72-BFA7-7B498FEA5DDE")]
    [CoClass(typeof(Dispenser2Class))]
    public interface Dispenser2 : IDispenser2, IDispenser2Events_Event
    {
    }
}
