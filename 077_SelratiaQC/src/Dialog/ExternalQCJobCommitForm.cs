/*
 * Shows a read-only grid of external quality control results and lets the user confirm or cancel
 * them. A caller fills it through AddResult and SetTarget, shows it modally and reads DialogResult
 * afterwards. Each result becomes an immutable ResultValueRow in a BindingList that the grid is
 * bound to. Both buttons only close the form; the OK or Cancel outcome comes from the DialogResult
 * each button carries, and Enter and Escape are mapped to those buttons.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.QC.Dialog
{
    /// <summary>
    /// Dialogo para validar los resultados de control de calidad externo
    /// </summary>
    public class ExternalQCJobCommitForm : Selratia.Controls.UI.RootForm2
    {
        /// <summary>
        /// Bound as the grid's DataSource in the constructor; a BindingList raises change
        /// notifications, so rows added later through AddResult appear without rebinding.
        /// </summary>
        private readonly BindingList<ResultValueRow> results = new BindingList<ResultValueRow>();

        public ExternalQCJobCommitForm()
        {
            InitializeComponent();
            this.Icon = Selratia.Images.ImageLoader.Instance.GetQualityControlIcon();

            Selratia.Localization.Abstractions.Literals tables = Selratia.Localization.Abstractions.Literals.Instance;
            // Running column position: the first four columns take 0 to 3 through i++, and the
            // last one reuses i, so it gets 4.
            int i = 0;
            // Each field name must match a public property of ResultValueRow, because the grid
            // reads cell values by FieldName.
            this.gridView1.Columns.Add(new ValueGridColumn("MethodName", i++, tables.GetLiteral("METHOD_NAME")));
            this.gridView1.Columns.Add(new ValueGridColumn("BeforeAfter", i++, tables.GetLiteral("BEFORE_AFTER")));
            this.gridView1.Columns.Add(new ValueGridColumn("Parameter", i++, tables.GetLiteral("PARAMETER")));
            this.gridView1.Columns.Add(new ValueGridColumn("Result", i++, tables.GetLiteral("RESULT")));
            this.gridView1.Columns.Add(new ValueGridColumn("ResultCode", i, tables.GetLiteral("RESULT_CODE")));
            this.valueGrid.DataSource = this.results;
        }

        /// <summary>
        /// Rows are appended in call order, and the grid shows them whether they are added before
        /// or after the form is displayed.
        /// </summary>
        public void AddResult(string methodName, string beforeAfter, string parameter, string result, string resultCode)
        {
            this.results.Add(new ResultValueRow(methodName, beforeAfter, parameter, result, resultCode));
        }

        /// <summary>
        /// Wired to the cancel button, whose DialogResult is Cancel; clicking it already sets the
        /// form's result, so Close only ends the dialog with that value.
        /// </summary>
        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Close();
        }

        /// <summary>
        /// Same body as the close handler; the only difference the caller sees is that this button
        /// carries DialogResult.OK.
        /// </summary>
        private void simpleCommit_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.Close();
        }

        /// <summary>
        /// Fija el nombre del destino
        /// </summary>
        public void SetTarget(string target)
        {
            // The caller's text is shown unchanged, with no check for null or empty values.
            this.labelControlTarget.Text = target;
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// AcceptButton and CancelButton make Enter act as the commit button and Escape as the
        /// cancel button, while sizes, positions and texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalQCJobCommitForm));
            this.valueGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleCommit = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTarget = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.valueGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // valueGrid
            // 
            resources.ApplyResources(this.valueGrid, "valueGrid");
            this.valueGrid.MainView = this.gridView1;
            this.valueGrid.Name = "valueGrid";
            this.valueGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.valueGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // simpleCommit
            // 
            resources.ApplyResources(this.simpleCommit, "simpleCommit");
            this.simpleCommit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleCommit.Name = "simpleCommit";
            this.simpleCommit.Click += new System.EventHandler(this.simpleCommit_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControlTarget
            // 
            resources.ApplyResources(this.labelControlTarget, "labelControlTarget");
            this.labelControlTarget.Name = "labelControlTarget";
            // 
            // ExternalQCJobCommitForm
            // 
            this.AcceptButton = this.simpleCommit;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.simpleButtonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelControlTarget);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleCommit);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.valueGrid);
            this.MinimizeBox = false;
            this.Name = "ExternalQCJobCommitForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.valueGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraGrid.GridControl valueGrid;

        /// <summary>
        /// Vista de las respuestas de control de calidad
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

        /// <summary>
        /// Comando para cancelar el diálogo
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;

        /// <summary>
        /// Comando para validar y confirmar la respuesta
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton simpleCommit;

        private DevExpress.XtraEditors.LabelControl labelControl1;

        /// <summary>
        /// Nombre del destino
        /// </summary>
        private DevExpress.XtraEditors.LabelControl labelControlTarget;

        /// <summary>
        /// Display-only column: editing, focus, grouping and incremental search are all switched
        /// off, so no result can be changed from the grid.
        /// </summary>
        private class ValueGridColumn : GridColumn
        {
            public ValueGridColumn(string fieldName, int index, string caption)
            {
                this.Caption = caption;
                this.FieldName = fieldName;
                this.Name = fieldName;
                this.Visible = true;
                this.VisibleIndex = index;
                this.OptionsColumn.AllowEdit = false;
                this.OptionsColumn.AllowFocus = false;
                this.OptionsColumn.AllowGroup = DefaultBoolean.False;
                this.OptionsColumn.AllowIncrementalSearch = false;
                this.OptionsColumn.ReadOnly = true;
            }
        }

        /// <summary>
        /// Values are fixed in the constructor and exposed only through getters, which the grid
        /// columns read by name.
        /// </summary>
        public class ResultValueRow
        {
            private readonly string methodName;
            private readonly string beforeAfter;
            private readonly string parameter;
            private readonly string result;
            private readonly string resultCode;

            public ResultValueRow(string methodName, string beforeAfter, string parameter, string result, string resultCode)
            {
                this.methodName = methodName;
                this.beforeAfter = beforeAfter;
                this.parameter = parameter;
                this.result = result;
                this.resultCode = resultCode;
            }

            public string MethodName
            {
                get
                {
                    return this.methodName;
                }
            }

            /// <summary>
            /// Gets the beforeAfter.
            /// </summary>
            public string BeforeAfter
            {
                get
                {
                    return this.beforeAfter;
                }
            }

            /// <summary>
            /// Gets the parameter.
            /// </summary>
            public string Parameter
            {
                get
                {
                    return this.parameter;
                }
            }

            /// <summary>
            /// Gets the result.
            /// </summary>
            public string Result
            {
                get
                {
                    return this.result;
                }
            }

            /// <summary>
            /// Gets the result code.
            /// </summary>
            public string ResultCode
            {
                get
                {
                    return this.resultCode;
                }
            }
        }
    }
}
