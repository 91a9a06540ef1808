using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Coclass interface of Calibrator3Class: ICalibrator3 under the same IID, so "new Calibrator3()" creates Calibrator3Class.
    /// </summary>
    [ComImport]
    [Guid("04301AAF-5A5C-4541-882A-292B69812B13")]
    [CoClass(typeof(Calibrator3Class))]
    public interface Calibrator3 : ICalibrator3, ICalibrator3Events_Event
    {
    }
}
