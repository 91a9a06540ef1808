/*
 * Gives a family of serial-connected instrument drivers their shared behaviour: fixed feature
 * flags, port settings, aperture detection, a capability list, and member bodies for folders and
 * samples that return empty results. Aperture detection takes one of two paths, chosen by a flag
 * that derived drivers can override. The port is built from virtual settings, so derived overrides
 * of baud rate or stop bits take effect when the port is created. Setup information is turned into
 * an instrument type by joining the model name and number.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarleVia.StringInterpreter;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;

namespace GarleVia
{
    public abstract class SelveRa8xx10xxDriverBase : GarleVia
    {
        protected SelveRa8xx10xxDriverBase(IObjectFactory objectFactory, InstrumentType instrumentType)
            : base(objectFactory, instrumentType) { }

        protected override string GetQuestionMark() => "?";
        public override bool SupportGlossMeasurement() => false;
        public override bool DoAutomaticCalibrationCorrection() => true;
        public override bool SupportSciMeasurement() => true;
        protected override bool SupportFilterAdjustment() => true;
        public override bool SupportsMultipleFlashes() => true;
        public override bool SupportSetupInformationCommand() => true;
        protected override bool SupportsTemperatureMeasurement() => true;

        /// <summary>
        /// When CanDetectApertureFromExtendedStatusString is true, the base detection handles the
        /// whole string. Otherwise the aperture is parsed from the status string and stored with
        /// SetApertureForDeviceConfiguration before it is returned, so the stored configuration and
        /// the result agree.
        /// </summary>
        protected override async Task<string> DetectApertureAsync(string statusString, CancellationToken ct = default)
        {
            if (CanDetectApertureFromExtendedStatusString())
                return await base.DetectApertureAsync(statusString, ct).ConfigureAwait(false);

            var aperture = StatusStringInterpreter.GetAperture(statusString);
            SetApertureForDeviceConfiguration(aperture);
            return aperture;
        }

        /// <summary>
        /// Defaults to false, so derived drivers take the plain status-string path unless they
        /// override this.
        /// </summary>
        protected virtual bool CanDetectApertureFromExtendedStatusString() => false;
        protected override int BaudRate => 115200;
        protected override StopBits StopBits => StopBits.One;

        /// <summary>
        /// The port uses the configured COM port and this driver's BaudRate and StopBits, with 8
        /// data bits. Parity, Handshake and NewLine come from the base class or from overrides.
        /// </summary>
        protected override ISerialPort CreateSerialPort()
        {
            return new SerialPortWrapper(
                ConfigurationRow.COMPort,
                BaudRate,
                8,
                Parity,
                StopBits,
                Handshake,
                NewLine);
        }

#region IOnTheWayOutDevice

        /// <summary>
        /// Builds a new dictionary on each call with five keys, each mapped to null. An override
        /// that calls this and then adds one of these keys again throws, because Dictionary.Add
        /// rejects duplicate keys.
        /// </summary>
        public virtual IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object>();
	
            // User defined groups
            capabilities.Add(DeviceCapability.CanUploadUserDefinedGroupFolder, null);
            capabilities.Add(DeviceCapability.CanSetUpdateUserGroupFolderName, null);
	
            // Samples
            capabilities.Add(DeviceCapability.SupportsSampleData, null);
            capabilities.Add(DeviceCapability.CanUploadSamples, null);
            capabilities.Add(DeviceCapability.SupportsSingleSampleNaming, null);

            return capabilities;
        }

        /// <summary>
        /// Returns null for every sampleType, so callers must handle a missing folder.
        /// </summary>
        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            // 8xx/10xx hardware does not support target folders
            return null;
        }

        /// <summary>
        /// Returns false on every call; newNameOnDevice is set to an empty string because an out
        /// parameter must be assigned before returning.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            // 8xx/10xx hardware does not support group folders
            newNameOnDevice = string.Empty;
            return false;
        }

        // used by the Selvera P200, 100 and 700 drivers (ISpectroDriverV2 sample transfer)
        // The 8xx/10xx device commands for sample data are not in this tree: the Ethernet base
        // only has the production standard and batch commands (XLS/XGS/XSS/XDS/XLB/XGB), which
        // serve ISpectroDriverUploadDownload, not samples. The three members therefore answer as
        // the base's commands do when no instrument answers: no folder, no sample, nothing
        // uploaded.

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            Logger.LogDebug("GetSamplesFolder: no 8xx/10xx sample command, no folder read ({0}).", sampleType);
            return null;
        }

        /// <summary>
        /// Ignores folderId, clearAfterDownload and name, logs only sampleType and returns null.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            Logger.LogDebug("DownloadSamples: no 8xx/10xx sample command, no sample read ({0}).", sampleType);
            return null;
        }

        /// <summary>
        /// Sends nothing to the port and returns 0 whatever sampleBo holds.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            Logger.LogDebug("UploadSamples: no 8xx/10xx sample command, nothing sent ({0}).", sampleType);
            return 0;
        }

#endregion

        /// <summary>
        /// The two fields are trimmed and joined with one space, so a model name " X " and a number
        /// "12 " give "X 12". That string and the fixed argument 4 are passed to
        /// GetClosestInstrumentType, which picks the matching type.
        /// </summary>
        protected InstrumentType GetInstrumentTypeFromSetupInformation(string setupInformation)
        {
            string modelName   = SetupInformationInterpreter.GetInstrumentModelName(setupInformation).Trim();
            string modelNumber = SetupInformationInterpreter.GetInstrumentModelNumber(setupInformation).Trim();
            string instrumentTypeString = modelName + " " + modelNumber;
            return InstrumentTypeService.GetClosestInstrumentType(instrumentTypeString, 4);
        }
    }
}
