/*
 * Shows one canister as a docked stack: a fill gauge, a name label, an amounts label and the Fill
 * and Purge buttons. The gauge's limits, level and colour are passed straight through to the inner
 * FluidLevelControl. The code, ingredient name, planned amount and dispensed amount are kept in
 * fields, and setting any of them rebuilds both label texts. Multiplier and UnitString do not
 * trigger that rebuild, so set them before the amounts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// One canister of the DRADETEC window: its fill level (FluidLevelControl), the ingredient it
	/// holds, the amounts planned and dispensed for the current job, and the Fill and Purge buttons.
	/// Amounts are shown times Multiplier in UnitString.
	/// </summary>
	public class CanisterControl : XtraUserControl
	{
		private readonly FluidLevelControl fluidLevel = new FluidLevelControl();
		private readonly LabelControl labelName = new LabelControl();
		private readonly LabelControl labelAmounts = new LabelControl();
		private readonly SimpleButton buttonFill = new SimpleButton();
		private readonly SimpleButton buttonPurge = new SimpleButton();
		/// <summary>
		/// Starts empty and is never null, because UpdateTexts concatenates it and reads its
		/// Length.
		/// </summary>
		private string code = "";
		private string ingredientName = "";
		private double preferred;
		private double dispensed;
		private bool active;

		public event EventHandler ButtonFillClick;
		public event EventHandler ButtonPurgeClick;

		public CanisterControl()
		{
			labelName.Dock = DockStyle.Top;
			labelAmounts.Dock = DockStyle.Bottom;
			buttonFill.Text = "Fill";
			buttonFill.Dock = DockStyle.Bottom;
			// Re-raises the click with the canister control as sender, so handlers learn which
			// canister was pressed rather than seeing the inner button.
			buttonFill.Click += (s, e) => ButtonFillClick?.Invoke(this, e);
			buttonPurge.Text = "Purge";
			buttonPurge.Dock = DockStyle.Bottom;
			buttonPurge.Click += (s, e) => ButtonPurgeClick?.Invoke(this, e);
			fluidLevel.Dock = DockStyle.Fill;
			// Docking is laid out in reverse z-order, and later Adds go to the back. So buttonFill
			// takes the bottom edge, Purge sits above it, then the amounts label, then the name
			// label at the top. The gauge, added first, fills what is left.
			Controls.Add(fluidLevel);
			Controls.Add(labelName);
			Controls.Add(labelAmounts);
			Controls.Add(buttonPurge);
			Controls.Add(buttonFill);
		}

		public string Id { get; set; }
		public int Index { get; set; }
		public double Density { get; set; }
		public FORMULATION_TYPE FormulationType { get; set; }
		public double Multiplier { get; set; } = 1.0;
		public string UnitString { get; set; } = "";

		public string Code
		{
			get { return code; }
			// Null is stored as an empty string, so UpdateTexts can always read Length.
			set { code = value ?? ""; UpdateTexts(); }
		}

		public string IngredientName
		{
			get { return ingredientName; }
			set { ingredientName = value ?? ""; UpdateTexts(); }
		}

		public double Max { get { return fluidLevel.Max; } set { fluidLevel.Max = value; } }
		public double Min { get { return fluidLevel.Min; } set { fluidLevel.Min = value; } }
		public double Warn { get { return fluidLevel.Warn; } set { fluidLevel.Warn = value; } }
		public double Level { get { return fluidLevel.Level; } set { fluidLevel.Level = value; } }
		public Color Color { get { return fluidLevel.Color; } set { fluidLevel.Color = value; } }

		public double Preferred
		{
			get { return preferred; }
			set { preferred = value; UpdateTexts(); }
		}

		public double Dispensed
		{
			get { return dispensed; }
			set { dispensed = value; UpdateTexts(); }
		}

		/// <summary>The canister being dispensed from is shown bold.</summary>
		public bool Active
		{
			get { return active; }
			// Builds a new Font from the current one with only the chosen style, so switching back
			// to Regular removes the bold.
			set { active = value; labelName.Font = new Font(labelName.Font, value ? FontStyle.Bold : FontStyle.Regular); }
		}

		/// <summary>A canister the recipe uses is shown in the highlight colour.</summary>
		public bool IsUsed
		{
			// No field holds this flag; it is read back from the label colour, so any other change
			// to labelName.ForeColor changes IsUsed too.
			get { return labelName.ForeColor == SystemColors.Highlight; }
			set { labelName.ForeColor = value ? SystemColors.Highlight : SystemColors.ControlText; }
		}

		public bool ButtonsEnabled
		{
			set { buttonFill.Enabled = value; buttonPurge.Enabled = value; }
		}

		private void UpdateTexts()
		{
			// With code "C3" and no ingredient the text is "C3"; with ingredient "Red" it is "C3
			// Red".
			labelName.Text = ingredientName.Length > 0 ? code + " " + ingredientName : code;
			// Shows the dispensed amount against the planned one, both scaled. For example,
			// dispensed 0.5, preferred 1.25, Multiplier 1000 and UnitString "g" give "500 / 1250
			// g". The "0.###" format keeps at most three decimals and drops trailing zeros.
			labelAmounts.Text = (dispensed * Multiplier).ToString("0.###") + " / " + (preferred * Multiplier).ToString("0.###") + " " + UnitString;
		}
	}
}
