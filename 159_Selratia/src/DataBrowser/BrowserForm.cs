/*
 * Hosts a data browser control in a window and turns a grid-item selection into the matching edit,
 * properties, QC or correction task, gated by the current user's permissions. The constructor
 * builds and docks the browser once the designer layout exists. Initialize sets the window title
 * from the active connection string. Closing saves the browser's display settings unless they were
 * reset. The selection handler takes the selected tree node's folder type to choose the action,
 * and takes the selected item or the event's object to find what to act on; Escape closes the
 * window through a hidden cancel button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Client;
using Selratia.Persistence.SqlServer.Legacy;
using C5.Windows.Utils;
using Selratia.Controls.UI;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Permissions;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Images;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;

namespace Selratia.DataBrowser
{
    public class BrowserForm : RootForm2
    {
        private CtrlDataBrowser ctrlDataBrowser;
        private DevExpress.XtraEditors.PanelControl panelLeft;

        public BrowserForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This must run after InitializeComponent, because panelLeft, which receives the
            // browser below, is created there.
            ctrlDataBrowser = new CtrlDataBrowser();
            // All properties are set between BeginInit and EndInit, the usual batch-initialization
            // pattern. Every Browse flag is switched on, so each object kind the control offers
            // shows up in this window.
            ctrlDataBrowser.BeginInit();
            ctrlDataBrowser.BrowseBacking = true;
            ctrlDataBrowser.BrowseCalibrationBacking = true;
            ctrlDataBrowser.BrowseCatalog = true;
            ctrlDataBrowser.BrowseColorantSet = true;
            ctrlDataBrowser.BrowseRecipe = true;
            ctrlDataBrowser.BrowseStandard = true;
            ctrlDataBrowser.BrowseTemplate = true;
            ctrlDataBrowser.BrowseCan = true;
            ctrlDataBrowser.BrowseProductionData = true;
            ctrlDataBrowser.BrowseQcMethod = true;
            ctrlDataBrowser.BrowseQcJob = true;
            ctrlDataBrowser.BrowseBrand = true;
            ctrlDataBrowser.BrowseStandardTemplate = true;
            ctrlDataBrowser.BrowseJobReportTemplate = true;
            ctrlDataBrowser.BrowseAdvancedJobReportTemplate = true;
            ctrlDataBrowser.BrowseStandardReportTemplate = true;
            ctrlDataBrowser.BrowseAdvancedStandardReportTemplate = true;
            ctrlDataBrowser.BrowseRecipeReportTemplate = true;
            ctrlDataBrowser.BrowseAdvancedRecipeReportTemplate = true;
            ctrlDataBrowser.BrowseProductTemplate = true;
            ctrlDataBrowser.Dock = DockStyle.Fill;
            ctrlDataBrowser.Location = new Point(0, 0);
            // With multi-selection on, SelectedItem can hold several rows, which is why the Can
            // case below reads an array and edits only its first entry.
            ctrlDataBrowser.MultiSelect = true;
            ctrlDataBrowser.Name = "ctrlDataBrowser";
            ctrlDataBrowser.SelectedTreeItem = null;
            ctrlDataBrowser.EndInit();
            panelLeft.Controls.Add(ctrlDataBrowser);

            // Double-click style selection in the grid is routed to the permission-checked
            // dispatch in ctrlDataBrowser_OnSelectGridItem.
            ctrlDataBrowser.OnSelectGridItem += ctrlDataBrowser_OnSelectGridItem;
            // Catch Escape key. We have to put an invisible cancel button on the form to do that.
            var button = new Button();
            // A zero-sized button cannot be seen, but it still works as the form's CancelButton;
            // SendToBack keeps it behind the docked panel.
            button.Size = new Size(0, 0);
            button.Click += cancelButton_Click;
            Controls.Add(button);
            button.SendToBack();
            // Pressing Escape now clicks this button, which calls cancelButton_Click and closes
            // the form.
            CancelButton = button;
            this.Icon = ImageLoader.Instance.GetBrowseWorkingDbMenuIcon();
        }

        public void Initialize(TaskArgumentsHolder args)
        {
            // Routes the form under the MDI parent held by the arguments, if one is available.
            args.SetMdiParentOnFormIfAvailable(this);

            if (args != null)
            {
                args.SetMdiParentOnFormIfAvailable(this);

                // Adjust title to current database.
                string currentDbName = SelratiaPersistenceManager.Instance.ConnectionString;
                // A connection string that starts with "http" is shown as the title unchanged
                // instead of being parsed as a SQL Server connection.
                if (currentDbName.StartsWith("http"))
                {
                    Text = currentDbName;
                }
                else
                {
                    SqlConnection connection = SqlHelper.GetConnection(currentDbName);
                    // For example, data source SRV and database Lab give the title \\SRV\Lab.
                    Text = @"\\" + connection.DataSource + @"\" + connection.Database;
                }
                return;
            }
            // Reached only when no arguments were passed, so the window is closed rather than left
            // untitled.
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ctrlDataBrowser_OnSelectGridItem(object sender, SelratiaObjectEventArgs e)
        {
            // The wait cursor stays up while the chosen task opens and is reset to the default
            // after the switch.
            Cursor = Cursors.WaitCursor;
            // The action depends on the folder type of the tree node, not on the grid item; the
            // cast expects the selected node to be a SelratiaNode.
            SelratiaNode node = (SelratiaNode)ctrlDataBrowser.TreeDb.SelectedNode;

            var user = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

            // In every case, a user without the listed permission gets no action and no message,
            // and folder types not listed fall through to the default, which does nothing.
            switch (node.FolderType)
            {
                case FolderType.ColorantSetId:
                    if (user.HasColibriPermission(Permission.ColorantsetW))
                    {
                        // The object carried by the event is preferred; the grid's current
                        // selection is the fallback, and a non-colorant-set value in both leaves
                        // nothing to edit.
                        var colorantSet = (e.SelectedSelratiaObject as ColorantSetBO) ??
                                          (ctrlDataBrowser.SelectedItem as ColorantSetBO);
                        if (colorantSet != null)
                        {
                            ColibriMainForm.GetMainController().ToEditColorantSet(colorantSet);
                        }
                    }
                    break;
                case FolderType.BackingId:
                    if (user.HasColibriPermission(Permission.SubstrateW) || user.HasColibriPermission(Permission.SubstrateR))
                    {
                        // Passing nulls reuses the browser's own properties command on its current
                        // selection; either the read or the write permission is enough.
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;
                case FolderType.CalibrationBackingId:
                    if (user.HasColibriPermission(Permission.CalibrationSubstrateW) ||
                        user.HasColibriPermission(Permission.CalibrationSubstrateR))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;
                case FolderType.CatalogId:
                    if (user.HasColibriPermission(Permission.CatalogW) || user.HasColibriPermission(Permission.CatalogR))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;
                case FolderType.StandardId:
                    if (user.HasColibriPermission(Permission.StandardRw) || user.HasColibriPermission(Permission.StandardR))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;
                case FolderType.ResultId:
                    var resultSet = ctrlDataBrowser.SelectedItem as ResultDS;


                    // Correction needs a result set with at least one row, and the permission is
                    // checked only after that.
                    if (resultSet != null && resultSet.Result.Count > 0)
                    {
                        if (user.HasColibriPermission(Permission.CorrectRecipeAllowed)) 
                        {
                            ColibriMainForm.GetMainController().ToCorrectRecipeWithLoading(resultSet, null);
                        }
                    }
                    break;
                case FolderType.TemplateId:
                    if (user.HasColibriPermission(Permission.CmTemplateW))
                    {
                        ResultDS templateSet = ctrlDataBrowser.SelectedItem as ResultDS;
                        if (templateSet != null && templateSet.Result.Count > 0)
                        {
                            // Only the first row's OID is used to open the template editor, even
                            // if the set holds more rows.
                            ColibriMainForm.GetMainController().ToEditCMTemplate(templateSet.Result[0].Result_OID);
                        }
                    }
                    break;
                case FolderType.CanId:
                    if (user.HasColibriPermission(Permission.CanW))
                    {
                        if (ctrlDataBrowser.SelectedItem is TintingDS.CanDataRow[] canDataRows && canDataRows.Length > 0)
                        {
                            // Only the first selected can is edited, and the grid is refreshed
                            // afterwards so it shows the values saved by the edit.
                            ColibriMainForm.GetMainController().ToCanEdit(canDataRows[0]);
                            ctrlDataBrowser.RefreshGridView();
                        }
                    }
                    break;

                case FolderType.QcTemplateFolderId:
                    if (user.HasColibriPermission(Permission.QcTemplateR))
                    {
                        // QC template and QC job folders both go through the browser's QC edit
                        // command; for jobs, any one of edit, QC or view permission is enough.
                        ctrlDataBrowser.CmdEditQcItemClick(null, null);
                    }
                    break;

                case FolderType.QcJobFolderId:
                    if (user.HasColibriPermission(Permission.JobEdit) ||
                        user.HasColibriPermission(Permission.JobQc) ||
                        user.HasColibriPermission(Permission.JobView))
                    {
                        ctrlDataBrowser.CmdEditQcItemClick(null, null);
                    }
                    break;

                // Spectrometer entries are gated by the same standard permissions as the standard
                // folder.
                case FolderType.SpectroMeterId:
                    if (user.HasColibriPermission(Permission.StandardRw) ||
                        user.HasColibriPermission(Permission.StandardR))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;

                case FolderType.StandardTemplateId:

                    if (user.HasColibriPermission(Permission.StandardTemplateW) ||
                        user.HasColibriPermission(Permission.StandardTemplateR))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;

                case FolderType.ReportTemplateId:

                    if (user.HasColibriPermission(Permission.ReportTemplateEdit))
                    {
                        ctrlDataBrowser.CmdPropertiesItemClick(null, null);
                    }
                    break;

                case FolderType.ProductTemplateId:

                    if (user.HasColibriPermission(Permission.ProductTemplateViewUse) || user.HasColibriPermission(Permission.ProductTemplateEdit))
                    {
                        // Product templates use their own command; either view-use or edit
                        // permission allows it.
                        ctrlDataBrowser.CmdProductTemplateItemClick(null, null);
                    }
                    break;

                default:
                    // Do nothing.
                    break;
            }
            Cursor = Cursors.Default;
        }

        private void BrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the settings were reset, nothing is written, so the reset state is what remains
            // on disk.
            if (!this.ctrlDataBrowser.DataBrowserDisplaySettings.IsReset)
            {
                // The layout of the folder type currently shown is copied into the settings first,
                // so the file receives the latest view state.
                ctrlDataBrowser.SetDispalySettings(ctrlDataBrowser.CurrentFolderType);
                ctrlDataBrowser.DataBrowserDisplaySettings.SaveToFile();
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (ctrlDataBrowser != null)
            {
                // The browser is a child of panelLeft, so base.Dispose disposes it along with the
                // form's controls; here only the field is cleared.
                ctrlDataBrowser = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
            this.panelLeft = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelLeft)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelLeft.Appearance.BackColor")));
            this.panelLeft.Appearance.Options.UseBackColor = true;
            this.panelLeft.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // BrowserForm
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelLeft);
            this.Name = "BrowserForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrowserForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.panelLeft)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
