/*
 * Lets a user find jobs for external quality control by a criteria text, read either as a barcode
 * or as a lot number, open one in the QC editor and send the responses. An IExternalQCJob obtained
 * in the constructor runs the search, builds the source string and sends responses. If none is
 * found, the search controls are disabled and setup stops. A search starts from the button, from
 * Enter or as soon as the typed text is complete; each one refills the job grid and enables Send
 * only when a completed job is among the results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Biz.Interfaces;
using Selratia.QC.Interfaces;
using Selratia.QC.Model;
using Selratia.Ui.Message.Windows;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.QC.Dialog
{
    /// <summary>
    /// Vista para realizar la operación de búsqueda de trabajos
    /// </summary>
    public class ExternalQCJobForm : Controls.UI.RootForm2
    {
        /// <summary>
        /// Set once in the constructor; it is null when no external QC job class is found, and then
        /// the criteria box, Options and Search are disabled.
        /// </summary>
        private readonly IExternalQCJob externalQCJob;
        public ExternalQCJobForm()
        {
            InitializeComponent();
            BusinessObject.ColibriStatus.Reload();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetQualityControlIcon();
            Selratia.BusinessObject.ColibriStatus.Reload();

            // Capturar eventos de los controles
            textEditSearchCriteria.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(textEditSearchCriteria_EditValueChanging);
            textEditSearchCriteria.KeyDown += new System.Windows.Forms.KeyEventHandler(textEditSearchCriteria_KeyDown);

            // Obtener un objeto para realizar búsquedas de QC externo
            externalQCJob = Model.ExternalQCJob.GetExternalQCJob();
            // Without a job object there is nothing to search with, so the constructor returns
            // before the label is set and before the grid events are hooked.
            if (externalQCJob == null)
            {
                MessageBoxHelper.Instance.Warning("Cannot find class name for external QC job");                
                this.textEditSearchCriteria.Enabled = false;
                this.buttonOptions.Enabled = false;
                this.buttonSearch.Enabled = false;
                return;
            }

            // Fijar la etiqueta
            labelSearchCriteria.Text = externalQCJob.GetSearchAttributeProperty(false).Label;

            // Capturar eventos de la grid de jobs
            jobGrid1.GridView.DoubleClick += new System.EventHandler(this.jobGrid1_DoubleClick);
            // Focus changes keep Edit in step with whether a job is selected, and a double click
            // opens the focused job the same way the Edit button does.
            jobGrid1.GridView.FocusedRowChanged += GridView_FocusedRowChanged;

            // Deshabilitar editar y enviar hasta localizar algun dato
            this.buttonEdit.Enabled = false;
            // Send stays disabled until a search returns at least one completed job.
            this.buttonSend.Enabled = false;
            // Options is enabled only when the current user's principal holds the permission to
            // edit external QC job options.
            this.buttonOptions.Enabled = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditExternalQcJobOptionsAllowed);
        }

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.buttonEdit.Enabled = (jobGrid1.SelectedJob != null);
        }

        private void jobGrid1_DoubleClick(object sender, System.EventArgs e)
        {
            this.EditFocusedJob();
        }

        private void buttonSearch_Click(object sender, System.EventArgs e)
        {
            // Search sets and restores the cursor itself, and its finally block brings back the
            // default cursor even if this line is never reached.
            this.Cursor = Cursors.WaitCursor;
            this.Search(true);
            this.Cursor = Cursors.Default;
        }

        private void textEditSearchCriteria_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter searches at once, even when the typed criteria is not yet complete.
            if (e.KeyCode == Keys.Enter)
            {
                this.Search(true);
            }
        }

        /// <summary>
        /// Runs on every keystroke. The check reads the new value, and the search is posted so it
        /// runs once Text holds that value. A search starts only once the attribute reports the
        /// criteria as complete.
        /// </summary>
        private void textEditSearchCriteria_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // A null NewValue becomes an empty string here before the completeness check.
            string searchCriteria = Convert.ToString(e.NewValue);
            if (externalQCJob.IsSearchAttributeComplete(searchCriteria))
            {
                this.BeginInvoke(new MethodInvoker(() => this.Search(true)));
            }
        }

        /// <summary>
        /// Ejecuta la búsqueda
        /// </summary>
        private void Search(bool showError)
        {
            // The grid is cleared first, so blank or whitespace-only criteria leave it empty and
            // no search is made.
            this.jobGrid1.Clear();
            if (textEditSearchCriteria.Text.Trim().Length == 0)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            string message;
            try
            {
                // The trimmed criteria and the barcode flag go to the search, and a false flag
                // means lot number. Any non-null message filled by the call is shown below.
                IList<IJob> results = externalQCJob.Search(this.GetSource(), textEditSearchCriteria.Text.Trim(), radioButtonBarcode.Checked, out message);
                bool result = false;
                // Stops at the first completed job; with results whose statuses are other,
                // completed, other, Send is enabled at the second item.
                foreach (IJob job in results)
                {
                    if (job.Status == LifeCycleStatus.COMPLETED)
                    {
                        result = true;
                        break;
                    }
                }
                this.buttonSend.Enabled = result;
                jobGrid1.SetData(results.GetEnumerator());
            }
            finally
            {
                // Restores the cursor even if the search throws; the exception then propagates and
                // no message is shown.
                this.Cursor = Cursors.Default;
            }

            if (showError && message != null)
            {
                MessageBoxHelper.Instance.Warning(message);
            }
        }

        /// <summary>
        /// Edita el trabajo centrado en la lista
        /// </summary>
        private void EditFocusedJob()
        {
            Biz.Interfaces.IJob job = jobGrid1.SelectedJob;
            if (job == null)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            // The editor is modal; once it closes, the search runs again so the grid and Send
            // reflect changes to the job, and the search message is not shown.
            QCMainForm mainForm = new QCMainForm();
            mainForm.BO = job;
            this.Cursor = Cursors.Default;
            mainForm.ShowDialog();
            this.Search(false);
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Close();
        }

        private void buttonOptions_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // The options dialog works on this form's externalQCJob instance and is disposed as
            // soon as it closes.
            ExternalQCJobOptionsForm dlg = new ExternalQCJobOptionsForm();
            dlg.SetExternalQCJob(this.externalQCJob);
            dlg.ShowDialog();
            dlg.Dispose();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Edita el trabajo
        /// </summary>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.EditFocusedJob();
            this.Cursor = Cursors.Default;
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string errorCode;
                // The show result setting, the source from GetSource, the untrimmed criteria text
                // and the barcode flag are passed on; success shows a confirmation, while failure
                // shows the translated errorCode.
                if (this.externalQCJob.TryRespond(this.checkEditShowResult.Checked, this.GetSource(), this.textEditSearchCriteria.Text, this.radioButtonBarcode.Checked, out errorCode))
                {
                    MessageBoxHelper.Instance.Information("QC_JOBS_SUCCESSFULLY_SENT");
                }
                else
                {
                    // Ha ocurrido un error al generar la respuesta
                    if (errorCode != null)
                    {
                        // A failure with a null errorCode shows nothing.
                        MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral(errorCode));
                    }
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the source through the job object from the trimmed criteria and the barcode flag;
        /// Search and buttonSend_Click both call it, so externalQCJob must be set.
        /// </summary>
        public string GetSource()
        {
            return this.externalQCJob.GetSource(this.textEditSearchCriteria.Text.Trim(), radioButtonBarcode.Checked);
        }

        /// <summary>
        /// Clean
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Liberar el contenedor de componentes
                if (components != null)
                {
                    components.Dispose();
                }

                // Desconectar los eventos
                if (this.textEditSearchCriteria != null)
                {
                    this.textEditSearchCriteria.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.textEditSearchCriteria_EditValueChanging);
                    this.textEditSearchCriteria.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.textEditSearchCriteria_KeyDown);
                }

                // In .NET, removing a handler that was never added does nothing, so these removals
                // also hold when the constructor returned before hooking the grid events.
                if ((this.jobGrid1 != null) && (this.jobGrid1.GridView != null))
                {
                    this.jobGrid1.GridView.DoubleClick -= new System.EventHandler(this.jobGrid1_DoubleClick);
                    this.jobGrid1.GridView.FocusedRowChanged -= GridView_FocusedRowChanged;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both check edits share one RadioGroupIndex value, so they act as a single radio group,
        /// and radioButtonBarcode.Checked alone tells which kind of criteria was typed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCJobForm));
            this.textEditSearchCriteria = new DevExpress.XtraEditors.TextEdit();
            this.labelSearchCriteria = new DevExpress.XtraEditors.LabelControl();
            this.buttonSearch = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.expertSystemParametersDS1 = new ExpertSystemParametersDS();
            this.buttonOptions = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEdit = new DevExpress.XtraEditors.SimpleButton();
            this.jobGrid1 = new Selratia.Controls.UI.JobGrid();
            this.buttonSend = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditShowResult = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonBarcode = new DevExpress.XtraEditors.CheckEdit();
            this.radioButtonLotNumber = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSearchCriteria.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expertSystemParametersDS1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowResult.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonBarcode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLotNumber.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditSearchCriteria
            // 
            resources.ApplyResources(this.textEditSearchCriteria, "textEditSearchCriteria");
            this.textEditSearchCriteria.Name = "textEditSearchCriteria";
            // 
            // labelSearchCriteria
            // 
            resources.ApplyResources(this.labelSearchCriteria, "labelSearchCriteria");
            this.labelSearchCriteria.Name = "labelSearchCriteria";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // expertSystemParametersDS1
            // 
            this.expertSystemParametersDS1.DataSetName = "ExpertSystemParametersDS";
            this.expertSystemParametersDS1.Locale = new System.Globalization.CultureInfo("en-US");
            this.expertSystemParametersDS1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // buttonOptions
            // 
            resources.ApplyResources(this.buttonOptions, "buttonOptions");
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // jobGrid1
            // 
            resources.ApplyResources(this.jobGrid1, "jobGrid1");
            this.jobGrid1.Name = "jobGrid1";
            this.jobGrid1.ReadOnly = false;
            // 
            // buttonSend
            // 
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // checkEditShowResult
            // 
            resources.ApplyResources(this.checkEditShowResult, "checkEditShowResult");
            this.checkEditShowResult.Name = "checkEditShowResult";
            this.checkEditShowResult.Properties.Caption = resources.GetString("checkEditShowResult.Properties.Caption");
            // 
            // radioButtonBarcode
            // 
            resources.ApplyResources(this.radioButtonBarcode, "radioButtonBarcode");
            this.radioButtonBarcode.Name = "radioButtonBarcode";
            this.radioButtonBarcode.Properties.Caption = resources.GetString("radioButtonBarcode.Properties.Caption");
            this.radioButtonBarcode.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.radioButtonBarcode.Properties.RadioGroupIndex = 19;
            // 
            // radioButtonLotNumber
            // 
            resources.ApplyResources(this.radioButtonLotNumber, "radioButtonLotNumber");
            this.radioButtonLotNumber.Name = "radioButtonLotNumber";
            this.radioButtonLotNumber.Properties.Caption = resources.GetString("radioButtonLotNumber.Properties.Caption");
            this.radioButtonLotNumber.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.radioButtonLotNumber.Properties.RadioGroupIndex = 19;
            this.radioButtonLotNumber.TabStop = false;
            // 
            // ExternalQCJobForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.radioButtonLotNumber);
            this.Controls.Add(this.radioButtonBarcode);
            this.Controls.Add(this.checkEditShowResult);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.jobGrid1);
            this.Controls.Add(this.buttonOptions);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.labelSearchCriteria);
            this.Controls.Add(this.textEditSearchCriteria);
            this.Name = "ExternalQCJobForm";
            ((System.ComponentModel.ISupportInitialize)(this.textEditSearchCriteria.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expertSystemParametersDS1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowResult.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonBarcode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonLotNumber.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TextEdit textEditSearchCriteria;
        private DevExpress.XtraEditors.LabelControl labelSearchCriteria;
        private DevExpress.XtraEditors.SimpleButton buttonSearch;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private ExpertSystemParametersDS expertSystemParametersDS1;
        private DevExpress.XtraEditors.SimpleButton buttonOptions;
        private Selratia.Controls.UI.JobGrid jobGrid1;
        private DevExpress.XtraEditors.SimpleButton buttonEdit;
        private DevExpress.XtraEditors.SimpleButton buttonSend;
        private DevExpress.XtraEditors.CheckEdit checkEditShowResult;
        private DevExpress.XtraEditors.CheckEdit radioButtonBarcode;
        private DevExpress.XtraEditors.CheckEdit radioButtonLotNumber;
    }
}
