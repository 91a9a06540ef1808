/*
 * COM-imported channel class whose one method, taking and returning nothing, the runtime forwards
 * to the registered COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [Guid("CE96E8AB-9935-4907-8378-A0FFC919D528")]
  [ComImport]
  public class Channel2Class : IChannel2, Channel2
  {
    [DispId(207)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SelectCalibrationProfile();
  }
}
