using System.Collections.Generic;
using System.Linq;
using Konicaminolta;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;

namespace KonicaMinoltaCmSdk
{
    /// <summary>
    /// The drivers' access to Konica Minolta instruments, one instrument a serial port. The
    /// maker's CM-SDK that talks to the instrument is not here (Konicaminolta holds only its
    /// types), so no instrument is ever found: connecting fails and every call to an instrument
    /// reports that none is connected. What the drivers compute from data (compatibility,
    /// extracting a spectrum) is done here as such.
    /// </summary>
    public partial class CmSdk
    {
        private readonly ISpectrometerLogger logger;

        public CmSdk(ISpectrometerLogger logger)
        {
            this.logger = logger;
        }

        #region Connection

        /// <summary>
        /// Opens the instrument on the port. No instrument is found on any port here.
        /// </summary>
        public bool Connect(out string errorMessage, int comPort)
        {
            errorMessage = SpectroLiteralsResx.InstrumentNotConnected;
            logger.LogError("No Konica Minolta instrument found on port {0}", comPort);
            return false;
        }

        public void Disconnect(int comPort)
        {
            // Nothing is ever connected, so there is nothing to close.
        }

        /// <summary>
        /// The SDK's version; none is loaded.
        /// </summary>
        public bool GetSdkVersion(out string version)
        {
            version = string.Empty;
            return false;
        }

        /// <summary>
        /// The identification of the instrument on the port; null when none answers.
        /// </summary>
        public InstrumentInfo GetInstrumentInfo(int comPort)
        {
            NotConnected(comPort);
            return null;
        }

        /// <summary>
        /// The instrument answers with its model name; it suits the selected instrument type when
        /// that name holds the type's id (e.g. "CM-36dG").
        /// </summary>
        public static bool CheckInstrumentCompatibility(InstrumentInfo instrumentInfo, InstrumentType instrumentType,
            ref string errorMessage)
        {
            if (instrumentInfo == null)
            {
                errorMessage = SpectroLiteralsResx.InstrumentNotConnected;
                return false;
            }

            if (instrumentInfo.Name == null ||
                instrumentInfo.Name.IndexOf(instrumentType.InstrumentId, System.StringComparison.OrdinalIgnoreCase) < 0)
            {
                errorMessage = SpectroLiteralsResx.WrongInstrumentSelection;
                return false;
            }

            return true;
        }

        #endregion

        #region Calibration

        /// <summary>
        /// The id of the white calibration plate, read from the instrument on the port; empty
        /// when no instrument answers.
        /// </summary>
        public static string CalibrationPlateId(InstrumentType instrumentType, int comPort) =>
            string.Empty;

        public bool SetCalibrationInterval(int hours, int comPort) => !NotConnected(comPort);

        public bool PerformZeroCalibration(int comPort) => !NotConnected(comPort);

        public bool PerformWhiteCalibration(int comPort) => !NotConnected(comPort);

        public bool PerformGlossCalibration(int comPort) => !NotConnected(comPort);

        /// <summary>
        /// Whether the instrument asks for a calibration; with no instrument it cannot ask.
        /// </summary>
        public bool InstrumentNeedsCalibration(out string message, int comPort)
        {
            NotConnected(comPort, out message);
            return false;
        }

        #endregion

        #region Measuring

        public bool DeleteTriggerData(int comPort) => !NotConnected(comPort);

        public bool SetTriggerMode(OnOff onOff, int comPort) => !NotConnected(comPort);

        public bool IsThereTriggerData(ref IsThereData isThereData, int comPort) => !NotConnected(comPort);

        public bool PerformMeasurement(out string errorMessage, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool ReadAllLatestData(out string errorMessage, out Dictionary<MeasDataType, List<double>> measurementData,
            int comPort)
        {
            measurementData = null;
            return !NotConnected(comPort, out errorMessage);
        }

        public bool ReadAllLatestData(out string errorMessage, out Dictionary<MeasDataType, EnvironmentalData> measurementData,
            int comPort)
        {
            measurementData = null;
            return !NotConnected(comPort, out errorMessage);
        }

        /// <summary>
        /// Fills the value of each data form asked for with the latest data of the instrument.
        /// </summary>
        public static bool TryToReadLatestData(out string errorMessage, Dictionary<DataForm, SpecData> dataFormSpecData,
            int comPort)
        {
            errorMessage = SpectroLiteralsResx.InstrumentNotConnected;
            return false;
        }

        /// <summary>
        /// The spectrum and gloss of the first data form of the given kind that holds data;
        /// both null when there is none.
        /// </summary>
        public static void ExtractSpectrumAndGlossForDataType(Dictionary<DataForm, SpecData> dataFormSpecData,
            DataType dataType, out double[] spectrum, out double? gloss)
        {
            var specData = dataFormSpecData
                .Where(pair => pair.Key.DataType == dataType && pair.Value?.Spec != null)
                .Select(pair => pair.Value)
                .FirstOrDefault();

            spectrum = specData?.Spec.ToArray();
            gloss = specData?.Gloss;
        }

        /// <summary>
        /// The message for a reading that came back without the data asked for.
        /// </summary>
        public static string GetNoDataErrorMessage() =>
            SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT;

        #endregion

        #region Finder and measuring conditions

        public bool SetFinderEnable(out string errorMessage, OnOff onOff, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool GetFinderImage(out string errorMessage, ImageInfo imageInfo, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool GetDetectedMask(out string errorMessage, out MeasArea measArea, int comPort)
        {
            measArea = MeasArea.None;
            return !NotConnected(comPort, out errorMessage);
        }

        public bool SetMeasurementTypeIfNotAlreadySet(out string errorMessage, MeasType measType, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool SetMeasurementModeIfNotAlreadySet(out string errorMessage, MeasCondMode measCondMode, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool SetSpecularComponentIfNotAlreadySet(out string errorMessage, MeasCondScie measCondScie, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool SetUvIfNotAlreadySet(out string errorMessage, MeasCondUv measCondUv, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool SetMeasurementAreaIfNotAlreadySet(out string errorMessage, MeasArea measArea, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        /// <summary>
        /// The UV filter position as the instrument's manual numbers it.
        /// </summary>
        public bool SetUvFilterIfNotAlreadySet(out string errorMessage, int uvFilterPosition, int comPort) =>
            !NotConnected(comPort, out errorMessage);

        public bool SetSampleTemperatureEnable(bool enable, int comPort) => !NotConnected(comPort);

        #endregion

        /// <summary>
        /// True (and logged) when no instrument is connected on the port, which is always so here.
        /// </summary>
        private bool NotConnected(int comPort) => NotConnected(comPort, out _);

        private bool NotConnected(int comPort, out string errorMessage)
        {
            errorMessage = SpectroLiteralsResx.InstrumentNotConnected;
            logger.LogError("No Konica Minolta instrument connected on port {0}", comPort);
            return true;
        }
    }
}
