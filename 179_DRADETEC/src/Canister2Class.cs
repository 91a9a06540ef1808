/*
 * COM-imported canister class whose calls the runtime forwards to the registered object. Refill
 * reports its outcome through an int result code and a BSTR error text, and ComponentColor passes
 * three color ints by reference, reading and writing them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
  [Guid("135E78FB-D6DC-4311-B180-EC63DB3F6DFA")]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComImport]
  public class Canister2Class : ICanister2, Canister2
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(8)]
    public virtual extern void Refill([In] double NewLevel, out int ResultCode, [MarshalAs(UnmanagedType.BStr)] out string ErrorText);

    [DispId(205)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ComponentColor([In, Out] ref int pRed, [In, Out] ref int pGreen, [In, Out] ref int pBlue);
  }
}
