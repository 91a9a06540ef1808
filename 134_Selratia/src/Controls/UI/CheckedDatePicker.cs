/*
 * Builds a date field with an enabling check box and an image panel. The check box and the date
 * editor point at each other through their Tag properties, and the two static handlers depend on
 * those links. Checking the box enables and focuses the editor, while unchecking it disables the
 * editor. A click on the image panel flips the box. A left click on the control's own surface
 * checks the box if the point lies over the date editor. The date is read raw through Value, or
 * clamped to the start or end of its day.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Controls.UI
{
	public class CheckedDatePicker : XtraUserControl
	{
	    private System.ComponentModel.IContainer components;
	    private DevExpress.XtraEditors.DateEdit dateTimePicker;
	    private DevExpress.XtraEditors.CheckEdit checkEdit;
	    private DevExpress.XtraEditors.PanelControl panelImage;

	    public CheckedDatePicker()
		{
			InitializeComponent();
			// CheckedChanged only fires on a change, so the editor's enabled state has to be
			// matched to the box's starting state by hand here.
			dateTimePicker.Enabled = checkEdit.Checked;
			Localizer.Active = new Translator();
		}

        /// <summary>
        /// The point is in this control's client coordinates, so GetChildAtPoint finds the child
        /// under the cursor. Only the date editor's Tag holds a CheckEdit, so only a click over the
        /// date editor checks the box. Clicks over the check box or the image panel change nothing
        /// here.
        /// </summary>
        private static void groupBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Control groupBox = (Control)sender;
                Control control = groupBox.GetChildAtPoint(new Point(e.X, e.Y));
                if (control != null && control.Tag != null && control.Tag is CheckEdit)
                {
                    ((CheckEdit)control.Tag).Checked = true;
                }
            }
        }

        /// <summary>
        /// The handler is static and works only from the sender and its Tag. Unchecking disables
        /// the tagged control without moving focus.
        /// </summary>
        private static void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = (CheckEdit)sender;
            if (checkEdit.Tag != null && checkEdit.Tag is Control)
            {
                ((Control)checkEdit.Tag).Enabled = checkEdit.Checked;
                if(checkEdit.Checked)
                    ((Control)checkEdit.Tag).Focus();
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so forms take the caption from this control's
        /// resources rather than from their own designer code.
        /// </summary>
        [Category("CheckedDatePicker")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LabelText
        {
            [DebuggerStepThrough]
            get { return checkEdit.Text; }
            [DebuggerStepThrough]
            set { checkEdit.Text = value; }
        }

        /// <summary>
        /// The date editor disallows null input. Reading this therefore gives a date even when
        /// Selected is false, so callers must check Selected themselves.
        /// </summary>
        [Category("CheckedDatePicker")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Value
        {
            [DebuggerStepThrough]
            get { return dateTimePicker.DateTime; }
            [DebuggerStepThrough]
            set { dateTimePicker.DateTime = value; }
        }

        [Category("CheckedDatePicker")]
        [DefaultValue(null)]
        public Image Image
        {
            get { return panelImage.ContentImage; }
            set { panelImage.ContentImage = value; }
        }

        /// <summary>
        /// A value at 14:30 gives the same day at 23:59:59.999. The DateTime constructor leaves
        /// Kind Unspecified.
        /// </summary>
        public DateTime EndOfDayValue
        {
            get
            {
                var value = this.Value;
                value = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59, 999);
                return value;
            }
        }

        /// <summary>
        /// A value at 14:30 gives the same day at 00:00:00.000, with Kind Unspecified.
        /// </summary>
        public DateTime BeginOfDayValue
        {
            get
            {
                var value = this.Value;
                value = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0, 0);
                return value;
            }
        }

        /// <summary>
        /// Setting this raises CheckedChanged whenever the value changes, so it also enables or
        /// disables the date editor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            [DebuggerStepThrough]
            get { return checkEdit.Checked; }
            [DebuggerStepThrough]
            set { checkEdit.Checked = value; }
        }

        public DateEdit DateTimePicker
        {
            [DebuggerStepThrough]
            get { return dateTimePicker; }
        }

        public CheckEdit CheckEdit
        {
            [DebuggerStepThrough]
            get { return checkEdit; }
        }

        /// <summary>
        /// Toggling the box here runs checkEdit_CheckedChanged, which enables or disables the date
        /// editor in step.
        /// </summary>
        private void panelImage_Click(object sender, EventArgs e)
        {
            checkEdit.Checked = !checkEdit.Checked;
        }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }

	        base.Dispose(disposing);
	    }

	    /// <summary>
	    /// The Tag links between dateTimePicker and checkEdit are set here. Removing them would
	    /// silently stop both the enable/disable logic and the click-to-check behaviour.
	    /// </summary>
	    private void InitializeComponent()
	    {
	        var resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckedDatePicker));
	        this.dateTimePicker = new DevExpress.XtraEditors.DateEdit();
	        this.checkEdit = new DevExpress.XtraEditors.CheckEdit();
	        this.panelImage = new DevExpress.XtraEditors.PanelControl();
	        ((System.ComponentModel.ISupportInitialize) (this.dateTimePicker.Properties.VistaTimeProperties)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize) (this.dateTimePicker.Properties)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize) (this.checkEdit.Properties)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize) (this.panelImage)).BeginInit();
	        this.SuspendLayout();
	        // 
	        // dateTimePicker
	        // 
	        resources.ApplyResources(this.dateTimePicker, "dateTimePicker");
	        this.dateTimePicker.Name = "dateTimePicker";
	        this.dateTimePicker.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
	        this.dateTimePicker.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
	        this.dateTimePicker.Properties.Appearance.Options.UseFont = true;
	        this.dateTimePicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
	        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject("dateTimePicker.Properties.Buttons"))))});
	        this.dateTimePicker.Properties.ShowWeekNumbers = true;
	        this.dateTimePicker.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
	        new DevExpress.XtraEditors.Controls.EditorButton()});
	        this.dateTimePicker.Tag = this.checkEdit;
	        // 
	        // checkEdit
	        // 
	        resources.ApplyResources(this.checkEdit, "checkEdit");
	        this.checkEdit.Name = "checkEdit";
	        this.checkEdit.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
	        this.checkEdit.Properties.Appearance.Options.UseFont = true;
	        this.checkEdit.Properties.Caption = resources.GetString("checkEdit.Properties.Caption");
	        this.checkEdit.Tag = this.dateTimePicker;
	        this.checkEdit.CheckedChanged += new System.EventHandler(checkEdit_CheckedChanged);
	        // 
	        // panelImage
	        // 
	        this.panelImage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
	        resources.ApplyResources(this.panelImage, "panelImage");
	        this.panelImage.Name = "panelImage";
	        this.panelImage.Click += new System.EventHandler(this.panelImage_Click);
	        // 
	        // CheckedDatePicker
	        // 
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
	        this.Controls.Add(this.panelImage);
	        this.Controls.Add(this.dateTimePicker);
	        this.Controls.Add(this.checkEdit);
	        this.Name = "CheckedDatePicker";
	        resources.ApplyResources(this, "$this");
	        this.MouseClick += new System.Windows.Forms.MouseEventHandler(groupBox_MouseClick);
	        ((System.ComponentModel.ISupportInitialize) (this.dateTimePicker.Properties.VistaTimeProperties)).EndInit();
	        ((System.ComponentModel.ISupportInitialize) (this.dateTimePicker.Properties)).EndInit();
	        ((System.ComponentModel.ISupportInitialize) (this.checkEdit.Properties)).EndInit();
	        ((System.ComponentModel.ISupportInitialize) (this.panelImage)).EndInit();
	        this.ResumeLayout(false);
	    }
    }
}
