/*
 * Lets the user edit the list of colorant sets in a grid and save the whole list back. On load the
 * form shows the display name of the current colorant set's sub-industry in its header, localizes
 * column captions, fills a fresh dataset through ColorantSetDO and binds its ColorantSet table to
 * the grid. Row validation runs whenever the grid commits a row, and Save writes the dataset only
 * after the focused row passes that check. The DALTELIX mode switch controls whether status and
 * sort order columns are visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Admin;

public class EditColorantSetForm : PopupForm
{
    /// <summary>
    /// Backing field for IsDALTELIXMode; set it through the property so that the column visibility
    /// stays in step.
    /// </summary>
    bool isDALTELIXMode;
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraGrid.Columns.GridColumn colColorantSet_OID;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colMemo;
    private DevExpress.XtraGrid.Columns.GridColumn colInfo;
    private DevExpress.XtraGrid.Columns.GridColumn colStatus;
    private DevExpress.XtraGrid.Columns.GridColumn colTranslationCode;
    private DevExpress.XtraGrid.Columns.GridColumn colSortOrder;
    private DevExpress.XtraEditors.PanelControl panelButtons;
    private DevExpress.XtraEditors.SimpleButton buttonCancel;
    private DevExpress.XtraGrid.GridControl gridColorantSets;
    /// <summary>
    /// Replaced by a new instance on Load, so the grid ends up bound to that instance rather than
    /// the designer-created one.
    /// </summary>
    private ColorantSetListDS colorantSetListDS;
    private DevExpress.XtraEditors.SimpleButton buttonSave;
    private DevExpress.XtraEditors.LabelControl labelSubIndustry;
    private GridView gridViewColorantSets;
    private DevExpress.XtraEditors.PanelControl panelHeader;
    private DevExpress.XtraEditors.LabelControl textSubIndustry;
    private DevExpress.XtraGrid.Columns.GridColumn colTransparent;

    public EditColorantSetForm()
    {
        this.InitializeComponent();

        var imageLoader = ImageLoader.Instance;
        this.Icon = imageLoader.GetColorantSetIcon();
        // Going through the property runs its setter, so status and sort order start hidden until
        // a caller turns the mode on.
        this.IsDALTELIXMode = false;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDALTELIXMode
    {
        get => this.isDALTELIXMode;
        set
        {
            this.isDALTELIXMode = value;
            // Status and sort order are shown only in DALTELIX mode. Otherwise they stay in the grid
            // but are hidden.
            if (this.isDALTELIXMode)
            {
                this.colStatus.Visible = true;
                this.colSortOrder.Visible = true;
            }
            else
            {
                this.colStatus.Visible = false;
                this.colSortOrder.Visible = false;
            }
        }
    }

    private void EditColorantSetForm_Load(object sender, EventArgs e)
    {
        this.textSubIndustry.Text = SubIndustryTypeSafe.FromGuid(TaskController.ColorantSet.SubIndustry_OID).DisplayName;
        var literals = Literals.Instance;
        this.colName.Caption = literals.GetLiteral("EDITCOLORANTSETFORM_NAME");
        this.colStatus.Caption = literals.GetLiteral("EDITCOLORANTSETFORM_STATUS");
        this.colTransparent.Caption = literals.GetLiteral("EDITCOLORANTSETFORM_TRANSPARENT");
        this.colSortOrder.Caption = literals.GetLiteral("EDITCOLORANTSETFORM_SORT_ORDER");

        // Every load fetches a new list, so any earlier unsaved edits in the previous dataset are
        // dropped.
        var colorantSetDO = new ColorantSetDO();
        this.colorantSetListDS = new ColorantSetListDS();
        colorantSetDO.GetColorantSetList(this.colorantSetListDS);
        // Binding directly to the ColorantSet table replaces the designer binding to the whole
        // dataset.
        this.gridColorantSets.DataSource = this.colorantSetListDS.ColorantSet;
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
        // Closing the active editor first pushes a value still being typed into the row, so it is
        // included in validation and in the save.
        this.gridViewColorantSets.CloseEditor();
        if (!this.gridViewColorantSets.UpdateCurrentRow())
        {
            // The Save button has no DialogResult of its own, so None keeps the form open and lets
            // the user correct the invalid row.
            this.DialogResult = DialogResult.None;
        }
        else
        {
            var colorantSetDO = new ColorantSetDO();
            colorantSetDO.SaveColorantSetList(this.colorantSetListDS);

            this.DialogResult = DialogResult.OK;
        }
    }

    private void gridViewColorantSets_ValidateRow(object sender, ValidateRowEventArgs e)
    {
        // Both checks run even if the first fails, so an empty name and a negative sort order are
        // flagged together; for example, SortOrder -1 fails the ">= 0" comparison, while 0 passes.
        if (!CellValidation.RequiredRowCell(this.gridViewColorantSets, e.RowHandle, this.colName))
        {
            e.Valid = false;
        }

        if (!CellValidation.CompareRowCell(this.gridViewColorantSets, e.RowHandle, this.colSortOrder, ">=", 0))
        {
            e.Valid = false;
        }
    }

    private void gridViewColorantSets_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
    {
        // NoAction suppresses the grid's own error message, leaving feedback to the cell
        // validation helpers.
        e.ExceptionMode = ExceptionMode.NoAction;
    }

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(EditColorantSetForm));
        this.gridColorantSets = new DevExpress.XtraGrid.GridControl();
        this.colorantSetListDS = new Selratia.Biz.Datasets.ColorantSetListDS();
        this.gridViewColorantSets = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colColorantSet_OID = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMemo = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colInfo = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colTransparent = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colTranslationCode = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSortOrder = new DevExpress.XtraGrid.Columns.GridColumn();
        this.panelButtons = new DevExpress.XtraEditors.PanelControl();
        this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
        this.buttonSave = new DevExpress.XtraEditors.SimpleButton();
        this.panelHeader = new DevExpress.XtraEditors.PanelControl();
        this.textSubIndustry = new DevExpress.XtraEditors.LabelControl();
        this.labelSubIndustry = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)this.gridColorantSets).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.colorantSetListDS).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.gridViewColorantSets).BeginInit();
        this.panelButtons.SuspendLayout();
        this.panelHeader.SuspendLayout();
        this.SuspendLayout();
        // 
        // gridColorantSets
        // 
        this.gridColorantSets.DataSource = this.colorantSetListDS;
        resources.ApplyResources(this.gridColorantSets, "gridColorantSets");
        this.gridColorantSets.EmbeddedNavigator.Name = "";
        this.gridColorantSets.LookAndFeel.SkinName = "DevExpress Style";
        this.gridColorantSets.LookAndFeel.Style = LookAndFeelStyle.Skin;
        this.gridColorantSets.LookAndFeel.UseDefaultLookAndFeel = true;
        this.gridColorantSets.MainView = this.gridViewColorantSets;
        this.gridColorantSets.Name = "gridColorantSets";
        this.gridColorantSets.ViewCollection.AddRange([
            this.gridViewColorantSets,
        ]);
        // 
        // colorantSetListDS
        // 
        this.colorantSetListDS.DataSetName = "ColorantSetListDS";
        this.colorantSetListDS.Locale = new System.Globalization.CultureInfo("en-US");
        this.colorantSetListDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
        // 
        // gridViewColorantSets
        // 
        this.gridViewColorantSets.Columns.AddRange([
            this.colColorantSet_OID,
            this.colName,
            this.colMemo,
            this.colInfo,
            this.colStatus,
            this.colTransparent,
            this.colTranslationCode,
            this.colSortOrder,
        ]);
        this.gridViewColorantSets.GridControl = this.gridColorantSets;
        resources.ApplyResources(this.gridViewColorantSets, "gridViewColorantSets");
        this.gridViewColorantSets.Name = "gridViewColorantSets";
        this.gridViewColorantSets.OptionsCustomization.AllowFilter = false;
        this.gridViewColorantSets.OptionsDetail.EnableMasterViewMode = false;
        this.gridViewColorantSets.OptionsView.ShowGroupPanel = false;
        this.gridViewColorantSets.InvalidRowException += new InvalidRowExceptionEventHandler(this.gridViewColorantSets_InvalidRowException);
        this.gridViewColorantSets.ValidateRow += new ValidateRowEventHandler(this.gridViewColorantSets_ValidateRow);
        // 
        // colColorantSet_OID
        // 
        resources.ApplyResources(this.colColorantSet_OID, "colColorantSet_OID");
        this.colColorantSet_OID.FieldName = "ColorantSet_OID";
        this.colColorantSet_OID.Name = "colColorantSet_OID";
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colMemo
        // 
        resources.ApplyResources(this.colMemo, "colMemo");
        this.colMemo.FieldName = "Memo";
        this.colMemo.Name = "colMemo";
        // 
        // colInfo
        // 
        resources.ApplyResources(this.colInfo, "colInfo");
        this.colInfo.FieldName = "Info";
        this.colInfo.Name = "colInfo";
        // 
        // colStatus
        // 
        resources.ApplyResources(this.colStatus, "colStatus");
        this.colStatus.FieldName = "Status";
        this.colStatus.MinWidth = 45;
        this.colStatus.Name = "colStatus";
        this.colStatus.OptionsColumn.FixedWidth = true;
        // 
        // colTransparent
        // 
        resources.ApplyResources(this.colTransparent, "colTransparent");
        this.colTransparent.FieldName = "IsTransparent";
        this.colTransparent.MinWidth = 80;
        this.colTransparent.Name = "colTransparent";
        this.colTransparent.OptionsColumn.FixedWidth = true;
        // 
        // colTranslationCode
        // 
        resources.ApplyResources(this.colTranslationCode, "colTranslationCode");
        this.colTranslationCode.FieldName = "TranslationCode";
        this.colTranslationCode.Name = "colTranslationCode";
        // 
        // colSortOrder
        // 
        resources.ApplyResources(this.colSortOrder, "colSortOrder");
        this.colSortOrder.FieldName = "SortOrder";
        this.colSortOrder.MinWidth = 65;
        this.colSortOrder.Name = "colSortOrder";
        this.colSortOrder.OptionsColumn.FixedWidth = true;
        // 
        // panelButtons
        // 
        this.panelButtons.Controls.Add(this.buttonCancel);
        this.panelButtons.Controls.Add(this.buttonSave);
        resources.ApplyResources(this.panelButtons, "panelButtons");
        this.panelButtons.Name = "panelButtons";
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.ButtonStyle = BorderStyles.Default;
        this.buttonCancel.DialogResult = DialogResult.Cancel;
        this.buttonCancel.Name = "buttonCancel";
        // 
        // buttonSave
        // 
        resources.ApplyResources(this.buttonSave, "buttonSave");
        this.buttonSave.ButtonStyle = BorderStyles.Default;
        this.buttonSave.Name = "buttonSave";
        this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
        // 
        // panelHeader
        // 
        this.panelHeader.Controls.Add(this.textSubIndustry);
        this.panelHeader.Controls.Add(this.labelSubIndustry);
        resources.ApplyResources(this.panelHeader, "panelHeader");
        this.panelHeader.Name = "panelHeader";
        // 
        // textSubIndustry
        // 
        resources.ApplyResources(this.textSubIndustry, "textSubIndustry");
        this.textSubIndustry.ForeColor = System.Drawing.Color.Blue;
        this.textSubIndustry.Name = "textSubIndustry";
        // 
        // labelSubIndustry
        // 
        resources.ApplyResources(this.labelSubIndustry, "labelSubIndustry");
        this.labelSubIndustry.Name = "labelSubIndustry";
        // 
        // EditColorantSetForm
        // 
        this.AcceptButton = this.buttonSave;
        this.Appearance.Options.UseBackColor = true;
        this.CancelButton = this.buttonCancel;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.gridColorantSets);
        this.Controls.Add(this.panelButtons);
        this.Controls.Add(this.panelHeader);
        this.Name = "EditColorantSetForm";
        this.Load += new System.EventHandler(this.EditColorantSetForm_Load);
        ((System.ComponentModel.ISupportInitialize)this.gridColorantSets).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.colorantSetListDS).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.gridViewColorantSets).EndInit();
        this.panelButtons.ResumeLayout(false);
        this.panelHeader.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
