/*
 * Tracks whether the next spectral measurement of a reading is expected over a white or a black
 * backing, and derives from that state and from the owning MeasureSpectrumControl which buttons
 * and labels are visible or enabled and what the sample button does. The control reports
 * measurement and sample changes through the event methods, and each change re-averages the
 * current spectrum into the white or black average picked by the state. Pressing the sample button
 * either moves a white-and-black reading to its black phase or advances to the next sample. Until
 * InitEvent runs, the state is None and measurements are not averaged.
 */
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using System;
using System.Diagnostics;

namespace Selratia.Spectrometer.Legacy.UI
{
    internal class EMeasStateMachine
    {
        /// <summary>
        /// None means the sample button has no action, so it is disabled and has no text.
        /// </summary>
        enum SampleButtonFunction { None, SwitchToBlack, NextSample };
        internal enum EMeasState { None, ExpectOverWhite, ExpectOverBlack, Ready }
        private readonly MeasureSpectrumControl msc;
        /// <summary>
        /// Starts as None; UpdateAverage ignores measurements while it stays None.
        /// </summary>
        private EMeasState state;

        internal EMeasStateMachine(MeasureSpectrumControl measureSpectrumControl)
        {
            msc = measureSpectrumControl;
        }
        /// <summary>
        /// The WHITE flag is checked first, so a type that also carries BLACK starts in the white
        /// phase; with neither flag the state is left unchanged.
        /// </summary>
        internal void InitEvent()
        {
            if ((msc.MeasureType & MEASURE_TYPE.WHITE) == MEASURE_TYPE.WHITE)
            {
                state = EMeasState.ExpectOverWhite;
            }
            else if ((msc.MeasureType & MEASURE_TYPE.BLACK) == MEASURE_TYPE.BLACK)
            {
                state = EMeasState.ExpectOverBlack;
            }
        }
        /// <summary>
        /// Only when auto-click is on and a reading needs exactly one measurement, so a single
        /// measurement completes the reading.
        /// </summary>
        public bool AutomaticNextSample
        {
            get
            {
                return (msc.AutoClickSampleButton && msc.MaxNumOfMeasPerReading == 1);
            }
        }
        internal void MeasurementAddedEvent()
        {
            UpdateAverage();
        }
        /// <summary>
        /// Kept apart from MeasurementAddedEvent so the caller chooses when the automatic press
        /// happens.
        /// </summary>
        internal void CheckForAutoNextSample()
        {
            if (AutomaticNextSample)
            {
                SampleButtonClickedEvent();
            }
        }
        internal void MeasurementRemovedEvent()
        {
            UpdateAverage();
        }
        internal void SampleAdded()
        {
        }

        /// <summary>
        /// Resets the phase from the measure type before re-averaging, so the averages follow the
        /// restarted phase.
        /// </summary>
        internal void SampleRemoved()
        {
            InitEvent();
            UpdateAverage();
        }

        internal void SampleButtonClickedEvent()
        {
            switch (GetSampleButtonFunction())
            {
                // Clears the current measurements and the shown average but keeps the white
                // average, so later measurements build the black average.
                case SampleButtonFunction.SwitchToBlack:
                    msc.Spectrum.Spectrum.Clear();
                    msc.AverageSpectrum.Clear();
                    state = EMeasState.ExpectOverBlack;
                    break;
                case SampleButtonFunction.NextSample:
                    msc.GoToNextSample();
                    // A new sample restarts in the white phase whenever the type has the WHITE
                    // flag.
                    state = (msc.MeasureType & MEASURE_TYPE.WHITE) == MEASURE_TYPE.WHITE ? EMeasState.ExpectOverWhite : EMeasState.ExpectOverBlack;
                    break;
            }
        }
        /// <summary>
        /// Order matters: scan mode always advances, single-backing types stop at the reading
        /// limit, and WHITE_BLACK asks for black first. Example: WHITE_BLACK, limit 3, 1 sample,
        /// white measured, black average empty, state ExpectOverWhite gives SwitchToBlack; once
        /// black data exists it gives NextSample.
        /// </summary>
        private SampleButtonFunction GetSampleButtonFunction()
        {
            if (msc.IsScanModeActive)
            {
                return SampleButtonFunction.NextSample;
            }
            if (msc.MeasureType == MEASURE_TYPE.WHITE || msc.MeasureType == MEASURE_TYPE.BLACK)
            {
                if (msc.NumberSamples >= msc.MaxNumberOfReadings)
                {
                    return SampleButtonFunction.None;
                }
            }
            if (msc.MeasureType == MEASURE_TYPE.WHITE_BLACK && msc.SpectrumOverBlackAverage.Spectrum.Count == 0 && state != EMeasState.ExpectOverBlack)
            {
                return SampleButtonFunction.SwitchToBlack;
            }
            return (msc.NumberSamples < msc.MaxNumberOfReadings) ? SampleButtonFunction.NextSample : SampleButtonFunction.None;
        }
        /// <summary>
        /// Averages the current measurements into the phase's average, then copies that average
        /// into the shown one.
        /// </summary>
        private void UpdateAverage()
        {
            if (state == EMeasState.ExpectOverWhite)
            {
                msc.Spectrum.AverageSpectrum(msc.SpectrumOverWhiteAverage);
                msc.AverageSpectrum.Set(msc.SpectrumOverWhiteAverage);
            }
            else if (state == EMeasState.ExpectOverBlack)
            {
                msc.Spectrum.AverageSpectrum(msc.SpectrumOverBlackAverage);
                msc.AverageSpectrum.Set(msc.SpectrumOverBlackAverage);
            }
        }
        internal EMeasState State
        {
            [DebuggerStepThrough()]
            get { return state; }
        }
        internal static Boolean IsOkButtonVisible
        {
            get { return true; }
        }
        /// <summary>
        /// Needs the minimum number of readings. For WHITE_BLACK it also rejects a half-done pair,
        /// meaning exactly one of the two averages has data; both empty or both filled passes.
        /// </summary>
        internal bool IsOkButtonEnabled
        {
            get
            {
                if (msc.NumberSamples < msc.MinNumberOfReadings) { return false; }

                int overWhiteCount = msc.SpectrumOverWhiteAverage.Spectrum.Count;
                int overBlackCount = msc.SpectrumOverBlackAverage.Spectrum.Count;

                if (msc.MeasureType == MEASURE_TYPE.WHITE_BLACK)
                {
                    // we want one of them but not both
                    if ((overWhiteCount == 0 && overBlackCount > 0) ||
                        (overBlackCount == 0 && overWhiteCount > 0))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        internal static Boolean IsCancelButtonVisible
        {
            get { return true; }
        }
        internal static Boolean IsCancelButtonEnabled
        {
            get { return true; }
        }
        internal static Boolean IsRemoveWorstButtonVisible
        {
            get { return true; }
        }
        internal Boolean IsRemoveWorstButtonEnabled
        {
            // Needs more than two measurements, so that one can be judged an outlier against the
            // others.
            get { return (msc.Spectrum.Spectrum.Count > 2 && msc.Spectrum.HasAnOutlier()); }
        }
        internal Boolean IsSampleButtonVisible
        {
            get { return !AutomaticNextSample; }
        }
        internal Boolean IsSampleButtonEnabled
        {
            get
            {
                // Disabled while the current reading has no measurements.
                if (msc.Spectrum.Spectrum.Count == 0) { return false; }
                SampleButtonFunction function = GetSampleButtonFunction();
                return function != SampleButtonFunction.None;
            }
        }
        internal String SampleButtonText
        {
            get
            {
                SampleButtonFunction function = GetSampleButtonFunction();
                switch (function)
                {
                    case SampleButtonFunction.SwitchToBlack:
                        return LiteralsResx.SWITCH_TO_BLACK;
                    case SampleButtonFunction.NextSample:
                        return LiteralsResx.NEXT_READING;
                    default:
                        // No text when the button has no action.
                        return null;
                }
            }
        }
        internal Boolean IsMeasureButtonVisible
        {
            get { return !IsNightRiderVisible; }
        }
        internal Boolean IsMeasureButtonEnabled
        {
            get
            {
                if (IsNightRiderVisible) { return false; }

                // Once a reading has its maximum measurements, measuring is blocked except in
                // SimpleMode.
                if (msc.NumberOfMeasurements >= msc.MaxNumOfMeasPerReading &&
                    msc.DetailsMode != MeasureSpectrumControl.EmeasUiMode.SimpleMode)
                {
                    return false;
                }

                return true;
            }
        }
        internal Boolean IsNightRiderVisible
        {
            get
            {
                // V2 drivers show it only when local trigger is on and the device does not list
                // the LocalTrigger capability; other drivers show it whenever local trigger is on.
                // With no driver it is hidden.
                if (msc.Driver is Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriverV2 driverV2)
                {
                    return driverV2.IsLocalTrigger() &&
                        !driverV2.GetDeviceCapabilities().ContainsKey(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.LocalTrigger);
                }
                return msc.Driver != null && msc.Driver.IsLocalTrigger();
            }
        }
        internal Boolean IsOverWhiteLabelVisible
        {
            get { return ((msc.MeasureType & MEASURE_TYPE.WHITE) == MEASURE_TYPE.WHITE); }
        }
        /// <summary>
        /// Tells which backing the next measurement expects, while the label properties only say
        /// whether each backing is used at all.
        /// </summary>
        internal Boolean IsNextMeasurementOverWhite
        { get { return state == EMeasState.ExpectOverWhite; } }

        internal Boolean IsOverBlackLabelVisible
        {
            get { return((msc.MeasureType & MEASURE_TYPE.BLACK) == MEASURE_TYPE.BLACK); }
        }
        internal Boolean IsNextMeasurementOverBlack
        { get { return state == EMeasState.ExpectOverBlack; } }
    }
}
