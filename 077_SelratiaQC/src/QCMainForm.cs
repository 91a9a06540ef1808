/*
 * Runs the editor window for a QC job or QC job template. One shared QcData model goes to every
 * view control, and a NavigationBarManager pairs each bottom-bar button with the view it shows.
 * Assigning BO loads the job, refreshes every view and attaches custom properties to its physical
 * samples; later model changes come back through QcData.OnValueChanged into qcData_OnValueChanged,
 * which picks a partial or a full refresh. The current user's permissions decide which export
 * entries exist, whether views are read-only and which save buttons show. Closing runs DoClose,
 * which may save, discard or keep the form open, and saving either writes in place or goes through
 * SaveToFolder, which asks for a name and folder or uses the job's automatic directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Utils;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Notification;
using Selratia.Controls.UI;
using Selratia.Permissions;
using Selratia.QC.Model;
using Selratia.Ui.Message.Windows;

namespace Selratia.QC
{
    /// <summary>
    /// Overrides BO, ShowDialog and MyShow from BOEditor.
    /// </summary>
    public class QCMainForm : Selratia.Client.UI.BOEditor
    {
        /// <summary>
        /// Set once in the constructor from the current IEnhancedNamePathFactory and asked before
        /// each save whether a naming rule fixes the job's name. Stays null when no object factory
        /// is registered.
        /// </summary>
        private readonly Biz.Interfaces.IEnhancedNamePathHandler namePathHandler;
        /// <summary>
        /// Runs PerformBeforeSaveActions on the job just before either save path writes it. It is
        /// null as well when no object factory is registered.
        /// </summary>
        private readonly Biz.Interfaces.IQcJobBeforeSaveHandler beforeSaveHandler;
        /// <summary>
        /// Fixed ids of the export drop-down entries. The id of the entry the user made default is
        /// stored in QCSettings.ExportButton and read back in the constructor, so these values must
        /// stay stable.
        /// </summary>
        private static readonly Guid MenuIdPrint = new Guid("{E671BEF7-BB4D-4944-845E-8AACD57A79D0}");
        private static readonly Guid MenuIdExport = new Guid("{B6527F61-5171-4f31-A774-FBD23AC97354}");
        private static readonly Guid MenuIdEnterpriseExport = new Guid("{5268AEC8-5390-4a30-8A1A-21C960FA71A3}");
        private static readonly Guid MenuIdReport = new Guid("{F03EB805-A599-4eee-8543-A8C0FBE4F7F9}");
        private static readonly Guid MenuIdReportOption1 = new Guid("{50DCE9A6-18EC-401D-B03A-7A23C81EB1F3}");
        private static readonly Guid MenuIdReportOption2 = new Guid("{C7EB8E19-626E-4927-ABB1-1DB4486B0A2B}");
        private static readonly Guid MenuIdReportFromTemplate = new Guid("{BF366CB6-0240-440D-AC30-EC84DCEDA26D}");

        /// <summary>
        /// The single model shared by every view control. It is created once per form and never
        /// replaced; only the job inside it changes, on BO assignment or when a clone is saved.
        /// </summary>
        private readonly QcData qcData = new QcData();
        /// <summary>
        /// Pairs each navigation button with its view, switches the active view and applies
        /// visibility to the buttons. It is separate from the DevExpress barManager1, which only
        /// lays out the bar.
        /// </summary>
        private readonly NavigationBarManager barManager = new NavigationBarManager();

        /// <summary>
        /// Computed in OnLoad from the job kind and the user's permissions, then pushed to every
        /// view by UpdateVisibility.
        /// </summary>
        private bool readOnly;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonStandard;
        private DevExpress.XtraBars.BarButtonItem barButtonLimits;
        private DevExpress.XtraBars.BarButtonItem barButtonQC;
        private DevExpress.XtraBars.BarButtonItem barButtonProperties;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonAttributes;
        private DevExpress.XtraEditors.PanelControl panelFull;
        private DevExpress.XtraEditors.PanelControl panelTop;
        private DevExpress.XtraEditors.PanelControl panelBottom;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveAs;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.SimpleButton simpleButtonVisibility;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private PassedControl jobPassedControl;
        private DevExpress.XtraBars.BarButtonItem barButtonJobDisplay;
        private SimpleDropDownButton simpleDropDownButtonExport;
        private DevExpress.XtraBars.BarButtonItem barButtonDesign;
        private DevExpress.XtraEditors.TextEdit textEditHistorized;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProviderHistorized;
        private DevExpress.XtraBars.BarButtonItem barButtonItemChangeLog;
        private DesignViewControl designViewControl;
        private Selratia.ChangeLog.ChangeLogControl changeLogControl;
        private LimitsControl limitsControl;
        private QCTabControl qcTabControl;
        private StandardSelectionControl standardSelectionControl;
        private JobDisplayControl jobDisplayControl;
        private JobAttributesControl jobAttributesControl1;
        private QCPropertiesControl qcPropertiesControl;

        public QCMainForm()
        {
            InitializeComponent();

            // Without a registered object factory, construction stops here. The layout exists, but
            // both handler fields stay null, no export entries are added and no view is bound to
            // qcData.
            if (ServiceLocator.ObjectFactory == null)
            {
                return;
            }

            // Both handlers are taken once from their factories and kept for the lifetime of the
            // form.
            var factory = ServiceLocator.ObjectFactory.Create<IEnhancedNamePathFactory>();
            this.namePathHandler = factory.GetCurrentEnhancedNamePathHandler();

            var qcJobBeforeSaveFactory = ServiceLocator.ObjectFactory.Create<IQcJobBeforeSaveHandlerFactory>();
            this.beforeSaveHandler = qcJobBeforeSaveFactory.GetCurrentQcJobBeforeSaveHandler();

            if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.PrintQc))
            {
                simpleDropDownButtonExport.AddMenuItem(MenuIdPrint, Localization.Abstractions.Literals.Instance["PRINT"] + "…", simpleButtonPrint_Click);
            }
            // Export is the only entry added without a permission check. Every other entry needs
            // its own permission.
            simpleDropDownButtonExport.AddMenuItem(MenuIdExport, Localization.Abstractions.Literals.Instance["EXPORT"] + "…", exportButton_Click);
            if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport))
            {
                simpleDropDownButtonExport.AddMenuItem(MenuIdEnterpriseExport, Localization.Abstractions.Literals.Instance["ENTERPRISE_EXPORT"] + "…", enterpriseExportButton_Click);
            }
            if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobReport) ||
                ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport))
            {
                simpleDropDownButtonExport.AddMenuItem(MenuIdReport, Localization.Abstractions.Literals.Instance["REPORT"] + "…", simpleButtonReport_Click);
                // The optional report entries appear only when their stored print settings are
                // active (see AddReportOptionItem).
                AddReportOptionItem(MenuIdReportOption1, UserSettings.Instance.GetPrintSettingsQcReportOption1(SelratiaPersistenceManager.Instance.ConnectionString), simpleButtonReportOption1_Click);
                AddReportOptionItem(MenuIdReportOption2, UserSettings.Instance.GetPrintSettingsQcReportOption2(SelratiaPersistenceManager.Instance.ConnectionString), simpleButtonReportOption2_Click);
            }
            // Report from template needs the template permission and also one of the two job
            // report permissions.
            if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateViewUse))
            {
                if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobReport) ||
                    ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport))
                {
                    simpleDropDownButtonExport.AddMenuItem(MenuIdReportFromTemplate, Localization.Abstractions.Literals.Instance["REPORT_FROM_TEMPLATE"] + "…", simpleButtonReportFromTemplate_Click);
                }
            }

            // Restores the entry the user last made default. The handler attached next writes
            // later changes back.
            simpleDropDownButtonExport.DefaultMenuItemId = UserSettings.Instance.QCSettings.ExportButton;
            simpleDropDownButtonExport.DefaultMenuItemChanged += simpleDropDownButtonExport_DefaultMenuItemChanged;

            // The verdict starts as UNDEFINED and stays that way until a job is loaded and
            // UpdatePassedFailed runs.
            jobPassedControl.Passed = Passed.UNDEFINED;

            // Each view is docked to fill panelTop, where all of them overlap, and is registered
            // with the button that activates it. qcTabControl is the only one registered with true
            // as the last argument.
            jobAttributesControl1.Dock = DockStyle.Fill;
            barManager.Add(barButtonAttributes, jobAttributesControl1, false);
            designViewControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonDesign, designViewControl, false);
            standardSelectionControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonStandard, standardSelectionControl, false);
            limitsControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonLimits, limitsControl, false);
            qcPropertiesControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonProperties, qcPropertiesControl, false);
            jobDisplayControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonJobDisplay, jobDisplayControl, false);
            qcTabControl.Dock = DockStyle.Fill;
            barManager.Add(barButtonQC, qcTabControl, true);
            changeLogControl.Dock = DockStyle.Fill;

            // The change log view is registered only when change logging is on and the user may
            // view it. Otherwise its button is hidden and disabled, and the view never joins the
            // manager's controls.
            if (ColibriStatus.ChangeLogEnabled && ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.ChangeLogView))
            {
                changeLogControl.Visible = true;
                changeLogControl.Enabled = true;
                barButtonItemChangeLog.Enabled = true;
                barButtonItemChangeLog.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barManager.Add(barButtonItemChangeLog, changeLogControl, false);
            }
            else
            {
                changeLogControl.Visible = false;
                changeLogControl.Enabled = false;
                barButtonItemChangeLog.Enabled = false;
                barButtonItemChangeLog.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }

            // All views get the same instance, so an edit made in one view reaches the others
            // through the shared model.
            standardSelectionControl.QCData = qcData;
            qcTabControl.QCData = qcData;
            qcPropertiesControl.QCData = qcData;
            jobAttributesControl1.QCData = qcData;
            jobDisplayControl.QCData = qcData;
            limitsControl.QCData = qcData;
            designViewControl.QCData = qcData;

            // Attributes is the first view shown. Assigning a job that is not a template later
            // switches to the QC tab.
            barManager.Activate(jobAttributesControl1);

            // From here on, every change qcData announces is routed through qcData_OnValueChanged.
            qcData.OnValueChanged += qcData_OnValueChanged;
            Icon = Images.ImageLoader.Instance.GetQualityControlIcon();

            this.FormClosing += this.QCMainForm_FormClosing;

            // KeyPreview lets the form receive key presses before the focused control, so
            // HandleKeyEvent sees them whichever view has focus.
            KeyPreview = true;
            KeyDown += QCMainForm_KeyDown;


            // Display options start from the user's stored QC settings. Paging starts at page 1,
            // and the date filter starts switched off with no range.
            QCSettings qSettings = UserSettings.Instance.GetQCSettings();
            qcData.ShowOnlyLastSample = qSettings.ShowOnlyLastSample;
            qcData.ShowInactiveSamples = qSettings.ShowInactiveSamples;
            qcData.ResultPage = 1;

            //filter by date
            qcData.FilterDateTime = false;
            qcData.FromDate = null;
            qcData.ToDate = null;
        }

        /// <summary>
        /// Adds a report entry labelled with the settings' name; for example, the name "Short"
        /// yields the REPORT literal followed by " Short…". Inactive settings add no entry.
        /// </summary>
        private void AddReportOptionItem(Guid menuIdReportOption, PrintSettings printSettings, Selratia.Controls.UI.SimpleDropDownButton.ButtonPressedEventHandler eventHandler)
        {
            if (printSettings.Active)
            {
                simpleDropDownButtonExport.AddMenuItem(menuIdReportOption, Localization.Abstractions.Literals.Instance["REPORT"]
                    + " " + printSettings.Name + "…", eventHandler);
            }
        }


        /// <summary>
        /// ShowDialog and MyShow only let the form be shown once a BO is set, so qcData.Job is
        /// available when this runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                // If Alt is held while the form opens and the user has template write permission,
                // the stored visibility settings are ignored for this session.
                // UpdateNavigationButtonVisibility and ViewVisibility then show every button and
                // control.
                var ms = ModifierKeys;

                if ((ms & Keys.Alt) != 0)
                {
                    if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW))
                    {
                        qcData.IgnoreVisibility = true;
                    }
                }

                // Templates are editable with template write permission, or, for the default QC
                // template only, with EditDefaultQcTemplateAllowed. Ordinary jobs are editable
                // with JobEdit.
                if (qcData.Job.IsTemplate)
                {
                    if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW))
                    {
                        readOnly = false;
                    }
                    else
                    {
                        if (qcData.Job.IsDefaultQCTemplate && ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.EditDefaultQcTemplateAllowed))
                        {
                            // Allows to edit visibilities only for default QC method, but not save them
                            readOnly = false;
                        }
                        else
                        {
                            readOnly = true;
                        }

                    }
                }
                else
                {
                    readOnly = !ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobEdit);
                }

                // Pushes the newly computed readOnly to all views before base.OnLoad raises the
                // Load event.
                UpdateVisibility();
            }

            base.OnLoad(e);
        }

        /// <summary>Updates the visibility settings</summary>
        public void UpdateVisibility()
        {
            // Navigation buttons are refreshed first, then readOnly is set on every registered
            // view. Each registered view must implement IReadOnly, or the cast below throws.
            barManager.UpdateVisibility();
            UpdateNavigationButtonVisibility();
            foreach (var navigationBarControl in barManager.AllNavigationBarControls)
            {
                var readOnlyControl = (IReadOnly)navigationBarControl;
                readOnlyControl.ReadOnly = readOnly;
                // The QC tab is reopened for users with JobEdit or JobQc, even when readOnly is
                // true. QC work can therefore continue in a job that is otherwise locked.
                if (readOnlyControl is QCTabControl qcTabControl)
                {
                    if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobEdit) || ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobQc))
                    {
                        qcTabControl.ReadOnly = false;
                    }
                }
            }

            if (qcData.Job != null)
            {
                // For templates, Save As needs template write permission and is hidden for the
                // default QC template. Save and Visibility also appear on the default QC template
                // for users with EditDefaultQcTemplateAllowed. For jobs, each button follows its
                // own permission.
                if (qcData.Job.IsTemplate)
                {
                    simpleButtonSaveAs.Visible = !qcData.Job.IsDefaultQCTemplate &&
                        ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW);
                    simpleButtonVisibility.Visible = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW) || (qcData.Job.IsDefaultQCTemplate
                        && ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.EditDefaultQcTemplateAllowed));
                    simpleButtonSave.Visible = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.QcTemplateW) || (qcData.Job.IsDefaultQCTemplate
                        && ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.EditDefaultQcTemplateAllowed));
                }
                else
                {
                    simpleButtonSaveAs.Visible = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.CloneQcJob);
                    simpleButtonVisibility.Visible = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobEditVisibility);
                    simpleButtonSave.Visible = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobEdit) || ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.JobQc);
                }
                // Export, print and report entries are offered for jobs only, never for templates.
                simpleDropDownButtonExport.Visible = qcData.Job != null && !qcData.Job.IsTemplate;
            }
        }

        private void UpdateNavigationButtonVisibility()
        {
            // Template buttons are left untouched. For jobs, IgnoreVisibility shows every button;
            // otherwise the job's visibility table decides each button separately.
            if (!qcData.Job.IsTemplate)
            {
                var buttons = barManager.AllButtons;
                if (qcData.IgnoreVisibility)
                {
                    foreach (var button in buttons)
                    {
                        button.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    }
                    return;
                }

                foreach (var button in buttons)
                {
                    //do not display buttons not contained in visibility standarddataset
                    Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl.ApplyDataTableToButton(qcData.Job.BlobQCJobDS.Visibility, button);
                }


            }
        }

        /// <summary>
        /// Forwards every key press to the navigation manager.
        /// </summary>
        private void QCMainForm_KeyDown(object sender, KeyEventArgs e)
        {
            barManager.HandleKeyEvent(e);
        }

        private void QCMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A false result from DoClose cancels the close and keeps the form open.
            if (DoClose() == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Unhooks the handlers attached in the constructor before the base class disposes the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (qcData != null)
                {
                    qcData.OnValueChanged -= qcData_OnValueChanged;
                }
                if (simpleDropDownButtonExport != null)
                {
                    simpleDropDownButtonExport.DefaultMenuItemChanged -= simpleDropDownButtonExport_DefaultMenuItemChanged;
                }
                KeyDown -= QCMainForm_KeyDown;
                FormClosing -= QCMainForm_FormClosing;

            }

            base.Dispose(disposing);
        }


        /// <summary>This method gets called when the form is closing</summary>
        /// <returns>Whether the form can be closed</returns>
        private bool DoClose()
        {
            // Ends any open grid edit first, so its value reaches the model before NeedSaving is
            // read.
            if (qcTabControl != null)
            {
                qcTabControl.CloseAllGridEditors();
            }
            bool d_saving = qcData.NeedSaving;
            // attributesValid holds true when the attributes view reports invalid input. That
            // case, like pending model changes or job property changes, leads to the save
            // question.
            bool attributesValid = jobAttributesControl1.IsValid() == false;
            bool propertiesChanged = qcData.Job?.HasPropertyChanges() == true;


            // Yes falls through to the save steps below, No discards the changes and closes, and
            // Cancel keeps the form open. With nothing changed, the job is reloaded and the form
            // closes.
            if (d_saving || attributesValid || propertiesChanged)
            {
                DialogResult dr = MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("SAVE_DATA", "SAVE");
                if (dr == DialogResult.Yes)
                {
                    //Save
                }
                else if (dr == DialogResult.No)
                {
                    //loose data
                    // Releases the lock
                    qcData.RemoveFromCache();
                    // Cleared so that nothing later treats the discarded edits as still pending.
                    qcData.NeedSaving = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                //no data changed - release lock
                qcData.Reload();
                return true;
            }


            // Invalid attributes block the save: the attributes view is shown and the form stays
            // open.
            if (jobAttributesControl1.IsValid() == false)
            {
                barManager.Activate(jobAttributesControl1);
                return false;
            }

            // A new job that is not the default QC template still needs a name and a folder, so
            // Save asks for them. Everything else is saved in place.
            if (qcData.Job != null && !qcData.Job.IsDefaultQCTemplate && qcData.Job.IsNew) // only allow saving of defaultqctemplate blob
            {

                bool keepData;
                bool reloadNeeded;
                Save(out keepData, out reloadNeeded);
                // Save sets reloadNeeded to false only when the user cancelled its dialog. In that
                // case keepData alone decides whether the form closes.
                if (!reloadNeeded) // if the user aborted the save no data must be loaded again
                {
                    return keepData;
                }

            }
            else
            {
                qcData.Save();
            }

            // Releases the lock
            qcData.Reload();
            // After a successful save, the job is reloaded and the model cleared before the form
            // closes.
            qcData.Clear();

            return true;
        }


        /// <summary>
        /// Templates are browsed as QC methods and jobs as QC jobs. The job's current name is
        /// always prefilled, replacing any ItemName set earlier by the caller.
        /// </summary>
        private DialogResult ShowSaveAsDialog(Selratia.DataBrowser.SelectionForms.SaveForm saveForm)
        {
            saveForm.BrowseQcJob = !qcData.Job.IsTemplate;
            saveForm.BrowseQcMethod = qcData.Job.IsTemplate;
            saveForm.ItemName = qcData.Job.Name;
            return saveForm.ShowDialog();
        }


        #region Event handler

        /// <summary>
        /// Handles events in a fixed order and returns after the first match. Accept-data events
        /// make the limits view take over its edits, strategy events recompute the verdict, and
        /// path events refresh the title. Any other event runs a full UpdateData only when it
        /// concerns no child or the job itself, so events about other child objects are ignored
        /// here.
        /// </summary>
        private void qcData_OnValueChanged(object sender, ValueChangedEvent ev)
        {
            if (qcData != null)
            {
                if (qcData.IsAcceptDataEvent(ev))
                {
                    limitsControl.AcceptData();
                    return;
                }

                if (qcData.IsUpdatePassedFailedStrategyEvent(ev))
                {
                    UpdatePassedFailed();
                    return;
                }

                if (qcData.IsUpdatePathEvent(ev) || qcData.IsUpdatePathAndIdEvent(ev))
                {
                    UpdatePath();
                    return;
                }

                if (ev.child == null || ev.child == qcData.Job)
                {
                    UpdateData();
                }
            }
        }

        #endregion

        #region Control Event Handler

        /// <summary>Updates the data on all controls</summary>
        public void UpdateData()
        {
            // Runs on BO assignment and on job-level model events. It does nothing until a job is
            // loaded.
            if (qcData.Job == null)
            {
                return;
            }

            // The default QC template is left out of the MeasureStandard adjustment.
            if (!qcData.Job.IsDefaultQCTemplate)
            {
                //if the job has no standards, set MeasureStandard to true
                //if the job has standards but no standards with spectrum
                //then also set to true
                var ienum = qcData.Job.DependentStandardEnum;
                int nitems = 0;
                int nsm = 0;
                while (ienum.MoveNext())
                {
                    nitems++;
                    // A standard counts as having spectra when either it or its master standard
                    // has a spectrum measurement collection.
                    if (ienum.Current.HasSpectrumMeasCollection)
                    {
                        nsm++;
                    }
                    else if (ienum.Current.MasterStandard != null && ienum.Current.MasterStandard.HasSpectrumMeasCollection)
                    {
                        nsm++;
                    }
                }
                // Example: 3 standards with 2 of them having spectra gives 3 > 2, so
                // MeasureStandard becomes true; no standards at all also sets it. When every
                // standard has spectra the flag is left unchanged, never set to false.
                if ((nitems == 0) || (nitems > nsm))
                {
                    qcData.Job.MeasureStandard = true;
                }
            }

            // Refresh order: limits, title, visibility, navigation bar enabled state, verdict,
            // then the historized-standards warning.
            limitsControl.UpdateData();
            UpdatePath();
            UpdateVisibility();
            barManager.Enabled = qcData.IsEnabled;
            UpdatePassedFailed();
            UpdateHistorizedWarning();
        }


        private void UpdatePath()
        {
            // Example: for a PathAndName of "X", a job window is titled with the QC_JOB literal
            // followed by " [X]"; templates use QC_JOB_TEMPLATE instead.
            String pathText = " [" + qcData.Job.PathAndName + "]";
            if (qcData.Job.IsTemplate)
            {
                Text = Localization.Abstractions.Literals.Instance.GetLiteral("QC_JOB_TEMPLATE") + pathText;
            }
            else
            {
                Text = Localization.Abstractions.Literals.Instance.GetLiteral("QC_JOB") + pathText;
            }
        }


        private void UpdatePassedFailed()
        {
            // Recalculates the job's passed information before showing it, so the indicator
            // reflects the current results.
            qcData.Job.CalculatePassedInfo();
            jobPassedControl.Passed = qcData.Job.PassedAttribute;
        }


        #endregion

        #region BO Event Handler

        /// <summary>
        /// These navigation handlers first set the show-all option on the properties view, then
        /// switch the active view.
        /// </summary>
        private void barButtonStandard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(standardSelectionControl);
        }

        private void barButtonLimits_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(limitsControl);
        }

        private void barButtonQC_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(qcTabControl);
        }

        /// <summary>
        /// Getting returns the job held by qcData. Setting loads the value into qcData, refreshes
        /// all views, attaches custom properties to the job's samples and fires a value change for
        /// the job. For jobs that are not templates, it also switches to the QC tab and binds the
        /// change log.
        /// </summary>
        public override IBO BO
        {
            get { return qcData.Job; }
            set
            {
                qcData.Bo = value;
                UpdateData();
                LoadAllCustomProperties(qcData.Job);
                qcData.FireValueChanged(qcData.Job);

                if (qcData.Job != null && !qcData.Job.IsTemplate)
                {
                    barManager.Activate(qcTabControl);
                    // Only jobs bind a change log. Templates leave the change log view with
                    // whatever ChangeLog it had before.
                    this.changeLogControl.ChangeLog = this.qcData.Job.ChangeLog;
                }
            }
        }

        /// <summary>
        /// Shows a warning icon beside a read-only text box when the job uses historized standards,
        /// and clears it otherwise. A null model or a null job takes the clearing branch.
        /// </summary>
        private void UpdateHistorizedWarning()
        {
            if (qcData != null && qcData.Job != null && qcData.Job.HasHistorizedStandards)
            {
                this.textEditHistorized.Visible = true;
                this.textEditHistorized.MaskBox.Enabled = false;
                this.textEditHistorized.ErrorIconAlignment = ErrorIconAlignment.MiddleRight;
                this.dxErrorProviderHistorized.SetError(this.textEditHistorized, Localization.Abstractions.Literals.Instance.GetLiteral("JobHasHistorizedStandards"), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning);
            }
            else
            {
                this.dxErrorProviderHistorized.ClearErrors();
                this.textEditHistorized.Visible = false;
            }
        }

        /// <summary>
        /// Loads custom properties for every physical sample of the job with one data-layer call.
        /// The first pass adds one retrieve-criteria row per sample occurrence, numbered from 0;
        /// for example, two results with 3 and 2 physical samples give rows 0 to 4. A sample that
        /// appears in several sequences gets one row per occurrence.
        /// </summary>
        private void LoadAllCustomProperties(IJob job)
        {
            if (job != null)
            {
                var propertiesDS = new PropertiesDS();
                IList<Guid> samplesCollection = new List<Guid>();
                var results = job.AllResultEnum;
                while (results.MoveNext())
                {
                    var samples = results.Current.GetResultSequenceEnum();
                    while (samples.MoveNext())
                    {
                        ISample sample = samples.Current.PhysicalSample;
                        if (sample != null)
                        {
                            samplesCollection.Add(sample.OID);
                        }
                    }
                }
                var count = 0;

                foreach (Guid sampleOID in samplesCollection)
                {
                    string boType = CustomPropertiesType.SAMPLE.Name;
                    propertiesDS.RetrieveCriteria.AddRetrieveCriteriaRow(count++, boType, sampleOID);
                }
                // A single GetProperty call fills propertiesDS for all collected samples, and the
                // data object is disposed right after.
                using (var propertiesDO = new Selratia.DataLayer.CustomPropertiesDO())
                {
                    propertiesDO.GetProperty(propertiesDS);
                }

                // The second pass walks the same results again and gives each physical sample a
                // property container built from the shared dataset and that sample's OID.
                results = job.AllResultEnum;
                while (results.MoveNext())
                {
                    var samples = results.Current.GetResultSequenceEnum();
                    while (samples.MoveNext())
                    {
                        ISample sample = samples.Current.PhysicalSample;
                        if (sample != null)
                        {
                            var propertyContainer = new CustomPropertyContainerImpl(sample.CustomPropertyTableType, new PropertiesBO(propertiesDS, sample.OID));
                            sample.Properties = propertyContainer;
                        }
                    }
                }
            }
        }

        /// <summary>For the QC Node with not assigned QC-Job</summary>
        private bool InitBo()
        {
            // Lets the user pick a template or a job in a folder explorer. It assigns BO and
            // returns true when a job was created, and returns false when nothing usable was
            // chosen.
            var folderExplorerForm = new Selratia.DataBrowser.Explorer.DataView.FolderExplorerForm();
            var explorerNodes = new List<Selratia.DataBrowser.Explorer.DataModel.ExplorerNode>();
            explorerNodes.Add(new Selratia.DataBrowser.Explorer.DataModel.JobTemplateFolderNode());

            // The job folder is offered unless a template-selection context is active and the user
            // lacks ShowQcJobInTemplateSelection.
            if (!Domain.ExecutionContexts.TemplateSelectionContext.IsActive || ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.ShowQcJobInTemplateSelection))
            {
                explorerNodes.Add(new Selratia.DataBrowser.Explorer.DataModel.JobFolderNode());
            }

            folderExplorerForm.ExplorerNodes = explorerNodes.ToArray();
            folderExplorerForm.Text = Localization.Abstractions.Literals.Instance.GetLiteral("SELECT_METHOD");
            folderExplorerForm.Icon = Images.ImageLoader.Instance.GetQualityControlIcon();
            folderExplorerForm.SetForceSelectNode();
            folderExplorerForm.SetForceSelectItem("SELECT_A_QC_METHOD");
            folderExplorerForm.ShowDialog();

            var selectedNode = folderExplorerForm.SelectedItem;
            folderExplorerForm.Dispose();
            // A job picked from the job folder is also passed through CreateJobFromTemplate. A
            // null result counts as no selection.
            if (selectedNode is IJob)
            {
                var job = (selectedNode as IJob).CreateJobFromTemplate();
                if (job != null)
                {
                    // A new job still in UNDEFINED or CREATION moves to IN_PROGRESS for users with
                    // UsePelnenexQcjobStatushandling. SaveToFolder applies the same rule.
                    if (Equals(job.Status, LifeCycleStatus.UNDEFINED) || Equals(job.Status, LifeCycleStatus.CREATION))
                    {
                        if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.UsePelnenexQcjobStatushandling))
                        {
                            job.Status = LifeCycleStatus.IN_PROGRESS;
                        }
                    }

                    BO = job;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns Cancel without showing anything when no BO is set and none is picked. Once the
        /// form has been shown, the result is set to OK however it was closed.
        /// </summary>
        public override DialogResult ShowDialog()
        {
            if ((BO == null) && !InitBo())
            {
                DialogResult = DialogResult.Cancel;
                return DialogResult;
            }

            base.ShowDialog();
            DialogResult = DialogResult.OK;
            return DialogResult;
        }

        /// <summary>
        /// Non-modal counterpart of ShowDialog, with the same step of asking for a job first.
        /// </summary>
        public override void MyShow()
        {
            if ((BO == null) && !InitBo())
            {
                return;
            }
            base.Show();
        }

        /// <summary>Shows the properties</summary>
        private void barButtonProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Unlike the other navigation handlers, this one does not set the show-all option
            // before switching.
            barManager.Activate(qcPropertiesControl);
        }

        /// <summary>Shows the attributes</summary>
        private void barButtonAttributes_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(jobAttributesControl1);
        }

        /// <summary>Shows the job display settings</summary>
        private void barButtonJobDisplay_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(jobDisplayControl);
        }

        /// <summary>Shows the visibility settings</summary>
        private void simpleButtonVisibility_Click(object sender, EventArgs e)
        {
            // Edits the job's visibility table in a dialog; on OK, each visibility control writes
            // its state into that table. The stored visibility is then reapplied to views, buttons
            // and the QC tab, even when the dialog was cancelled.
            var vForm = new Client.UI.VisibilityForm(barManager, qcData.Job.BlobQCJobDS.Visibility);
            if (vForm.ShowDialog(this) == DialogResult.OK)
            {
                foreach (Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl vc in vForm.VisibilityControls)
                {
                    vc.ApplyStateToDataTable(qcData.Job.BlobQCJobDS.Visibility);
                }
            }
            ViewVisibility();
            vForm.Dispose();

            UpdateNavigationButtonVisibility();
            qcTabControl.UpdateVisibility();
        }

        private void ViewVisibility()
        {
            // Views without visibility-controlled controls are skipped. With IgnoreVisibility,
            // every listed control is enabled; otherwise the job's visibility table decides.
            foreach (INavigationBarControl navigationBarControl in barManager.AllNavigationBarControls)
            {
                IList<Control> visibilityControlledControls = navigationBarControl.VisibilityControlledControls;
                if (visibilityControlledControls != null)
                {
                    if (qcData.IgnoreVisibility)
                    {
                        Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl.EnableControls(visibilityControlledControls);
                    }
                    else
                    {
                        Selratia.RecipeCalculation.VisibilityPopups.VisibilityControl.ApplyDataTableToControls(qcData.Job.BlobQCJobDS.Visibility, visibilityControlledControls, false);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current job in place, or hands it to SaveToFolder when it still lacks a name
        /// or a location.
        /// </summary>
        private void simpleButtonSave_ClickImpl(object sender, EventArgs e)
        {
            // Ends grid edits and sets the show-all option first, so pending input reaches the job
            // before it is validated and saved.
            qcTabControl.CloseAllGridEditors();
            ApplyChangesInQcPropertiesControl();

            var job = qcData.Job;
            if (job == null) { return; }

            // The wait cursor is reset in the finally block, also when validation returns early or
            // saving throws.
            var form = FindForm();
            if (form != null)
            {
                form.Cursor = Cursors.WaitCursor;
            }

            try
            {
                // Invalid attributes stop the save and leave the attributes view shown.
                if (!jobAttributesControl1.IsValid())
                {
                    barManager.Activate(jobAttributesControl1);
                    jobAttributesControl1.IsValid();
                    barManager.Activate(jobAttributesControl1);
                    return;
                }

                //If the QC job has no identifier or is new.
                qcData.FireAcceptData();
                // Goes to SaveToFolder without cloning when the trimmed name is empty or the job
                // is new. It also goes there when the job is not the default QC template and has
                // neither a design nor a parent folder with a non-blank name. Example: a job named
                // with spaces only always takes that route, while an existing job with a design is
                // saved in place.
                if ((job.Name.Trim().Length == 0) ||
                     (job.OID != DEFAULT_ITEMS.DEFAULT_QC_TEMPLATE_OID) &&
                     (job.Design == null) &&
                     ((job.ParentFolder == null) || (job.ParentFolder.Name == null) || (job.ParentFolder.Name.Trim().Length == 0)) ||
                     job.IsNew)
                {
                    SaveToFolder(false);
                    return;
                }

                //Before saving, check name rule
                bool needUpdateOfNamePathUi = false;
                // When a naming rule applies and yields a different name, the job is renamed, and
                // the title and id are refreshed after the save.
                if (namePathHandler != null && namePathHandler.HasSpecialHandlingForObject(job))
                {
                    string sampleName = namePathHandler.GetNameForBo(job, null, null); // force update => must be automatically updated!

                    // Check if the name has been changed and update the UI 
                    // after Save in order to reflect the changed name in the UI
                    if (sampleName != null && sampleName != job.Name)
                    {
                        job.Name = sampleName;
                        needUpdateOfNamePathUi = true;
                    }
                }

                // Runs right before qcData.Save, so its changes are part of what is written.
                beforeSaveHandler.PerformBeforeSaveActions(job);

                // Update User Interface (changes in name and path but not in standards)
                qcData.Save();
                if (needUpdateOfNamePathUi)
                {
                    qcData.FireUpdatePathAndId();
                }
                // Refreshes the attributes view so it shows the saved values.
                jobAttributesControl1.UpdateData();
            }
            finally
            {
                if (form != null)
                {
                    form.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Used by DoClose for new jobs. On OK it names and places the job, copies folder access
        /// from the parent folder, saves both the model and the job, and returns keepData and
        /// reloadNeeded as true. On cancel, reloadNeeded is false; if changes are pending and the
        /// user does not confirm losing them, keepData is false, otherwise the job is reloaded and
        /// keepData is true.
        /// </summary>
        private void Save(out bool keepData, out bool reloadNeeded)
        {
            reloadNeeded = true;
            keepData = false;
            var saveForm = new Selratia.DataBrowser.SelectionForms.SaveForm();
            if (ShowSaveAsDialog(saveForm) == DialogResult.OK)
            {
                qcData.Job.Name = saveForm.ItemName;
                qcData.Job.ParentFolder_OID = saveForm.FolderOid;
                qcData.Job.AddFolderAccessFromParentFolder();
                qcData.Save();
                qcData.Job.Save();
                jobAttributesControl1.UpdateData();
                keepData = true;
                return;
            }

            reloadNeeded = false;
            if (qcData.NeedSaving && DialogResult.Yes != MessageBoxHelper.Instance.YesNoQuestion("LOOSE_DATA"))
            {
                keepData = false;
                return;
            }

            qcData.Reload();
            keepData = true;
            return;
        }

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            // The save context is active for the whole save and is disposed afterwards, also when
            // saving throws.
            using (new Domain.ExecutionContexts.QcJobUiSaveContext())
            {
                simpleButtonSave_ClickImpl(sender, e);
            }
        }

        /// <summary>Close the Form</summary>
        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>Save as button, has to catch navigation button pressed events, because because the user has
        /// possibly changed parameters that not already have applied this changes to the job.</summary>
        private void simpleButtonSaveAs_Click(object sender, EventArgs e)
        {
            // Always clones and always asks for a folder. The value change fired afterwards has no
            // child, so qcData_OnValueChanged runs a full UpdateData.
            ApplyChangesInQcPropertiesControl();
            SaveToFolder(true, true);
            if (qcData != null)
            {
                qcData.FireValueChanged(null);
            }
        }

        /// <summary>Saves the qcjob to a folder</summary>
        /// <param name="doClone">If true even clones the job</param>
        private void SaveToFolder(bool doClone)
        {
            // With alwaysAskForFolder false, the automatic directory is used whenever the
            // conditions in the two-argument overload allow it.
            SaveToFolder(doClone, false);
        }

        /// <summary>Saves the qcjob to a folder</summary>
        /// <param name="doClone">If true even clones the job</param>
        /// <param name="alwaysAskForFolder">if alwaysAskForFolder is true, the folder entered in save as dialog is always used instead of automatically created savepath</param>
        private void SaveToFolder(bool doClone, bool alwaysAskForFolder)
        {
            // Pushes pending view edits into the model before the job is read.
            qcData.FireAcceptData();

            IJob job = qcData.Job;

            if (doClone)
            {
                // For a clone, the original job's OID is removed from the business object cache
                // before copying.
                ColibriBusinessObjectFactory.RemoveFromCache(job.OID);
            }

            if (job != null)
            {
                if (Equals(job.Status, LifeCycleStatus.UNDEFINED) || Equals(job.Status, LifeCycleStatus.CREATION))
                {
                    if (ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.UsePelnenexQcjobStatushandling))
                    {
                        job.Status = LifeCycleStatus.IN_PROGRESS;
                    }
                }
            }

            //Before saving, check name rule
            string sampleName = null;
            // Holds true when the naming rule says the name is not user choosable. It is passed to
            // DisableTextEditName to lock the name box.
            bool nameShouldBeUserChoosable = false;

            if (namePathHandler.HasSpecialHandlingForObject(job))
            {
                sampleName = namePathHandler.GetNameForBo(job, null, null); // force update => must be automatically updated!

                // Check if the name is user choosable
                nameShouldBeUserChoosable = !namePathHandler.IsNameUserChooseable(job);
            }

            beforeSaveHandler.PerformBeforeSaveActions(job);

            // The dialog is shown when a folder must be asked for, when the job has no save path
            // template or no name, or when the naming rule gives a different name; otherwise the
            // job goes to its automatic directory. Example: with a template set and name "A", a
            // rule that also gives "A" takes the automatic branch, while a rule that gives "B"
            // opens the dialog.
            if ((job != null) && (alwaysAskForFolder || string.IsNullOrEmpty(qcData.Job.SavePathTemplate) || string.IsNullOrEmpty(qcData.Job.Name) || sampleName != null && sampleName != qcData.Job.Name))
            {
                // When a save path template exists, the dialog opens in the job's automatic
                // folder.
                if (!alwaysAskForFolder && !string.IsNullOrEmpty(qcData.Job.SavePathTemplate))
                {
                    IFolder autoFolder = qcData.Job.GetAutoFolder();
                    OpenFoldersKeeper.Instance.SetLastSelectedFolder(FolderType.QcJobFolder, autoFolder.OID);
                }

                var saveForm = new Selratia.DataBrowser.SelectionForms.SaveForm();
                // The rule's name is written to the job before the dialog opens, and it stays
                // there if the dialog is cancelled.
                if (sampleName != null)
                {
                    qcData.Job.Name = sampleName;
                    saveForm.ItemName = sampleName;
                    saveForm.DisableTextEditName(nameShouldBeUserChoosable);
                }
                else
                {
                    saveForm.ItemName = qcData.Job.Name;
                }

                // On OK, edits are accepted again, and the job or its deep clone gets the chosen
                // name, folder and folder access. A clone becomes the model's job; the job is then
                // saved and the title and id are refreshed.
                if (ShowSaveAsDialog(saveForm) == DialogResult.OK)
                {
                    qcData.FireAcceptData();
                    if (doClone)
                    {
                        job = qcData.Job.Clone(true, true, true);
                    }
                    job.Name = saveForm.ItemName;
                    job.ParentFolder_OID = saveForm.FolderOid;
                    job.AddFolderAccessFromParentFolder();
                    if (doClone)
                    {
                        qcData.Job = job;
                    }
                    qcData.Save();
                    qcData.FireUpdatePathAndId();
                    jobAttributesControl1.UpdateData();
                    return;
                }
                //else do not save
            }
            else
            {
                // Automatic branch: the job or its clone is saved to its automatic directory and
                // becomes the model's job.
                if (doClone)
                {
                    job = qcData.Job.Clone();
                }
                if (job != null)
                {
                    job.SaveJobToAutomaticDirectory();
                    qcData.Job = job;
                }
                qcData.FireUpdatePathAndId();
                jobAttributesControl1.UpdateData();
            }
        }

        /// <summary>Prints the job</summary>
        private void simpleButtonPrint_Click(object sender, EventArgs e)
        {
            // With a loaded job, printing uses a new QcData built around that job. Without one,
            // the form's own model is printed.
            if (qcData.Job != null)
            {
                var printer = new QCPrinter(new QcData(qcData.Job));
                printer.Print();
            }
            else
            {
                var printer = new QCPrinter(qcData);
                printer.Print();
            }
        }

        /// <summary>Creates a report</summary>
        private void simpleButtonReport_Click(object sender, EventArgs e)
        {
            // Uses the general QC report print settings.
            Selratia.Reporting.ReportCreator.CreateReport(qcData, Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.PrintSettingsQcReport);
        }

        /// <summary>
        /// Reads this option's print settings again at click time, not the values seen when the
        /// menu was built.
        /// </summary>
        private void simpleButtonReportOption1_Click(object sender, EventArgs e)
        {
            Reporting.ReportCreator.CreateReport(qcData,
                UserSettings.Instance
                    .GetPrintSettingsQcReportOption1(SelratiaPersistenceManager.Instance.ConnectionString));
        }

        private void simpleButtonReportOption2_Click(object sender, EventArgs e)
        {
            Reporting.ReportCreator.CreateReport(qcData,
                UserSettings.Instance
                    .GetPrintSettingsQcReportOption2(SelratiaPersistenceManager.Instance.ConnectionString));
        }

        private void simpleButtonReportFromTemplate_Click(object sender, EventArgs e)
        {
            // Only job and advanced job report templates can be chosen. The first selected row
            // supplies the report settings, and an empty selection creates no report.
            var reportSettingsSelectionForm = new Selratia.DataBrowser.SelectionForms.ReportSettingsSelectionForm();
            reportSettingsSelectionForm.BrowseAdvancedJobReportTemplate = true;
            reportSettingsSelectionForm.BrowseJobReportTemplate = true;
            reportSettingsSelectionForm.BrowseStandardReportTemplate = false;
            reportSettingsSelectionForm.BrowseAdvancedStandardReportTemplate = false;
            reportSettingsSelectionForm.BrowseRecipeReportTemplate = false;
            reportSettingsSelectionForm.BrowseAdvancedRecipeReportTemplate = false;
            if (reportSettingsSelectionForm.ShowDialog() == DialogResult.OK)
            {
                if (reportSettingsSelectionForm.ReportSettingsRows != null && reportSettingsSelectionForm.ReportSettingsRows.Length > 0)
                {
                    Selratia.Reporting.ReportCreator.CreateReport(
                        qcData,
                        UserSettings.Instance.PrintSettingsQcReport,
                        new Selratia.BusinessObject.JobReportSettingsImpl(reportSettingsSelectionForm.ReportSettingsRows[0]));
                }
            }
        }

        /// <summary>Exports the job as XML</summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            // Writes the model's XML between ColibriQCJob tags into a file the user chooses.
            // SeparateMultiAngles is forced to true just for the write and then restored to its
            // previous value.
            var fd = new System.Windows.Forms.SaveFileDialog();
            fd.Title = Localization.Abstractions.Literals.Instance.GetLiteral("EXPORT_QC_JOB");
            fd.Filter = "XML Format (*.xml)|*.xml";
            var fileName = FileNameHelper.FileNameFromString(qcData.Name, "qc_job");
            fileName += ".xml";
            fd.FileName = fileName;

            if (DialogResult.OK != fd.ShowDialog())
            {
                return;
            }
            if (fd.FileName == null)
            {
                return;
            }
            StreamWriter sw;
            sw = File.CreateText(fd.FileName);
            sw.WriteLine("<ColibriQCJob>");
            Cursor = Cursors.WaitCursor;
            bool bseparate = qcData.SeparateMultiAngles;
            qcData.SeparateMultiAngles = true;
            qcData.WriteXml(sw);
            qcData.SeparateMultiAngles = bseparate;
            Cursor = Cursors.Default;
            sw.WriteLine("</ColibriQCJob>");
            sw.Close();
            MessageBoxHelper.Instance.Information(fd.FileName + " " + Localization.Abstractions.Literals.Instance.GetLiteral("CREATED_CXV"));
        }

        // Enterprise Export
        private void enterpriseExportButton_Click(object sender, EventArgs e)
        {
            // Does nothing when no job is loaded.
            if (qcData.Job != null)
            {
                new ImportExport.ExportQCJobC1().Export(qcData.Job);
            }
        }


        /// <summary>
        /// Save the default export button to user settings.
        /// </summary>
        private static void simpleDropDownButtonExport_DefaultMenuItemChanged(object sender, DefaultMenuItemChangedEventArgs e)
        {
            // Persists the new default entry. The constructor reads it back into
            // DefaultMenuItemId.
            Selratia.Biz.LocalSettings.Windows.UserSettings.Instance.QCSettings.ExportButton = e.MenuId;
        }

        #endregion

        /// <summary>Shows the design</summary>
        private void barButtonDesign_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(designViewControl);
        }

        /// <summary>
        /// Apply changes in QcPropertiesControl.
        /// </summary>
        private void ApplyChangesInQcPropertiesControl()
        {
            // Sets the show-all option on the properties view. Every navigation handler except
            // Properties calls this before switching views, and so do Save and Save As.
            qcPropertiesControl.radioButtonShowAll.Checked = true;
        }

        /// <summary>Shows the change log</summary>
        private void barButtonItemChangeLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ApplyChangesInQcPropertiesControl();
            barManager.Activate(changeLogControl);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. bar1 is the bottom status bar holding the eight navigation buttons,
        /// and panelTop holds all the overlapping views. panelBottom holds the export, verdict,
        /// save, close and visibility controls plus the historized warning. The constructor later
        /// binds the views to qcData and registers them with the navigation manager.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(QCMainForm));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            barButtonAttributes = new DevExpress.XtraBars.BarButtonItem();
            barButtonDesign = new DevExpress.XtraBars.BarButtonItem();
            barButtonStandard = new DevExpress.XtraBars.BarButtonItem();
            barButtonLimits = new DevExpress.XtraBars.BarButtonItem();
            barButtonProperties = new DevExpress.XtraBars.BarButtonItem();
            barButtonJobDisplay = new DevExpress.XtraBars.BarButtonItem();
            barButtonQC = new DevExpress.XtraBars.BarButtonItem();
            barButtonItemChangeLog = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            panelFull = new DevExpress.XtraEditors.PanelControl();
            panelTop = new DevExpress.XtraEditors.PanelControl();
            designViewControl = new DesignViewControl();
            qcPropertiesControl = new QCPropertiesControl();
            jobAttributesControl1 = new JobAttributesControl();
            jobDisplayControl = new JobDisplayControl();
            standardSelectionControl = new StandardSelectionControl();
            qcTabControl = new QCTabControl();
            limitsControl = new LimitsControl();
            changeLogControl = new Selratia.ChangeLog.ChangeLogControl();
            panelBottom = new DevExpress.XtraEditors.PanelControl();
            simpleDropDownButtonExport = new SimpleDropDownButton();
            jobPassedControl = new PassedControl();
            simpleButtonSaveAs = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonVisibility = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            textEditHistorized = new DevExpress.XtraEditors.TextEdit();
            dxErrorProviderHistorized = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            ((ISupportInitialize)barManager1).BeginInit();
            ((ISupportInitialize)panelFull).BeginInit();
            panelFull.SuspendLayout();
            ((ISupportInitialize)panelTop).BeginInit();
            panelTop.SuspendLayout();
            ((ISupportInitialize)panelBottom).BeginInit();
            panelBottom.SuspendLayout();
            ((ISupportInitialize)textEditHistorized.Properties).BeginInit();
            ((ISupportInitialize)dxErrorProviderHistorized).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.AllowCustomization = false;
            barManager1.AllowMoveBarOnToolbar = false;
            barManager1.AllowQuickCustomization = false;
            barManager1.AllowShowToolbarsPopup = false;
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barButtonStandard, barButtonLimits, barButtonQC, barButtonProperties, barButtonAttributes, barButtonJobDisplay, barButtonDesign, barButtonItemChangeLog });
            barManager1.MaxItemId = 10;
            barManager1.StatusBar = bar1;
            // 
            // bar1
            // 
            bar1.BarName = "QualityControlBar";
            bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
            {
                new DevExpress.XtraBars.LinkPersistInfo(barButtonAttributes),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonDesign),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonStandard),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonLimits),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonProperties),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonJobDisplay),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonQC),
                new DevExpress.XtraBars.LinkPersistInfo(barButtonItemChangeLog)
            });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // barButtonAttributes
            // 
            resources.ApplyResources(barButtonAttributes, "barButtonAttributes");
            barButtonAttributes.Id = 5;
            barButtonAttributes.Name = "barButtonAttributes";
            barButtonAttributes.ItemClick += barButtonAttributes_ItemClick;
            // 
            // barButtonDesign
            // 
            resources.ApplyResources(barButtonDesign, "barButtonDesign");
            barButtonDesign.Id = 8;
            barButtonDesign.Name = "barButtonDesign";
            barButtonDesign.ItemClick += barButtonDesign_ItemClick;
            // 
            // barButtonStandard
            // 
            resources.ApplyResources(barButtonStandard, "barButtonStandard");
            barButtonStandard.Id = 0;
            barButtonStandard.Name = "barButtonStandard";
            barButtonStandard.ItemClick += barButtonStandard_ItemClick;
            // 
            // barButtonLimits
            // 
            resources.ApplyResources(barButtonLimits, "barButtonLimits");
            barButtonLimits.Id = 1;
            barButtonLimits.Name = "barButtonLimits";
            barButtonLimits.ItemClick += barButtonLimits_ItemClick;
            // 
            // barButtonProperties
            // 
            resources.ApplyResources(barButtonProperties, "barButtonProperties");
            barButtonProperties.Id = 3;
            barButtonProperties.Name = "barButtonProperties";
            barButtonProperties.ItemClick += barButtonProperties_ItemClick;
            // 
            // barButtonJobDisplay
            // 
            resources.ApplyResources(barButtonJobDisplay, "barButtonJobDisplay");
            barButtonJobDisplay.Id = 7;
            barButtonJobDisplay.Name = "barButtonJobDisplay";
            barButtonJobDisplay.ItemClick += barButtonJobDisplay_ItemClick;
            // 
            // barButtonQC
            // 
            resources.ApplyResources(barButtonQC, "barButtonQC");
            barButtonQC.Id = 2;
            barButtonQC.Name = "barButtonQC";
            barButtonQC.ItemClick += barButtonQC_ItemClick;
            // 
            // barButtonItemChangeLog
            // 
            resources.ApplyResources(barButtonItemChangeLog, "barButtonItemChangeLog");
            barButtonItemChangeLog.Id = 9;
            barButtonItemChangeLog.Name = "barButtonItemChangeLog";
            barButtonItemChangeLog.ItemClick += barButtonItemChangeLog_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = barManager1;
            // 
            // panelFull
            // 
            panelFull.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelFull.Controls.Add(panelTop);
            panelFull.Controls.Add(panelBottom);
            resources.ApplyResources(panelFull, "panelFull");
            panelFull.Name = "panelFull";
            // 
            // panelTop
            // 
            panelTop.Appearance.Options.UseBackColor = true;
            panelTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelTop.Controls.Add(designViewControl);
            panelTop.Controls.Add(qcPropertiesControl);
            panelTop.Controls.Add(jobAttributesControl1);
            panelTop.Controls.Add(jobDisplayControl);
            panelTop.Controls.Add(standardSelectionControl);
            panelTop.Controls.Add(qcTabControl);
            panelTop.Controls.Add(limitsControl);
            panelTop.Controls.Add(changeLogControl);
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            // 
            // designViewControl
            // 
            resources.ApplyResources(designViewControl, "designViewControl");
            designViewControl.Name = "designViewControl";
            designViewControl.QCData = null;
            designViewControl.ReadOnly = true;
            // 
            // qcPropertiesControl
            // 
            resources.ApplyResources(qcPropertiesControl, "qcPropertiesControl");
            qcPropertiesControl.Name = "qcPropertiesControl";
            qcPropertiesControl.ParameterGroup = default(QC_PARAMETER_GROUP);
            qcPropertiesControl.QCData = null;
            qcPropertiesControl.ReadOnly = false;
            // 
            // jobAttributesControl1
            // 
            jobAttributesControl1.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(jobAttributesControl1, "jobAttributesControl1");
            jobAttributesControl1.Name = "jobAttributesControl1";
            jobAttributesControl1.QCData = null;
            jobAttributesControl1.ReadOnly = false;
            // 
            // jobDisplayControl
            // 
            jobDisplayControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(jobDisplayControl, "jobDisplayControl");
            jobDisplayControl.Name = "jobDisplayControl";
            jobDisplayControl.QCData = null;
            jobDisplayControl.ReadOnly = false;
            // 
            // standardSelectionControl
            // 
            resources.ApplyResources(standardSelectionControl, "standardSelectionControl");
            standardSelectionControl.Name = "standardSelectionControl";
            standardSelectionControl.QCData = null;
            standardSelectionControl.ReadOnly = false;
            // 
            // qcTabControl
            // 
            resources.ApplyResources(qcTabControl, "qcTabControl");
            qcTabControl.Name = "qcTabControl";
            qcTabControl.QCData = null;
            qcTabControl.ReadOnly = false;
            // 
            // limitsControl
            // 
            resources.ApplyResources(limitsControl, "limitsControl");
            limitsControl.Name = "limitsControl";
            limitsControl.QCData = null;
            limitsControl.ReadOnly = false;
            // 
            // changeLogControl
            // 
            changeLogControl.ChangeLog = null;
            resources.ApplyResources(changeLogControl, "changeLogControl");
            changeLogControl.Name = "changeLogControl";
            changeLogControl.ReadOnly = false;
            changeLogControl.Tag = "NoStateRestauration";
            // 
            // panelBottom
            // 
            panelBottom.Appearance.Options.UseBackColor = true;
            panelBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelBottom.Controls.Add(simpleDropDownButtonExport);
            panelBottom.Controls.Add(jobPassedControl);
            panelBottom.Controls.Add(simpleButtonSaveAs);
            panelBottom.Controls.Add(simpleButtonClose);
            panelBottom.Controls.Add(simpleButtonVisibility);
            panelBottom.Controls.Add(simpleButtonSave);
            panelBottom.Controls.Add(textEditHistorized);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            // 
            // simpleDropDownButtonExport
            // 
            resources.ApplyResources(simpleDropDownButtonExport, "simpleDropDownButtonExport");
            simpleDropDownButtonExport.DefaultMenuItemId = new Guid("00000000-0000-0000-0000-000000000000");
            simpleDropDownButtonExport.Name = "simpleDropDownButtonExport";
            // 
            // jobPassedControl
            // 
            resources.ApplyResources(jobPassedControl, "jobPassedControl");
            jobPassedControl.Name = "jobPassedControl";
            // 
            // simpleButtonSaveAs
            // 
            resources.ApplyResources(simpleButtonSaveAs, "simpleButtonSaveAs");
            simpleButtonSaveAs.Name = "simpleButtonSaveAs";
            simpleButtonSaveAs.Click += simpleButtonSaveAs_Click;
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(simpleButtonClose, "simpleButtonClose");
            simpleButtonClose.Name = "simpleButtonClose";
            simpleButtonClose.Click += simpleButtonClose_Click;
            // 
            // simpleButtonVisibility
            // 
            resources.ApplyResources(simpleButtonVisibility, "simpleButtonVisibility");
            simpleButtonVisibility.Name = "simpleButtonVisibility";
            simpleButtonVisibility.Click += simpleButtonVisibility_Click;
            // 
            // simpleButtonSave
            // 
            resources.ApplyResources(simpleButtonSave, "simpleButtonSave");
            simpleButtonSave.Name = "simpleButtonSave";
            simpleButtonSave.Click += simpleButtonSave_Click;
            // 
            // textEditHistorized
            // 
            resources.ApplyResources(textEditHistorized, "textEditHistorized");
            textEditHistorized.MenuManager = barManager1;
            textEditHistorized.Name = "textEditHistorized";
            textEditHistorized.Properties.Appearance.BackColor = System.Drawing.SystemColors.ButtonFace;
            textEditHistorized.Properties.Appearance.Options.UseBackColor = true;
            textEditHistorized.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            textEditHistorized.Properties.ReadOnly = true;
            // 
            // dxErrorProviderHistorized
            // 
            dxErrorProviderHistorized.ContainerControl = this;
            // 
            // QCMainForm
            // 
            Appearance.Options.UseBackColor = true;
            AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            Controls.Add(panelFull);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "QCMainForm";
            SizeGripStyle = SizeGripStyle.Show;
            ((ISupportInitialize)barManager1).EndInit();
            ((ISupportInitialize)panelFull).EndInit();
            panelFull.ResumeLayout(false);
            ((ISupportInitialize)panelTop).EndInit();
            panelTop.ResumeLayout(false);
            ((ISupportInitialize)panelBottom).EndInit();
            panelBottom.ResumeLayout(false);
            ((ISupportInitialize)textEditHistorized.Properties).EndInit();
            ((ISupportInitialize)dxErrorProviderHistorized).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

    }
}
