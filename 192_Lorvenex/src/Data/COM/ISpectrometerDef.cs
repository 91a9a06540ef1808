/*
 * Declares two COM dual interfaces: a spectrometer definition holding a settable serial number and
 * a polynomial float list, and an index-based list of such definitions.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorvenex.Data.COM
{
    [ComVisible(true)]
    [Guid("3FE8EC9A-D2B1-4B5F-9395-FCCBF71535A9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISpectro2GuideSpectrometerDef
    {
        [DispId(1)]
        string SerialNumber { get; set; }

        [DispId(2)]
        IFloatArrayList Polynome { get; }
    }

    [ComVisible(true)]
    [Guid("C790AFD6-A84E-4C19-839D-56BDC8216200")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISpectro2GuideSpectrometerDefArrayList
    {
        /// <summary>
        /// Count has a setter as well as a getter, so callers can size the list through it.
        /// </summary>
        [DispId(1)]
        int Count { get; set; }

        [DispId(2)]
        ISpectro2GuideSpectrometerDef GetValue(int index);
        [DispId(3)]
        void SetValue(int index, ISpectro2GuideSpectrometerDef value);
        [DispId(4)]
        void Clear();
        [DispId(5)]
        bool IsEmpty { get; }        

        /// <summary>
        /// Takes an untyped object beside the typed SetValue.
        /// </summary>
        [DispId(6)]
        void SetValueScript(int index, object value);
    }
}
