/*
 * Lets the user configure and trigger a measurement on the simulated spectrometer driver, choosing
 * where the next spectrum comes from: pure random, the newest history entry, a chosen history
 * entry, a spectrum from a loaded catalog or standard file, or one pasted from the clipboard. On
 * load the form restores its settings, the catalog and the history from the driver's
 * SimulationConfigDS; each measurement pushes the chosen spectrum, offsets, randomness and
 * scanning mode into the driver, calls Measure, records the driver's resulting Y data in the
 * history and writes the whole configuration back to XML. The history and catalog lists are static
 * and shared by every instance of the form. Closing by the user is refused while the history
 * lookup is still bound, so Cleanup must run before the form can be closed.
 */
namespace Simulator
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Selratia.Biz.Datasets;
    using Selratia.BusinessObject;
    using Selratia.Framework;
    using Selratia.Framework.EncryptionDecryption;
    using Selratia.Framework.Interfaces;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Selratia.Spectrometer.Localization.Abstractions;
    using Selratia.Spectrometer.Private.Windows.UI;

    using DevExpress.XtraEditors;

    #endregion

    public partial class LocalTriggerForm : XtraForm
    {
        // this is the separator for the clipboard entries, shall not be used
        // in the families or samples names
        private const char ClipboardSplitter = '|';

        // file extensions of catalog and standards within the Colibri configuration
        private const string FileCatalogExtension = ".ccat";

        private const string FileStandardExtension = ".cstd";

        /// <summary>
        /// Static, so every instance of the form shares one history; the newest entry is always at
        /// index 0 because AddToHistory inserts there, which the "last spectrum" mode relies on.
        /// </summary>
        private static readonly BindingList<SimpleSpectrum> SpectrumHistory = new();

        /// <summary>
        /// Static list of spectra read by LoadCatalog, shared across form instances; cleared and
        /// refilled on each catalog load.
        /// </summary>
        private static readonly BindingList<SimpleSpectrum> SpectrumSelection = new();

        /// <summary>
        /// Guid of the spectrum last picked in either lookup; both lookups are set to it on load,
        /// and it is saved to the configuration after each measurement.
        /// </summary>
        private Guid lastSpectrumId = Guid.Empty;

        [SuppressMessage(
            category: "Microsoft.Usage",
            checkId: "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "Fields are injected and owned by the DI container")]
        private readonly ISpectrometerPathService spectrometerPathService;

        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        // <summary>
        // Stores the last catalog file path, either from manual catalog loading
        // or from configuration persistence.
        // </summary>
        private string? lastLoadedCatalogPath;

        // store last hand pasted spectrum
        private double[]? pasteValues;

        /// <summary>
        /// Kept as an injected reference only; this form never disposes it.
        /// </summary>
        [SuppressMessage(
            category: "Microsoft.Usage",
            checkId: "CA2213:DisposableFieldsShouldBeDisposed",
            Justification =
                "disposing one of the clipboard services will destroy the entire clipboard preventing paste operations within the spectro app")]
        private readonly IColibriClipboardService colibriClipboardService;

        public LocalTriggerForm(ISpectrometerPathService spectrometerPathService,
            ISpectroMessageBoxHelper spectroMessageBoxHelper, IColibriClipboardService colibriClipboardService,
            SimulatorSpectroDriver simulatorSpectroDriver)
        {
            // Dependencies are stored before InitializeComponent, although nothing in the designer
            // code reads them.
            this.spectrometerPathService = spectrometerPathService;
            this.spectroMessageBoxHelper = spectroMessageBoxHelper;
            this.colibriClipboardService = colibriClipboardService;
            this.SimulatorSpectroDriver = simulatorSpectroDriver;

            InitializeComponent();

            // Binding happens after InitializeComponent because the lookup editors are only
            // created there; Cleanup later nulls these sources again.
            gridLookUpEditHistory.Properties.DataSource = SpectrumHistory;
            gridLookUpEditFrom.Properties.DataSource = SpectrumSelection;
        }

        private SimulatorSpectroDriver SimulatorSpectroDriver { get; }

        /// <summary>
        /// Set by LoadCatalog from the third '|'-separated section of the catalog file; stays null
        /// until a catalog has been loaded.
        /// </summary>
        public static SampleBO? SelectionSampleBo { get; private set; }

        /// <summary>
        /// Write-only; pushes the value straight into the randomness spin edit, which the designer
        /// caps at 100.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Randomness
        {
            set => spectroSnapSpinEditRandomness.IntValue = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NoSpectra
        {
            // Shows the raw count in the label but clamps the scanning mode to at least 1: a value
            // of 0 or -3 gives mode 1, a value of 5 gives mode 5.
            set
            {
                labelControlStdNoPatches.Text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);

                var scanningMode = 1;

                if (value > 0)
                {
                    scanningMode = value;
                }

                spectroSnapSpinEditScanningMode.IntValue = scanningMode;
            }
        }

        /// <summary>
        /// Restores the form from the first LocalTriggerSettings row, so the configuration must
        /// contain at least one such row or indexing throws.
        /// </summary>
        private void LocalTriggerForm_Load(object? sender, EventArgs? e)
        {
            var configurationFile = (SimulationConfigDS)SimulatorSpectroDriver.ConfigurationDS;

            var localTriggerSettings = configurationFile.LocalTriggerSettings[0];

            spinEditLOffset.DoubleValue = localTriggerSettings.OffsetL;
            spinEditAOffset.DoubleValue = localTriggerSettings.OffsetA;
            spinEditBOffset.DoubleValue = localTriggerSettings.OffsetB;
            spinEditCOffset.DoubleValue = localTriggerSettings.OffsetC;
            spinEditHOffset.DoubleValue = localTriggerSettings.OffsetH;

            spectroSnapSpinEditScanningMode.IntValue = localTriggerSettings.ScanningMode;

            // Restore offsets checkboxes
            checkEditUseOffsetsInitial.Checked = localTriggerSettings.UseOffsets;
            checkEditUseOffsetsMultiAngle.Checked = localTriggerSettings.UseOffsetsMultiAngle;
            // Called directly so the offset spin edits' enabled state matches the restored
            // checkboxes even when setting Checked did not change the value and so raised no
            // event.
            checkEditOffsets_CheckedChanged(null, null);

            // The five check edits share radio group 1 in the designer, so checking one clears the
            // others; numbers outside 0 to 4 leave the designer default in place.
            switch (localTriggerSettings.RadioButtonNumber)
            {
                case 0:
                    checkEditPureRandom.Checked = true;
                    break;
                case 1:
                    checkEditLastSpectrum.Checked = true;
                    break;
                case 2:
                    checkEditHistory.Checked = true;
                    break;
                case 3:
                    checkEditFromSelection.Checked = true;
                    break;
                case 4:
                    checkEditPasted.Checked = true;
                    break;
            }

            // Restore last loaded catalog if available
            var isCatalogPathNull = localTriggerSettings.IsCatalogPathNull();

            // The Count check stops a second form instance from reloading a catalog already held
            // in the shared static list; the file must still exist at the saved path.
            if (SpectrumSelection.Count == 0 && !isCatalogPathNull && 
                localTriggerSettings.CatalogPath.Length > 0 && 
                File.Exists(localTriggerSettings.CatalogPath))
            {
                lastLoadedCatalogPath = localTriggerSettings.CatalogPath;
                LoadCatalog(localTriggerSettings.CatalogPath);
            }

            // create histrory spectra
            if (SpectrumHistory.Count == 0 && configurationFile.SpectrumHistory.Count > 0)
            {
                // Only filled when the shared history is empty, so reopening the form does not
                // duplicate entries taken from the configuration.
                foreach (SimulationConfigDS.SpectrumHistoryRow row in configurationFile.SpectrumHistory)
                {
                    var sh = new SimpleSpectrum(row);

                    SpectrumHistory.Add(sh);
                }
            }

            // last spectra id reset if necessary
            if (localTriggerSettings.IsLastSpectrumIdNull())
            {
                // A null LastSpectrumId is replaced with Guid.Empty so the assignment below and
                // the lookups' EditValue never see a database null.
                localTriggerSettings.LastSpectrumId = Guid.Empty;
            }

            lastSpectrumId = localTriggerSettings.LastSpectrumId;

            gridLookUpEditFrom.EditValue = lastSpectrumId;
            gridLookUpEditHistory.EditValue = lastSpectrumId;

            // restore alignment white chart prediction
            checkEditMelveNex.Checked = !localTriggerSettings.IsAddMelveNexValuesNull() && localTriggerSettings.AddMelveNexValues;
        }

        /// <summary>
        /// Copies every control value into the settings row, replaces the stored history with the
        /// current in-memory list and writes the whole dataset to the instrument's configuration
        /// file.
        /// </summary>
        private void SaveConfig()
        {
            var configFile = (SimulationConfigDS)SimulatorSpectroDriver.ConfigurationDS;

            var localTriggerSettings = configFile.LocalTriggerSettings[0];

            localTriggerSettings.OffsetL = spinEditLOffset.DoubleValue;
            localTriggerSettings.OffsetA = spinEditAOffset.DoubleValue;
            localTriggerSettings.OffsetB = spinEditBOffset.DoubleValue;
            localTriggerSettings.OffsetC = spinEditCOffset.DoubleValue;
            localTriggerSettings.OffsetH = spinEditHOffset.DoubleValue;

            // Save offsets checkboxes
            localTriggerSettings.UseOffsets = checkEditUseOffsetsInitial.Checked;
            localTriggerSettings.UseOffsetsMultiAngle = checkEditUseOffsetsMultiAngle.Checked;

            localTriggerSettings.ScanningMode = spectroSnapSpinEditScanningMode.IntValue;

            // Mirrors the numbering read back in LocalTriggerForm_Load; if no option is checked
            // the previous RadioButtonNumber is kept.
            if (checkEditPureRandom.Checked)
            {
                localTriggerSettings.RadioButtonNumber = 0;
            }
            else if (checkEditLastSpectrum.Checked)
            {
                localTriggerSettings.RadioButtonNumber = 1;
            }
            else if (checkEditHistory.Checked)
            {
                localTriggerSettings.RadioButtonNumber = 2;
            }
            else if (checkEditFromSelection.Checked)
            {
                localTriggerSettings.RadioButtonNumber = 3;
            }
            else if (checkEditPasted.Checked)
            {
                localTriggerSettings.RadioButtonNumber = 4;
            }

            // Save last loaded catalog path
            if (lastLoadedCatalogPath != null)
            {
                // Only overwritten when a catalog was loaded in this session or restored on load,
                // so an existing saved path is never cleared to null here.
                localTriggerSettings.CatalogPath = lastLoadedCatalogPath;
            }

            localTriggerSettings.LastSpectrumId = lastSpectrumId;

            // write history spectra
            configFile.SpectrumHistory.Clear();

            // Each spectrum is stored with its Guid, name and Y values converted to a string by
            // SpectrumEncryptDecrypt, which LocalTriggerForm_Load reads back through
            // SimpleSpectrum's row constructor.
            foreach (var simpleSpectrum in SpectrumHistory)
            {
                configFile.SpectrumHistory.AddSpectrumHistoryRow(
                    simpleSpectrum.Guid,
                    simpleSpectrum.Name,
                    SpectrumEncryptDecrypt.SpectrumArrayToString(simpleSpectrum.YValues));
            }

            // --- Save alignment white chart checkbox ---
            localTriggerSettings.AddMelveNexValues = checkEditMelveNex.Checked;

            // save data

            var filename = spectrometerPathService.GetConfigFileFullFileName(SimulatorSpectroDriver.InstrumentDriverId);

            // The target file name comes from the path service for this driver's id, so the
            // settings are stored per instrument.
            configFile.WriteXml(filename);
        }

        /// <summary>
        /// Refuses a user close while the history lookup still has a data source; once Cleanup has
        /// detached it, the same close goes through, and closes with other reasons are never
        /// blocked here.
        /// </summary>
        private void LocalTriggerForm_FormClosing(object? sender, FormClosingEventArgs formClosingEventArgs)
        {
            //// cancel close due to spectrometer use
            if (formClosingEventArgs.CloseReason == CloseReason.UserClosing
                && gridLookUpEditHistory.Properties.DataSource != null)
            {
                spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.THIS_IS_A_SPECTROMETER, SpectroLiteralsResx.Information);

                formClosingEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Must run before the form is closed by the user, because FormClosing uses a non-null
        /// history data source as the signal to cancel.
        /// </summary>
        internal void Cleanup()
        {
            //// disconnect grid sources
            gridLookUpEditHistory.Properties.DataSource = null;
            gridLookUpEditFrom.Properties.DataSource = null;
        }

        /// <summary>
        /// Order matters: the source spectrum and offsets are set on the driver first, Measure
        /// runs, then AddToHistory reads the driver's resulting Y, and SaveConfig persists it all.
        /// </summary>
        private void simpleButtonMeasure_Click(object? sender, EventArgs? e)
        {
            Cursor = Cursors.WaitCursor;

            if (!checkEditPureRandom.Checked)
            {
                if (checkEditLastSpectrum.Checked)
                {
                    // With an empty history NextY is left unchanged, so the driver uses whatever
                    // it already held.
                    if (SpectrumHistory.Count > 0)
                    {
                        SimulatorSpectroDriver.NextY = SpectrumHistory[0].YValues;
                    }
                }
                else if (checkEditHistory.Checked)
                {
                    var history = gridLookUpEditHistory.EditValue;

                    if (history != null)
                    {
                        // The lookup's EditValue is the selected row's Guid (ValueMember is
                        // "Guid"); a Guid with no matching entry leaves NextY untouched.
                        lastSpectrumId = (Guid)history;

                        foreach (var sp in SpectrumHistory)
                        {
                            if (sp.Guid == lastSpectrumId)
                            {
                                SimulatorSpectroDriver.NextY = sp.YValues;

                                break;
                            }
                        }
                    }
                }
                else if (checkEditFromSelection.Checked)
                {
                    var selection = gridLookUpEditFrom.EditValue;

                    if (selection != null)
                    {
                        lastSpectrumId = (Guid)selection;

                        foreach (var sel in SpectrumSelection)
                        {
                            if (sel.Guid == lastSpectrumId)
                            {
                                SimulatorSpectroDriver.NextY = sel.YValues;

                                break;
                            }
                        }
                    }
                }
                else if (checkEditPasted.Checked && pasteValues != null)
                {
                    SimulatorSpectroDriver.NextY = pasteValues;
                }
            }

            // Unchecked initial offsets send zeros rather than leaving earlier values in the
            // driver, so a previous measurement's offsets never carry over.
            if (!checkEditUseOffsetsInitial.Checked)
            {
                SimulatorSpectroDriver.LOffset = 0;
                SimulatorSpectroDriver.AOffset = 0;
                SimulatorSpectroDriver.BOffset = 0;
                SimulatorSpectroDriver.COffset = 0;
                SimulatorSpectroDriver.HOffset = 0;
            }
            else
            {
                // Initial offsets come from the decimal Value, while the multi-angle branch below
                // uses DoubleValue of the same spin edits; both sets therefore share one group of
                // five inputs.
                SimulatorSpectroDriver.LOffset = (double)spinEditLOffset.Value;
                SimulatorSpectroDriver.AOffset = (double)spinEditAOffset.Value;
                SimulatorSpectroDriver.BOffset = (double)spinEditBOffset.Value;
                SimulatorSpectroDriver.COffset = (double)spinEditCOffset.Value;
                SimulatorSpectroDriver.HOffset = (double)spinEditHOffset.Value;
            }

            if (!checkEditUseOffsetsMultiAngle.Checked)
            {
                SimulatorSpectroDriver.LOffsetMultiAngle = 0;
                SimulatorSpectroDriver.AOffsetMultiAngle = 0;
                SimulatorSpectroDriver.BOffsetMultiAngle = 0;
                SimulatorSpectroDriver.COffsetMultiAngle = 0;
                SimulatorSpectroDriver.HOffsetMultiAngle = 0;
            }
            else
            {
                SimulatorSpectroDriver.LOffsetMultiAngle = spinEditLOffset.DoubleValue;
                SimulatorSpectroDriver.AOffsetMultiAngle = spinEditAOffset.DoubleValue;
                SimulatorSpectroDriver.BOffsetMultiAngle = spinEditBOffset.DoubleValue;
                SimulatorSpectroDriver.COffsetMultiAngle = spinEditCOffset.DoubleValue;
                SimulatorSpectroDriver.HOffsetMultiAngle = spinEditHOffset.DoubleValue;
            }

            // Pass Alignment White Chart checkbox to simulator driver
            SimulatorSpectroDriver.AddMelveNexValues = checkEditMelveNex.Checked;

            SimulatorSpectroDriver.SetRandomness(spectroSnapSpinEditRandomness.IntValue);
            SimulatorSpectroDriver.ScanningMode = spectroSnapSpinEditScanningMode.IntValue;
            // Measure runs only after randomness and scanning mode are set, since AddToHistory
            // right after reads the driver's Y from this call.
            SimulatorSpectroDriver.Measure();

            AddToHistory();

            SaveConfig();

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Moves an existing matching entry to the front and bumps its repeat counter, or inserts a
        /// new timestamp-named entry, then trims the list to 100.
        /// </summary>
        private void AddToHistory()
        {
            // avoid duplicates
            var spFound = false;

            for (var i = 0; !spFound && i < SpectrumHistory.Count; i++)
            {
                var sp = SpectrumHistory[i];

                // The == operator is applied to the stored Y data and the driver's Y, so for array
                // types this matches the same instance rather than an equal copy.
                if (sp.YValues == SimulatorSpectroDriver.Y)
                {
                    var name = sp.Name;

                    // increment name after #
                    var index = name.IndexOf('#');

                    if (index != -1)
                    {
                        // The text after '#' must parse as an integer or int.Parse throws; for
                        // example "Sample #3" becomes "Sample #4", while a name without '#' such
                        // as "Sample" becomes "Sample #2".
                        var num = int.Parse(name.Substring(index + 1), System.Globalization.CultureInfo.InvariantCulture);

                        sp.Name = name.Substring(0, index + 1) + (num + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        sp.Name = name + " #2";
                    }

                    // Moving the entry to index 0 makes it the one the "last spectrum" mode picks
                    // next time.
                    SpectrumHistory.RemoveAt(i);
                    SpectrumHistory.Insert(0, sp);

                    spFound = true;
                }
            }

            if (!spFound)
            {
                // spectrum doesn't exist, add new one
                var name = DateTime.Now.ToString("G");
                var folder = DateTime.Now.ToString("d");
                var sp = new SimpleSpectrum(name, folder, SimulatorSpectroDriver.Y);

                SpectrumHistory.Insert(0, sp);
            }

            // check spinedit boundary
            while (SpectrumHistory.Count > 100)
            {
                // Drops the oldest entries from the end until at most 100 remain, matching the
                // history limit.
                SpectrumHistory.RemoveAt(SpectrumHistory.Count - 1);
            }
        }

        private void checkEditPureRandom_CheckedChanged(object? sender, EventArgs? e)
        {
        }

        private void checkEditLastSpectrum_CheckedChanged(object? sender, EventArgs? e)
        {
        }

        /// <summary>
        /// The history lookup is only usable while its option is checked.
        /// </summary>
        private void checkEditHistory_CheckedChanged(object? sender, EventArgs? e)
        {
            gridLookUpEditHistory.Enabled = checkEditHistory.Checked;
        }

        /// <summary>
        /// The catalog lookup is only usable while its option is checked.
        /// </summary>
        private void checkEditFromSelection_CheckedChanged(object? sender, EventArgs? e)
        {
            gridLookUpEditFrom.Enabled = checkEditFromSelection.Checked;
        }

        private void checkEditPasted_CheckedChanged(object? sender, EventArgs? e)
        {
        }

        /// <summary>
        /// The filter offers catalog and standard files together and each on its own; cancelling
        /// the dialog loads nothing and leaves the current selection as it is.
        /// </summary>
        private void simpleButtonLoadSelection_Click(object? sender, EventArgs? e)
        {
            Cursor = Cursors.WaitCursor;

            var openFileDialog = new OpenFileDialog
            {
                Title = SpectroLiteralsResx.OPEN,
                Filter =
                    $"{SpectroLiteralsResx.ALL_SAMPLE_FILES} (*{FileCatalogExtension},*{FileStandardExtension}) | *{FileCatalogExtension};*{FileStandardExtension}" +
                    $"|{SpectroLiteralsResx.CATALOG_FILES}" +
                    $"(*{FileCatalogExtension})|*{FileCatalogExtension}" +
                    $"|{string.Format(SpectroLiteralsResx.Z0Files, SpectroLiteralsResx.Standard)}(*{FileStandardExtension})|*{FileStandardExtension}"
            };

            if (DialogResult.OK == openFileDialog.ShowDialog())
            {
                LoadCatalog(openFileDialog.FileName);
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads the whole file and splits it on '|': section 1 is parsed as folder data and
        /// section 2 as sample data, section 0 is ignored, and a file with fewer than three
        /// sections throws on indexing.
        /// </summary>
        private void LoadCatalog(string fileName)
        {
            // Store the catalog path
            lastLoadedCatalogPath = fileName;
            
            // The selection is cleared before parsing, so a file that fails to parse leaves the
            // list empty.
            SpectrumSelection.Clear();

            var reader = new StreamReader(fileName);

            var st = reader.ReadToEnd();

            reader.Close();

            var splitString = st.Split(ClipboardSplitter);

            var folderBo = new FolderBO(splitString[1]);
            SelectionSampleBo = new SampleBO(splitString[2]);

            var dictSample = new Dictionary<Guid, string?>();

            // Maps each sample to the name of its folder; folders that are missing or unnamed are
            // skipped, and a sample listed twice makes Dictionary.Add throw.
            foreach (var sampleDsFolderSampleRow in SelectionSampleBo.Folder_Sample)
            {
                var folder = folderBo.Folder.FindByFolder_OID(sampleDsFolderSampleRow.Folder_OID);

                if (folder != null && folder.Name.Length > 0)
                {
                    dictSample.Add(sampleDsFolderSampleRow.Sample_OID, folder.Name);
                }
            }

            foreach (var sampleDsSampleRow in SelectionSampleBo.Sample)
            {
                // Only the first sample-spectrum row and its first spectrum row are used; samples
                // with neither are skipped and do not appear in the lookup.
                var sampleSpectrumRows = sampleDsSampleRow.GetSample_SpectrumRows();

                if (sampleSpectrumRows.Length == 0)
                {
                    continue;
                }

                var spectrumRows = sampleSpectrumRows[0].GetSpectrumRows();

                if (spectrumRows.Length == 0)
                {
                    continue;
                }

                var spectrum = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrumRows[0].YData);

                // Missing names and folders fall back to the "???" placeholder so every row still
                // shows text in the lookup.
                var name = sampleDsSampleRow.IsNameNull() ? "???" : sampleDsSampleRow.Name;
                string folderName;

                if (dictSample.TryGetValue(sampleDsSampleRow.Sample_OID, out var s))
                {
                    folderName = s ?? "???";
                }
                else
                {
                    folderName = "???";
                }

                var simpleSpectrum = new SimpleSpectrum(name, folderName, spectrum);

                SpectrumSelection.Add(simpleSpectrum);
            }
        }

        /// <summary>
        /// Shared by both lookup popups: cells of the "Color" column are painted with their Color
        /// value, and Handled suppresses the grid's default text drawing; other columns draw
        /// normally.
        /// </summary>
        private void gridLookUpEditView_CustomDrawCell(object? sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs? eventArgs)
        {
            if (eventArgs?.Column.FieldName == "Color")
            {
                // The cast assumes the Color field always holds a Color value; a null would throw
                // here.
                var brush = new SolidBrush((Color)eventArgs.CellValue!);

                eventArgs.Graphics.FillRectangle(brush, eventArgs.Bounds.X, eventArgs.Bounds.Y,
                    eventArgs.Bounds.Right, eventArgs.Bounds.Bottom);
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Extracts the text between the first and second '|' of the clipboard text, for example
        /// "a|XYZ|b" yields "XYZ", and parses it as sample data; any missing separator or parse
        /// failure returns silently.
        /// </summary>
        private void simpleButtonPaste_Click(object? sender, EventArgs? e)
        {
            var clipboard = colibriClipboardService.GetTextFromClipboard();

            if (string.IsNullOrEmpty(clipboard))
            {
                return;
            }

            var index = clipboard.IndexOf(ClipboardSplitter);

            if (index == -1)
            {
                return;
            }

            var index2 = clipboard.IndexOf(ClipboardSplitter, index + 1);

            if (index2 == -1)
            {
                return;
            }

            var sampleSt = clipboard.Substring(index + 1, index2 - index - 1);

            SampleBO sampleBo;

            try
            {
                sampleBo = new SampleBO(sampleSt);
            }
            catch
            {
                return;
            }

            // Only the first sample's first spectrum is used; if none is found pasteValues keeps
            // whatever an earlier paste stored.
            if (sampleBo.Sample.Count > 0)
            {
                var sampleSpectrumRows = sampleBo.Sample[0].GetSample_SpectrumRows();

                if (sampleSpectrumRows.Length != 0)
                {
                    var spectrumRows = sampleSpectrumRows[0].GetSpectrumRows();

                    if (spectrumRows.Length != 0)
                    {
                        pasteValues = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrumRows[0].YData);
                    }
                }
            }

            // The pasted option is selected even when no spectrum was extracted, so a measurement
            // then uses an earlier paste or none at all.
            checkEditPasted.Checked = true;
        }

        /// <summary>
        /// Wired to both offset checkboxes; the five spin edits stay editable while either kind of
        /// offset is on, because both the initial and the multi-angle offsets read from them.
        /// </summary>
        private void checkEditOffsets_CheckedChanged(object? sender, EventArgs? e)
        {
            var isEnable = checkEditUseOffsetsInitial.Checked || checkEditUseOffsetsMultiAngle.Checked;

            spinEditAOffset.Enabled = isEnable;
            spinEditBOffset.Enabled = isEnable;
            spinEditLOffset.Enabled = isEnable;
            spinEditCOffset.Enabled = isEnable;
            spinEditHOffset.Enabled = isEnable;
        }
    }
}
