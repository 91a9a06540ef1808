/*
 * Lets the user edit a report font row's family name, size and style in a dialog without touching
 * the row until OK is pressed. Assigning FontRow copies every column of the caller's row into a
 * private scratch row, and Load then fills the editors from the caller's row. Each editor change
 * writes only into the scratch row. OK copies the scratch row back column by column and closes
 * with DialogResult.OK, while Cancel closes with DialogResult.Cancel and leaves the caller's row
 * as it was. FontRow must therefore be assigned before the dialog is shown.
 */
namespace Selratia.Report
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using Selratia.Biz.Datasets;
	using Selratia.Domain.Exceptions;
    using Selratia.Images;

	/// <summary>
	/// Summary description for FontConfigurationForm.
	/// </summary>
	public class FontConfigurationForm : Selratia.Controls.UI.RootForm2
	{
		public FontConfigurationForm()
		{
			// Default group caption; callers may replace it through Title before Load, which is
			// when it is copied into the group control.
			this.title = "Font";
			// A new row from a fresh ReportDS is not added to any table, so it only buffers edits
			// and has the same columns as the Font table it is copied to and from.
			this.fontRowTemp = new ReportDS().Font.NewFontRow();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Icon = Selratia.Images.ImageLoader.Instance.GetColibriMainWindowIcon();
			this.IconOptions.ShowIcon = false;
		}

		private string title;
		private Selratia.Biz.Datasets.ReportDS.FontRow fontRow;
		private readonly Selratia.Biz.Datasets.ReportDS.FontRow fontRowTemp;

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		/// <summary>
		/// Gets or sets the font row.
		/// </summary>
		/// <value>The font row.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Selratia.Biz.Datasets.ReportDS.FontRow FontRow
		{
			get { return this.fontRow; }
			set 
			{
				this.fontRow = value;
				// Copies by column index, which works because both rows share the Font table
				// schema; a null value here throws before anything is copied.
				for (Int32 i = 0; i < this.fontRow.Table.Columns.Count; i++)
				{
					this.fontRowTemp[i] = this.fontRow[i];
				}
			}
		}

		/// <summary>
		/// Handles the Load event of the FontConfigurationControl control.
		/// </summary>
		private void FontConfigurationControl_Load(object sender, EventArgs e)
		{
			this.groupControlFont.Text = this.title;
			// Each field is checked on its own, so a row with only some values set fills only
			// those editors and leaves the others at their designer defaults.
			if (this.fontRow != null && !this.fontRow.IsFamilyNameNull())
			{
				this.fontEdit.SelectedItem = this.fontRow.FamilyName;
			}
			if (this.fontRow != null && !this.fontRow.IsSizeNull())
			{
				// Written with the invariant culture so that the size handler, which also parses
				// invariantly, reads back the same number; for example 10.5 becomes "10.5" and not
				// "10,5".
				this.comboBoxEditSize.SelectedText = this.fontRow.Size.ToString(CultureInfo.InvariantCulture);
			}
			if (this.fontRow != null && !this.fontRow.IsStyleNull())
			{
				this.comboBoxEditStyle.SelectedText = this.fontRow.Style;
			}
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the fontEdit control.
		/// </summary>
		private void fontEdit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the scratch row changes here; the caller's row is updated later by OK.
			this.fontRowTemp.FamilyName = this.fontEdit.SelectedItem.ToString();
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the comboBoxEditSize control.
		/// </summary>
		private void comboBoxEditSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			Double size;
			// Text that does not parse as an invariant-culture float, such as an empty box, leaves
			// the scratch size unchanged instead of clearing it.
			if (Double.TryParse(this.comboBoxEditSize.Text, 
				System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out size))
			{
				this.fontRowTemp.Size = size;
			}
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the comboBoxEditStyle control.
		/// </summary>
		private void comboBoxEditStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.fontRowTemp.Style = this.comboBoxEditStyle.Text;
		}

		/// <summary>
		/// Handles the Click event of the simpleButtonOK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void simpleButtonOK_Click(object sender, System.EventArgs e)
		{
			// Writes back every column of the scratch row, including the ones no editor changed,
			// which still hold the values copied in when FontRow was set.
			for (Int32 i = 0; i < this.fontRow.Table.Columns.Count; i++)
			{
				this.fontRow[i] = this.fontRowTemp[i];
			}
			// Setting DialogResult before Close lets a caller using ShowDialog see OK; this button
			// is also the form's AcceptButton, so Enter follows the same path.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Handles the Click event of the simpleButtonCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void simpleButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is copied back, so all edits made in the dialog are discarded.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontConfigurationForm));
			this.comboBoxEditSize = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEditStyle = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlName = new DevExpress.XtraEditors.LabelControl();
			this.labelControlSize = new DevExpress.XtraEditors.LabelControl();
			this.labelControlStyle = new DevExpress.XtraEditors.LabelControl();
			this.groupControlFont = new DevExpress.XtraEditors.GroupControl();
			this.fontEdit = new DevExpress.XtraEditors.FontEdit();
			this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStyle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlFont)).BeginInit();
			this.groupControlFont.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxEditSize
			// 
			resources.ApplyResources(this.comboBoxEditSize, "comboBoxEditSize");
			this.comboBoxEditSize.Name = "comboBoxEditSize";
			this.comboBoxEditSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditSize.Properties.Buttons"))))});
			this.comboBoxEditSize.Properties.Items.AddRange(new object[] {
																			 resources.GetString("comboBoxEditSize.Properties.Items"),
																			 resources.GetString("comboBoxEditSize.Properties.Items1"),
																			 resources.GetString("comboBoxEditSize.Properties.Items2"),
																			 resources.GetString("comboBoxEditSize.Properties.Items3"),
																			 resources.GetString("comboBoxEditSize.Properties.Items4"),
																			 resources.GetString("comboBoxEditSize.Properties.Items5"),
																			 resources.GetString("comboBoxEditSize.Properties.Items6"),
																			 resources.GetString("comboBoxEditSize.Properties.Items7"),
																			 resources.GetString("comboBoxEditSize.Properties.Items8"),
																			 resources.GetString("comboBoxEditSize.Properties.Items9"),
																			 resources.GetString("comboBoxEditSize.Properties.Items10"),
																			 resources.GetString("comboBoxEditSize.Properties.Items11"),
																			 resources.GetString("comboBoxEditSize.Properties.Items12"),
																			 resources.GetString("comboBoxEditSize.Properties.Items13"),
																			 resources.GetString("comboBoxEditSize.Properties.Items14"),
																			 resources.GetString("comboBoxEditSize.Properties.Items15"),
																			 resources.GetString("comboBoxEditSize.Properties.Items16"),
																			 resources.GetString("comboBoxEditSize.Properties.Items17"),
																			 resources.GetString("comboBoxEditSize.Properties.Items18"),
																			 resources.GetString("comboBoxEditSize.Properties.Items19"),
																			 resources.GetString("comboBoxEditSize.Properties.Items20"),
																			 resources.GetString("comboBoxEditSize.Properties.Items21"),
																			 resources.GetString("comboBoxEditSize.Properties.Items22"),
																			 resources.GetString("comboBoxEditSize.Properties.Items23"),
																			 resources.GetString("comboBoxEditSize.Properties.Items24"),
																			 resources.GetString("comboBoxEditSize.Properties.Items25"),
																			 resources.GetString("comboBoxEditSize.Properties.Items26"),
																			 resources.GetString("comboBoxEditSize.Properties.Items27"),
																			 resources.GetString("comboBoxEditSize.Properties.Items28"),
																			 resources.GetString("comboBoxEditSize.Properties.Items29")});
			this.comboBoxEditSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditSize_SelectedIndexChanged);
			// 
			// comboBoxEditStyle
			// 
			resources.ApplyResources(this.comboBoxEditStyle, "comboBoxEditStyle");
			this.comboBoxEditStyle.Name = "comboBoxEditStyle";
			this.comboBoxEditStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													  new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditStyle.Properties.Buttons"))))});
			this.comboBoxEditStyle.Properties.Items.AddRange(new object[] {
																			  resources.GetString("comboBoxEditStyle.Properties.Items"),
																			  resources.GetString("comboBoxEditStyle.Properties.Items1"),
																			  resources.GetString("comboBoxEditStyle.Properties.Items2"),
																			  resources.GetString("comboBoxEditStyle.Properties.Items3"),
																			  resources.GetString("comboBoxEditStyle.Properties.Items4")});
			this.comboBoxEditStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditStyle_SelectedIndexChanged);
			// 
			// labelControlName
			// 
			resources.ApplyResources(this.labelControlName, "labelControlName");
			this.labelControlName.Name = "labelControlName";
			// 
			// labelControlSize
			// 
			resources.ApplyResources(this.labelControlSize, "labelControlSize");
			this.labelControlSize.Name = "labelControlSize";
			// 
			// labelControlStyle
			// 
			resources.ApplyResources(this.labelControlStyle, "labelControlStyle");
			this.labelControlStyle.Name = "labelControlStyle";
			// 
			// groupControlFont
			// 
			resources.ApplyResources(this.groupControlFont, "groupControlFont");
			this.groupControlFont.Controls.Add(this.fontEdit);
			this.groupControlFont.Controls.Add(this.labelControlName);
			this.groupControlFont.Controls.Add(this.labelControlStyle);
			this.groupControlFont.Controls.Add(this.labelControlSize);
			this.groupControlFont.Controls.Add(this.comboBoxEditSize);
			this.groupControlFont.Controls.Add(this.comboBoxEditStyle);
			this.groupControlFont.Name = "groupControlFont";
			// 
			// fontEdit
			// 
			resources.ApplyResources(this.fontEdit, "fontEdit");
			this.fontEdit.Name = "fontEdit";
			this.fontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											 new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("fontEdit.Properties.Buttons"))))});
			this.fontEdit.SelectedIndexChanged += new System.EventHandler(this.fontEdit_SelectedIndexChanged);
			// 
			// simpleButtonOK
			// 
			resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
			this.simpleButtonOK.Name = "simpleButtonOK";
			this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// FontConfigurationForm
			// 
			this.AcceptButton = this.simpleButtonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.simpleButtonCancel);
			this.Controls.Add(this.simpleButtonOK);
			this.Controls.Add(this.groupControlFont);
			this.Name = "FontConfigurationForm";
			this.Load += new System.EventHandler(this.FontConfigurationControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStyle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlFont)).EndInit();
			this.groupControlFont.ResumeLayout(false);
			this.groupControlFont.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSize;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditStyle;
		private DevExpress.XtraEditors.LabelControl labelControlName;
		private DevExpress.XtraEditors.LabelControl labelControlSize;
		private DevExpress.XtraEditors.LabelControl labelControlStyle;
		private DevExpress.XtraEditors.GroupControl groupControlFont;
		private DevExpress.XtraEditors.FontEdit fontEdit;
		private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
	}
}
