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
        Done = EndMeasure, // used by 202_SelratiaSpectrometerLegacyUI
        Finished = EndMeasure, // used by 242_SelratiaStartupMain
        DataArrived = EndMeasure, // used by 003_KonicaMinoltaCm36xxBase, 213_AlteRio
        EM_DATA_READY = EndMeasure, // used by 126_AlraLioCi6xBase
        FinishedMeasurement = EndMeasure, // used by 052_AlraLioCi7xxxBase
        END = EndMeasure, BEGIN = BeginMeasure, // used by 128_QuaveNor, 114_SolvoNia
        MeasurementFinished = EndMeasure, // used by 181_GalreNo, 085_TelvaVan
        MEASURING_STARTED = BeginMeasure, MEASURING_FINISHED = EndMeasure, // used by 224_MireMex
        DataIsReady = EndMeasure, // used by 211_TortaVia
        MeasuringStarted = BeginMeasure, // used by 085_TelvaVan
        Success = EndMeasure, // used by 064_VeldeVan, 029_KonicaMinoltaCmM6
        MEASUREMENT_SUCCEED = EndMeasure, // used by 171_VelleVik
        Complete = EndMeasure, // used by 121_Myiro1, 246_AlraLioEXact
        Started = BeginMeasure, Completed = EndMeasure, // used by 062_MelreNix, 228_AlralioCE7000A, 240_NixSpectro2
        CompleteSuccessful = EndMeasure, // used by 249_KonicaMinoltaCm26xxBase
        BeginAddSpectrumToSampleHistory = BeginMeasure, EndAddSpectrumToSampleHistory = EndMeasure, // used by 191_SelreRelMsezCfezBase
        MEASURE_OK = EndMeasure, // used by 119_AlraLioCi4200
        Start = BeginMeasure, // used by 246_AlraLioEXact
        MeasureBegin = BeginMeasure, MeasureEnd = EndMeasure, // used by 055_AlraLioMA68
        Ongoing = BeginMeasure, Stopped = EndMeasure, // used by 133_ZalleNia
        Measuring = BeginMeasure, MeasuringDone = EndMeasure, // used by 147_TordeTro
        FINISHED = EndMeasure, // used by 114_SolvoNia

        /// <summary>
        /// A reply of a running measurement has been read into the spectrum; more replies follow.
        /// </summary>
        measurementInProgress = 2, // used by 210_WeltaFen

        /// <summary>
        /// The instrument's reply has been received; the spectrum is built from it next.
        /// </summary>
        TransferReceived = 3, // used by 181_GalreNo

        /// <summary>
        /// The measurement failed; no data arrived.
        /// </summary>
        Failed = 4, // used by 240_NixSpectro2
    }
}
