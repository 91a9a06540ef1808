/*
 * A SpinEdit whose spin buttons first snap the value to a multiple of the step and then step it,
 * with modifier keys changing the step. It also offers double and int views of the value and an
 * optional range check on validation. OnSpin swaps Properties.Increment for the base spin only,
 * then puts the configured value back.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using Selratia.Localization.Abstractions;

namespace Selratia.Controls.UI
{
    public class SnapSpinEdit : DevExpress.XtraEditors.SpinEdit
    {
        public SnapSpinEdit()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Category("SnapSpinEdit")]
        [System.ComponentModel.DefaultValue(0)]
        public double DoubleValue
        {
            get { return (double)Value; }
            set { EditValue = (decimal)value; }
        }
        [System.ComponentModel.Category("SnapSpinEdit")]
        [System.ComponentModel.DefaultValue(0)]
        public int IntValue
        {
            // The decimal value is truncated toward zero (2.7 gives 2), and a value outside the
            // int range throws OverflowException.
            get { return (int)Value; }
            set { EditValue = (decimal)value; }
        }

        protected override void OnSpin(SpinEventArgs e)
        {
            // With Control held, the spin uses the configured increment without snapping.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                base.OnSpin(e);            
                return;
            }
            decimal increment = Properties.Increment;
            // Shift multiplies the step by ten and Alt divides it by ten; Shift wins when both are
            // held.
            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                increment = 10*Properties.Increment;
            }
            else
            if ((ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                increment = Properties.Increment / 10;
            }
            // Example with step 5 and value 12: up floors to 10 and the base spin adds 5, giving
            // 15; down ceils to 15 and subtracts 5, giving 10. A value already on a multiple is
            // unchanged by the snap. A step of zero makes the division throw.
            if (e.IsSpinUp)
            {
                this.Value = Math.Floor(this.Value / increment) * increment;
            }
            else
            {
                this.Value = Math.Ceiling(this.Value / increment) * increment;
            }
            // The step is restored afterwards so that the modifier-adjusted step never remains the
            // configured increment.
            decimal tmp = Properties.Increment;
            Properties.Increment = increment;
            base.OnSpin(e);
            Properties.Increment = tmp;
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // MinValue and MaxValue both zero means no range check. An out-of-range value is
            // reported through OnInvalidValue, and base validation is skipped.
            if (this.MinValue != 0 || this.MaxValue != 0)
            {
                if (this.Value < this.MinValue || this.Value > this.MaxValue)
                {
                    OnInvalidValue(new System.ComponentModel.WarningException(LiteralsResx.InvalidInput));
                    return;
                }
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// The bounds are hidden from designer serialization, so they must be set in code.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public decimal MinValue { get; set; }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public decimal MaxValue { get; set; }

        #region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

    }
}
