/*
 * Shows a value label with a unit label placed right after it. Both labels follow the control's
 * font and height. The two texts pass straight through to the labels and are hidden from designer
 * serialization.
 */
using System;
using System.ComponentModel;

namespace Selratia.Controls.UI
{
	/// <summary>
	/// A small user control displaying some value and its unit
	/// </summary>
	public class ValueWithUnitControl : DevExpress.XtraEditors.XtraUserControl
	{
        private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl valueLabel;
		private DevExpress.XtraEditors.LabelControl unitLabel;

		public ValueWithUnitControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// add the event handler 
			this.Appearance.Changed += new System.EventHandler(this.Appearance_Changed);
		}

		#region designer properties
		[Category("ValueWithUnitControl"),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ValueText
		{
			get
			{
				return valueLabel.Text;
			}
			set
			{
				valueLabel.Text = value;
			}
		}
		[Category("ValueWithUnitControl"),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string UnitText
		{
			get
			{
				return unitLabel.Text;
			}
			set
			{
				unitLabel.Text = value;
			}
		}
		#endregion designer properties

		/// <summary>
		/// Runs when the value label or the control itself is resized. The unit label starts 2
		/// pixels right of the value label and takes the remaining width. For example, in a
		/// 100-wide control with a 40-wide value label at left 0, the unit label sits at left 42
		/// and is 58 wide.
		/// </summary>
		private void valueLabel_SizeChanged(object sender, EventArgs e)
		{
			unitLabel.Width = this.Width - valueLabel.Width - 2;
			unitLabel.Left = valueLabel.Left + valueLabel.Width + 2;
			unitLabel.Height = this.Height;
			valueLabel.Height = this.Height;
		}

		/// <summary>
		/// Hooked to the control's Appearance.Changed in the constructor, so a font change on the
		/// control reaches both labels.
		/// </summary>
		private void Appearance_Changed(object sender, EventArgs e)
		{
			valueLabel.Font = this.Font;
			unitLabel.Font = this.Font;
		}

		#region Designer code
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueWithUnitControl));
			valueLabel = new DevExpress.XtraEditors.LabelControl();
			unitLabel = new DevExpress.XtraEditors.LabelControl();
			this.SuspendLayout();
			// 
			// valueLabel
			// 
			resources.ApplyResources(this.valueLabel, "valueLabel");
			valueLabel.Name = "valueLabel";
			valueLabel.SizeChanged += new System.EventHandler(this.valueLabel_SizeChanged);
			// 
			// unitLabel
			// 
			resources.ApplyResources(this.unitLabel, "unitLabel");
			unitLabel.Name = "unitLabel";
			// 
			// ValueWithUnitControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(this.unitLabel);
			Controls.Add(this.valueLabel);
			this.Name = "ValueWithUnitControl";
			this.SizeChanged += new System.EventHandler(this.valueLabel_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
