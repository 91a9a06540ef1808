/*
 * COM-imported dispense-job class whose calls the runtime forwards to the registered COM object.
 * AddIngredient creates an ingredient, and GetIngredientByIndex reads one back; both come back as
 * Ingredient2 interface pointers. Attributes are keyed by a BSTR name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
  [Guid("45B04D13-E690-4AA8-95AC-37A232DAE750")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class DispenseJob2Class : IDispenseJob2, DispenseJob2
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Ingredient2 AddIngredient();

    [DispId(3)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Ingredient2 GetIngredientByIndex([In] int Index);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void Clear();

    /// <summary>
    /// Value is marshaled as a VARIANT, so it is typed object and can carry any value COM can put
    /// in a VARIANT; GetAttribute returns one the same way.
    /// </summary>
    [DispId(5)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void AddAttribute([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] [MarshalAs(UnmanagedType.Struct)] object Value);

    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object GetAttribute([In] [MarshalAs(UnmanagedType.BStr)] string Name);
  }
}
