using System.Data;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace AlraLioCi7xxxBase
{
    /// <summary>
    /// The settings panel of a Ci7xxx driven through its model's DLL: one line per setting of the
    /// driver's Configuration row, offering the choices of the driver's own instrument type. A null
    /// setting shows the model default, as the driver reads it.
    /// </summary>
    public class Ci7xxxConfigurationControl : ConfigurationRowControl
    {
        /// <summary>
        /// Without <paramref name="usageAllowed"/> the whole panel is disabled; without
        /// <paramref name="editCriticalSettingsAllowed"/> the green tile verification lines are left out.
        /// </summary>
        public Ci7xxxConfigurationControl(DataSet configuration, InstrumentType instrumentType, bool usageAllowed, bool editCriticalSettingsAllowed) : base(configuration)
        {
            var measurementMode = ConfigurationRow.IsNull("MeasurementMode")
                ? MeasurementMode.Default(instrumentType)
                : MeasurementMode.FromIdOrDefault((int)ConfigurationRow["MeasurementMode"], instrumentType);
            AddChoice("Measurement mode", "MeasurementMode", MeasurementMode.CompatibleElements(instrumentType), measurementMode, m => m.Id);

            AddChoice("Spectrum format", "SpectrumFormat", Wavelength.CompatibleElements(),
                ConfigurationRow.IsNull("SpectrumFormat") ? Wavelength.Default() : Wavelength.FromIdOrDefault((int)ConfigurationRow["SpectrumFormat"]), w => w.Id);

            AddChoice("Aperture", "Aperture", AperturePlate.CompatibleElements(instrumentType),
                ConfigurationRow.IsNull("Aperture") ? AperturePlate.Default(instrumentType) : AperturePlate.FromIdOrDefault((string)ConfigurationRow["Aperture"], instrumentType), a => a.Id);

            // The lens positions allowed in the stored measurement mode; a stored position outside them
            // shows the model default.
            var lensPositions = LensPosition.CompatibleElements(instrumentType, measurementMode);
            var lensPosition = ConfigurationRow.IsNull("LensPosition")
                ? LensPosition.Default(instrumentType)
                : LensPosition.FromIdOrDefault((string)ConfigurationRow["LensPosition"], instrumentType);
            if (!lensPositions.Contains(lensPosition))
                lensPosition = LensPosition.Default(instrumentType);
            AddChoice("Lens position", "LensPosition", lensPositions, lensPosition, l => l.Id);

            AddChoice("UV filter", "UvFilter", UvFilter.CompatibleElements(instrumentType),
                ConfigurationRow.IsNull("UvFilter") ? UvFilter.Default(instrumentType) : UvFilter.FromIdOrDefault((string)ConfigurationRow["UvFilter"], instrumentType), u => u.Id);

            AddChoice("Flash mode", "FlashMode", FlashesPerMeasurementMode.CompatibleElements(),
                ConfigurationRow.IsNull("FlashMode") ? FlashesPerMeasurementMode.Default() : FlashesPerMeasurementMode.FromIdOrDefault((short)ConfigurationRow["FlashMode"]), f => f.Id);

            AddChoice("NetProfiler mode", "NetProfilerMode", NetProfilerMode.CompatibleElements(instrumentType),
                ConfigurationRow.IsNull("NetProfilerMode") ? NetProfilerMode.Default() : NetProfilerMode.FromIdOrDefault((string)ConfigurationRow["NetProfilerMode"]), n => n.Id);

            // A stored interval that is not among the standard choices is added, so it can still be shown.
            var calibrationIntervals = CalibrationInterval.CompatibleElements();
            var calibrationInterval = ConfigurationRow.IsNull("CalibrationInterval") ? CalibrationInterval.Default() : (int)ConfigurationRow["CalibrationInterval"];
            if (!calibrationIntervals.Contains(calibrationInterval))
                calibrationIntervals.Add(calibrationInterval);
            calibrationIntervals.Sort();
            AddChoice("Calibration interval (hours)", "CalibrationInterval", calibrationIntervals, calibrationInterval, i => i);

            if (editCriticalSettingsAllowed)
            {
                AddCheck("Green tile verification", "GreenTileVerificationActive");
                AddNumber("Green tile max. ΔE", "GreenTileVerificationMaxDeltaE", 0.1m, 1m);
            }

            AddNumber("UV amount", "UVAmount", 0, 999);

            Enabled = usageAllowed;
        }
    }
}
