/*
 * COM-imported calibrator class whose methods have no managed body, so the runtime forwards each
 * call to the registered COM object. The class names ICalibrator3Events as its event source, and
 * its events are wired up through ICalibrator3Events_EventProvider.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DRADETEC
{
  [ComSourceInterfaces("DRADETEC.ICalibrator3Events\0\0")]
  [Guid("E087D434-0358-4E84-A9BB-9234CA2ED45E")]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComImport]
  public class Calibrator3Class : ICalibrator3, Calibrator3, ICalibrator3Events_Event
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void StartMeasurement([In] double Amount, [In] int ChannelId, [In] int CleaningRounds);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void StartInit();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void StartValveCycleTest([In] int ChannelId);

    /// <summary>
    /// Takes an integer step count where StartMeasurement takes a double amount; both also take a
    /// channel id and a cleaning-round count.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void StartMeasurementBySteps([In] int Steps, [In] int ChannelId, [In] int CleaningRounds);
  }
}
