using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Utils;
using DevExpress.XtraEditors;

namespace Selratia.EditSample
{
	/// <summary>
	/// Its height always follows the attributes control's height plus 24 pixels (6 * 4), set in the
	/// constructor and again on every resize.
	/// </summary>
	internal class LimitControlContainer : XtraUserControl
	{		
		private readonly LimitAttributesControl limitAttributesControl;
		/// <summary>
		/// Fixed at construction; the Limit property always returns this instance, even if the
		/// attributes control later holds a different one.
		/// </summary>
		private readonly ILimit limit;
		private GroupControl groupControl;
		/// <summary>
		/// With no limit the caption is null and the attributes control keeps whatever limit it
		/// creates itself, so the Limit property returns null while renames still go to that other
		/// limit.
		/// </summary>
		public LimitControlContainer() : this(null) { }
		public LimitControlContainer(ILimit limit) : this(limit, null) { }
		public LimitControlContainer(ILimit limit, ISlot slot)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.limit = limit;

			// This updates the group box's label to contain the limit's name.
			groupControl.Text = limit?.ToString();

			// Create the control that lets the user select a limit's attributes.
			this.limitAttributesControl = new LimitAttributesControl(slot);

			// This displays the given limit's attributes in the control.
			if (limit != null) { this.limitAttributesControl.Limit = limit; }

			// The editor sits 4 pixels in from each side of the group control and 24 pixels down,
			// leaving room for the caption where the limit name is shown.
			limitAttributesControl.Location = new Point(4, 24);
			limitAttributesControl.Width = groupControl.Width - 8;
			limitAttributesControl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			groupControl.Controls.Add(limitAttributesControl);
			
			// Register an event handler to update the limit's name in the GroupBox if the
			// calculation attribute's name changed.
			this.limitAttributesControl.ValueChanged += new EventHandler(OnCalcAttrNameChanged);

			// This adjusts the height of the user control when the limit attribute control is resized.
			limitAttributesControl.SizeChanged += new EventHandler(Control_SizeChanged);

			// This will update the limit control container's height to be the height of the
			// limit attribute control we just added, plus some padding to accommodate the group
			// control's borders and text region (where the limit name is displayed).
			Height = limitAttributesControl.Height + 6 * 4;
		}

		//-----------------------------------------------------------------------------
		private void Control_SizeChanged(object sender, EventArgs e)
		{
			// This updates the height of the user control to be the height of
			// the limit attribute control plus the group control's padding.
			this.Height = limitAttributesControl.Height + 6 * 4;
		}

		//-----------------------------------------------------------------------------
		private void OnCalcAttrNameChanged(object sender, EventArgs e)
		{
			// Update the limit name in the panel.
			string name = limitAttributesControl.limitNameTextBox.EditValue == null ? 
				"" : limitAttributesControl.limitNameTextBox.EditValue.ToString().Trim();

			// Stores the trimmed text on whichever limit the attributes control now holds, which
			// is the constructor's limit unless it was replaced; a null edit value becomes an
			// empty name.
			limitAttributesControl.Limit.Name = name;
			groupControl.Text = limitAttributesControl.Limit.ToString();
		}

		//-----------------------------------------------------------------------------
		[DefaultValue(null)]
		[Category("LimitControlContainer")]
		public ILimit Limit
		{
			[DebuggerStepThrough]
			get => limit;
		}

		//-----------------------------------------------------------------------------
		[DefaultValue(null)]
		[Category("LimitControlContainer")]
		[Browsable(false)]
		public DataModel Model => limitAttributesControl.Model;

		//-----------------------------------------------------------------------------
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISlot Slot
		{
			// Write-only: it goes straight to the attributes control and does not change the slot
			// passed to the constructor.
			set => limitAttributesControl.Slot = value;
		}

		//-----------------------------------------------------------------------------
		public void AcceptData() => this.limitAttributesControl.AcceptData();

		//-----------------------------------------------------------------------------
		internal void SetEnabled(bool on) => limitAttributesControl.Enabled = on;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{            
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitControlContainer));
            this.groupControl = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl
            // 
            resources.ApplyResources(this.groupControl, "groupControl");
            this.groupControl.Name = "groupControl";
            // 
            // LimitControlContainer
            // 
            this.Controls.Add(this.groupControl);
            this.Name = "LimitControlContainer";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
