using System;
using System.Data;

namespace Selratia.RecipeCalculation.VisibilityPopups {
	public class VisibilitySelectorControl : DevExpress.XtraEditors.XtraUserControl {
		private System.ComponentModel.Container components = null;
		public DevExpress.XtraEditors.LookUpEdit lookUpEdit;

    private bool showEnabled = true;

    [System.ComponentModel.DefaultValue( true )]
    public bool ShowEnabled {
      [System.Diagnostics.DebuggerStepThrough] get { return showEnabled; }
      [System.Diagnostics.DebuggerStepThrough] set { showEnabled = value; }
    }

    private bool showDisabled = true;

    [System.ComponentModel.DefaultValue( true )]
    public bool ShowDisabled {
      [System.Diagnostics.DebuggerStepThrough] get { return showDisabled; }
      [System.Diagnostics.DebuggerStepThrough] set { showDisabled = value; }
    }

    private bool showHidden = true;

    [System.ComponentModel.DefaultValue( true )]
    public bool ShowHidden {
      [System.Diagnostics.DebuggerStepThrough] get { return showHidden; }
      [System.Diagnostics.DebuggerStepThrough] set { showHidden = value; }
    }

    public VisibilitySelectorControl() {
			InitializeComponent();
      Ui.Message.DevExpressTranslation.LiteralsService.UntranslateLookUpEdits(this, lookUpEdit);
    }

    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    internal Selratia.Domain.Constants.GUI_ELEMENT_STATE EditValue {
      [System.Diagnostics.DebuggerStepThrough] get { return ( Selratia.Domain.Constants.GUI_ELEMENT_STATE )lookUpEdit.EditValue; }
      [System.Diagnostics.DebuggerStepThrough] set { lookUpEdit.EditValue = ( int )value; }
    }

    void VisibilitySelectorControl_Load( object sender, EventArgs e ) {
      Localization.Abstractions.Literals literals = Localization.Abstractions.Literals.Instance;
			DataTable enumTable = new DataTable();

			enumTable.Columns.Add( "Value", typeof( int ) );
			enumTable.Columns.Add( "State", typeof( string ) );
			int dropdownRows = 0;
      if ( showEnabled ) {
        dropdownRows++;
        enumTable.LoadDataRow(new object[] { 0, literals.GetLiteral( "ENABLED" ) }, true);
			}
      if ( showDisabled ) {
        dropdownRows++;
        enumTable.LoadDataRow(new object[] { 1, literals.GetLiteral( "DISABLED" ) }, true);
			}
      if ( showHidden ) {
        dropdownRows++;
        enumTable.LoadDataRow(new object[] { 2, literals.GetLiteral( "HIDDEN" ) }, true);
    }

      lookUpEdit.Properties.DataSource = enumTable;
			lookUpEdit.Properties.DropDownRows = dropdownRows;
		}

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibilitySelectorControl));
      this.lookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
      ((System.ComponentModel.ISupportInitialize)(this.lookUpEdit.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // lookUpEdit
      // 
      resources.ApplyResources(this.lookUpEdit, "lookUpEdit");
      this.lookUpEdit.Name = "lookUpEdit";
      this.lookUpEdit.Properties.AppearanceDropDown.Options.UseTextOptions = true;
      this.lookUpEdit.Properties.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.lookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEdit.Properties.Buttons"))))});
      this.lookUpEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEdit.Properties.Columns"), resources.GetString("lookUpEdit.Properties.Columns1"), ((int)(resources.GetObject("lookUpEdit.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lookUpEdit.Properties.Columns3"))), resources.GetString("lookUpEdit.Properties.Columns4"), ((bool)(resources.GetObject("lookUpEdit.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lookUpEdit.Properties.Columns6"))))});
      this.lookUpEdit.Properties.DisplayMember = "State";
      this.lookUpEdit.Properties.DropDownRows = 3;
      this.lookUpEdit.Properties.NullText = resources.GetString("lookUpEdit.Properties.NullText");
      this.lookUpEdit.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Flat;
      this.lookUpEdit.Properties.PopupFormMinSize = new System.Drawing.Size(100, 0);
      this.lookUpEdit.Properties.PopupSizeable = false;
      this.lookUpEdit.Properties.PopupWidth = 110;
      this.lookUpEdit.Properties.ShowFooter = false;
      this.lookUpEdit.Properties.ShowHeader = false;
      this.lookUpEdit.Properties.ShowLines = false;
      this.lookUpEdit.Properties.ShowPopupShadow = false;
      this.lookUpEdit.Properties.ValueMember = "Value";
      // 
      // VisibilitySelectorControl
      // 
      this.Controls.Add(this.lookUpEdit);
      this.Name = "VisibilitySelectorControl";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.VisibilitySelectorControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.lookUpEdit.Properties)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion
	}
}
