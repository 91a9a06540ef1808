using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Coclass interface of Canister2Class: ICanister2 under the same IID, so "new Canister2()" creates Canister2Class.
    /// </summary>
    [ComImport]
    [Guid("F438E13A-27B5-4AC1-AFD7-25941EAB2C50")]
    [CoClass(typeof(Canister2Class))]
    public interface Canister2 : ICanister2
    {
    }
}
