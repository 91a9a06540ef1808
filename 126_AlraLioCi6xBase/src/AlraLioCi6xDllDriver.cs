using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace AlraLioCi6xBase
{
    /// <summary>
    /// A Ci6x without the UV measurement modes of the Ci64UV, driven through its model's DLL (Ci62+Ten,
    /// Ci64+Ten). Its settings are the specular component, the connection method and the device
    /// project standards are uploaded to.
    /// </summary>
    public abstract class AlraLioCi6xDllDriver : AlraLioCi6xBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        private readonly string model;

        private readonly Permission permission;

        private DataSet configurationDs;

        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        /// <summary>
        /// The configuration is loaded before the spectrum conditions are built, since those read
        /// ConfigurationRow.
        /// </summary>
        protected AlraLioCi6xDllDriver(IObjectFactory objectFactory, InstrumentType masterInstrumentType, string model, Permission permission)
            : base(objectFactory, masterInstrumentType, model + ".dll")
        {
            this.model = model;
            this.permission = permission;
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            LoadConfiguration();
            InitSpectrumConditions();
        }

        public void Dispose()
        {
            DisposeBase();
        }

        public override string DriverDisplayName => DriverMasterInstrumentType.DisplayName;

        /// <summary>
        /// Rebuilt from scratch each time, so exactly one spectrum condition row reflects the
        /// current settings. A null specular column falls back to the device default.
        /// </summary>
        protected override void InitSpectrumConditions()
        {
            SpectrumConditions.Clear();
            var specularComponent = ConfigurationRow.IsNull("Specular")
                ? GalsaTia.SpecularComponent.Default()
                : CurrentSpecularComponent();
            SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                specularComponent.SpectrumType,
                specularComponent.Geometry.Code,
                specularComponent.Specular,
                DefaultSpectrumFormat.FirstValue,
                DefaultSpectrumFormat.Step,
                DefaultSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                string.Empty,
                string.Empty,
                GetApertureString(MeasurementArea.Default(DriverMasterInstrumentType)),
                0,
                2);
        }

        /// <summary>
        /// Refilled in place rather than swapped, so holders of the dataset keep editing the same
        /// object; spectrum conditions are rebuilt on every assignment.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                if (configurationDs != value)
                {
                    configurationDs.Clear();

                    if (value != null)
                    {
                        configurationDs.Merge(value);
                    }
                }

                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// A new panel on every read, all editing the same configuration dataset.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new Ci6xConfigurationControl(configurationDs, this);

        /// <summary>
        /// No picture of these models ships with the part, so the settings form shows none.
        /// </summary>
        public System.Drawing.Image InstrumentImage => null;

        /// <summary>
        /// Each step the device asks for is confirmed by the user; "DeviceDisplay" as the last
        /// step runs without confirmation and returns at once.
        /// </summary>
        protected override string AutoCalibration(IList<string> steps)
        {
            foreach (var step in steps)
            {
                string stepMessage;
                if (step == "DeviceDisplay")
                {
                    if (steps.IndexOf(step) == steps.Count - 1)
                    {
                        lock (XdsSpectroLock)
                        {
                            if (!XdsSpectro.CalibrateStep(step))
                            {
                                return XdsSpectro.LastErrorString;
                            }
                        }
                        return TextRes.DEVICE_CALIBRATION;
                    }

                    stepMessage = TextRes.DEVICE_CALIBRATION;
                }
                else if (step == "White")
                {
                    stepMessage = TextRes.WHITE_CALIBRATION;
                }
                else if (step == "Black")
                {
                    stepMessage = TextRes.BLACK_CALIBRATION;
                }
                else
                {
                    // Unknown step names are shown to the user as they are.
                    stepMessage = step;
                }

                if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(stepMessage, SpectroLiteralsResx.Calibration)
                    == SpectroMessageBoxHelperDialogResult.Cancel)
                {
                    return TextRes.CALIBRATION_ABORTED;
                }

                if (!XdsSpectro.CalibrateStep(step))
                {
                    return XdsSpectro.LastErrorString;
                }
            }

            if (steps.Count == 1 && steps[0] == "DeviceDisplay")
            {
                return null;
            }

            return TextRes.CALIBRATION_COMPLETE;
        }

        /// <summary>
        /// A missing file, or one without a configuration row, gives the default configuration,
        /// since ConfigurationRow always reads row 0.
        /// </summary>
        private void LoadConfiguration()
        {
            var configFileFullName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = CreateConfigurationDs();
            if (File.Exists(configFileFullName))
            {
                configurationDs.ReadXml(configFileFullName);
            }

            if (configurationDs.Tables["Configuration"].Rows.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }

        /// <summary>
        /// The driver's settings file: one Configuration row (specular component, connection
        /// method, upload project).
        /// </summary>
        private DataSet CreateConfigurationDs()
        {
            var dataSet = new DataSet(model + "Config") { Namespace = "http://tempuri.org/" + model + "Config.xsd" };
            var configuration = dataSet.Tables.Add("Configuration");
            configuration.Columns.Add("Specular", typeof(int));
            configuration.Columns.Add("ConnectionMethod", typeof(string));
            configuration.Columns.Add("UploadProject", typeof(string));
            return dataSet;
        }

        private void CreateDefaultConfiguration()
        {
            configurationDs = CreateConfigurationDs();
            configurationDs.Tables["Configuration"].Rows.Add(
                GalsaTia.SpecularComponent.Default().Id,
                "USB",
                "Colibri");
        }

        /// <summary>
        /// Connection, averaging reset and menu navigation run in this order under one lock, so no
        /// other call reaches the device between the steps.
        /// </summary>
        protected override bool InitInstrument(out string message)
        {
            lock (XdsSpectroLock)
            {
                if (!TryConnect(true))
                {
                    message = TextRes.CANNOT_CONNECT;
                    return false;
                }

                if (!RemoveAveraging())
                {
                    message = TextRes.CannotResetAveragingMode;
                    return false;
                }

                GoToMeasureMenu();

                message = string.Empty;
                return true;
            }
        }

        private DataRow ConfigurationRow => configurationDs.Tables["Configuration"].Rows[0];

        protected override string ConnectionMethod() => (string)ConfigurationRow["ConnectionMethod"];

        protected override GalsaTia.SpecularComponent CurrentSpecularComponent()
            => GalsaTia.SpecularComponent.FromIdOrDefault((int)ConfigurationRow["Specular"]);

        protected override string CurrentProjectName()
            => ConfigurationRow.IsNull("UploadProject") ? string.Empty : (string)ConfigurationRow["UploadProject"];

        /// <summary>
        /// Returns true when the licence is missing; the error box is skipped when callers ask for
        /// silence.
        /// </summary>
        protected override bool UsageNotAllowed(bool suppressMessageBoxes = false)
        {
            if (IsUsageAllowed())
            {
                return false;
            }

            if (!suppressMessageBoxes)
            {
                SpectroMessageBoxHelper.ErrorWithCaption(TextRes.LicenseNotAvailable, SpectroLiteralsResx.ERROR);
            }

            return true;
        }

        public bool IsUsageAllowed() => permissionValidator.HasColibriPermission(permission);

        /// <summary>
        /// This driver never reports that calibration is due on its own.
        /// </summary>
        public bool NeedsCalibration => false;
    }
}
