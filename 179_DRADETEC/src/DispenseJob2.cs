using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Coclass interface of DispenseJob2Class: IDispenseJob2 under the same IID, so "new DispenseJob2()" creates DispenseJob2Class.
    /// </summary>
    [ComImport]
    [Guid("3C39D814-B999-4529-8BFC-AECDAD0014A0")]
    [CoClass(typeof(DispenseJob2Class))]
    public interface DispenseJob2 : IDispenseJob2
    {
    }
}
