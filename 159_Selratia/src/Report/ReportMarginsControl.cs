/*
 * Shows a PrintSettings object's four margins in whole-number spin editors. Whenever any one of
 * them changes, all four are copied back. The updating flag stops the change handler while the
 * setter fills the editors one by one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using Selratia.Biz.LocalSettings;
using Selratia.Localization.Abstractions;

namespace Selratia.Report
{
	/// <summary>
	/// Edits the four print margins of a PrintSettings object. Each change is written to the settings
	/// at once, as ReportMarginsControlDecimal does for a report.
	/// </summary>
	public class ReportMarginsControl : XtraUserControl
	{
		private PrintSettings printSettings;
		/// <summary>
		/// True while the setter fills the editors. Without it, setting Top for new settings would
		/// fire the handler and write the previous settings' Left, Right and Bottom, still shown,
		/// into the new object.
		/// </summary>
		private bool updating;
		private SpinEdit spinEditTop;
		private SpinEdit spinEditLeft;
		private SpinEdit spinEditRight;
		private SpinEdit spinEditBottom;

		public ReportMarginsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The settings whose margins are edited. Setting it shows their margins.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrintSettings PrintSettings
		{
			get { return printSettings; }
			set
			{
				printSettings = value;
				// With null settings the editors keep their old values, and the handler ignores
				// any change.
				if (printSettings == null)
				{
					return;
				}

				updating = true;
				try
				{
					spinEditTop.Value = printSettings.TopMargin;
					spinEditLeft.Value = printSettings.LeftMargin;
					spinEditRight.Value = printSettings.RightMargin;
					spinEditBottom.Value = printSettings.BottomMargin;
				}
				finally
				{
					updating = false;
				}
			}
		}

		private void spinEdit_EditValueChanged(object sender, EventArgs e)
		{
			if (updating || printSettings == null)
			{
				return;
			}

			// All four margins are written on every change, not only the edited one; the editors
			// allow whole numbers from 0 to 500.
			printSettings.TopMargin = (int)spinEditTop.Value;
			printSettings.LeftMargin = (int)spinEditLeft.Value;
			printSettings.RightMargin = (int)spinEditRight.Value;
			printSettings.BottomMargin = (int)spinEditBottom.Value;
		}

		/// <summary>
		/// The top and bottom editors sit centred above and below; left and right share the middle
		/// row, with the margin label between them.
		/// </summary>
		private void InitializeComponent()
		{
			Literals lit = Literals.Instance;
			this.spinEditTop = CreateSpinEdit("spinEditTop", new Point(85, 0));
			this.spinEditLeft = CreateSpinEdit("spinEditLeft", new Point(0, 26));
			this.spinEditRight = CreateSpinEdit("spinEditRight", new Point(170, 26));
			this.spinEditBottom = CreateSpinEdit("spinEditBottom", new Point(85, 52));
			this.SuspendLayout();
			this.Controls.Add(this.spinEditTop);
			this.Controls.Add(this.spinEditLeft);
			this.Controls.Add(this.spinEditRight);
			this.Controls.Add(this.spinEditBottom);
			this.Controls.Add(new LabelControl { Text = lit.GetLiteral("MARGIN"), Location = new Point(85, 30) });
			this.Name = "ReportMarginsControl";
			this.Size = new Size(250, 76);
			this.ResumeLayout(false);
		}

		private SpinEdit CreateSpinEdit(string name, Point location)
		{
			SpinEdit spinEdit = new SpinEdit();
			spinEdit.Name = name;
			spinEdit.Location = location;
			spinEdit.Width = 70;
			spinEdit.Properties.IsFloatValue = false;
			spinEdit.Properties.MinValue = 0;
			spinEdit.Properties.MaxValue = 500;
			spinEdit.EditValueChanged += new EventHandler(this.spinEdit_EditValueChanged);
			return spinEdit;
		}
	}
}
