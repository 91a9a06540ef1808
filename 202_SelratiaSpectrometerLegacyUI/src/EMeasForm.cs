/*
 * Hosts a spectrometer measurement control in a modal dialog with a menu bar and a status bar, and
 * passes most settings straight through to that control. A caller sets properties such as Job,
 * RequestMeasureType and the reading counts, then runs the dialog through ShowEMeasForm. Results
 * are read back through CollectData, GetAllSamples or GetAllSpectrums. On load the form restores
 * its saved detail mode, fills the status bar and hides help when no help file exists. A
 * two-second timer then keeps the memory figure and the instrument's calibration colour current,
 * while menu items and keys start measurements, calibration or cancellation on the embedded
 * control.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Spectrometer.Legacy.Abstractions;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using log4net;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Controls.UI;

namespace Selratia.Spectrometer.Legacy.UI
{
    public class EMeasForm : RootForm2
    {
        #region fields
        private static readonly ILog Log = LogManager.GetLogger(typeof(EMeasForm));

        /// <summary>
        /// Used by the Paint handler for the fallback window title.
        /// </summary>
        private readonly Literals lit = Literals.Instance;

        /// <summary>
        /// A null or empty value makes the title bar show the localized MEASUREMENT literal
        /// instead.
        /// </summary>
        string measTitle;
        private string sessionId;
        /// <summary>
        /// Assigned only in the constructor; it stays false when, at runtime, the embedded control
        /// has no driver.
        /// </summary>
        private readonly bool valid;

        /// <summary>
        /// Holds the status item's colour from before it turned red, so it can be put back once
        /// calibration is no longer needed.
        /// </summary>
        private Color origSpectroBarItemForeColor;

        /// <summary>
        /// Resolved through a null-conditional on the object factory, so it is null when no factory
        /// is set.
        /// </summary>
        private readonly IVersionHelper vh;
        /// <summary>
        /// Lets UpdateStatusbarAsync skip a run while another is still awaiting, since both the
        /// timer and the memory item start refreshes.
        /// </summary>
        private bool isDoingStatusBarUpdate;

        private System.ComponentModel.IContainer components;
        private MeasureSpectrumControl measureSpectrumControl;
        private BarManager barManager;
        private Bar menuBar;
        private Bar statusBar;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarSubItem menuFile;
        private BarButtonItem menuItemClose;
        private BarButtonItem barButtonItem2;
        private BarSubItem menuView;
        private BarSubItem menuInstrument;
        private BarSubItem menuHelp;
        private BarCheckItem menuItemAlwaysOnTop;
        private BarCheckItem menuItemSimpleView;
        private BarCheckItem menuItemStandardView;
        private BarCheckItem menuItemExpertView;
        private BarButtonItem menuItemCalibrate;
        private BarButtonItem menuItemMeasure;
        private BarButtonItem menuItemHelp;
        private BarButtonItem menuItemAbout;
        private BarButtonItem barButtonItemSpectrometer;
        private BarStaticItem barStaticItemSpectro;
        private BarStaticItem barStaticItemMemory;
        private BarStaticItem barStaticItemVersion;
        private System.Windows.Forms.Timer timerMemoryUpdate;
        private BarSubItem barSubItemLanguagePacks;

        #endregion

        #region constructors
        /// <summary>
        /// Design-time instances are always valid. At runtime, handlers are attached only when the
        /// embedded control has a driver; otherwise the form closes itself and Valid stays false.
        /// </summary>
        public EMeasForm()
        {
            this.InitializeComponent();
            this.Icon = ImageLoader.Instance.GetEMeasConnectedIcon();

            vh = ServiceLocator.ObjectFactory?.Create<IVersionHelper>();

            // LicenseManager.UsageMode tells the designer apart from a running program, so the
            // driver check and event wiring happen only at runtime.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                if (this.measureSpectrumControl.Driver != null)
                {
                    this.Paint += this.eMeasForm_Paint;
                    this.FormClosed += this.eMeasForm_FormClosed;
                    this.measureSpectrumControl.OkClicked += this.measureSpectrumControl_OKClicked;
                    this.measureSpectrumControl.OnCancel += this.measureSpectrumControl_CancelClicked;
                    this.valid = true;
                }
                else
                {
                    this.Close(); // do not display anything if no useful driver is there.
                }
            }
            else
            {
                this.valid = true;
            }
        }
        #endregion

        #region control events dispatcher
        /// <summary>
        /// Fired when the form's Cancel button is clicked.
        /// </summary>
        private void measureSpectrumControl_CancelClicked(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the pending ShowDialog call returns Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// Fired when the form's OK button is clicked.
        /// </summary>
        private void measureSpectrumControl_OKClicked(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the pending ShowDialog call returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        #region events
        /// <summary>
        /// Valid e-meas form instance.
        /// </summary>
        public bool Valid
        {
            // Callers can check this before showing the dialog to learn whether the constructor
            // found a driver.
            get { return this.valid; }
        }

        /// <summary>
        /// Hides the base Close, so this body runs only when called through an EMeasForm reference.
        /// The trigger stop is queued on the thread pool and not awaited. The timer is stopped and
        /// disposed so no more status refreshes fire.
        /// </summary>
        public new void Close()
        {
            //// Stop local measurement trigger thread.
            Task.Run(() => this.measureSpectrumControl.StopLocalTriggerAsync());
            this.timerMemoryUpdate.Stop();
            this.timerMemoryUpdate.Dispose();
            base.Close();
        }

        /// <summary>
        /// Because this handler is async void, failures from the stop or from Dispose are caught
        /// and logged here instead of reaching the caller.
        /// </summary>
        private async void eMeasForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                //// Stop local measurement trigger thread.
                await this.measureSpectrumControl.StopLocalTriggerAsync();
                // Dispose runs only after the trigger stop has completed.
                this.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Keeps the window's TopMost flag and the menu check mark in step.
        /// </summary>
        public void SetOnTop(bool isOnTop)
        {
            this.TopMost = isOnTop;
            this.menuItemAlwaysOnTop.Checked = isOnTop;
        }

        /// <summary>
        /// Rebuilds the caption on every paint. Example: with no MeasTitle and a driver display
        /// name X, the text becomes a space, the MEASUREMENT literal, then " (X)".
        /// </summary>
        private void eMeasForm_Paint(object sender, PaintEventArgs e)
        {
            var sb = new StringBuilder(100);
            sb.Append(" ");
            sb.Append(string.IsNullOrEmpty(this.MeasTitle) ? this.lit.GetLiteral("MEASUREMENT") : this.MeasTitle);
            if (this.measureSpectrumControl.DisplayDriverName != null)
            {
                sb.Append(" (");
                sb.Append(this.measureSpectrumControl.DisplayDriverName);
                sb.Append(")");
            }

            this.Text = sb.ToString();
        }

        /// <summary>
        /// Pushes the requested type and reading limit into the control before showing, then
        /// disposes the form, so one instance serves a single showing through this overload. Any
        /// exception shows a fatal error and yields Cancel.
        /// </summary>
        public DialogResult ShowEMeasForm(int maxNumberOfReadings, MEASURE_TYPE requestMeasureType)
        {
            try
            {
                Log.Info($"ShowEMeasForm({maxNumberOfReadings}, {requestMeasureType})");
                this.measureSpectrumControl.MeasureType = requestMeasureType;
                this.measureSpectrumControl.MaxNumberOfReadings = maxNumberOfReadings;
                DialogResult dialogResult = this.ShowDialog();
                this.Dispose();
                return dialogResult;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Uses only the settings already assigned through the properties, and calls this class's
        /// Close rather than Dispose after the dialog returns.
        /// </summary>
        public DialogResult ShowEMeasForm()
        {
            try
            {
                Log.Info($"ShowEMeasForm");
                DialogResult dialogResult = this.ShowDialog();
                this.Close();
                return dialogResult;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
                return DialogResult.Cancel;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void exitToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
        }

        private void alwaysOnTopToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// ConfigureAwait(false) means code after the await may not run on the UI thread; the
        /// handler only logs a failure.
        /// </summary>
        private async void calibrateToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                await this.measureSpectrumControl.CalibrateInstrumentAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error("Calibration failed.", ex);
            }
        }

        /// <summary>
        /// Failures of the menu-started measurement are only logged; ConfigureAwait(false) leaves
        /// the continuation off the UI thread.
        /// </summary>
        private async void measureToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                await this.measureSpectrumControl.MeasureAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Results come straight from the embedded control.
        /// </summary>
        public List<IResultSequence> CollectData()
        {
            return this.measureSpectrumControl.CollectData();
        }

        #region processCmdKey
        /// <summary>
        /// KeyPreview is on, so keys pass through here first. While a text editor has focus, it
        /// returns false so Space, Enter or Escape typed there reach the editor instead of starting
        /// or cancelling a measurement.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control ctrl = this.FindFocus();

            if (ctrl != null)
            {
                if (ctrl is TextEdit || ctrl is MemoEdit || ctrl is TextBox)
                {
                    return false;
                }
            }

            // Space starts a measurement without awaiting it; the catch sees only exceptions
            // thrown before MeasureAsync hands back its task.
            if (keyData == Keys.Space)
            {
                try
                {
                    //// Start measurement.
                    var task = this.measureSpectrumControl.MeasureAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }

                return true;
            }
            // Return goes through the control's sample button handler with null sender and
            // arguments, and is reported as handled.
            if (keyData == Keys.Return)
            {
                // Start measurement.
                this.measureSpectrumControl.sampleButton_Click(null, null);
                return true;
            }
            // Escape cancels through the control and returns true, so the key counts as processed
            // here.
            if (keyData == Keys.Escape)
            {
                // Cancel measurement.
                this.measureSpectrumControl.Cancel(null, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region properties
        /// <summary>
        /// These pass-through properties are hidden from designer serialization because their
        /// values live in the embedded control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MEASURE_TYPE RequestMeasureType
        {
            get { return this.measureSpectrumControl.MeasureType; }

            set { this.measureSpectrumControl.MeasureType = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SessionId 
        { 
            get => this.sessionId; 
            set => this.sessionId = value; 
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxNumberOfReadings
        {
            get { return this.measureSpectrumControl.MaxNumberOfReadings; }

            set { this.measureSpectrumControl.MaxNumberOfReadings = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MinNumberOfReadings
        {
            get { return this.measureSpectrumControl.MinNumberOfReadings; }

            set { this.measureSpectrumControl.MinNumberOfReadings = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IlluminantBO IlluminantBo
        {
            get { return this.measureSpectrumControl.IlluminantBo; }

            set { this.measureSpectrumControl.IlluminantBo = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SampleBO BackingBo
        {
            get { return this.measureSpectrumControl.BackingBo; }

            set { this.measureSpectrumControl.BackingBo = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] ProposedNames
        {
            get => this.measureSpectrumControl.ProposedNames;
            set => this.measureSpectrumControl.ProposedNames = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FixedOrderOfReadings
        {
            get { return this.measureSpectrumControl.FixedOrderOfReadings; }

            set { this.measureSpectrumControl.FixedOrderOfReadings = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MeasTitle
        {
            get => this.measTitle;
            set => this.measTitle = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IJob Job
        {
            get { return this.measureSpectrumControl.Job; }

            // The value is assigned first, then the first limit's illuminant and observer are
            // logged. A job with an empty JobLimits list takes the same branch as null and logs
            // "set Job null!".
            set 
            {
                this.measureSpectrumControl.Job = value;
                if (value != null && this.measureSpectrumControl.Job.JobLimits.Count > 0)
                {
                    var il = this.measureSpectrumControl.Job.JobLimits[0].IlluminantObserver?.Illuminant;
                    var ob = this.measureSpectrumControl.Job.JobLimits[0].IlluminantObserver?.Observer;
                    Log.Info($"set Job {value.Name}; illuminant: {il}; observer: {ob}");
                }
                else
                {
                    Log.Info($"set Job null!");
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDesign Design
        {
            get { return this.measureSpectrumControl.Design; }

            set { this.measureSpectrumControl.Design = value; }
        }

        [DefaultValue(null)]
        public ISample Standard
        {
            get { return this.measureSpectrumControl.Standard; }
            set { this.measureSpectrumControl.Standard = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MultiColorSampleIndex
        {
            get { return this.measureSpectrumControl.MultiColorSampleIndex; }
            set { this.measureSpectrumControl.MultiColorSampleIndex = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string AllCategories
        {
            set { this.measureSpectrumControl.AllCategories = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string InactiveCategories
        {
            set { this.measureSpectrumControl.InactiveCategories = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowCopyButtons
        {
            get { return this.measureSpectrumControl.ShowCopyButtons; }

            set { this.measureSpectrumControl.ShowCopyButtons = value; }
        }
        #endregion

        public SampleBO GetAllSamples()
        {
            return this.measureSpectrumControl.GetAllSamples();
        }

        /// <summary>
        /// Each sample row adds its over-white spectrum, tagged with that sample's image mode,
        /// image and per-row sample object. The over-black spectrum is added only when present and
        /// non-empty. Example: two rows, one with a three-point over-black spectrum, give three
        /// entries.
        /// </summary>
        public IList<SpectrumBO> GetAllSpectrums()
        {
            SampleBO sampleBo = this.GetAllSamples();
            var ret = new List<SpectrumBO>();
            foreach (SampleDS.SampleRow row in sampleBo.Sample)
            {
                // Each spectrum's SampleBO points to the single-sample object built for its row,
                // not to the whole set.
                SampleBO clone = sampleBo.GetSingleSampleDS(row.Sample_OID);
                SpectrumBO singleSpectrumBo;
                singleSpectrumBo = clone.OverWhiteSpectrum;
                singleSpectrumBo.ImageMode = clone.ImageMode;
                singleSpectrumBo.ImageBO = clone.ImageBo;
                singleSpectrumBo.SampleBO = clone;
                ret.Add(singleSpectrumBo);

                SpectrumBO overBlackSpectrum;
                overBlackSpectrum = clone.OverBlackSpectrum;
                if (overBlackSpectrum != null)
                {
                    if (overBlackSpectrum.Spectrum.Count > 0)
                    {
                        ret.Add(overBlackSpectrum);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Saves the layout under the current form name before switching. It then renames the form
        /// for the new mode and restores, so Restore runs with the mode-specific name.
        /// </summary>
        private void SetDetailsMode(MeasureSpectrumControl.EmeasUiMode detailsMode)
        {
            UIFormsBO.DefaultInstance.FormKeeperSet.Save(this);
            // None, for example from an unset user setting, falls back to standard mode.
            if (detailsMode == MeasureSpectrumControl.EmeasUiMode.None)
            {
                detailsMode = MeasureSpectrumControl.EmeasUiMode.StandardMode;
            }

            // Minimum sizes grow with detail: simple 500x280, standard 550x400, expert 600x480.
            // Any other enum value gets the simple size.
            switch (detailsMode)
            {
                case MeasureSpectrumControl.EmeasUiMode.StandardMode:
                    this.MinimumSize = new Size(550, 400);
                    break;
                case MeasureSpectrumControl.EmeasUiMode.ExpertMode:
                    this.MinimumSize = new Size(600, 480);
                    break;
                case MeasureSpectrumControl.EmeasUiMode.SimpleMode:
                default:
                    this.MinimumSize = new Size(500, 280);
                    break;
            }

            this.measureSpectrumControl.DetailsMode = detailsMode;
            // The chosen mode is stored as an int in user settings; the load step casts it back.
            UserSettings.Instance.EMeasDetailsMode = (int)detailsMode;
            // Example: expert mode gives the name EMeasForm-ExpertMode, which is in place before
            // Restore runs.
            this.Name = "EMeasForm-" + detailsMode.ToString();
            UIFormsBO.DefaultInstance.FormKeeperSet.Restore(this, RESTORE_PHASE.LOAD);
            // The check marks are set from the final mode, so the menu matches it even after the
            // None fallback.
            this.menuItemSimpleView.Checked = (detailsMode == MeasureSpectrumControl.EmeasUiMode.SimpleMode);
            this.menuItemStandardView.Checked = (detailsMode == MeasureSpectrumControl.EmeasUiMode.StandardMode);
            this.menuItemExpertView.Checked = (detailsMode == MeasureSpectrumControl.EmeasUiMode.ExpertMode);
        }

        private void simpleViewToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            SetDetailsMode(MeasureSpectrumControl.EmeasUiMode.SimpleMode);
        }

        private void standardViewToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            this.SetDetailsMode(MeasureSpectrumControl.EmeasUiMode.StandardMode);
        }

        private void expertViewToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            SetDetailsMode(MeasureSpectrumControl.EmeasUiMode.ExpertMode);
        }
        #endregion

        /// <summary>
        /// ConfigureAwait(true) keeps the rest of loading on the UI thread. As an async void
        /// handler, it only logs errors.
        /// </summary>
        private async void EMeasForm_Load(object sender, EventArgs e)
        {
            try
            {
                await EMeasFormLoadAsync(sender, e).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private async Task EMeasFormLoadAsync(object sender, EventArgs e)
        {
            // Set before the design-mode check, so it happens in every case.
            SplashScreen.NextForm = this;

            if (this.DesignMode)
            {
                return;
            }

            // The file, always-on-top and help submenus are hidden for this form.
            this.menuFile.Visibility = BarItemVisibility.Never;
            this.menuItemAlwaysOnTop.Visibility = BarItemVisibility.Never;
            this.menuHelp.Visibility = BarItemVisibility.Never;

            // Existing comment says why; a maximized or minimized window is switched back to
            // normal before the controls are sized.
            if (this.WindowState != FormWindowState.Normal)
            {
                //// Set proper size to create disabled controls.
                this.WindowState = FormWindowState.Normal;
            }

            // The measure menu entry follows the state machine's measure button visibility.
            if (!measureSpectrumControl.EMeasStateMachine.IsMeasureButtonVisible)
            {
                this.menuItemMeasure.Visibility = BarItemVisibility.Never;
            }

            //// Version.ReleaseTime UTC.
            barStaticItemVersion.Caption = vh.VersionAndReleaseTimeUtcCaption();

            // Fills the status bar once right away instead of waiting for the first timer tick.
            await UpdateStatusbarAsync();
            // The stored int is cast back to the enum. A value that matches no known mode gets the
            // simple size in SetDetailsMode.
            this.SetDetailsMode((MeasureSpectrumControl.EmeasUiMode)UserSettings.Instance.EMeasDetailsMode);

            //// Hide "Help" if no help file is installed.
            this.ShowHideHelp();

            this.BringToFront();
            this.Activate();
        }

        /// <summary>
        /// Help stays visible if either the localized or the English file exists; the item is
        /// hidden only when both are missing.
        /// </summary>
        private void ShowHideHelp()
        {
            if (File.Exists(this.HelpFileName))
            {
                return;
            }

            if (File.Exists(this.HelpFileNameEn))
            {
                return;
            }

            this.menuItemHelp.Visibility = BarItemVisibility.Never;
        }

        private string HelpFileName
        {
            get
            {
                // The language comes from the current principal's culture and defaults to "en".
                // Example: a German culture gives DocPath\EMeasHelp.de.chm.
                string langName = ServiceLocator
                                    .ObjectFactory
                                    .Create<IColibriClaimsPrincipalProvider>()
                                    .ClaimsPrincipal
                                    .TryGetCultureOrDefault()
                                    ?.TwoLetterISOLanguageName ?? "en";
                return $@"{ColibriPaths.Instance.DocPath}\EMeasHelp.{langName}.chm";
            }
        }

        private string HelpFileNameEn
        {
            get
            {
                return $@"{ColibriPaths.Instance.DocPath}\EMeasHelp.en.chm";
            }
        }

        /// <summary>
        /// When AutoTrigger is set, a measurement starts as soon as the form is shown, without
        /// being awaited.
        /// </summary>
        private void EMeasForm_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
            this.Activate();

            if (UserSettings.Instance.AutoTrigger)
            {
                _ = this.measureSpectrumControl.MeasureAsync();
            }
        }

        private void HelpToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            // Same lookup order as ShowHideHelp: the localized file, then English, then a NO_HELP
            // warning.
            string fileName = this.HelpFileName;
            if (File.Exists(fileName))
            {
                System.Windows.Forms.Help.ShowHelp(this, fileName);
                return;
            }

            fileName = this.HelpFileNameEn;
            if (File.Exists(fileName))
            {
                System.Windows.Forms.Help.ShowHelp(this, fileName);
                return;
            }

            MessageBoxHelper.Instance.Warning("NO_HELP");
        }

        private void AboutToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            var aboutForm = new EMeasAboutForm();
            aboutForm.ShowForm();
        }

        private void barStaticItemMemory_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clears the business-object cache with false, then runs two collections with 200 ms
            // pauses under a wait cursor, so the memory figure reflects the freed memory.
            ColibriBusinessObjectFactory.ClearCache(false);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            GC.Collect();
            Thread.Sleep(200);
            GC.Collect();
            Thread.Sleep(200);
            // Fire-and-forget: the cursor can go back to normal before the status bar has been
            // refreshed.
            _ = this.UpdateStatusbarAsync();
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// The flag skips overlapping refreshes. It is a plain bool, checked and set on the UI
        /// thread only.
        /// </summary>
        private async Task UpdateStatusbarAsync()
        {
            if (isDoingStatusBarUpdate)
            {
                return;
            }

            try
            {
                isDoingStatusBarUpdate = true;
                // Bytes are divided by 1048576, which is 1024 times 1024. Example: 52428800 bytes
                // shows as 50.00 followed by the MEGABYTE literal.
                double memoryUsage = (GC.GetTotalMemory(false) / 1048576.0);
                this.barStaticItemMemory.Caption = Literals.Instance.GetLiteral("MEMORY") + " " + memoryUsage.ToString("f2") + Literals.Instance.GetLiteral("MEGABYTE") + " ";

                string spectroInfo = "";

                // With no current driver, the spectro caption becomes empty and its colour is left
                // as it is.
                ISpectroDriver driver = Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver();

                if (driver != null)
                {
                    SpectrumConditionsDS scDs = driver.SpectrumConditions;
                    // Only the first conditions row supplies the origin text, after
                    // UpdateOriginInfo fills it.
                    if (scDs.SpectrumConditions.Count > 0)
                    {
                        SpectrumConditionsDS.SpectrumConditionsRow dr = scDs.SpectrumConditions[0];
                        Selratia.BusinessObject.SpectrumConditionsBO.UpdateOriginInfo(dr);
                        spectroInfo = dr.OriginInfo;
                    }

                    bool isCalibrationNeeded;
                    // A driver must implement one of the two calibration interfaces; any other
                    // driver throws NotSupportedException, and the finally still clears the flag.
                    if (driver is ISpectroDriverNeedsCalibrationAsync driverAsync)
                    {
                        isCalibrationNeeded = await driverAsync.NeedsCalibrationAsync();
                    }
                    else if (driver is ISpectroDriverNeedsCalibrationSync driverSync)
                    {
                        isCalibrationNeeded = driverSync.NeedsCalibration;
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                    if (isCalibrationNeeded)
                    {
                        // The original colour is saved only when the item changes to red, so
                        // repeated ticks don't overwrite it with red.
                        if (this.barStaticItemSpectro.Appearance.ForeColor != Color.Red)
                        {
                            this.origSpectroBarItemForeColor = this.barStaticItemSpectro.Appearance.ForeColor;
                            this.barStaticItemSpectro.Appearance.ForeColor = Color.Red;
                        }
                    }
                    else
                    {
                        // Calibration not required? Reset original color.
                        if (this.barStaticItemSpectro.Appearance.ForeColor == Color.Red)
                        {
                            this.barStaticItemSpectro.Appearance.ForeColor = this.origSpectroBarItemForeColor;
                        }
                    }
                }
                this.barStaticItemSpectro.Caption = spectroInfo;
            }
            finally
            {
                // Reset in finally so a failed refresh does not block later ones.
                isDoingStatusBarUpdate = false;
            }
        }

        private void timerMemoryUpdate_Tick(object sender, EventArgs e)
        {
            // Runs every 2000 ms, the timer interval, but refreshes only while the form is
            // visible.
            if (this.Visible)
            {
                _ = this.UpdateStatusbarAsync();
            }
        }

        /// <summary>
        /// Hides the base overload; a disposed form returns Cancel without showing.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            if (this.IsDisposed)
                return DialogResult.Cancel;
            return base.ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the bar manager and the status timer, so disposing it releases
            // both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: builds the menu and status bars, binds shortcuts and click handlers,
        /// and creates the status timer enabled with a 2000 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EMeasForm));
            this.measureSpectrumControl = new MeasureSpectrumControl();
            this.barManager = new BarManager(this.components);
            this.menuBar = new Bar();
            this.menuFile = new BarSubItem();
            this.menuItemClose = new BarButtonItem();
            this.barButtonItem2 = new BarButtonItem();
            this.menuView = new BarSubItem();
            this.menuItemAlwaysOnTop = new BarCheckItem();
            this.menuItemSimpleView = new BarCheckItem();
            this.menuItemStandardView = new BarCheckItem();
            this.menuItemExpertView = new BarCheckItem();
            this.menuInstrument = new BarSubItem();
            this.menuItemCalibrate = new BarButtonItem();
            this.menuItemMeasure = new BarButtonItem();
            this.menuHelp = new BarSubItem();
            this.menuItemHelp = new BarButtonItem();
            this.menuItemAbout = new BarButtonItem();
            this.barSubItemLanguagePacks = new BarSubItem();
            this.statusBar = new Bar();
            this.barButtonItemSpectrometer = new BarButtonItem();
            this.barStaticItemSpectro = new BarStaticItem();
            this.barStaticItemMemory = new BarStaticItem();
            this.barStaticItemVersion = new BarStaticItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.timerMemoryUpdate = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)this.barManager).BeginInit();
            this.SuspendLayout();
            // 
            // measureSpectrumControl
            // 
            this.measureSpectrumControl.Appearance.Options.UseBackColor = true;
            this.measureSpectrumControl.DisplayDriverName = "No Spectrometer selected!";
            resources.ApplyResources(this.measureSpectrumControl, "measureSpectrumControl");
            this.measureSpectrumControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.measureSpectrumControl.MeasureType = default(MEASURE_TYPE);
            this.measureSpectrumControl.Name = "measureSpectrumControl";
            this.measureSpectrumControl.Tag = "NoStateRestauration";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new Bar[] { this.menuBar, this.statusBar });
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new BarItem[]
            {
                this.menuFile,
                this.menuView,
                this.menuInstrument,
                this.menuHelp,
                this.menuItemClose,
                this.barButtonItem2,
                this.menuItemAlwaysOnTop,
                this.menuItemSimpleView,
                this.menuItemStandardView,
                this.menuItemExpertView,
                this.menuItemCalibrate,
                this.menuItemMeasure,
                this.menuItemHelp,
                this.menuItemAbout,
                this.barButtonItemSpectrometer,
                this.barStaticItemSpectro,
                this.barStaticItemMemory,
                this.barStaticItemVersion,
                this.barSubItemLanguagePacks
            });
            this.barManager.MainMenu = this.menuBar;
            this.barManager.MaxItemId = 20;
            this.barManager.ShowFullMenus = true;
            this.barManager.ShowFullMenusAfterDelay = false;
            this.barManager.StatusBar = this.statusBar;
            // 
            // menuBar
            // 
            this.menuBar.BarName = "Main menu";
            this.menuBar.DockCol = 0;
            this.menuBar.DockRow = 0;
            this.menuBar.DockStyle = BarDockStyle.Top;
            this.menuBar.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.menuFile),
                new LinkPersistInfo(this.menuView),
                new LinkPersistInfo(this.menuInstrument),
                new LinkPersistInfo(this.menuHelp)
            });
            this.menuBar.OptionsBar.AllowQuickCustomization = false;
            this.menuBar.OptionsBar.DrawDragBorder = false;
            this.menuBar.OptionsBar.MultiLine = true;
            this.menuBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.menuBar, "menuBar");
            // 
            // menuFile
            // 
            resources.ApplyResources(this.menuFile, "menuFile");
            this.menuFile.Id = 0;
            this.menuFile.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.menuItemClose),
                new LinkPersistInfo(this.barButtonItem2)
            });
            this.menuFile.Name = "menuFile";
            // 
            // menuItemClose
            // 
            resources.ApplyResources(this.menuItemClose, "menuItemClose");
            this.menuItemClose.Id = 4;
            this.menuItemClose.ItemShortcut = new BarShortcut(Keys.Alt | Keys.F4);
            this.menuItemClose.Name = "menuItemClose";
            this.menuItemClose.ItemClick += new ItemClickEventHandler(this.closeToolStripMenuItem_Click);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 5;
            this.barButtonItem2.ItemShortcut = new BarShortcut(Keys.Control | Keys.Q);
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new ItemClickEventHandler(this.exitToolStripMenuItem_Click);
            // 
            // menuView
            // 
            resources.ApplyResources(this.menuView, "menuView");
            this.menuView.Id = 1;
            this.menuView.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.menuItemAlwaysOnTop),
                new LinkPersistInfo(this.menuItemSimpleView, true),
                new LinkPersistInfo(this.menuItemStandardView),
                new LinkPersistInfo(this.menuItemExpertView)
            });
            this.menuView.Name = "menuView";
            // 
            // menuItemAlwaysOnTop
            // 
            resources.ApplyResources(this.menuItemAlwaysOnTop, "menuItemAlwaysOnTop");
            this.menuItemAlwaysOnTop.GroupIndex = 2;
            this.menuItemAlwaysOnTop.Id = 6;
            this.menuItemAlwaysOnTop.ItemShortcut = new BarShortcut(Keys.Alt | Keys.T);
            this.menuItemAlwaysOnTop.Name = "menuItemAlwaysOnTop";
            this.menuItemAlwaysOnTop.ItemClick += new ItemClickEventHandler(this.alwaysOnTopToolStripMenuItem_Click);
            // 
            // menuItemSimpleView
            // 
            resources.ApplyResources(this.menuItemSimpleView, "menuItemSimpleView");
            this.menuItemSimpleView.GroupIndex = 7;
            this.menuItemSimpleView.Id = 7;
            this.menuItemSimpleView.ItemShortcut = new BarShortcut(Keys.Alt | Keys.D1);
            this.menuItemSimpleView.Name = "menuItemSimpleView";
            this.menuItemSimpleView.ItemClick += new ItemClickEventHandler(this.simpleViewToolStripMenuItem_Click);
            // 
            // menuItemStandardView
            // 
            resources.ApplyResources(this.menuItemStandardView, "menuItemStandardView");
            this.menuItemStandardView.GroupIndex = 7;
            this.menuItemStandardView.Id = 8;
            this.menuItemStandardView.ItemShortcut = new BarShortcut(Keys.Alt | Keys.D2);
            this.menuItemStandardView.Name = "menuItemStandardView";
            this.menuItemStandardView.ItemClick += new ItemClickEventHandler(this.standardViewToolStripMenuItem_Click);
            // 
            // menuItemExpertView
            // 
            resources.ApplyResources(this.menuItemExpertView, "menuItemExpertView");
            this.menuItemExpertView.GroupIndex = 7;
            this.menuItemExpertView.Id = 9;
            this.menuItemExpertView.ItemShortcut = new BarShortcut(Keys.Alt | Keys.D3);
            this.menuItemExpertView.Name = "menuItemExpertView";
            this.menuItemExpertView.ItemClick += new ItemClickEventHandler(this.expertViewToolStripMenuItem_Click);
            // 
            // menuInstrument
            // 
            resources.ApplyResources(this.menuInstrument, "menuInstrument");
            this.menuInstrument.Id = 2;
            this.menuInstrument.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.menuItemCalibrate),
                new LinkPersistInfo(this.menuItemMeasure)
            });
            this.menuInstrument.Name = "menuInstrument";
            // 
            // menuItemCalibrate
            // 
            resources.ApplyResources(this.menuItemCalibrate, "menuItemCalibrate");
            this.menuItemCalibrate.Id = 11;
            this.menuItemCalibrate.ItemShortcut = new BarShortcut(Keys.Alt | Keys.C);
            this.menuItemCalibrate.Name = "menuItemCalibrate";
            this.menuItemCalibrate.ItemClick += new ItemClickEventHandler(this.calibrateToolStripMenuItem_Click);
            // 
            // menuItemMeasure
            // 
            resources.ApplyResources(this.menuItemMeasure, "menuItemMeasure");
            this.menuItemMeasure.Id = 12;
            this.menuItemMeasure.ItemShortcut = new BarShortcut(Keys.Alt | Keys.M);
            this.menuItemMeasure.Name = "menuItemMeasure";
            this.menuItemMeasure.ItemClick += new ItemClickEventHandler(this.measureToolStripMenuItem_Click);
            // 
            // menuHelp
            // 
            resources.ApplyResources(this.menuHelp, "menuHelp");
            this.menuHelp.Id = 3;
            this.menuHelp.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.menuItemHelp),
                new LinkPersistInfo(this.menuItemAbout),
                new LinkPersistInfo(this.barSubItemLanguagePacks)
            });
            this.menuHelp.Name = "menuHelp";
            // 
            // menuItemHelp
            // 
            resources.ApplyResources(this.menuItemHelp, "menuItemHelp");
            this.menuItemHelp.Id = 13;
            this.menuItemHelp.ItemShortcut = new BarShortcut(Keys.F1);
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.ItemClick += new ItemClickEventHandler(this.HelpToolStripMenuItem_Click);
            // 
            // menuItemAbout
            // 
            resources.ApplyResources(this.menuItemAbout, "menuItemAbout");
            this.menuItemAbout.Id = 14;
            this.menuItemAbout.ItemShortcut = new BarShortcut(Keys.Shift | Keys.F1);
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.ItemClick += new ItemClickEventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // barSubItemLanguagePacks
            // 
            resources.ApplyResources(this.barSubItemLanguagePacks, "barSubItemLanguagePacks");
            this.barSubItemLanguagePacks.Id = 19;
            this.barSubItemLanguagePacks.Name = "barSubItemLanguagePacks";
            this.barSubItemLanguagePacks.Visibility = BarItemVisibility.Never;
            // 
            // statusBar
            // 
            this.statusBar.BarName = "Status bar";
            this.statusBar.CanDockStyle = BarCanDockStyle.Bottom;
            this.statusBar.DockCol = 0;
            this.statusBar.DockRow = 0;
            this.statusBar.DockStyle = BarDockStyle.Bottom;
            this.statusBar.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(this.barButtonItemSpectrometer),
                new LinkPersistInfo(this.barStaticItemSpectro),
                new LinkPersistInfo(this.barStaticItemMemory),
                new LinkPersistInfo(this.barStaticItemVersion)
            });
            this.statusBar.OptionsBar.AllowQuickCustomization = false;
            this.statusBar.OptionsBar.DrawDragBorder = false;
            this.statusBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.statusBar, "statusBar");
            // 
            // barButtonItemSpectrometer
            // 
            resources.ApplyResources(this.barButtonItemSpectrometer, "barButtonItemSpectrometer");
            this.barButtonItemSpectrometer.DropDownEnabled = false;
            this.barButtonItemSpectrometer.Id = 15;
            this.barButtonItemSpectrometer.Name = "barButtonItemSpectrometer";
            // 
            // barStaticItemSpectro
            // 
            resources.ApplyResources(this.barStaticItemSpectro, "barStaticItemSpectro");
            this.barStaticItemSpectro.Id = 16;
            this.barStaticItemSpectro.Name = "barStaticItemSpectro";
            this.barStaticItemSpectro.RightIndent = 10;
            this.barStaticItemSpectro.TextAlignment = StringAlignment.Near;
            // 
            // barStaticItemMemory
            // 
            resources.ApplyResources(this.barStaticItemMemory, "barStaticItemMemory");
            this.barStaticItemMemory.Id = 17;
            this.barStaticItemMemory.Name = "barStaticItemMemory";
            this.barStaticItemMemory.RightIndent = 10;
            this.barStaticItemMemory.TextAlignment = StringAlignment.Far;
            this.barStaticItemMemory.ItemClick += new ItemClickEventHandler(this.barStaticItemMemory_ItemClick);
            // 
            // barStaticItemVersion
            // 
            this.barStaticItemVersion.AutoSize = BarStaticItemSize.Spring;
            resources.ApplyResources(this.barStaticItemVersion, "barStaticItemVersion");
            this.barStaticItemVersion.Id = 18;
            this.barStaticItemVersion.Name = "barStaticItemVersion";
            this.barStaticItemVersion.TextAlignment = StringAlignment.Far;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // timerMemoryUpdate
            // 
            this.timerMemoryUpdate.Enabled = true;
            this.timerMemoryUpdate.Interval = 2000;
            this.timerMemoryUpdate.Tick += new EventHandler(this.timerMemoryUpdate_Tick);
            // 
            // EMeasForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.measureSpectrumControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EMeasForm";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.FormClosed += new FormClosedEventHandler(this.eMeasForm_FormClosed);
            this.Load += new EventHandler(this.EMeasForm_Load);
            this.Shown += new EventHandler(this.EMeasForm_Shown);
            ((System.ComponentModel.ISupportInitialize)this.barManager).EndInit();
            this.ResumeLayout(false);
        }
    }
}
