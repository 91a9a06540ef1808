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

        // The names below are the same statuses as the drivers and screens of other versions spell
        // them. A measurement that has ended with its spectrum filled is EndMeasure under every name,
        // so a screen that waits for Done or Finished sees the end a driver reports as, e.g.,
        // DataArrived; a start is BeginMeasure under every name.
        Done = EndMeasure,
        Finished = EndMeasure,
        DataArrived = EndMeasure,
        EM_DATA_READY = EndMeasure,
        FinishedMeasurement = EndMeasure,
        END = EndMeasure, BEGIN = BeginMeasure,
        MeasurementFinished = EndMeasure,
        MEASURING_STARTED = BeginMeasure, MEASURING_FINISHED = EndMeasure,
        DataIsReady = EndMeasure,
        MeasuringStarted = BeginMeasure,
        Success = EndMeasure,
        MEASUREMENT_SUCCEED = EndMeasure,
        Complete = EndMeasure,
        Started = BeginMeasure, Completed = EndMeasure,
        CompleteSuccessful = EndMeasure,
        BeginAddSpectrumToSampleHistory = BeginMeasure, EndAddSpectrumToSampleHistory = EndMeasure,
        MEASURE_OK = EndMeasure,
        Start = BeginMeasure,
        MeasureBegin = BeginMeasure, MeasureEnd = EndMeasure,
        Ongoing = BeginMeasure, Stopped = EndMeasure,
        Measuring = BeginMeasure, MeasuringDone = EndMeasure,
        FINISHED = EndMeasure,

        /// <summary>
        /// A reply of a running measurement has been read into the spectrum; more replies follow.
        /// </summary>
        measurementInProgress = 2,

        /// <summary>
        /// The instrument's reply has been received; the spectrum is built from it next.
        /// </summary>
        TransferReceived = 3,

        /// <summary>
        /// The measurement failed; no data arrived.
        /// </summary>
        Failed = 4,
    }
}
