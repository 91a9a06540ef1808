using System;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;

/// <summary>
/// Event arguments for events related to a measure status update.
/// </summary>
public class MeasureStatusEventArgs : EventArgs
{
    /// <summary>
    /// The status is stored as given and never validated; the setter lets a handler overwrite it,
    /// so later subscribers of the same event may see a changed value.
    /// </summary>
    private MeasurementStatus status;

    /// <summary>
    /// Constructor of <see cref="MeasureStatusEventArgs"/>.
    /// </summary>
    /// <param name="status"></param>
    public MeasureStatusEventArgs(MeasurementStatus status)
    {
        this.status = status;
    }

    /// <summary>
    /// The current status of the measurement that triggered <see cref="MeasureStatusEventHandler"/>.
    /// </summary>
    public MeasurementStatus Status
    {
        // Plain field access with no change notification; reading never fails.
        get => status;
        set => status = value;
    }

    /// <summary>
    /// Available actions.
    /// </summary>
    public enum MeasurementStatus
    {
        /// <summary>
        /// Defines if the measurement has started.
        /// </summary>
        BeginMeasure,

        /// <summary>
        /// Defines if the measurement has stopped.
        /// </summary>
        EndMeasure,

        /// <summary>
        /// The measured data has arrived and the spectrum holds it.
        /// </summary>
        DataArrived // used by 003_KonicaMinoltaCm36xxBase
    }
}
