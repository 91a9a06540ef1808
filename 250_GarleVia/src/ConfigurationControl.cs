/*
 * Hosts the settings panel for a GarleVia spectrometer driver and keeps it in two-way sync with
 * the first row of a CYLARIA configuration dataset. On load, and whenever the driver or a mode
 * change asks for a refresh, UpdateUiAsync reads that row and the driver's reported abilities to
 * rebuild each choice list, and fills the current values. The edit handlers go the other way,
 * writing each user change straight back into the row, and some then re-read calibration data.
 * Work after an await may not run on the UI thread, so every control access goes through
 * SelratiaThreading.CorrectDispatcher.Invoke. Two semaphores keep full refreshes and calibration
 * refreshes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Framework.Architecture;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Private.Windows.UI;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using GarleVia.Communication;
using GarleVia.StringInterpreter;
using GarleVia.UI;

// ReSharper disable LocalizableElement

namespace GarleVia
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Checked once in ApplyPermission to decide whether the critical instrument settings can
        /// be edited.
        /// </summary>
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        /// <summary>
        /// Shows the generic fatal-error box from every async event wrapper, and the prompts of the
        /// IP auto-detect flow.
        /// </summary>
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        /// <summary>
        /// Null when the constructor is given a dataset of another type, or when the parameterless
        /// constructor is used; every ConfigurationRow access relies on it being set.
        /// </summary>
        private readonly CYLARIAConfigurationDS configurationDs;
        /// <summary>
        /// Each helper wraps one of the combo boxes below and carries the id values behind the
        /// display names, so handlers read typed values (string, int or bool) from Value rather
        /// than from the combo text.
        /// </summary>
        private SimpleLookupHelper simpleLookupHelperAperture;
        private SimpleLookupHelper simpleLookupHelperFilter;
        private SimpleLookupHelper simpleLookupHelperWavelengths;
        private SimpleLookupHelper simpleLookupHelperMode;
        private SimpleLookupHelper simpleLookupHelperSpecularComponent;

        /// <summary>
        /// Values are booleans here: false for remote triggering, true for local.
        /// </summary>
        private SimpleLookupHelper simpleLookupHelperMeasTrigger;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabInstrumentWithComPort;
        private DevExpress.XtraEditors.LabelControl labelTileDataMissing;
        private DevExpress.XtraEditors.LabelControl labelInstrumentType;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupAperture;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupFilter;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupWavelengths;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupMode;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupSpecularComponent;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.LabelControl labelNo36Wavelengths;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeoutFactor;
        private DevExpress.XtraEditors.LabelControl labelControl1TimeoutFactor;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTimeoutFactor;
        private DevExpress.XtraEditors.CheckEdit checkEditHighLatency;
        private DevExpress.XtraEditors.CheckEdit checkEditGloss;
        private DevExpress.XtraEditors.ComboBoxEdit simpleLookupMeasTrigger;
        private DevExpress.XtraEditors.SpinEdit spinEditNumberOfFlashes;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditCalibInterval;
        private DevExpress.XtraEditors.SimpleButton buttonGreenTile;
        private DevExpress.XtraEditors.LabelControl labelLastCalibration;
        private DevExpress.XtraEditors.CheckEdit checkEditGreenTileActive;
        private DevExpress.XtraEditors.SpinEdit spinEditDeltaE;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelGreenTile;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.SimpleButton buttonWhiteTileData;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.TextEdit textEditSerialNumber;
        private DevExpress.XtraTab.XtraTabPage xtraTabInstrumentWithConnectionSelection;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxConnMeth;
        private System.Windows.Forms.GroupBox groupBoxWifi;
        private DevExpress.XtraEditors.TextEdit textEditIpPort;
        private DevExpress.XtraEditors.TextEdit textEditIpAddress;
        private System.Windows.Forms.GroupBox groupBoxUsb;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxComPortWithConnectionSelection;
        private System.Windows.Forms.ComboBox comboBoxSerialNumber;
        private DevExpress.XtraEditors.SimpleButton buttonCheckIpAddress;

        /// <summary>
        /// Serialises full UI refreshes; UpdateUiAsync waits for it at most uiTimeOut and skips the
        /// refresh if it cannot get it.
        /// </summary>
        private readonly SemaphoreSlim uiUpdateLockObject = new SemaphoreSlim(1, 1);
        private readonly TimeSpan uiTimeOut = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Separate from uiUpdateLockObject because UpdateCalibrationDataAsync runs both inside
        /// UpdateUiAsync, while that lock is held, and from edit handlers that hold no lock; one
        /// shared non-reentrant semaphore would deadlock the first path.
        /// </summary>
        private readonly SemaphoreSlim calibrationDataUpdateLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Builds the controls and binds the lookup helpers to their combo boxes; the helpers must
        /// exist before any Update method runs.
        /// </summary>
        public ConfigurationControl()
        {
            InitializeComponent();
            InitializeSimpleLookupHelper();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the
        /// collaborators and the dataset are stored.
        /// </summary>
        public ConfigurationControl(DataSet configuration,
            ISpectrometerColibriPermissionValidator aPermissionValidator,
            ISpectroMessageBoxHelper aSpectroMessageBoxHelper) : this()
        {
            this.permissionValidator = aPermissionValidator;
            this.spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            configurationDs = configuration as CYLARIAConfigurationDS;
        }

        /// <summary>
        /// Exposes the typed dataset to the base class, so the host reads back the same object
        /// these handlers edit.
        /// </summary>
        public override DataSet ConfigurationDS
        {
            // Keeps the debugger from stepping into this trivial getter.
            [DebuggerStepThrough]
            get => configurationDs;
        }

        /// <summary>
        /// Always row 0; the dataset must hold at least one Configuration row before any refresh or
        /// handler runs, or the indexer throws.
        /// </summary>
        private CYLARIAConfigurationDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// Passes false to every helper, the same flag for all six lists.
        /// </summary>
        private void InitializeSimpleLookupHelper()
        {
            simpleLookupHelperAperture = new SimpleLookupHelper(simpleLookupAperture, false);
            simpleLookupHelperFilter = new SimpleLookupHelper(simpleLookupFilter, false);
            simpleLookupHelperWavelengths = new SimpleLookupHelper(simpleLookupWavelengths, false);
            simpleLookupHelperMode = new SimpleLookupHelper(simpleLookupMode, false);
            simpleLookupHelperSpecularComponent = new SimpleLookupHelper(simpleLookupSpecularComponent, false);
            simpleLookupHelperMeasTrigger = new SimpleLookupHelper(simpleLookupMeasTrigger, false);
        }

        /// <summary>
        /// The driver is found through the hosting form, so this returns null until the control
        /// sits in a form whose driver is a GarleVia. Every caller has to handle null.
        /// </summary>
        private GarleVia CurrentGarleVia()
        {
            var driverForm = FindForm() as IHasSpectroDriverForm;
            return driverForm?.Driver as GarleVia;
        }

        /// <summary>
        /// Load is an async void event handler, so every exception is caught here; otherwise it
        /// would escape to the synchronization context and could end the process. The failure is
        /// logged and a generic fatal-error box is shown.
        /// </summary>
        private async void ConfigurationControlLoad(object sender, EventArgs e)
        {
            try
            {
                await ConfigurationControlLoadAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// The driver log and the Windows event log are tried independently, so a failure in one
        /// still lets the other record the exception. Both failures are swallowed because this runs
        /// inside catch blocks that must not throw again.
        /// </summary>
        private void WriteToEventLogSafely(Exception ex)
        {
            try
            {
                CurrentGarleVia()?.LogUiError(ex);
            }
            catch (Exception)
            {
            }

            try
            {
                // Uses the control's Name as the event source.
                EventLog.WriteEntry(Name, ex.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Order matters: fill the COM port lists, let the driver adjust the configuration row from
        /// the device's calibration status, build the wavelength list, apply permissions, and only
        /// then run the full refresh that reads the row into the controls.
        /// </summary>
        private async Task ConfigurationControlLoadAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            
            // Listed once and loaded into both COM port combos, so the legacy tab and the
            // connection-selection tab offer the same ports.
            var availablePorts = ComPortService.GetComPortsAsStrings(false);
            
            // Setting Text shows the stored port even when that port is not among the detected
            // ones.
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                comboBoxEditComPort.Properties.Items.Clear();
                comboBoxEditComPort.Properties.Items.AddRange(availablePorts.ToArray());

                comboBoxEditComPort.Text = ConfigurationRow.COMPort;

                comboBoxComPortWithConnectionSelection.Properties.Items.Clear();
                comboBoxComPortWithConnectionSelection.Properties.Items.AddRange(availablePorts.ToArray());

                comboBoxComPortWithConnectionSelection.Text = ConfigurationRow.COMPort;
            });

            // Without a hosting driver form this step is skipped, and the refresh below shows the
            // row as it stands.
            var driver = CurrentGarleVia();
            if (driver is not null)
            {
                await driver.UpdateConfigurationBasedOnDeviceCalibrationStatusAsync(ct)
                    .ConfigureAwait(false);
            }

            // Must run before UpdateUiAsync, because UpdateWavelengthsUi only sets Value and
            // expects the list to be filled already.
            InitializeWavelengthsUi();
            ApplyPermission();
            await UpdateUiAsync(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Only these three controls are gated. None of the refresh steps touch their Enabled
        /// state, so the result set here lasts for the life of the control.
        /// </summary>
        private void ApplyPermission()
        {
            var hasColibriPermission =
                permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
            spinEditCalibInterval.Enabled = hasColibriPermission;
            checkEditGreenTileActive.Enabled = hasColibriPermission;
            simpleLookupWavelengths.Enabled = hasColibriPermission;
        }

        /// <summary>
        /// A no-op while the control is not inside a form, since a refresh then has no driver to
        /// query.
        /// </summary>
        internal async Task PostCheckConnectionAsync(CancellationToken ct = default(CancellationToken))
        {
            if (FindForm() != null)
            {
                await UpdateUiAsync(ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Full refresh of every control from the configuration row and the driver. Exceptions are
        /// logged but not shown, and the lock is released only when it was actually acquired. If
        /// another refresh holds the lock for more than 30 seconds, this call returns without doing
        /// anything.
        /// </summary>
        private async Task UpdateUiAsync(CancellationToken ct = default(CancellationToken))
        {
            bool lockRetrieved = false;

            try
            {
                lockRetrieved = await uiUpdateLockObject.WaitAsync(uiTimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    return;
                }

                // Runs first, so that the tab without matching controls is removed before its
                // fields are filled.
                UpdateInstrumentTab();

                UpdateEthernetWifiLabelUi();

                // A null Capabilities column becomes an empty string. The list builders below read
                // empty as "offer every option", except the trigger list, which then offers remote
                // only.
                var mCapabilities = ConfigurationRow.IsCapabilitiesNull() ? "" : ConfigurationRow.Capabilities;
                UpdateSpecularComponentUi();
                UpdateApertureUi(mCapabilities);
                UpdateMeasTriggerUi(mCapabilities);
                UpdateFilterUi(mCapabilities);
                UpdateModeUi(mCapabilities);
                UpdateWavelengthsUi();
                UpdateCalibrationUi();
                // Awaited while the UI lock is held; it takes the separate calibration lock, so
                // calibration refreshes started by edit handlers wait for this one.
                await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
                UpdateWavelengthsWarningLabel();

                // In transmission mode, specular component, aperture and filter are fixed. SCI is
                // forced, and the aperture becomes the transmission view area from capabilities,
                // or "N" when capabilities are empty. These values override whatever the list
                // builders above selected.
                if (!ConfigurationRow.Reflectance)
                {
                    SelratiaThreading.CorrectDispatcher.Invoke(() =>
                    {
                        simpleLookupAperture.Enabled = false;
                        simpleLookupSpecularComponent.Enabled = false;
                        simpleLookupFilter.Enabled = false;

                        simpleLookupHelperSpecularComponent.Value = SpecularComponent.Sci.Id;
                        var intAperture = string.IsNullOrEmpty(mCapabilities)
                            ? "N"
                            : CapabilitiesStringInterpreter.GetTransmissionViewArea(mCapabilities).ToString(
                                CultureInfo.InvariantCulture);
                        simpleLookupHelperAperture.Value = intAperture;
                    });
                }

                // Fetched once and reused for the gloss, flashes and COM port updates below; it
                // may be null, and each use handles that.
                var driver = CurrentGarleVia();
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    // The gloss box is hidden when no driver is found or the driver lacks gloss
                    // support.
                    checkEditGloss.Visible = driver?.SupportGlossMeasurement() ?? false;

                    comboBoxEditComPort.EditValue = ConfigurationRow.COMPort;

                    comboBoxComPortWithConnectionSelection.EditValue = ConfigurationRow.COMPort;
                });

                UpdateSerialNumber();
                
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    // The casts to decimal let spin edits show the double and int columns of the
                    // row.
                    spinEditCalibInterval.Value = (decimal) ConfigurationRow.CalibrationIntervallHours;
                    spinEditNumberOfFlashes.Value = (decimal) ConfigurationRow.NumberOfFlashes;
                    // A null TimeoutFactor column shows the communication default instead.
                    spinEditTimeoutFactor.Value = ConfigurationRow.IsTimeoutFactorNull()
                        ? (decimal)SelveRaCommunicationTimeouts.DefaultTimeoutFactor
                        : (decimal) ConfigurationRow.TimeoutFactor;
                    // A null HighLatencyUse column counts as unchecked.
                    checkEditHighLatency.Checked = !ConfigurationRow.IsHighLatencyUseNull() &&
                                                   ConfigurationRow.HighLatencyUse;
                    labelInstrumentType.Text = ConfigurationRow.InstrumentType;
                    checkEditGloss.Checked = ConfigurationRow.Gloss;
                    checkEditGreenTileActive.Checked = ConfigurationRow.GreenTileActive;
                });

                // Single-flash instruments have the flash count pinned to 1 and locked. With no
                // driver the spin edit keeps the stored value and stays editable.
                if (driver is not null && !driver.SupportsMultipleFlashes())
                {
                    SelratiaThreading.CorrectDispatcher.Invoke(() =>
                    {
                        spinEditNumberOfFlashes.EditValue = 1;
                        spinEditNumberOfFlashes.Enabled = false;
                    });
                }
            }
            catch (Exception ex)
            {
                // Swallowed after logging, so a refresh failure leaves the panel partly updated
                // rather than propagating to callers such as UpdateDeviceDataAsync.
                WriteToEventLogSafely(ex);
            }
            finally
            {
                // Released only if WaitAsync returned true; releasing after a timeout or a
                // cancellation would let two refreshes run at once.
                if (lockRetrieved)
                {
                    uiUpdateLockObject.Release();
                }
            }
        }

        /// <summary>
        /// Fills both serial-number editors: the free-text box on the COM port tab and the
        /// drop-down list on the connection-selection tab.
        /// </summary>
        private void UpdateSerialNumber()
        {
            var driver = CurrentGarleVia();
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                textEditSerialNumber.EditValue = ConfigurationRow.SerialNumber;
                // Typing is allowed only when a driver exists and reports no setup-information
                // command; with no driver the comparison is null == false, so the box is disabled.
                textEditSerialNumber.Enabled = driver?.SupportSetupInformationCommand() == false;
                comboBoxSerialNumber.Items.Clear();
            });

            // Queried outside the dispatcher call, so the driver call does not run inside the UI
            // invoke.
            var serialNumberList = driver?.GetSerialNumberList();
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // With no list (no driver, or the driver returned null), the stored serial becomes
                // the only entry and is selected.
                if (serialNumberList == null)
                {
                    comboBoxSerialNumber.Items.Add(ConfigurationRow.SerialNumber);
                    comboBoxSerialNumber.SelectedItem = ConfigurationRow.SerialNumber;
                }
                else
                {
                    // Each entry that contains the stored serial as a substring becomes selected,
                    // so the last match wins; for example, stored "12" with a list of "A12", "B12"
                    // selects "B12". An empty stored serial matches every entry.
                    foreach (var serialNumber in serialNumberList)
                    {
                        comboBoxSerialNumber.Items.Add(serialNumber);
                        if (serialNumber.Contains(ConfigurationRow.SerialNumber))
                        {
                            comboBoxSerialNumber.SelectedItem = serialNumber;
                        }
                    }
                }

                // DropDownList stops free text, so the serial can only come from the list.
                comboBoxSerialNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            });
        }

        /// <summary>
        /// Rebuilds SCE/SCI choices from driver support. With no driver the list stays empty. The
        /// enable status then follows the item count through
        /// UpdateEnableStatusAccordingToNumberOfElements.
        /// </summary>
        private void UpdateSpecularComponentUi()
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() => { simpleLookupHelperSpecularComponent.Clear(); });
            // The driver is looked up again for each check, so a form change between the two
            // lookups is seen.
            if (CurrentGarleVia()?.SupportSceMeasurement() ?? false)
            {
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    simpleLookupHelperSpecularComponent.Add(SpecularComponent.Sce.DisplayName,
                        SpecularComponent.Sce.Id);
                });
            }

            if (CurrentGarleVia()?.SupportSciMeasurement() ?? false)
            {
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    simpleLookupHelperSpecularComponent.Add(SpecularComponent.Sci.DisplayName,
                        SpecularComponent.Sci.Id);
                });
            }

            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // Reselects the stored component after rebuilding; if it is not among the offered
                // items, what shows depends on the helper.
                simpleLookupHelperSpecularComponent.Value = ConfigurationRow.SpecularComponent;
                simpleLookupHelperSpecularComponent.UpdateEnableStatusAccordingToNumberOfElements();
            });
        }

        /// <summary>
        /// Adds apertures in a fixed order: Auto, XLAV, LAV, MAV, SAV, USAV, XUSAV. Each is added
        /// when capabilities are empty or the capabilities string reports support for it.
        /// </summary>
        private void UpdateApertureUi(string capabilities)
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() => { simpleLookupHelperAperture.Clear(); });

            // Auto is offered when the capabilities string reports aperture detection.
            if (string.IsNullOrEmpty(capabilities) ||
                CapabilitiesStringInterpreter.HasApertureDetection(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Auto);
            }

            if (string.IsNullOrEmpty(capabilities) || CapabilitiesStringInterpreter.Support_XLAV_Aperture(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Xlav);
            }

            if (string.IsNullOrEmpty(capabilities) || CapabilitiesStringInterpreter.Support_LAV_Aperture(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Lav);
            }

            // MAV is never offered on SELVERA_100, even when capabilities are empty.
            if (ConfigurationRow.InstrumentType != InstrumentType.SELVERA_100.InstrumentId)
            {
                if (string.IsNullOrEmpty(capabilities) ||
                    CapabilitiesStringInterpreter.Support_MAV_Aperture(capabilities))
                {
                    AddToSimpleLookupHelperAperture(AperturePlate.Mav);
                }
            }

            if (string.IsNullOrEmpty(capabilities) || CapabilitiesStringInterpreter.Support_SAV_Aperture(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Sav);
            }

            if (string.IsNullOrEmpty(capabilities) || CapabilitiesStringInterpreter.Support_USAV_Aperture(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Usav);
            }

            if (string.IsNullOrEmpty(capabilities) || CapabilitiesStringInterpreter.Support_XUSAV_Aperture(capabilities))
            {
                AddToSimpleLookupHelperAperture(AperturePlate.Xusav);
            }

            // Reselects the stored aperture after rebuilding. UpdateModeUi, which runs next, may
            // disable the combo again if the driver cannot set the aperture remotely.
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperAperture.Value = ConfigurationRow.Aperture;
                simpleLookupHelperAperture.UpdateEnableStatusAccordingToNumberOfElements();
            });
        }

        /// <summary>
        /// Wraps a single Add in a dispatcher call, so the capability checks above run on the
        /// calling thread.
        /// </summary>
        private void AddToSimpleLookupHelperAperture(AperturePlate aperturePlate)
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperAperture.Add(aperturePlate.DisplayName, aperturePlate.Id);
            });
        }

        /// <summary>
        /// Remote triggering is always offered; local is added only with non-empty capabilities and
        /// a configuration that the driver's static SupportsLocalTrigger accepts.
        /// </summary>
        private void UpdateMeasTriggerUi(string capabilities)
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperMeasTrigger.Clear();
                simpleLookupHelperMeasTrigger.Add(TextRes.MODE_REMOTE, false);
                // Local triggering needs both conditions; with empty capabilities it is never
                // offered, unlike the other lists.
                if (!string.IsNullOrEmpty(capabilities) && GarleVia.SupportsLocalTrigger(configurationDs))
                {
                    simpleLookupHelperMeasTrigger.Add(TextRes.MODE_LOCAL, true);
                    simpleLookupMeasTrigger.Enabled = true;
                    simpleLookupHelperMeasTrigger.Value = ConfigurationRow.LocalTrigger;
                }
                else
                {
                    // Without local support the combo is locked and forced to remote (false),
                    // whatever the row holds.
                    simpleLookupMeasTrigger.Enabled = false;
                    simpleLookupHelperMeasTrigger.Value = false;
                }
            });
        }

        /// <summary>
        /// Empty capabilities, or a filter code other than 'F', offer every filter the driver
        /// supports. 'F' offers just the configured filter, so the list has one entry and the
        /// helper can disable it.
        /// </summary>
        private void UpdateFilterUi(string capabilities)
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperFilter.Clear();
                if (string.IsNullOrEmpty(capabilities))
                {
                    AddAllFilters();
                }
                else
                {
                    var outChar = CapabilitiesStringInterpreter.GetFilterSupport(capabilities);

                    if (outChar == 'F')
                    {
                        // FromIdOrDefault means an unknown stored filter id still yields one entry
                        // rather than an empty list.
                        var uvFilter = UvFilter.FromIdOrDefault(ConfigurationRow.Filter);
                        simpleLookupHelperFilter.Add(uvFilter.DisplayName, uvFilter.Id);
                    }
                    else
                    {
                        AddAllFilters();
                    }
                }

                // Reselects the stored filter id after the list is rebuilt.
                simpleLookupHelperFilter.Value = ConfigurationRow.Filter;
                simpleLookupHelperFilter.UpdateEnableStatusAccordingToNumberOfElements();
            });
        }

        /// <summary>
        /// Called from inside the dispatcher delegate in UpdateFilterUi, so it touches the helper
        /// directly. With no driver it shows the fatal-error box and leaves the filter list empty.
        /// </summary>
        void AddAllFilters()
        {
            var driver = CurrentGarleVia();
            if (driver is null)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
                return;
            }
            foreach (var supportedFilter in driver.GetSupportedUvFilter())
            {
                simpleLookupHelperFilter.Add(supportedFilter.DisplayName, supportedFilter.Id);
            }
        }

        /// <summary>
        /// Builds the measurement-mode list. The ids are booleans, since the selection is written
        /// back as ConfigurationRow.Reflectance.
        /// </summary>
        private void UpdateModeUi(string capabilities)
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperMode.Clear();
                if (string.IsNullOrEmpty(capabilities))
                {
                    simpleLookupHelperMode.Add(MeasurementMode.Reflexion.DisplayName,
                        MeasurementMode.Reflexion.Id); //Default Reflectance
                    simpleLookupHelperMode.Add(MeasurementMode.Transmission.DisplayName,
                        MeasurementMode.Transmission.Id);
                }
                else
                {
                    // 'B' offers both modes, 'R' only reflection, 'T' only transmission; any other
                    // code offers none.
                    var tR = CapabilitiesStringInterpreter.GetTransmissionReflectionSupport(capabilities);
                    if (tR == 'B' || tR == 'R')
                    {
                        simpleLookupHelperMode.Add(MeasurementMode.Reflexion.DisplayName,
                            MeasurementMode.Reflexion.Id);
                    }

                    if (tR == 'B' || tR == 'T')
                    {
                        simpleLookupHelperMode.Add(MeasurementMode.Transmission.DisplayName,
                            MeasurementMode.Transmission.Id);
                    }
                }

                // The Reflectance column is the selection key: true picks reflection, false
                // transmission.
                simpleLookupHelperMode.Value = ConfigurationRow.Reflectance;
                simpleLookupHelperMode.UpdateEnableStatusAccordingToNumberOfElements();
                var driver = CurrentGarleVia();
                // Runs after UpdateApertureUi and overrides its enable result. The aperture combo
                // is locked when there is no driver or when the driver cannot switch apertures
                // remotely.
                if (driver is null || !driver.ApertureCanBeSetRemotely())
                {
                    simpleLookupAperture.Enabled = false;
                }
            });
        }

        /// <summary>
        /// Fills the list once, from the static Wavelength.All, at load time; refreshes only
        /// reselect, so the list is not rebuilt on each UpdateUiAsync.
        /// </summary>
        private void InitializeWavelengthsUi()
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperWavelengths.Clear();
                foreach (var wavelength in Wavelength.All)
                {
                    simpleLookupHelperWavelengths.Add(wavelength.DisplayName, wavelength.Id);
                }
            });
        }

        private void UpdateWavelengthsUi()
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                simpleLookupHelperWavelengths.Value = ConfigurationRow.Wavelengths;
            });
        }

        /// <summary>
        /// The white-tile caption and button stay visible only when a driver exists and does not do
        /// automatic calibration correction. Once hidden, nothing here shows them again.
        /// </summary>
        private void UpdateCalibrationUi()
        {
            var driver = CurrentGarleVia();
            if (driver is null || driver.DoAutomaticCalibrationCorrection())
            {
                SelratiaThreading.CorrectDispatcher.Invoke(() =>
                {
                    labelControl15.Hide();
                    buttonWhiteTileData.Hide();
                });
            }
        }

        /// <summary>
        /// Waits without a timeout and stops only on cancellation. The lock keeps overlapping
        /// handler-triggered refreshes from interleaving their label writes.
        /// </summary>
        private async  Task UpdateCalibrationDataAsync(CancellationToken ct = default(CancellationToken))
        {
            await calibrationDataUpdateLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                await UpdateCalibrationDataCoreAsync(ct).ConfigureAwait(false);
            }
            finally
            {
                calibrationDataUpdateLock.Release();
            }
        }
        
        /// <summary>
        /// With no driver it shows the fatal-error box and leaves the labels unchanged. Otherwise
        /// it reads the calibration row for the stored specular component and the driver's
        /// needs-calibration state, then updates the calibration labels and the delta E spin.
        /// </summary>
        private async Task UpdateCalibrationDataCoreAsync(CancellationToken ct)
        {
            var driver = CurrentGarleVia();
            if (driver is null)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
                return;
            }
            // Keyed by ConfigurationRow.SpecularComponent, so it must run after a specular change
            // is written to the row.
            var calibrationDataRow =
                await driver.GetCalibrationDataRowAsync(configurationDs,
                        ConfigurationRow.SpecularComponent, ct)
                    .ConfigureAwait(false);

            // The interface-typed variable selects the interface's NeedsCalibrationAsync.
            ISpectroDriverNeedsCalibrationAsync needsCalibrationDriver = driver;
            var needsCalibration = await needsCalibrationDriver.NeedsCalibrationAsync(ct).ConfigureAwait(false);
            var doAutomaticCalibrationCorrection = driver.DoAutomaticCalibrationCorrection();

            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // Shows UNKNOWN in the warning colour when there is no row, no date, the
                // unknown-date marker, or no measured values while automatic correction is off.
                // The white-tile dialog sets the marker after editing the tile data.
                if ((calibrationDataRow is null
                     || calibrationDataRow.IsLastCalibrationDateNull()
                     || calibrationDataRow.LastCalibrationDate == CalibrationDate.UnknownLastCalibrationDate
                     || (!doAutomaticCalibrationCorrection && calibrationDataRow.MeasuredValues.Length == 0)))
                {
                    labelLastCalibration.Text = SpectroLiteralsResx.UNKNOWN;
                    labelLastCalibration.Appearance.ForeColor = labelTileDataMissing.Appearance.ForeColor;
                }
                else
                {
                    // Otherwise shows the last calibration date and time. The text is red when the
                    // driver says calibration is due, and otherwise takes labelControl2's colour.
                    labelLastCalibration.Text =
                        calibrationDataRow.LastCalibrationDate
                            .ToShortDateString() + " " +
                        calibrationDataRow.LastCalibrationDate.ToLocalTime()
                            .ToShortTimeString();
                    labelLastCalibration.Appearance.ForeColor = needsCalibration
                        ? labelTileDataMissing.Appearance.ForeColor
                        : labelControl2.Appearance.ForeColor;
                }

                // The missing-tile-data warning applies only without automatic correction. It
                // shows when the calibration row or its absolute values are absent or empty.
                if (!doAutomaticCalibrationCorrection && (
                        calibrationDataRow is null ||
                        calibrationDataRow.IsAbsoluteValuesNull() ||
                        calibrationDataRow.AbsoluteValues.Length == 0))
                {
                    labelTileDataMissing.Visible = true;
                }
                else
                {
                    labelTileDataMissing.Visible = false;
                }

                // Delta E comes from the configuration row but is shown only when a calibration
                // row exists.
                if (calibrationDataRow is not null)
                {
                    spinEditDeltaE.Value = (decimal) ConfigurationRow.GreenTileDeltaEMax;
                }
            });
            // Runs outside the dispatcher and reads the helper's current Value, so the aperture
            // selection must already be rebuilt.
            UpdateApertureDetection();
        }

        /// <summary>
        /// Derives the row's ApertureDetection flag from the aperture selection: true exactly when
        /// the Auto plate is selected.
        /// </summary>
        public void UpdateApertureDetection()
        {
            ConfigurationRow.ApertureDetection = Equals(AperturePlate.Auto.Id, simpleLookupHelperAperture.Value);
        }

        private void UpdateWavelengthsWarningLabel()
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // The warning label shows only while the 36-wavelength option is stored.
                labelNo36Wavelengths.Visible = ConfigurationRow.Wavelengths == Wavelength.W36.Id;
            });
        }

        /// <summary>
        /// The tab control holds two alternative instrument tabs. This keeps the
        /// connection-selection tab when the driver supports choosing a connection method, and
        /// otherwise keeps the COM-port tab. With no driver the COM-port tab remains.
        /// </summary>
        private void UpdateInstrumentTab()
        {
            var driver = CurrentGarleVia();
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                if (driver is not null && driver.SupportsConnectionMethodSelection())
                {
                    xtraTabControl.TabPages.Remove(xtraTabInstrumentWithComPort);
                    var connectionMethods = driver.GetConnectionMethods();

                    comboBoxConnMeth.Properties.Items.Clear();
                    comboBoxConnMeth.Properties.Items.AddRange(connectionMethods.ToArray());
                    // Text and fields are filled from the row through its GetConnectionMethod,
                    // GetPortNumber and GetIpAddress accessors.
                    comboBoxConnMeth.Text = ConfigurationRow.GetConnectionMethod();

                    textEditIpPort.Text = ConfigurationRow.GetPortNumber().ToString();
                    textEditIpAddress.Text = ConfigurationRow.GetIpAddress();
                    // The auto-detect button shows only for drivers that implement
                    // ISupportsIpAddressViaUsb, the same check ButtonCheckIpAddress_ClickAsync
                    // makes.
                    buttonCheckIpAddress.Visible = driver is ISupportsIpAddressViaUsb;

                    return;
                }

                xtraTabControl.TabPages.Remove(xtraTabInstrumentWithConnectionSelection);
            });
        }

        private void UpdateEthernetWifiLabelUi()
        {
            var driver = CurrentGarleVia();
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // The Wi-Fi group caption comes from the driver, and is empty when there is no
                // driver or no label.
                groupBoxWifi.Text = driver?.GetEthernetLabel() ?? "";
            });
        }

        /// <summary>
        /// Async void click wrapper; the same catch, log and error-box pattern as the load handler.
        /// </summary>
        private async void ButtonMeasureGreenTileClick(object sender, EventArgs e)
        {
            try
            {
                await ButtonMeasureGreenTileClickAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Silently does nothing when no driver is found; no refresh of the calibration labels
        /// follows.
        /// </summary>
        private async Task ButtonMeasureGreenTileClickAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            var driver = CurrentGarleVia();
            if (driver is not null)
            {
                await driver.SetGreenReferenceAsync(ct).ConfigureAwait(false);
            }
        }

        private async void ButtonWhiteTileDataClick(object sender, EventArgs e)
        {
            try
            {
                await ButtonWhiteTileDataClickAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Loads the SCE and SCI calibration rows the driver supports, lets the user edit their
        /// white-tile spectra in a dialog, and writes accepted values back to the rows. It then
        /// refreshes the calibration labels.
        /// </summary>
        private async Task ButtonWhiteTileDataClickAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            var driver = CurrentGarleVia();
            if (driver is null)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
                return;
            }

            // Each component is fetched only if the driver supports it, so either row may be null.
            // A null SCE row still opens the dialog with null SCE values.
            var calibrationDataRowE = driver.SupportSceMeasurement()
                ? await driver.GetCalibrationDataRowAsync(configurationDs, SpecularComponent.Sce.Id, ct)
                    .ConfigureAwait(false)
                : null;

            var calibrationDataRowI = driver.SupportSciMeasurement()
                ? await driver.GetCalibrationDataRowAsync(configurationDs, SpecularComponent.Sci.Id, ct)
                    .ConfigureAwait(false)
                : null;

            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // Receives only the absolute value arrays, which may be null, and the constant 40.
                var ctWhiteTileSpectrumForm = new MelvatiaWhiteTileSpectrumForm(calibrationDataRowE?.AbsoluteValues,
                    calibrationDataRowI?.AbsoluteValues, 40);
                var mode = ConfigurationRow.Reflectance
                    ? SpectroLiteralsResx.REFLECTANCE
                    : SpectroLiteralsResx.TRANSMISSION;
                mode += ConfigurationRow.Aperture + ", " + ConfigurationRow.Filter + ", " + mode;

                ctWhiteTileSpectrumForm.SceTitle = SpectroLiteralsResx.SPECULAR_SPEX + ", " + mode;
                if (calibrationDataRowI is not null)
                {
                    ctWhiteTileSpectrumForm.SciTitle = SpectroLiteralsResx.SPECULAR_SPIN + ", " + mode;
                }
                else
                {
                    ctWhiteTileSpectrumForm.EnableWhiteSci = false;
                }

                // Modal; it blocks the dispatcher call until closed, and any result other than OK
                // discards the edits.
                var f = ctWhiteTileSpectrumForm.ShowDialog();

                if (f == DialogResult.OK)
                {
                    if (calibrationDataRowE is not null)
                    {
                        calibrationDataRowE.AbsoluteValues = ctWhiteTileSpectrumForm.WhiteTileSceAbsolute;
                        // Marking the date unknown makes the calibration label show UNKNOWN at the
                        // next refresh, because edited tile data no longer matches a real
                        // calibration.
                        calibrationDataRowE.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                    }
                    if (calibrationDataRowI is not null)
                    {
                        calibrationDataRowI.AbsoluteValues = ctWhiteTileSpectrumForm.WhiteTileSciAbsolute;
                        calibrationDataRowI.LastCalibrationDate = CalibrationDate.UnknownLastCalibrationDate;
                    }
                }

                // Disposed after ShowDialog returns, because a form shown modally is not disposed
                // when it closes.
                ctWhiteTileSpectrumForm.Dispose();
            });

            // Runs after the dialog closes, whatever its result, so the labels reflect the row
            // state.
            await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
        }

        private async void SimpleLookupSpecularComponentSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await SimpleLookupSpecularComponentSelectedIndexChangedAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// The new component is written to the row first, because the calibration refresh looks up
        /// its row by the stored component.
        /// </summary>
        private async Task SimpleLookupSpecularComponentSelectedIndexChangedAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                ConfigurationRow.SpecularComponent =
                    (string) simpleLookupHelperSpecularComponent.Value;
            });
            await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the legacy tab's COM port back to the same column that the connection-selection
        /// tab uses.
        /// </summary>
        private void ComboBoxEditComPortSelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.COMPort = (string) comboBoxEditComPort.EditValue;
        }
        
        private void ComboBoxEditComPortSelectedIndexChangedWithConnectionSelection(object sender, EventArgs e)
        {
            ConfigurationRow.COMPort = (string) comboBoxComPortWithConnectionSelection.EditValue;
        }

        private async void SimpleLookupFilterSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await SimpleLookupFilterSelectedIndexChangedAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// The filter is written before the calibration refresh, so the refresh sees the new value.
        /// </summary>
        private async Task SimpleLookupFilterSelectedIndexChangedAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            ConfigurationRow.Filter = (string) simpleLookupHelperFilter.Value;
            await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
        }

        private async void SimpleLookupModeSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await SimpleLookupModeSelectedIndexChangedAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// A mode change triggers a full refresh rather than only a calibration refresh, because
        /// transmission mode locks and overrides the aperture, specular and filter controls.
        /// </summary>
        private async Task SimpleLookupModeSelectedIndexChangedAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            ConfigurationRow.Reflectance = (bool) simpleLookupHelperMode.Value;
            await UpdateUiAsync(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the wavelength id and toggles the 36-wavelength warning. It needs no calibration
        /// refresh.
        /// </summary>
        private void SimpleLookupWavelengthsSelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.Wavelengths = (int) simpleLookupHelperWavelengths.Value;
            UpdateWavelengthsWarningLabel();
        }

        private async void SpinEditCalibIntervalEditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips changes raised before the control's handle exists, so values set during
                // construction do not start a calibration refresh.
                if (!Created)
                {
                    return;
                }
                await SpinEditCalibIntervalEditValueChangedAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        private async Task SpinEditCalibIntervalEditValueChangedAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                ConfigurationRow.CalibrationIntervallHours = (double) spinEditCalibInterval.Value;
            });
            await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The spin edit is integer-only, with a range of 1 to 9 set in InitializeComponent.
        /// </summary>
        private void SpinEditNumberOfFlashesEditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.NumberOfFlashes = (int) spinEditNumberOfFlashes.Value;
        }

        private async void SimpleLookupApertureSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await SimpleLookupApertureSelectedIndexChangedAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        private async Task SimpleLookupApertureSelectedIndexChangedAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                // Stored as the id's string form, followed by a calibration refresh that also
                // recomputes ApertureDetection.
                ConfigurationRow.Aperture = simpleLookupHelperAperture.Value.ToString();
            });
            await UpdateCalibrationDataAsync(ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends each new factor straight to the driver. The row's TimeoutFactor is not written
        /// here, only read during refresh.
        /// </summary>
        private void SpinEditTimeoutFactor_EditValueChanged(object sender, EventArgs e)
        {
            CurrentGarleVia()?.SetTimeoutFactor((double) spinEditTimeoutFactor.Value);
        }

        private async void SimpleButtonTimeoutFactor_Click(object sender, EventArgs e)
        {
            try
            {
                await SimpleButtonTimeoutFactor_ClickAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Asks the driver to compute a timeout factor. Setting the spin value then raises
        /// SpinEditTimeoutFactor_EditValueChanged, which applies the factor to the driver.
        /// </summary>
        private async Task SimpleButtonTimeoutFactor_ClickAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            var driver = CurrentGarleVia();
            if (driver is null)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
                return;
            }

            var calculateTimeoutFactorAsync = await driver.CalculateTimeoutFactorAsync(ct).ConfigureAwait(false);
            var calculateTimeoutFactor = (decimal) calculateTimeoutFactorAsync;
            SelratiaThreading.CorrectDispatcher.Invoke(() => { spinEditTimeoutFactor.Value = calculateTimeoutFactor; });
        }

        private void CheckEditHighLatency_CheckedChanged(object sender, EventArgs e)
        {
            ConfigurationRow.HighLatencyUse = checkEditHighLatency.Checked;
        }

        private void CheckEditGloss_CheckedChanged(object sender, EventArgs e)
        {
            ConfigurationRow.Gloss = checkEditGloss.Checked;
        }

        /// <summary>
        /// Stores the helper's boolean: true for local triggering, false for remote.
        /// </summary>
        private void SimpleLookupMeasTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.LocalTrigger = (bool) simpleLookupHelperMeasTrigger.Value;
        }

        private void CheckEditGreenTileActive_CheckedChanged(object sender, EventArgs e)
        {
            ConfigurationRow.GreenTileActive = checkEditGreenTileActive.Checked;
        }

        private void SpinEditDeltaE_EditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.GreenTileDeltaEMax = (double) spinEditDeltaE.Value;
        }

        /// <summary>
        /// The free-text serial on the COM-port tab writes to the same column as the serial
        /// drop-down.
        /// </summary>
        private void textEditSerialNumber_EditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.SerialNumber = (string) textEditSerialNumber.EditValue;
        }

        private void ComboBoxSerialNumberSelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection stores null.
            ConfigurationRow.SerialNumber = comboBoxSerialNumber.SelectedItem?.ToString();
        }

        /// <summary>
        /// Stores the port only when it parses as a short. Empty text, or values above 32767 (the
        /// mask allows five digits), leave PortNumber unchanged.
        /// </summary>
        private void textEditIpPort_EditValueChanged(object sender, EventArgs e)
        {
            var ipPort = ((string)this.textEditIpPort.EditValue)?.Trim();
            if (!string.IsNullOrEmpty(ipPort) && short.TryParse(ipPort, out var short1))
            {
                ConfigurationRow.PortNumber = short1;
            }
        }

        /// <summary>
        /// Stores the raw masked text, which may be a partial address while the user types.
        /// </summary>
        private void textEditIpAddress_EditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.IpAddress = (string) textEditIpAddress.EditValue;
        }

        private async void ButtonCheckIpAddress_Click(object sender, EventArgs e)
        {
            try
            {
                await ButtonCheckIpAddress_ClickAsync(sender, e).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WriteToEventLogSafely(ex);
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.FatalError, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Asks the user to connect both cables, then reads the device's IP over USB. On success it
        /// fills the address and sets the port field to 12000, and the text handlers write both
        /// back to the row.
        /// </summary>
        private async Task ButtonCheckIpAddress_ClickAsync(object sender, EventArgs e,
            CancellationToken ct = default(CancellationToken))
        {
            if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    "Please plug the USB cable and the Ethernet cable.", "Auto-detect IP") != SpectroMessageBoxHelperDialogResult.Ok)
            {
                return;
            }

            // Silently returns for drivers without IP-over-USB support; the button is hidden for
            // them in UpdateInstrumentTab.
            if (CurrentGarleVia() is not ISupportsIpAddressViaUsb driver)
            {
                return;
            }

            var ipAddress = await driver.GetIpAddressViaUsbAsync(ct).ConfigureAwait(false);
            // A null or empty answer shows an error and leaves both fields unchanged.
            if (string.IsNullOrEmpty(ipAddress))
            {
                spectroMessageBoxHelper.ErrorWithCaption("Auto-detect IP",
                    "Failed to retrieve IP address from device.");
                return;
            }

            SelratiaThreading.CorrectDispatcher.Invoke(() =>
            {
                textEditIpAddress.EditValue = ipAddress;
                textEditIpPort.EditValue = "12000";
            });
        }
        
        /// <summary>
        /// Stores the chosen method, then enables the group box that fits it.
        /// </summary>
        private void comboBoxConnMeth_EditValueChanged(object sender, System.EventArgs e)
        {
            ConfigurationRow.ConnectionMethod = (string) comboBoxConnMeth.EditValue;
            UpdateConnectionMethodsUi();
        }

        /// <summary>
        /// Matches the exact strings "USB", "WIFI", "Ethernet" and "Bluetooth". USB enables only
        /// the COM-port group, WIFI and Ethernet only the IP group, and Bluetooth neither. Any
        /// other value leaves both groups as they were.
        /// </summary>
        private void UpdateConnectionMethodsUi()
        {
            var connectionMethod = ConfigurationRow.GetConnectionMethod();
            switch (connectionMethod)
            {
                case "USB":
                    groupBoxWifi.Enabled = false;
                    groupBoxUsb.Enabled = true;
                    break;
                case "WIFI":
                case "Ethernet":
                    groupBoxWifi.Enabled = true;
                    groupBoxUsb.Enabled = false;
                    break;
                case "Bluetooth":
                    groupBoxWifi.Enabled = false;
                    groupBoxUsb.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// The base class's device-data refresh maps to the full UI refresh, with its lock and
        /// timeout.
        /// </summary>
        public override Task UpdateDeviceDataAsync(CancellationToken ct = default(CancellationToken))
        {
            return UpdateUiAsync(ct);
        }
      
        /// <summary>
        /// Disposes the components container, then lets the base class dispose child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
      
        /// <summary>
        /// Creates and lays out every control and wires each event handler to the methods above.
        /// Both instrument tabs are added here and pruned later by UpdateInstrumentTab. The flash
        /// count is an integer from 1 to 9, and the calibration interval an integer up to 99.
        /// Timeout factor and delta E step by 0.1. The port field accepts up to five digits, and
        /// the address field a dotted-digit regex.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            DevExpress.XtraEditors.LabelControl labelControl6;
            DevExpress.XtraEditors.LabelControl labelControl8;
            DevExpress.XtraEditors.LabelControl labelControl9;
            DevExpress.XtraEditors.LabelControl labelControl10;
            DevExpress.XtraEditors.LabelControl labelControl11;
            DevExpress.XtraEditors.LabelControl labelControl12;
            DevExpress.XtraEditors.LabelControl labelControl13;
            DevExpress.XtraEditors.LabelControl labelControl7;
            DevExpress.XtraEditors.LabelControl labelControl14;
            DevExpress.XtraEditors.LabelControl labelControl5;
            DevExpress.XtraEditors.LabelControl labelSerialNumber;
            DevExpress.XtraEditors.LabelControl labelControl18;
            DevExpress.XtraEditors.LabelControl labelControl19;
            DevExpress.XtraEditors.LabelControl labelControl17;
            DevExpress.XtraEditors.LabelControl labelControl21;
            DevExpress.XtraEditors.LabelControl labelControl20;
            this.labelGreenTile = new DevExpress.XtraEditors.LabelControl();
            this.checkEditGreenTileActive = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleLookupAperture = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditNumberOfFlashes = new DevExpress.XtraEditors.SpinEdit();
            this.simpleLookupMeasTrigger = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditGloss = new DevExpress.XtraEditors.CheckEdit();
            this.labelNo36Wavelengths = new DevExpress.XtraEditors.LabelControl();
            this.simpleLookupWavelengths = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleLookupMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleLookupSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleLookupFilter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelInstrumentType = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabInstrumentWithComPort = new DevExpress.XtraTab.XtraTabPage();
            this.textEditSerialNumber = new DevExpress.XtraEditors.TextEdit();
            this.checkEditHighLatency = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditTimeoutFactor = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1TimeoutFactor = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonTimeoutFactor = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabInstrumentWithConnectionSelection = new DevExpress.XtraTab.XtraTabPage();
            this.buttonCheckIpAddress = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxSerialNumber = new System.Windows.Forms.ComboBox();
            this.groupBoxWifi = new System.Windows.Forms.GroupBox();
            this.textEditIpPort = new DevExpress.XtraEditors.TextEdit();
            this.textEditIpAddress = new DevExpress.XtraEditors.TextEdit();
            this.groupBoxUsb = new System.Windows.Forms.GroupBox();
            this.comboBoxComPortWithConnectionSelection = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxConnMeth = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.buttonWhiteTileData = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditDeltaE = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.buttonGreenTile = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditCalibInterval = new DevExpress.XtraEditors.SpinEdit();
            this.labelTileDataMissing = new DevExpress.XtraEditors.LabelControl();
            this.labelLastCalibration = new DevExpress.XtraEditors.LabelControl();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            labelControl11 = new DevExpress.XtraEditors.LabelControl();
            labelControl12 = new DevExpress.XtraEditors.LabelControl();
            labelControl13 = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl14 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelSerialNumber = new DevExpress.XtraEditors.LabelControl();
            labelControl18 = new DevExpress.XtraEditors.LabelControl();
            labelControl19 = new DevExpress.XtraEditors.LabelControl();
            labelControl17 = new DevExpress.XtraEditors.LabelControl();
            labelControl21 = new DevExpress.XtraEditors.LabelControl();
            labelControl20 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGreenTileActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupAperture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditNumberOfFlashes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupMeasTrigger.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGloss.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupWavelengths.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupFilter.Properties)).BeginInit();
            this.xtraTabInstrumentWithComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSerialNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHighLatency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeoutFactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            this.xtraTabInstrumentWithConnectionSelection.SuspendLayout();
            this.groupBoxWifi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIpAddress.Properties)).BeginInit();
            this.groupBoxUsb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPortWithConnectionSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxConnMeth.Properties)).BeginInit();
            this.xtraTabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCalibInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl6
            // 
            resources.ApplyResources(labelControl6, "labelControl6");
            labelControl6.Name = "labelControl6";
            // 
            // labelControl8
            // 
            resources.ApplyResources(labelControl8, "labelControl8");
            labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(labelControl9, "labelControl9");
            labelControl9.Name = "labelControl9";
            // 
            // labelControl10
            // 
            resources.ApplyResources(labelControl10, "labelControl10");
            labelControl10.Name = "labelControl10";
            // 
            // labelControl11
            // 
            resources.ApplyResources(labelControl11, "labelControl11");
            labelControl11.Name = "labelControl11";
            // 
            // labelControl12
            // 
            resources.ApplyResources(labelControl12, "labelControl12");
            labelControl12.Name = "labelControl12";
            // 
            // labelControl13
            // 
            resources.ApplyResources(labelControl13, "labelControl13");
            labelControl13.Name = "labelControl13";
            // 
            // labelControl7
            // 
            resources.ApplyResources(labelControl7, "labelControl7");
            labelControl7.Name = "labelControl7";
            // 
            // labelControl14
            // 
            resources.ApplyResources(labelControl14, "labelControl14");
            labelControl14.Name = "labelControl14";
            // 
            // labelControl5
            // 
            labelControl5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl5.Appearance.Font")));
            labelControl5.Appearance.Options.UseFont = true;
            resources.ApplyResources(labelControl5, "labelControl5");
            labelControl5.Name = "labelControl5";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(labelSerialNumber, "labelSerialNumber");
            labelSerialNumber.Name = "labelSerialNumber";
            // 
            // labelControl18
            // 
            resources.ApplyResources(labelControl18, "labelControl18");
            labelControl18.Name = "labelControl18";
            // 
            // labelControl19
            // 
            resources.ApplyResources(labelControl19, "labelControl19");
            labelControl19.Name = "labelControl19";
            // 
            // labelControl17
            // 
            resources.ApplyResources(labelControl17, "labelControl17");
            labelControl17.Name = "labelControl17";
            // 
            // labelControl21
            // 
            resources.ApplyResources(labelControl21, "labelControl21");
            labelControl21.Name = "labelControl21";
            // 
            // labelControl20
            // 
            resources.ApplyResources(labelControl20, "labelControl20");
            labelControl20.Name = "labelControl20";
            // 
            // labelGreenTile
            // 
            resources.ApplyResources(this.labelGreenTile, "labelGreenTile");
            this.labelGreenTile.Name = "labelGreenTile";
            // 
            // checkEditGreenTileActive
            // 
            resources.ApplyResources(this.checkEditGreenTileActive, "checkEditGreenTileActive");
            this.checkEditGreenTileActive.Name = "checkEditGreenTileActive";
            this.checkEditGreenTileActive.Properties.Caption = resources.GetString("checkEditGreenTileActive.Properties.Caption");
            this.checkEditGreenTileActive.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkEditGreenTileActive.Properties.GlyphAlignment")));
            this.checkEditGreenTileActive.Properties.Name = "checkEdit1";
            this.checkEditGreenTileActive.CheckedChanged += new System.EventHandler(this.CheckEditGreenTileActive_CheckedChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleLookupAperture
            // 
            resources.ApplyResources(this.simpleLookupAperture, "simpleLookupAperture");
            this.simpleLookupAperture.Name = "simpleLookupAperture";
            this.simpleLookupAperture.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupAperture.Properties.Buttons"))))});
            this.simpleLookupAperture.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupApertureSelectedIndexChanged);
            // 
            // xtraTabControl
            // 
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabInstrumentWithComPort,
            this.xtraTabInstrumentWithConnectionSelection,
            this.xtraTabPage4});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.spinEditNumberOfFlashes);
            this.xtraTabPage1.Controls.Add(labelControl12);
            this.xtraTabPage1.Controls.Add(this.simpleLookupMeasTrigger);
            this.xtraTabPage1.Controls.Add(labelControl14);
            this.xtraTabPage1.Controls.Add(this.checkEditGloss);
            this.xtraTabPage1.Controls.Add(this.labelNo36Wavelengths);
            this.xtraTabPage1.Controls.Add(labelControl11);
            this.xtraTabPage1.Controls.Add(this.simpleLookupWavelengths);
            this.xtraTabPage1.Controls.Add(this.simpleLookupMode);
            this.xtraTabPage1.Controls.Add(this.simpleLookupSpecularComponent);
            this.xtraTabPage1.Controls.Add(labelControl9);
            this.xtraTabPage1.Controls.Add(labelControl10);
            this.xtraTabPage1.Controls.Add(labelControl8);
            this.xtraTabPage1.Controls.Add(this.simpleLookupFilter);
            this.xtraTabPage1.Controls.Add(this.simpleLookupAperture);
            this.xtraTabPage1.Controls.Add(labelControl6);
            this.xtraTabPage1.Controls.Add(this.labelInstrumentType);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // spinEditNumberOfFlashes
            // 
            resources.ApplyResources(this.spinEditNumberOfFlashes, "spinEditNumberOfFlashes");
            this.spinEditNumberOfFlashes.Name = "spinEditNumberOfFlashes";
            this.spinEditNumberOfFlashes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditNumberOfFlashes.Properties.DisplayFormat.FormatString = "N0";
            this.spinEditNumberOfFlashes.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditNumberOfFlashes.Properties.EditFormat.FormatString = "N0";
            this.spinEditNumberOfFlashes.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditNumberOfFlashes.Properties.IsFloatValue = false;
            this.spinEditNumberOfFlashes.Properties.MaxValue = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.spinEditNumberOfFlashes.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditNumberOfFlashes.EditValueChanged += new System.EventHandler(this.SpinEditNumberOfFlashesEditValueChanged);
            // 
            // simpleLookupMeasTrigger
            // 
            resources.ApplyResources(this.simpleLookupMeasTrigger, "simpleLookupMeasTrigger");
            this.simpleLookupMeasTrigger.Name = "simpleLookupMeasTrigger";
            this.simpleLookupMeasTrigger.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupMeasTrigger.Properties.Buttons"))))});
            this.simpleLookupMeasTrigger.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.simpleLookupMeasTrigger.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupMeasTrigger_SelectedIndexChanged);
            // 
            // checkEditGloss
            // 
            resources.ApplyResources(this.checkEditGloss, "checkEditGloss");
            this.checkEditGloss.Name = "checkEditGloss";
            this.checkEditGloss.Properties.Caption = resources.GetString("checkEditGloss.Properties.Caption");
            this.checkEditGloss.CheckedChanged += new System.EventHandler(this.CheckEditGloss_CheckedChanged);
            // 
            // labelNo36Wavelengths
            // 
            this.labelNo36Wavelengths.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelNo36Wavelengths.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelNo36Wavelengths, "labelNo36Wavelengths");
            this.labelNo36Wavelengths.Name = "labelNo36Wavelengths";
            // 
            // simpleLookupWavelengths
            // 
            resources.ApplyResources(this.simpleLookupWavelengths, "simpleLookupWavelengths");
            this.simpleLookupWavelengths.Name = "simpleLookupWavelengths";
            this.simpleLookupWavelengths.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupWavelengths.Properties.Buttons"))))});
            this.simpleLookupWavelengths.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupWavelengthsSelectedIndexChanged);
            // 
            // simpleLookupMode
            // 
            resources.ApplyResources(this.simpleLookupMode, "simpleLookupMode");
            this.simpleLookupMode.Name = "simpleLookupMode";
            this.simpleLookupMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupMode.Properties.Buttons"))))});
            this.simpleLookupMode.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupModeSelectedIndexChanged);
            // 
            // simpleLookupSpecularComponent
            // 
            resources.ApplyResources(this.simpleLookupSpecularComponent, "simpleLookupSpecularComponent");
            this.simpleLookupSpecularComponent.Name = "simpleLookupSpecularComponent";
            this.simpleLookupSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupSpecularComponent.Properties.Buttons"))))});
            this.simpleLookupSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupSpecularComponentSelectedIndexChanged);
            // 
            // simpleLookupFilter
            // 
            resources.ApplyResources(this.simpleLookupFilter, "simpleLookupFilter");
            this.simpleLookupFilter.Name = "simpleLookupFilter";
            this.simpleLookupFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("simpleLookupFilter.Properties.Buttons"))))});
            this.simpleLookupFilter.SelectedIndexChanged += new System.EventHandler(this.SimpleLookupFilterSelectedIndexChanged);
            // 
            // labelInstrumentType
            // 
            this.labelInstrumentType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelInstrumentType.Appearance.Font")));
            this.labelInstrumentType.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelInstrumentType, "labelInstrumentType");
            this.labelInstrumentType.Name = "labelInstrumentType";
            // 
            // xtraTabInstrumentWithComPort
            // 
            this.xtraTabInstrumentWithComPort.Controls.Add(this.textEditSerialNumber);
            this.xtraTabInstrumentWithComPort.Controls.Add(labelSerialNumber);
            this.xtraTabInstrumentWithComPort.Controls.Add(this.checkEditHighLatency);
            this.xtraTabInstrumentWithComPort.Controls.Add(this.spinEditTimeoutFactor);
            this.xtraTabInstrumentWithComPort.Controls.Add(this.labelControl1TimeoutFactor);
            this.xtraTabInstrumentWithComPort.Controls.Add(this.simpleButtonTimeoutFactor);
            this.xtraTabInstrumentWithComPort.Controls.Add(this.comboBoxEditComPort);
            this.xtraTabInstrumentWithComPort.Controls.Add(labelControl7);
            this.xtraTabInstrumentWithComPort.Name = "xtraTabInstrumentWithComPort";
            resources.ApplyResources(this.xtraTabInstrumentWithComPort, "xtraTabInstrumentWithComPort");
            // 
            // textEditSerialNumber
            // 
            resources.ApplyResources(this.textEditSerialNumber, "textEditSerialNumber");
            this.textEditSerialNumber.Name = "textEditSerialNumber";
            this.textEditSerialNumber.EditValueChanged += new System.EventHandler(this.textEditSerialNumber_EditValueChanged);
            // 
            // checkEditHighLatency
            // 
            resources.ApplyResources(this.checkEditHighLatency, "checkEditHighLatency");
            this.checkEditHighLatency.Name = "checkEditHighLatency";
            this.checkEditHighLatency.Properties.Caption = resources.GetString("checkEditHighLatency.Properties.Caption");
            this.checkEditHighLatency.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkEditHighLatency.Properties.GlyphAlignment")));
            this.checkEditHighLatency.CheckedChanged += new System.EventHandler(this.CheckEditHighLatency_CheckedChanged);
            // 
            // spinEditTimeoutFactor
            // 
            resources.ApplyResources(this.spinEditTimeoutFactor, "spinEditTimeoutFactor");
            this.spinEditTimeoutFactor.Name = "spinEditTimeoutFactor";
            this.spinEditTimeoutFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditTimeoutFactor.Properties.DisplayFormat.FormatString = "N1";
            this.spinEditTimeoutFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditTimeoutFactor.Properties.EditFormat.FormatString = "N1";
            this.spinEditTimeoutFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditTimeoutFactor.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditTimeoutFactor.EditValueChanged += new System.EventHandler(this.SpinEditTimeoutFactor_EditValueChanged);
            // 
            // labelControl1TimeoutFactor
            // 
            resources.ApplyResources(this.labelControl1TimeoutFactor, "labelControl1TimeoutFactor");
            this.labelControl1TimeoutFactor.Name = "labelControl1TimeoutFactor";
            // 
            // simpleButtonTimeoutFactor
            // 
            resources.ApplyResources(this.simpleButtonTimeoutFactor, "simpleButtonTimeoutFactor");
            this.simpleButtonTimeoutFactor.Name = "simpleButtonTimeoutFactor";
            this.simpleButtonTimeoutFactor.Click += new System.EventHandler(this.SimpleButtonTimeoutFactor_Click);
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditComPortSelectedIndexChanged);
            // 
            // xtraTabInstrumentWithConnectionSelection
            // 
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(this.comboBoxSerialNumber);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(this.buttonCheckIpAddress);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(this.groupBoxWifi);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(this.groupBoxUsb);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(this.comboBoxConnMeth);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(labelControl19);
            this.xtraTabInstrumentWithConnectionSelection.Controls.Add(labelControl18);
            this.xtraTabInstrumentWithConnectionSelection.Name = "xtraTabInstrumentWithConnectionSelection";
            resources.ApplyResources(this.xtraTabInstrumentWithConnectionSelection, "xtraTabInstrumentWithConnectionSelection");
            // 
            // buttonCheckIpAddress
            // 
            this.buttonCheckIpAddress.Location = new System.Drawing.Point(25, 235);
            this.buttonCheckIpAddress.Name = "buttonCheckIpAddress";
            this.buttonCheckIpAddress.Size = new System.Drawing.Size(130, 23);
            this.buttonCheckIpAddress.TabIndex = 50;
            this.buttonCheckIpAddress.Text = "Auto-detect IP";
            this.buttonCheckIpAddress.Click += new System.EventHandler(this.ButtonCheckIpAddress_Click);
            // 
            // comboBoxSerialNumber
            // 
            this.comboBoxSerialNumber.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSerialNumber, "comboBoxSerialNumber");
            this.comboBoxSerialNumber.Name = "comboBoxSerialNumber";
            this.comboBoxSerialNumber.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSerialNumberSelectedIndexChanged);
            // 
            // groupBoxWifi
            // 
            this.groupBoxWifi.Controls.Add(this.textEditIpPort);
            this.groupBoxWifi.Controls.Add(this.textEditIpAddress);
            this.groupBoxWifi.Controls.Add(labelControl21);
            this.groupBoxWifi.Controls.Add(labelControl20);
            resources.ApplyResources(this.groupBoxWifi, "groupBoxWifi");
            this.groupBoxWifi.Name = "groupBoxWifi";
            this.groupBoxWifi.TabStop = false;
            // 
            // textEditIpPort
            // 
            resources.ApplyResources(this.textEditIpPort, "textEditIpPort");
            this.textEditIpPort.Name = "textEditIpPort";
            this.textEditIpPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.textEditIpPort.Properties.Mask.EditMask = "#####";
            this.textEditIpPort.Properties.Mask.ShowPlaceHolders = false;  
            this.textEditIpPort.EditValueChanged += new EventHandler(this.textEditIpPort_EditValueChanged);
            // 
            // textEditIpAddress
            // 
            resources.ApplyResources(this.textEditIpAddress, "textEditIpAddress");
            this.textEditIpAddress.Name = "textEditIpAddress";
            this.textEditIpAddress.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditIpAddress.Properties.Mask.EditMask = "(\\d{1,3}\\.){0,3}\\d{0,3}";
            this.textEditIpAddress.Properties.Mask.ShowPlaceHolders = false;  
            this.textEditIpAddress.EditValueChanged += new EventHandler(this.textEditIpAddress_EditValueChanged);

            // 
            // groupBoxUsb
            // 
            this.groupBoxUsb.Controls.Add(this.comboBoxComPortWithConnectionSelection);
            this.groupBoxUsb.Controls.Add(labelControl17);
            resources.ApplyResources(this.groupBoxUsb, "groupBoxUsb");
            this.groupBoxUsb.Name = "groupBoxUsb";
            this.groupBoxUsb.TabStop = false;
            // 
            // comboBoxComPortWithConnectionSelection
            // 
            resources.ApplyResources(this.comboBoxComPortWithConnectionSelection, "comboBoxComPortWithConnectionSelection");
            this.comboBoxComPortWithConnectionSelection.Name = "comboBoxComPortWithConnectionSelection";
            this.comboBoxComPortWithConnectionSelection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxComPortWithConnectionSelection.Properties.Buttons"))))});
            this.comboBoxComPortWithConnectionSelection.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxComPortWithConnectionSelection.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditComPortSelectedIndexChangedWithConnectionSelection);
            // 
            // comboBoxConnMeth
            // 
            resources.ApplyResources(this.comboBoxConnMeth, "comboBoxConnMeth");
            this.comboBoxConnMeth.Name = "comboBoxConnMeth";
            this.comboBoxConnMeth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxConnMeth.Properties.Buttons"))))});
            this.comboBoxConnMeth.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxConnMeth.EditValueChanged += new System.EventHandler(this.comboBoxConnMeth_EditValueChanged);
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.labelControl16);
            this.xtraTabPage4.Controls.Add(this.labelControl15);
            this.xtraTabPage4.Controls.Add(this.buttonWhiteTileData);
            this.xtraTabPage4.Controls.Add(this.spinEditDeltaE);
            this.xtraTabPage4.Controls.Add(this.labelControl3);
            this.xtraTabPage4.Controls.Add(this.labelGreenTile);
            this.xtraTabPage4.Controls.Add(this.checkEditGreenTileActive);
            this.xtraTabPage4.Controls.Add(labelControl5);
            this.xtraTabPage4.Controls.Add(this.buttonGreenTile);
            this.xtraTabPage4.Controls.Add(labelControl13);
            this.xtraTabPage4.Controls.Add(this.labelControl1);
            this.xtraTabPage4.Controls.Add(this.spinEditCalibInterval);
            resources.ApplyResources(this.xtraTabPage4, "xtraTabPage4");
            this.xtraTabPage4.Name = "xtraTabPage4";
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // buttonWhiteTileData
            // 
            resources.ApplyResources(this.buttonWhiteTileData, "buttonWhiteTileData");
            this.buttonWhiteTileData.Name = "buttonWhiteTileData";
            this.buttonWhiteTileData.Click += new System.EventHandler(this.ButtonWhiteTileDataClick);
            // 
            // spinEditDeltaE
            // 
            resources.ApplyResources(this.spinEditDeltaE, "spinEditDeltaE");
            this.spinEditDeltaE.Name = "spinEditDeltaE";
            this.spinEditDeltaE.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditDeltaE.Properties.DisplayFormat.FormatString = "N1";
            this.spinEditDeltaE.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaE.Properties.EditFormat.FormatString = "N1";
            this.spinEditDeltaE.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDeltaE.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditDeltaE.EditValueChanged += new System.EventHandler(this.SpinEditDeltaE_EditValueChanged);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // buttonGreenTile
            // 
            resources.ApplyResources(this.buttonGreenTile, "buttonGreenTile");
            this.buttonGreenTile.Name = "buttonGreenTile";
            this.buttonGreenTile.Click += new System.EventHandler(this.ButtonMeasureGreenTileClick);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEditCalibInterval
            // 
            resources.ApplyResources(this.spinEditCalibInterval, "spinEditCalibInterval");
            this.spinEditCalibInterval.Name = "spinEditCalibInterval";
            this.spinEditCalibInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditCalibInterval.Properties.DisplayFormat.FormatString = "N000";
            this.spinEditCalibInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditCalibInterval.Properties.EditFormat.FormatString = "N000";
            this.spinEditCalibInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditCalibInterval.Properties.IsFloatValue = false;
            this.spinEditCalibInterval.Properties.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spinEditCalibInterval.EditValueChanged += new System.EventHandler(this.SpinEditCalibIntervalEditValueChanged);
            // 
            // labelTileDataMissing
            // 
            resources.ApplyResources(this.labelTileDataMissing, "labelTileDataMissing");
            this.labelTileDataMissing.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelTileDataMissing.Appearance.Font")));
            this.labelTileDataMissing.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelTileDataMissing.Appearance.Options.UseFont = true;
            this.labelTileDataMissing.Appearance.Options.UseForeColor = true;
            this.labelTileDataMissing.Name = "labelTileDataMissing";
            // 
            // labelLastCalibration
            // 
            resources.ApplyResources(this.labelLastCalibration, "labelLastCalibration");
            this.labelLastCalibration.Name = "labelLastCalibration";
            // 
            // ConfigurationControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelTileDataMissing);
            this.Controls.Add(this.labelLastCalibration);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.xtraTabControl);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGreenTileActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupAperture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditNumberOfFlashes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupMeasTrigger.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGloss.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupWavelengths.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLookupFilter.Properties)).EndInit();
            this.xtraTabInstrumentWithComPort.ResumeLayout(false);
            this.xtraTabInstrumentWithComPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSerialNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHighLatency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeoutFactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            this.xtraTabInstrumentWithConnectionSelection.ResumeLayout(false);
            this.xtraTabInstrumentWithConnectionSelection.PerformLayout();
            this.groupBoxWifi.ResumeLayout(false);
            this.groupBoxWifi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditIpAddress.Properties)).EndInit();
            this.groupBoxUsb.ResumeLayout(false);
            this.groupBoxUsb.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxComPortWithConnectionSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxConnMeth.Properties)).EndInit();
            this.xtraTabPage4.ResumeLayout(false);
            this.xtraTabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDeltaE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCalibInterval.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
