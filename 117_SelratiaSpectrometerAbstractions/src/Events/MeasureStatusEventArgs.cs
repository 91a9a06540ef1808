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
        DataArrived, // used by 003_KonicaMinoltaCm36xxBase

        EM_DATA_READY, // used by 126_AlraLioCi6xBase

        /// <summary>
        /// The measurement is finished and its spectra are stored.
        /// </summary>
        FinishedMeasurement, // used by 052_AlraLioCi7xxxBase

        /// <summary>
        /// A reply of a running measurement has been read into the spectrum; more replies follow.
        /// </summary>
        measurementInProgress, // used by 210_WeltaFen

        BEGIN, END, // used by 128_QuaveNor
        MeasurementFinished, TransferReceived, // used by 181_GalreNo
        MEASURING_STARTED, MEASURING_FINISHED, // used by 224_MireMex
        DataIsReady, // used by 211_TortaVia
        MeasuringStarted, // used by 085_TelvaVan
        Success, // used by 064_VeldeVan
        MEASUREMENT_SUCCEED, // used by 171_VelleVik
        Complete, // used by 121_Myiro1
        Started, // used by 062_MelreNix
        Completed, // used by 062_MelreNix
        CompleteSuccessful, // used by 249_KonicaMinoltaCm26xxBase
        BeginAddSpectrumToSampleHistory, EndAddSpectrumToSampleHistory, // used by 191_SelreRelMsezCfezBase
        MEASURE_OK, // used by 119_AlraLioCi4200
        Start, // used by 246_AlraLioEXact
        MeasureBegin, MeasureEnd, // used by 055_AlraLioMA68
        Ongoing, Stopped, // used by 133_ZalleNia
        Measuring, MeasuringDone, // used by 147_TordeTro
        FINISHED, // used by 114_SolvoNia

        /// <summary>
        /// The measurement failed; no data arrived.
        /// </summary>
        Failed // used by 240_NixSpectro2
    }
}
