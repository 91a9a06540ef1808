using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Coclass interface of Channel2Class: IChannel2 under the same IID, so "new Channel2()" creates Channel2Class.
    /// </summary>
    [ComImport]
    [Guid("952990DD-7893-4332-AAB7-8443C9741BBD")]
    [CoClass(typeof(Channel2Class))]
    public interface Channel2 : IChannel2
    {
    }
}
