/*
 * A tabbed About dialog shows version, database, system, license, log file and credits
 * information. The constructor resolves the license and logger helper from the service locator and
 * starts a BackgroundWorker that gathers diagnostics. It then builds the controls and fills the
 * values that are available right away, and sets initCompleted last. The worker waits until
 * initCompleted is set and the window handle exists, then posts FillIt to the UI thread to fill
 * the system, license, path, session and EULA fields. Event handlers change the log level, reload
 * or clear the log view, copy diagnostics to the clipboard, install a license file and open
 * displayed paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Commands;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Domain.ColibriApp;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.WinForms;
using Selratia.Domain.WinForms.Constants;
using Selratia.Domain.WinForms.Services;
using Selratia.Images;
using Selratia.Licensing.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Domain;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit;

using DevExpress.XtraTab;
using Constants = Selratia.Domain.WinForms.Constants;

namespace Selratia.Client.UI
{
    public class AboutBox : RootForm2
    {
        /// <summary>
        /// Created in the constructor and read from both threads: the constructor reads
        /// SupportInfo, FillIt reads SystemInfo and SupportInfo, and ReloadLogFile refreshes its
        /// LogFile entry.
        /// </summary>
        private readonly DiagnosticsData diagnosticsData;
        /// <summary>
        /// Written on the UI thread and polled by the worker thread, so it is volatile and each
        /// poll sees the latest value.
        /// </summary>
        private          volatile bool   initCompleted;

        /// <summary>
        /// Stays null when there is no object factory or TryGetLicense leaves it null, so every
        /// reader checks for null or for LicenseStatus.Ok before using it.
        /// </summary>
        private readonly ISelratiaDeviceLicense         license;
        private readonly IOpenFilePathCommand          openFilePathCommand;
        private readonly ILoggerHelper                 loggerHelper;
        private          SimpleButton                  buttonOK;
        private          XtraTabControl                tabControlAboutBox;
        private          XtraTabPage                   tabVersion;
        private          XtraTabPage                   tabCredits;
        private          LabelControl                  label2;
        private          LabelControl                  labelVersion;
        private          XtraTabPage                   tabSupportInfo;
        private          GroupControl                  groupBoxSystemInfo;
        private          GroupControl                  groupBoxLicenseInfo;
        private          LabelControl                  labelProcessor;
        private          LabelControl                  labelOS;
        private          LabelControl                  labelRAM;
        private readonly System.ComponentModel.IContainer components;
        private          LabelControl                  labelOSLanguage;
        private          XtraTabPage                   tabLogFile;
        private          MemoEdit                      textLogFile;
        private          ComboBoxEdit                  comboBoxLogLevel;
        private          LabelControl                  label9;
        private          SimpleButton                  buttonCopyToClipboard;
        private          RichEditControl               richTextBoxLicense;
        private          LabelControl                  labelCurrentCulture;
        private          LabelControl                  labelCurrentUICulture;
        private          LabelControl                  label7;
        private          LabelControl                  labelReleaseDateTime;
        private          LabelControl                  labelDatabaseVersion;
        private          LabelControl                  labelDatabase;
        private          LabelControl                  label20;
        private          LabelControl                  label22;
        private          SimpleButton                  buttonInstallLicense;
        private          LabelControl                  labelDataPath;
        private          LabelControl                  labelApplicationPath;
        private          LabelControl                  labelConfigPath;
        private          LabelControl                  labelNetworkDeployed;
        private          LabelControl                  labelActivationUri;
        private          LabelControl                  label18;
        private          LabelControl                  label27;
        private          LabelControl                  labelUpdateLocation;
        private          PanelControl                  panelImage;
        private          LabelControl                  labelLogfilePath;
        private          LabelControl                  label25;
        private          LabelControl                  labelLicenseName3;
        private          LabelControl                  labelLicenseName1;
        private          LabelControl                  labelLicenseName2;
        private          LabelControl                  labelLicenseType;
        private          LabelControl                  labelCPUCores;
        private          LabelControl                  labelLicensedFor;
        private          LabelControl                  labelCompany;
        private          LabelControl                  labelContact;
        private          LabelControl                  labelMaxVersion;
        private          LabelControl                  labelMinVersion;
        private          XtraTabPage                   tabPageCredits;
        private          RichEditControl               richTextBoxCredits;
        private          LabelControl                  labelLicenseVersion;
        private          LabelControl                  labelSession;
        private          SimpleButton                  simpleButtonClearLog;

        public AboutBox()
        {
            IObjectFactory container = ServiceLocator.ObjectFactory;
            // The bool result is ignored. The out value is assigned straight to the readonly
            // field, which is allowed only inside the constructor.
            container?.Create<ILicenseManager>().TryGetLicense(out license, LicenseType.All);
            this.loggerHelper = container?.Create<ILoggerHelper>();

            this.initCompleted = false;
            this.diagnosticsData = new DiagnosticsData();

            // The worker starts before InitializeComponent has created any controls, so
            // LoadSystemInformation must not touch the form until initCompleted is set.
            var backgroundWorker = new BackgroundWorker();

            backgroundWorker.DoWork += this.BGWorker_DoWork;
            backgroundWorker.RunWorkerAsync();
            this.openFilePathCommand = container?.Create<IOpenFilePathCommand>();

            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            // With no factory, the constructor returns before initCompleted is set. The controls
            // then keep their designer text, and the worker's poll loop never posts FillIt.
            if (container is null)
            {
                return;
            }

            // These sizes are set after InitializeComponent, so they override whatever sizes the
            // resource file gave these path and license-name labels.
            labelApplicationPath.Size  = new Size(484, 30);
            labelDataPath.Size         = new Size(484, 30);
            labelConfigPath.Size       = new Size(484, 30);
            labelLicenseName2.Size     = new Size(484, 27);
            labelLicenseName3.Size     = new Size(484, 46);

            var imageLoader = ImageLoader.Instance;

            Icon     = imageLoader.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            panelImage.ContentImage    = imageLoader.GetColibriSplashSquareImage();
            panelImage.Appearance.BackColor = Color.White;

            this.labelVersion.Text       = this.diagnosticsData.SupportInfo["Version"];
            this.labelReleaseDateTime.Text = this.diagnosticsData.SupportInfo["ReleaseDateTime"];

            // The two caption labels are shown or hidden with the persistence manager state. The
            // value labels are filled only when it is initialized.
            bool showDatabaseLabels = SelratiaPersistenceManager.IsInitialized;
            this.label20.Visible               = showDatabaseLabels;
            this.label22.Visible               = showDatabaseLabels;

            if (showDatabaseLabels)
            {
                this.labelDatabase.Text = ConnectionString.Instance.GetDisplayConnectionString();
                DatabaseVersion databaseVersion = SelratiaPersistenceManager.Instance.GetDatabaseVersion();

                // A null database version leaves the label with its designer text.
                if (databaseVersion is not null)
                {
                    this.labelDatabaseVersion.Text = databaseVersion.ToString();
                }
            }

            // Support info
            this.textLogFile.Text        = this.diagnosticsData.SupportInfo["LogFile"];
            // loggerHelper is used without a null check here. It comes from the same container
            // that was just checked for null.
            this.labelLogfilePath.Text = this.loggerHelper.GetLoggingFile();

            this.comboBoxLogLevel.Properties.Items.AddRange(this.loggerHelper.GetLogLevelCollection());
            this.comboBoxLogLevel.EditValue = this.loggerHelper.GetActualLogLevelDisplayName();

            // Credits

            var creditsPath = Constants.FILES.CREDITS_FILE;

            // When the RTF credits file is missing, the page is hidden, removed from the tab
            // control and disposed, so no empty Credits tab is shown.
            if(File.Exists(creditsPath))
            {
                this.richTextBoxCredits.LoadDocument(creditsPath, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
            }
            else
            {
                this.tabPageCredits.Visible = false;
                this.tabControlAboutBox.TabPages.Remove(this.tabPageCredits);
                this.tabPageCredits.Dispose();
            }

            var deploymentTypeProvider     = container.Create<IDeploymentTypeProvider>();
            var colibriVersionProvider     = container.Create<IColibriVersionProvider>();
            var sessionTypeProvider        = container.Create<ISessionTypeProvider>();

            // The install button stays visible unless all four conditions hold. Because &&
            // short-circuits, the path checker is only created and called for a ClickOnce
            // deployment with a license whose status is Ok.
            if (deploymentTypeProvider.IsClickOnce is true                                                &&
                this.license is not null                                                                  &&
                this.license.LicenseStatus is LicenseStatus.Ok                                         &&
                container.Create<ISelratiaDeviceLicensePathChecker>()
                         .AreClickOnceApplicationAndLicensePathsTheSame(this.license                          ,
                                                                        colibriVersionProvider                ,
                                                                        deploymentTypeProvider                ,
                                                                        sessionTypeProvider))
            {
                this.buttonInstallLicense.Visible = false;
            }

            // This must stay the constructor's last step: it is what releases the worker's wait
            // loop.
            this.initCompleted = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private void BGWorker_DoWork(object sender, DoWorkEventArgs e)
            => this.LoadSystemInformation();

        private void LoadSystemInformation()
        {
            try
            {
                // Gathers the data on the worker thread so the slow collection does not block the
                // constructor.
                DiagnosticsData.GatherData();

                // On a non-UI thread, InvokeRequired is false until the form's handle has been
                // created. The loop therefore sleeps in 50 ms steps until the constructor has
                // finished and a handle exists to marshal to.
                while (this.initCompleted is false || this.InvokeRequired is false)
                {
                    Thread.Sleep(50);
                }

                // BeginInvoke posts FillIt to the UI thread's message queue and returns at once,
                // so the worker ends without waiting for the labels to be filled.
                this.BeginInvoke(new EventHandler(this.FillIt));
            }
            catch(Exception exception)
            {
                IColibriLogger logger = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
                logger?.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Doubling each ampersand keeps the label from treating it as a mnemonic prefix. For
        /// example, "A &amp; B" becomes "A &amp;&amp; B" and is displayed as "A &amp; B".
        /// </summary>
        private static string EscapeAmp(string input)
        {
            input = input.Replace("&", "&&");

            return input;
        }

        private void FillIt(object sender, EventArgs e)
        {
            try
            {
                var deploymentTypeProvider = ServiceLocator.ObjectFactory.Create<IDeploymentTypeProvider>();

                // SystemInfo is keyed by WMI "Class.Property" names. The caption and the
                // service-pack text are joined with one space.
                this.labelOS.Text         = $@"{this.diagnosticsData.SystemInfo["Win32_OperatingSystem.Caption"]} {this.diagnosticsData.SystemInfo["Win32_OperatingSystem.CSDVersion"]}";
                this.labelOSLanguage.Text = this.diagnosticsData.SystemInfo["Win32_OperatingSystem.OSLanguage"].ToString();
                this.labelProcessor.Text  = this.diagnosticsData.SystemInfo["Win32_Processor.Name"].ToString().Trim();
                // The core count comes from Environment rather than from the gathered WMI data.
                this.labelCPUCores.Text   = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);
                this.labelNetworkDeployed.Text = deploymentTypeProvider.IsClickOnce
                                                     ? LiteralsResx.YES
                                                     : LiteralsResx.NO;

                // The URI is shown only for a ClickOnce deployment that has an activation URI.
                // Otherwise both the value and its caption label are hidden.
                if (deploymentTypeProvider.IsClickOnce is true && ColibriApplication.DeploymentActivationUri is not null)
                {
                    this.labelActivationUri.Text = ColibriApplication.DeploymentActivationUri.AbsoluteUri;
                }
                else
                {
                    this.labelActivationUri.Visible = false;
                    this.label18.Visible          = false;
                }

                // The same rule applies to the update location and its caption label27.
                if (deploymentTypeProvider.IsClickOnce is true && ColibriApplication.DeploymentUpdateLocation is not null)
                {
                    this.labelUpdateLocation.Text = ColibriApplication.DeploymentUpdateLocation.AbsoluteUri;
                }
                else
                {
                    this.labelUpdateLocation.Visible = false;
                    this.label27.Visible           = false;
                }

                // The unbox to ulong succeeds only if the stored object is exactly a ulong; any
                // other type throws InvalidCastException, which the outer catch logs. Example:
                // 17179869184 bytes / 1024 / 1024 = 16384 MB.
                ulong ram     = (ulong)this.diagnosticsData.SystemInfo["Win32_ComputerSystem.TotalPhysicalMemory"] / 1024 / 1024;
                this.labelRAM.Text = ram + Literals.Instance.GetLiteral("MEGABYTE");

                this.labelCurrentCulture.Text   = this.diagnosticsData.SupportInfo["CurrentCulture"];
                this.labelCurrentUICulture.Text = this.diagnosticsData.SupportInfo["CurrentUICulture"];


                // Without a valid license, all license labels keep their designer text.
                if (this.license?.LicenseStatus is LicenseStatus.Ok)
                {
                    this.labelCompany.Text      = this.license.Company;
                    this.labelContact.Text      = this.license.Contact;
                    // License names pass through EscapeAmp so that any ampersands display
                    // literally. A null name would throw here and end FillIt through the catch
                    // below.
                    this.labelLicenseName1.Text = EscapeAmp(this.license.LicenseName1);
                    this.labelLicenseName2.Text = EscapeAmp(this.license.LicenseName2);
                    this.labelLicenseName3.Text = EscapeAmp(this.license.LicenseName3);

                    // Shown as "MinVersion / Abr" in a single label.
                    this.labelMinVersion.Text = $@"{this.license.MinVersion} / {this.license.Abr}";

                    this.labelMaxVersion.Text     = $@"{this.license.MaxVersion}";
                    this.labelLicenseVersion.Text = this.license.LicenseVersion;
                    this.labelLicensedFor.Text = this.license.LicenseFor(deploymentTypeProvider);

                    this.labelLicenseType.Text = this.license.LicenseType.ToString();
                }

                this.labelApplicationPath.Text    = ColibriPaths.Instance.ApplicationPath;
                // labelDataPath shows ConfigurationPath, and labelConfigPath shows
                // UserConfigurationPath.
                this.labelDataPath.Text        = ColibriPaths.Instance.ConfigurationPath;
                this.labelConfigPath.Text = ColibriPaths.Instance.UserConfigurationPath;


                // Starts as true so that, if the process lookup throws, the exception message is
                // still appended to the session text.
                bool multipleInstances = true;
                var instanceCountStr = "";

                try
                {
                    // The count includes this process. For example, two running copies give 2, so
                    // multipleInstances is true and "2" is stored.
                    var instanceCount = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length;
                    multipleInstances = instanceCount > 1;
                    if (multipleInstances)
                    {
                        instanceCountStr = instanceCount.ToString(CultureInfo.InvariantCulture);
                    }
                }
                catch(SystemException exception)
                {
                    instanceCountStr = exception.Message;
                }

                var session        = SessionType.Instance();
                string sessionName = session.SessionName;

                var sessionSB = new StringBuilder();
                // Example results: "local" for one local instance, and "remote (name) (2)" for a
                // terminal-server session with two instances.
                sessionSB.Append(session.IsTerminalServerSession ? "remote (" + sessionName + ")" : "local");

                if(multipleInstances)
                {
                    sessionSB.Append($" ({instanceCountStr})");
                }

                this.labelSession.Text = sessionSB.ToString();

                // The returned stream is null when no resource with this exact manifest name is
                // embedded in the executing assembly.
                var eulaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Colibri.Client.UI.EULA.docx");
                if(eulaStream != null)
                {
                    this.richTextBoxLicense.LoadDocument(eulaStream, DevExpress.XtraRichEdit.DocumentFormat.Docm);
                }
                else
                {
                    this.richTextBoxLicense.Text = string.Format(LiteralsResx.FILE_NOT_FOUND, "Colibri.Client.UI.EULA.docx");
                }

                // Enabled only after every step above has succeeded. An exception anywhere earlier
                // leaves the button in its designer state.
                this.buttonCopyToClipboard.Enabled = true;
            }
            catch(Exception exception)
            {
                IColibriLogger logger = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
                logger?.Error(exception.Message, exception);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Applies the chosen display name as the log level. Only for "DEBUG" is the debug buffer
        /// flushed and the log view reloaded, so that the buffered lines appear.
        /// </summary>
        private void comboBoxLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            var logLevelText = (string)this.comboBoxLogLevel.EditValue;
            this.loggerHelper.SetLogLevel(logLevelText);

            if(logLevelText == "DEBUG")
            {
                DebugHelper.FlushDebugBuffer();
                this.ReloadLogFile();
            }
        }

        /// <summary>
        /// Reloads the log into diagnosticsData first, because the memo is filled from
        /// SupportInfo["LogFile"]. It then switches to the log tab scrolled to the end.
        /// </summary>
        private void ReloadLogFile()
        {
            this.diagnosticsData.LoadLogFile();
            this.textLogFile.Text = this.diagnosticsData.SupportInfo["LogFile"];
            this.ShowLogfile();
        }

        private void buttonCopyToClipboard_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The copy argument of SetDataObject, set to true, keeps the text on the clipboard
                // after the application exits. The 200 ms sleep blocks the UI thread while the
                // wait cursor is showing.
                string copyData = this.diagnosticsData.GetClipboardData(true);
                Clipboard.SetDataObject(copyData, true);
                Thread.Sleep(200);
            }
            catch(Exception exception)
            {
                IColibriLogger logger = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
                logger?.Error(exception.Message, exception);
            }

            // Runs after the catch, so the cursor is restored even when the copy fails.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Installs a license file chosen through the license UI manager, then reads it back. On
        /// success, a message is shown and Application.ExitThread ends this thread's message loop.
        /// </summary>
        private void buttonInstallLicense_Click(object sender, EventArgs e)
        {
            IObjectFactory container  = ServiceLocator.ObjectFactory;
            ILicenseUiManager      licenseUi = container.Create<ILicenseUiManager>();

            if (licenseUi.InstallNewLicenseFile(LicenseType.All))
            {
                if (container.Create<ILicenseManager>().TryGetLicense(out ISelratiaDeviceLicense newLicense, LicenseType.All))
                {
                    MessageBoxHelper.Instance.Information(LiteralsResx.SUCCESSFUL_LICENSE_INSTALLATION);
                    Application.ExitThread();
                }

                // Reports why the newly read license failed the check, using its LicenseStatus.
                licenseUi.ShowLicenseCheckFailureReason(newLicense.LicenseStatus, LicenseType.All, false);
            }
            else
            {
                MessageBoxHelper.Instance.Warning(LiteralsResx.FAILED_LICENSE_INSTALLATION);
            }
        }

        /// <summary>
        /// Shared by the three path labels and labelLogfilePath. The label's displayed text is
        /// passed to the open command as the path.
        /// </summary>
        private void LabelPath_DoubleClick(object sender, EventArgs e) => this.openFilePathCommand.Execute(((Control)sender).Text);

        /// <summary>
        /// Holding Shift when the dialog first appears opens it on the log tab.
        /// </summary>
        private void AboutBox_Shown(object sender, EventArgs e)
        {
            if((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                this.ShowLogfile();
            }
        }

        /// <summary>
        /// For text longer than 2 characters, the last character is selected and scrolled into
        /// view, then the caret moves past it with nothing selected. For example, with 500
        /// characters, index 499 is selected, the view scrolls, and the caret ends at 500.
        /// </summary>
        private void ShowLogfile()
        {
            this.tabControlAboutBox.SelectedTabPage = this.tabLogFile;

            if(this.textLogFile.Text.Length > 2)
            {
                this.textLogFile.Focus();
                this.textLogFile.SelectionStart = this.textLogFile.Text.Length - 1;
                this.textLogFile.SelectionLength = 1;
                this.textLogFile.ScrollToCaret();
                this.textLogFile.SelectionStart = this.textLogFile.Text.Length;
            }
        }

        private void simpleButtonClearLog_Click(object sender, EventArgs e)
        {
            // The file is cleared first so that the following reload shows the emptied log.
            DebugHelper.ClearLogFile();

            this.ReloadLogFile();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose call, not from a finalizer.
            if(disposing && this.components is not null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.buttonOK = new SimpleButton();
            this.labelReleaseDateTime = new LabelControl();
            this.label7 = new LabelControl();
            this.labelVersion = new LabelControl();
            this.tabControlAboutBox = new XtraTabControl();
            this.tabVersion = new XtraTabPage();
            this.panelImage = new PanelControl();
            this.tabSupportInfo = new XtraTabPage();
            this.groupBoxSystemInfo = new GroupControl();
            this.labelCPUCores = new LabelControl();
            this.labelUpdateLocation = new LabelControl();
            this.label27 = new LabelControl();
            this.labelActivationUri = new LabelControl();
            this.label18 = new LabelControl();
            this.labelNetworkDeployed = new LabelControl();
            this.labelSession = new LabelControl();
            this.buttonCopyToClipboard = new SimpleButton();
            this.labelConfigPath = new LabelControl();
            this.labelDataPath = new LabelControl();
            this.labelApplicationPath = new LabelControl();
            this.labelCurrentUICulture = new LabelControl();
            this.labelCurrentCulture = new LabelControl();
            this.labelOSLanguage = new LabelControl();
            this.labelProcessor = new LabelControl();
            this.labelRAM = new LabelControl();
            this.labelOS = new LabelControl();
            this.groupBoxLicenseInfo = new GroupControl();
            this.labelLicenseName2 = new LabelControl();
            this.labelLicenseType = new LabelControl();
            this.labelLicensedFor = new LabelControl();
            this.labelMaxVersion = new LabelControl();
            this.labelLicenseVersion = new LabelControl();
            this.labelMinVersion = new LabelControl();
            this.labelCompany = new LabelControl();
            this.labelContact = new LabelControl();
            this.labelLicenseName3 = new LabelControl();
            this.labelLicenseName1 = new LabelControl();
            this.buttonInstallLicense = new SimpleButton();
            this.tabCredits = new XtraTabPage();
            this.richTextBoxLicense = new RichEditControl();
            this.tabLogFile = new XtraTabPage();
            this.labelLogfilePath = new LabelControl();
            this.label25 = new LabelControl();
            this.simpleButtonClearLog = new SimpleButton();
            this.label9 = new LabelControl();
            this.comboBoxLogLevel = new ComboBoxEdit();
            this.textLogFile = new MemoEdit();
            this.tabPageCredits = new XtraTabPage();
            this.richTextBoxCredits = new RichEditControl();
            this.label2 = new LabelControl();
            this.labelDatabaseVersion = new LabelControl();
            this.labelDatabase = new LabelControl();
            this.label20 = new LabelControl();
            this.label22 = new LabelControl();
            var label21 = new LabelControl();
            var label24 = new LabelControl();
            var label23 = new LabelControl();
            var label19 = new LabelControl();
            var label10 = new LabelControl();
            var label6 = new LabelControl();
            var label3 = new LabelControl();
            var label4 = new LabelControl();
            var label5 = new LabelControl();
            var label11 = new LabelControl();
            var label16 = new LabelControl();
            var label14 = new LabelControl();
            var label55 = new LabelControl();
            var label56 = new LabelControl();
            var label8 = new LabelControl();
            var label15 = new LabelControl();
            var label12 = new LabelControl();
            var label17 = new LabelControl();
            var label13 = new LabelControl();
            var labelControl1 = new LabelControl();
            var labelControl2 = new LabelControl();
            var labelControl3 = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAboutBox)).BeginInit();
            this.tabControlAboutBox.SuspendLayout();
            this.tabVersion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelImage)).BeginInit();
            this.tabSupportInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSystemInfo)).BeginInit();
            this.groupBoxSystemInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLicenseInfo)).BeginInit();
            this.groupBoxLicenseInfo.SuspendLayout();
            this.tabCredits.SuspendLayout();
            this.tabLogFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLogLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textLogFile.Properties)).BeginInit();
            this.tabPageCredits.SuspendLayout();
            this.SuspendLayout();
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label21.Appearance.Font")));
            label21.Appearance.Options.UseFont = true;
            label21.Name = "label21";
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label24.Appearance.Font")));
            label24.Appearance.Options.UseFont = true;
            label24.Name = "label24";
            // 
            // label23
            // 
            resources.ApplyResources(label23, "label23");
            label23.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label23.Appearance.Font")));
            label23.Appearance.Options.UseFont = true;
            label23.Name = "label23";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label19.Appearance.Font")));
            label19.Appearance.Options.UseFont = true;
            label19.Name = "label19";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label10.Appearance.Font")));
            label10.Appearance.Options.UseFont = true;
            label10.Name = "label10";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label6.Appearance.Font")));
            label6.Appearance.Options.UseFont = true;
            label6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
            label3.Appearance.Options.UseFont = true;
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label4.Appearance.Font")));
            label4.Appearance.Options.UseFont = true;
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
            label5.Appearance.Options.UseFont = true;
            label5.Name = "label5";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label11.Appearance.Font")));
            label11.Appearance.Options.UseFont = true;
            label11.Name = "label11";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label16.Appearance.Font")));
            label16.Appearance.Options.UseFont = true;
            label16.Name = "label16";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label14.Appearance.Font")));
            label14.Appearance.Options.UseFont = true;
            label14.Name = "label14";
            // 
            // label55
            // 
            resources.ApplyResources(label55, "label55");
            label55.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label55.Appearance.Font")));
            label55.Appearance.Options.UseFont = true;
            label55.Name = "label55";
            // 
            // label56
            // 
            resources.ApplyResources(label56, "label56");
            label56.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label56.Appearance.Font")));
            label56.Appearance.Options.UseFont = true;
            label56.Name = "label56";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label8.Appearance.Font")));
            label8.Appearance.Options.UseFont = true;
            label8.Name = "label8";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label15.Appearance.Font")));
            label15.Appearance.Options.UseFont = true;
            label15.Name = "label15";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label12.Appearance.Font")));
            label12.Appearance.Options.UseFont = true;
            label12.Name = "label12";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label17.Appearance.Font")));
            label17.Appearance.Options.UseFont = true;
            label17.Name = "label17";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label13.Appearance.Font")));
            label13.Appearance.Options.UseFont = true;
            label13.Appearance.Options.UseTextOptions = true;
            label13.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            label13.Name = "label13";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl2.Appearance.Font")));
            labelControl2.Appearance.Options.UseFont = true;
            labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl3.Appearance.Font")));
            labelControl3.Appearance.Options.UseFont = true;
            labelControl3.Name = "labelControl3";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelReleaseDateTime
            // 
            resources.ApplyResources(this.labelReleaseDateTime, "labelReleaseDateTime");
            this.labelReleaseDateTime.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelReleaseDateTime.Appearance.BackColor")));
            this.labelReleaseDateTime.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelReleaseDateTime.Appearance.Font")));
            this.labelReleaseDateTime.Appearance.Options.UseBackColor = true;
            this.labelReleaseDateTime.Appearance.Options.UseFont = true;
            this.labelReleaseDateTime.Name = "labelReleaseDateTime";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("label7.Appearance.BackColor")));
            this.label7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label7.Appearance.Font")));
            this.label7.Appearance.Options.UseBackColor = true;
            this.label7.Appearance.Options.UseFont = true;
            this.label7.Name = "label7";
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelVersion.Appearance.BackColor")));
            this.labelVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelVersion.Appearance.Font")));
            this.labelVersion.Appearance.Options.UseBackColor = true;
            this.labelVersion.Appearance.Options.UseFont = true;
            this.labelVersion.Name = "labelVersion";
            // 
            // tabControlAboutBox
            // 
            resources.ApplyResources(this.tabControlAboutBox, "tabControlAboutBox");
            this.tabControlAboutBox.Name = "tabControlAboutBox";
            this.tabControlAboutBox.SelectedTabPage = this.tabVersion;
            this.tabControlAboutBox.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabVersion,
            this.tabSupportInfo,
            this.tabCredits,
            this.tabLogFile,
            this.tabPageCredits});
            // 
            // tabVersion
            // 
            resources.ApplyResources(this.tabVersion, "tabVersion");
            this.tabVersion.Controls.Add(this.panelImage);
            this.tabVersion.Name = "tabVersion";
            // 
            // panelImage
            // 
            resources.ApplyResources(this.panelImage, "panelImage");
            this.panelImage.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelImage.Appearance.BackColor")));
            this.panelImage.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("panelImage.Appearance.BackColor2")));
            this.panelImage.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("panelImage.Appearance.BorderColor")));
            this.panelImage.Appearance.Options.UseBackColor = true;
            this.panelImage.Appearance.Options.UseBorderColor = true;
            this.panelImage.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panelImage.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelImage.Name = "panelImage";
            // 
            // tabSupportInfo
            // 
            resources.ApplyResources(this.tabSupportInfo, "tabSupportInfo");
            this.tabSupportInfo.Controls.Add(this.groupBoxSystemInfo);
            this.tabSupportInfo.Controls.Add(this.groupBoxLicenseInfo);
            this.tabSupportInfo.Name = "tabSupportInfo";
            // 
            // groupBoxSystemInfo
            // 
            resources.ApplyResources(this.groupBoxSystemInfo, "groupBoxSystemInfo");
            this.groupBoxSystemInfo.Controls.Add(this.labelCPUCores);
            this.groupBoxSystemInfo.Controls.Add(this.labelUpdateLocation);
            this.groupBoxSystemInfo.Controls.Add(this.label27);
            this.groupBoxSystemInfo.Controls.Add(this.labelActivationUri);
            this.groupBoxSystemInfo.Controls.Add(this.label18);
            this.groupBoxSystemInfo.Controls.Add(this.labelNetworkDeployed);
            this.groupBoxSystemInfo.Controls.Add(label13);
            this.groupBoxSystemInfo.Controls.Add(this.labelSession);
            this.groupBoxSystemInfo.Controls.Add(label17);
            this.groupBoxSystemInfo.Controls.Add(label14);
            this.groupBoxSystemInfo.Controls.Add(this.buttonCopyToClipboard);
            this.groupBoxSystemInfo.Controls.Add(label21);
            this.groupBoxSystemInfo.Controls.Add(this.labelConfigPath);
            this.groupBoxSystemInfo.Controls.Add(label24);
            this.groupBoxSystemInfo.Controls.Add(this.labelDataPath);
            this.groupBoxSystemInfo.Controls.Add(label23);
            this.groupBoxSystemInfo.Controls.Add(this.labelApplicationPath);
            this.groupBoxSystemInfo.Controls.Add(this.labelCurrentUICulture);
            this.groupBoxSystemInfo.Controls.Add(label19);
            this.groupBoxSystemInfo.Controls.Add(this.labelCurrentCulture);
            this.groupBoxSystemInfo.Controls.Add(label10);
            this.groupBoxSystemInfo.Controls.Add(this.labelOSLanguage);
            this.groupBoxSystemInfo.Controls.Add(this.labelProcessor);
            this.groupBoxSystemInfo.Controls.Add(this.labelRAM);
            this.groupBoxSystemInfo.Controls.Add(this.labelOS);
            this.groupBoxSystemInfo.Controls.Add(label6);
            this.groupBoxSystemInfo.Controls.Add(label3);
            this.groupBoxSystemInfo.Controls.Add(label4);
            this.groupBoxSystemInfo.Controls.Add(label5);
            this.groupBoxSystemInfo.Name = "groupBoxSystemInfo";
            // 
            // labelCPUCores
            // 
            resources.ApplyResources(this.labelCPUCores, "labelCPUCores");
            this.labelCPUCores.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCPUCores.Appearance.Font")));
            this.labelCPUCores.Appearance.Options.UseFont = true;
            this.labelCPUCores.Name = "labelCPUCores";
            // 
            // labelUpdateLocation
            // 
            resources.ApplyResources(this.labelUpdateLocation, "labelUpdateLocation");
            this.labelUpdateLocation.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelUpdateLocation.Appearance.Font")));
            this.labelUpdateLocation.Appearance.Options.UseFont = true;
            this.labelUpdateLocation.Name = "labelUpdateLocation";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label27.Appearance.Font")));
            this.label27.Appearance.Options.UseFont = true;
            this.label27.Name = "label27";
            // 
            // labelActivationUri
            // 
            resources.ApplyResources(this.labelActivationUri, "labelActivationUri");
            this.labelActivationUri.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelActivationUri.Appearance.Font")));
            this.labelActivationUri.Appearance.Options.UseFont = true;
            this.labelActivationUri.Name = "labelActivationUri";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label18.Appearance.Font")));
            this.label18.Appearance.Options.UseFont = true;
            this.label18.Name = "label18";
            // 
            // labelNetworkDeployed
            // 
            resources.ApplyResources(this.labelNetworkDeployed, "labelNetworkDeployed");
            this.labelNetworkDeployed.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelNetworkDeployed.Appearance.Font")));
            this.labelNetworkDeployed.Appearance.Options.UseFont = true;
            this.labelNetworkDeployed.Name = "labelNetworkDeployed";
            // 
            // labelSession
            // 
            resources.ApplyResources(this.labelSession, "labelSession");
            this.labelSession.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelSession.Appearance.Font")));
            this.labelSession.Appearance.Options.UseFont = true;
            this.labelSession.Name = "labelSession";
            // 
            // buttonCopyToClipboard
            // 
            resources.ApplyResources(this.buttonCopyToClipboard, "buttonCopyToClipboard");
            this.buttonCopyToClipboard.Name = "buttonCopyToClipboard";
            this.buttonCopyToClipboard.Click += new System.EventHandler(this.buttonCopyToClipboard_Click);
            // 
            // labelConfigPath
            // 
            resources.ApplyResources(this.labelConfigPath, "labelConfigPath");
            this.labelConfigPath.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelConfigPath.Appearance.Font")));
            this.labelConfigPath.Appearance.Options.UseFont = true;
            this.labelConfigPath.Appearance.Options.UseTextOptions = true;
            this.labelConfigPath.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelConfigPath.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelConfigPath.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelConfigPath.Name = "labelConfigPath";
            this.labelConfigPath.DoubleClick += new System.EventHandler(this.LabelPath_DoubleClick);
            // 
            // labelDataPath
            // 
            resources.ApplyResources(this.labelDataPath, "labelDataPath");
            this.labelDataPath.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelDataPath.Appearance.Font")));
            this.labelDataPath.Appearance.Options.UseFont = true;
            this.labelDataPath.Appearance.Options.UseTextOptions = true;
            this.labelDataPath.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelDataPath.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelDataPath.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelDataPath.Name = "labelDataPath";
            this.labelDataPath.DoubleClick += new System.EventHandler(this.LabelPath_DoubleClick);
            // 
            // labelApplicationPath
            // 
            resources.ApplyResources(this.labelApplicationPath, "labelApplicationPath");
            this.labelApplicationPath.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelApplicationPath.Appearance.Font")));
            this.labelApplicationPath.Appearance.Options.UseFont = true;
            this.labelApplicationPath.Appearance.Options.UseTextOptions = true;
            this.labelApplicationPath.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelApplicationPath.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelApplicationPath.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelApplicationPath.Name = "labelApplicationPath";
            this.labelApplicationPath.DoubleClick += new System.EventHandler(this.LabelPath_DoubleClick);
            // 
            // labelCurrentUICulture
            // 
            resources.ApplyResources(this.labelCurrentUICulture, "labelCurrentUICulture");
            this.labelCurrentUICulture.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCurrentUICulture.Appearance.Font")));
            this.labelCurrentUICulture.Appearance.Options.UseFont = true;
            this.labelCurrentUICulture.Name = "labelCurrentUICulture";
            // 
            // labelCurrentCulture
            // 
            resources.ApplyResources(this.labelCurrentCulture, "labelCurrentCulture");
            this.labelCurrentCulture.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCurrentCulture.Appearance.Font")));
            this.labelCurrentCulture.Appearance.Options.UseFont = true;
            this.labelCurrentCulture.Name = "labelCurrentCulture";
            // 
            // labelOSLanguage
            // 
            resources.ApplyResources(this.labelOSLanguage, "labelOSLanguage");
            this.labelOSLanguage.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelOSLanguage.Appearance.Font")));
            this.labelOSLanguage.Appearance.Options.UseFont = true;
            this.labelOSLanguage.Name = "labelOSLanguage";
            // 
            // labelProcessor
            // 
            resources.ApplyResources(this.labelProcessor, "labelProcessor");
            this.labelProcessor.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelProcessor.Appearance.Font")));
            this.labelProcessor.Appearance.Options.UseFont = true;
            this.labelProcessor.Name = "labelProcessor";
            // 
            // labelRAM
            // 
            resources.ApplyResources(this.labelRAM, "labelRAM");
            this.labelRAM.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRAM.Appearance.Font")));
            this.labelRAM.Appearance.Options.UseFont = true;
            this.labelRAM.Name = "labelRAM";
            // 
            // labelOS
            // 
            resources.ApplyResources(this.labelOS, "labelOS");
            this.labelOS.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelOS.Appearance.Font")));
            this.labelOS.Appearance.Options.UseFont = true;
            this.labelOS.Name = "labelOS";
            // 
            // groupBoxLicenseInfo
            // 
            resources.ApplyResources(this.groupBoxLicenseInfo, "groupBoxLicenseInfo");
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicenseName2);
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicenseType);
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicensedFor);
            this.groupBoxLicenseInfo.Controls.Add(labelControl2);
            this.groupBoxLicenseInfo.Controls.Add(labelControl1);
            this.groupBoxLicenseInfo.Controls.Add(this.labelMaxVersion);
            this.groupBoxLicenseInfo.Controls.Add(label12);
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicenseVersion);
            this.groupBoxLicenseInfo.Controls.Add(label15);
            this.groupBoxLicenseInfo.Controls.Add(label8);
            this.groupBoxLicenseInfo.Controls.Add(this.labelMinVersion);
            this.groupBoxLicenseInfo.Controls.Add(label56);
            this.groupBoxLicenseInfo.Controls.Add(this.labelCompany);
            this.groupBoxLicenseInfo.Controls.Add(label55);
            this.groupBoxLicenseInfo.Controls.Add(this.labelContact);
            this.groupBoxLicenseInfo.Controls.Add(labelControl3);
            this.groupBoxLicenseInfo.Controls.Add(label16);
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicenseName3);
            this.groupBoxLicenseInfo.Controls.Add(label11);
            this.groupBoxLicenseInfo.Controls.Add(this.labelLicenseName1);
            this.groupBoxLicenseInfo.Controls.Add(this.buttonInstallLicense);
            this.groupBoxLicenseInfo.Name = "groupBoxLicenseInfo";
            // 
            // labelLicenseName2
            // 
            resources.ApplyResources(this.labelLicenseName2, "labelLicenseName2");
            this.labelLicenseName2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicenseName2.Appearance.Font")));
            this.labelLicenseName2.Appearance.Options.UseFont = true;
            this.labelLicenseName2.Appearance.Options.UseTextOptions = true;
            this.labelLicenseName2.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelLicenseName2.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelLicenseName2.Name = "labelLicenseName2";
            // 
            // labelLicenseType
            // 
            resources.ApplyResources(this.labelLicenseType, "labelLicenseType");
            this.labelLicenseType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicenseType.Appearance.Font")));
            this.labelLicenseType.Appearance.Options.UseFont = true;
            this.labelLicenseType.Name = "labelLicenseType";
            // 
            // labelLicensedFor
            // 
            resources.ApplyResources(this.labelLicensedFor, "labelLicensedFor");
            this.labelLicensedFor.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicensedFor.Appearance.Font")));
            this.labelLicensedFor.Appearance.Options.UseFont = true;
            this.labelLicensedFor.Name = "labelLicensedFor";
            // 
            // labelMaxVersion
            // 
            resources.ApplyResources(this.labelMaxVersion, "labelMaxVersion");
            this.labelMaxVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelMaxVersion.Appearance.Font")));
            this.labelMaxVersion.Appearance.Options.UseFont = true;
            this.labelMaxVersion.Name = "labelMaxVersion";
            // 
            // labelLicenseVersion
            // 
            resources.ApplyResources(this.labelLicenseVersion, "labelLicenseVersion");
            this.labelLicenseVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicenseVersion.Appearance.Font")));
            this.labelLicenseVersion.Appearance.Options.UseFont = true;
            this.labelLicenseVersion.Name = "labelLicenseVersion";
            // 
            // labelMinVersion
            // 
            resources.ApplyResources(this.labelMinVersion, "labelMinVersion");
            this.labelMinVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelMinVersion.Appearance.Font")));
            this.labelMinVersion.Appearance.Options.UseFont = true;
            this.labelMinVersion.Name = "labelMinVersion";
            // 
            // labelCompany
            // 
            resources.ApplyResources(this.labelCompany, "labelCompany");
            this.labelCompany.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelCompany.Appearance.Font")));
            this.labelCompany.Appearance.Options.UseFont = true;
            this.labelCompany.Name = "labelCompany";
            // 
            // labelContact
            // 
            resources.ApplyResources(this.labelContact, "labelContact");
            this.labelContact.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelContact.Appearance.Font")));
            this.labelContact.Appearance.Options.UseFont = true;
            this.labelContact.Name = "labelContact";
            // 
            // labelLicenseName3
            // 
            resources.ApplyResources(this.labelLicenseName3, "labelLicenseName3");
            this.labelLicenseName3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicenseName3.Appearance.Font")));
            this.labelLicenseName3.Appearance.Options.UseFont = true;
            this.labelLicenseName3.Appearance.Options.UseTextOptions = true;
            this.labelLicenseName3.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelLicenseName3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelLicenseName3.Name = "labelLicenseName3";
            // 
            // labelLicenseName1
            // 
            resources.ApplyResources(this.labelLicenseName1, "labelLicenseName1");
            this.labelLicenseName1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelLicenseName1.Appearance.Font")));
            this.labelLicenseName1.Appearance.Options.UseFont = true;
            this.labelLicenseName1.Appearance.Options.UseTextOptions = true;
            this.labelLicenseName1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelLicenseName1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelLicenseName1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelLicenseName1.Name = "labelLicenseName1";
            // 
            // buttonInstallLicense
            // 
            resources.ApplyResources(this.buttonInstallLicense, "buttonInstallLicense");
            this.buttonInstallLicense.Name = "buttonInstallLicense";
            this.buttonInstallLicense.Click += new System.EventHandler(this.buttonInstallLicense_Click);
            // 
            // tabCredits
            // 
            this.tabCredits.Controls.Add(this.richTextBoxLicense);
            this.tabCredits.Name = "tabCredits";
            resources.ApplyResources(this.tabCredits, "tabCredits");
            // 
            // richTextBoxLicense
            // 
            this.richTextBoxLicense.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            resources.ApplyResources(this.richTextBoxLicense, "richTextBoxLicense");
            this.richTextBoxLicense.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.richTextBoxLicense.Name = "richTextBoxLicense";
            this.richTextBoxLicense.Options.DocumentSaveOptions.CurrentFormat = DevExpress.XtraRichEdit.DocumentFormat.PlainText;
            this.richTextBoxLicense.ReadOnly = true;
            this.richTextBoxLicense.Views.SimpleView.Padding = new DevExpress.Portable.PortablePadding(1, 1, 1, 0);
            // 
            // tabLogFile
            // 
            this.tabLogFile.Controls.Add(this.labelLogfilePath);
            this.tabLogFile.Controls.Add(this.label25);
            this.tabLogFile.Controls.Add(this.simpleButtonClearLog);
            this.tabLogFile.Controls.Add(this.label9);
            this.tabLogFile.Controls.Add(this.comboBoxLogLevel);
            this.tabLogFile.Controls.Add(this.textLogFile);
            this.tabLogFile.Name = "tabLogFile";
            resources.ApplyResources(this.tabLogFile, "tabLogFile");
            // 
            // labelLogfilePath
            // 
            resources.ApplyResources(this.labelLogfilePath, "labelLogfilePath");
            this.labelLogfilePath.Name = "labelLogfilePath";
            this.labelLogfilePath.DoubleClick += new System.EventHandler(this.LabelPath_DoubleClick);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // simpleButtonClearLog
            // 
            resources.ApplyResources(this.simpleButtonClearLog, "simpleButtonClearLog");
            this.simpleButtonClearLog.Name = "simpleButtonClearLog";
            this.simpleButtonClearLog.Click += new System.EventHandler(this.simpleButtonClearLog_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBoxLogLevel
            // 
            resources.ApplyResources(this.comboBoxLogLevel, "comboBoxLogLevel");
            this.comboBoxLogLevel.Name = "comboBoxLogLevel";
            this.comboBoxLogLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLogLevel.Properties.Buttons"))))});
            this.comboBoxLogLevel.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogLevel_SelectedIndexChanged);
            // 
            // textLogFile
            // 
            resources.ApplyResources(this.textLogFile, "textLogFile");
            this.textLogFile.Name = "textLogFile";
            this.textLogFile.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("textLogFile.Properties.Appearance.BackColor")));
            this.textLogFile.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textLogFile.Properties.Appearance.Font")));
            this.textLogFile.Properties.Appearance.Options.UseBackColor = true;
            this.textLogFile.Properties.Appearance.Options.UseFont = true;
            this.textLogFile.Properties.ReadOnly = true;
            // 
            // tabPageCredits
            // 
            this.tabPageCredits.Controls.Add(this.richTextBoxCredits);
            this.tabPageCredits.Name = "tabPageCredits";
            resources.ApplyResources(this.tabPageCredits, "tabPageCredits");
            // 
            // richTextBoxCredits
            // 
            resources.ApplyResources(this.richTextBoxCredits, "richTextBoxCredits");
            this.richTextBoxCredits.Name = "richTextBoxCredits";
            this.richTextBoxCredits.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("label2.Appearance.BackColor")));
            this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
            this.label2.Appearance.Options.UseBackColor = true;
            this.label2.Appearance.Options.UseFont = true;
            this.label2.Name = "label2";
            // 
            // labelDatabaseVersion
            // 
            resources.ApplyResources(this.labelDatabaseVersion, "labelDatabaseVersion");
            this.labelDatabaseVersion.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelDatabaseVersion.Appearance.BackColor")));
            this.labelDatabaseVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelDatabaseVersion.Appearance.Font")));
            this.labelDatabaseVersion.Appearance.Options.UseBackColor = true;
            this.labelDatabaseVersion.Appearance.Options.UseFont = true;
            this.labelDatabaseVersion.Name = "labelDatabaseVersion";
            // 
            // labelDatabase
            // 
            resources.ApplyResources(this.labelDatabase, "labelDatabase");
            this.labelDatabase.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("labelDatabase.Appearance.BackColor")));
            this.labelDatabase.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelDatabase.Appearance.Font")));
            this.labelDatabase.Appearance.Options.UseBackColor = true;
            this.labelDatabase.Appearance.Options.UseFont = true;
            this.labelDatabase.Name = "labelDatabase";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("label20.Appearance.BackColor")));
            this.label20.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label20.Appearance.Font")));
            this.label20.Appearance.Options.UseBackColor = true;
            this.label20.Appearance.Options.UseFont = true;
            this.label20.Name = "label20";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("label22.Appearance.BackColor")));
            this.label22.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label22.Appearance.Font")));
            this.label22.Appearance.Options.UseBackColor = true;
            this.label22.Appearance.Options.UseFont = true;
            this.label22.Name = "label22";
            // 
            // AboutBox
            // 
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelDatabaseVersion);
            this.Controls.Add(this.labelDatabase);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.labelReleaseDateTime);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.tabControlAboutBox);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label2);
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Shown += new System.EventHandler(this.AboutBox_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlAboutBox)).EndInit();
            this.tabControlAboutBox.ResumeLayout(false);
            this.tabVersion.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelImage)).EndInit();
            this.tabSupportInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxSystemInfo)).EndInit();
            this.groupBoxSystemInfo.ResumeLayout(false);
            this.groupBoxSystemInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxLicenseInfo)).EndInit();
            this.groupBoxLicenseInfo.ResumeLayout(false);
            this.groupBoxLicenseInfo.PerformLayout();
            this.tabCredits.ResumeLayout(false);
            this.tabLogFile.ResumeLayout(false);
            this.tabLogFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLogLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textLogFile.Properties)).EndInit();
            this.tabPageCredits.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
