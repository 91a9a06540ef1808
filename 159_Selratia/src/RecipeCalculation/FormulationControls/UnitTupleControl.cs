/*
 * Edits one UnitsRow in place, either directly or by making it follow a default row.
 * InitUnitTypeIfNotSet and then InitUnits hand the rows over. ShowValues copies the shown row into
 * the editors, and every editor change copies all editors back into the row through
 * editor_EditValueChanged. While ShowValues writes, the updating flag keeps both handlers from
 * writing back values that are only half shown. While the group uses the default row, its own row
 * first gets a copy of the default settings and its editors stay locked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.RecipeCalculation.FormulationControls
{
	/// <summary>
	/// Edits the unit settings of one ingredient group (one UnitsRow): unit type and factor, the
	/// three prefix/fraction/suffix tuples with their show-if-zero flags, the decimals of the last
	/// unit and the rounding. With "use default" checked the group takes the settings of the
	/// default row and its editors are locked.
	/// </summary>
	public class UnitTupleControl : XtraUserControl
	{
		private FormulationParametersDS.UnitsRow unitValues;
		private FormulationParametersDS.UnitsRow defaultUnitValues;
		/// <summary>
		/// Set once from the formulation type. InitUnits writes it into a row whose UnitType is
		/// null, so InitUnitTypeIfNotSet must run before InitUnits for that to happen.
		/// </summary>
		private FORMULATION_TYPE? unitType;
		/// <summary>
		/// True only inside ShowValues. Each assignment to an editor raises the change events, and
		/// both handlers return at once while this flag is set.
		/// </summary>
		private bool updating;

		private CheckEdit checkEditUseDefault;
		private LabelControl labelUnitType;
		private ComboBoxEdit comboBoxEditUnitType;
		private LabelControl labelUnitFactor;
		private SpinEdit spinEditUnitFactor;
		/// <summary>
		/// Indexes 0 to 2 hold the editors of tuples 1 to 3, matching the columns numbered 1 to 3
		/// (Prefix1, Fraction1, Suffix1, Show1IfZero and so on).
		/// </summary>
		private readonly TextEdit[] textEditPrefix = new TextEdit[3];
		private readonly SpinEdit[] spinEditFraction = new SpinEdit[3];
		private readonly TextEdit[] textEditSuffix = new TextEdit[3];
		private readonly CheckEdit[] checkEditShowIfZero = new CheckEdit[3];
		private LabelControl labelDecimals;
		private SpinEdit spinEditDecimalsOfLastUnit;
		private LabelControl labelRoundOff;
		private SpinEdit spinEditRoundOff;
		private LabelControl labelRoundingType;
		private ComboBoxEdit comboBoxEditRoundingType;
		private System.ComponentModel.Container components = null;

		public UnitTupleControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The ingredient group whose UnitsRow this control edits.
		/// </summary>
		[DefaultValue(UnitIngredientType.Default)]
		public UnitIngredientType UnitIngredientType { get; set; } = UnitIngredientType.Default;

		/// <summary>
		/// Shows the "use default" check box; the default group itself has none.
		/// </summary>
		[DefaultValue(true)]
		public bool CheckEditUseDefaultVisible
		{
			get { return checkEditUseDefault.Visible; }
			set { checkEditUseDefault.Visible = value; }
		}

		/// <summary>
		/// Takes the formulation type as the unit type unless one was set already; it is used for a
		/// row that has no unit type of its own.
		/// </summary>
		public void InitUnitTypeIfNotSet(int formulationType)
		{
			// A later call keeps the first value. Null means no formulation type has been given
			// yet.
			if (unitType == null)
			{
				unitType = (FORMULATION_TYPE)formulationType;
			}
		}

		/// <summary>
		/// Shows the unit settings of the group (unitValues, edited in place) and keeps the default
		/// row, whose settings the group takes while "use default" is checked.
		/// </summary>
		public void InitUnits(FormulationParametersDS.UnitsRow unitValues, FormulationParametersDS.UnitsRow defaultUnitValues)
		{
			this.unitValues = unitValues;
			this.defaultUnitValues = defaultUnitValues;
			if (unitValues != null && unitValues.IsUnitTypeNull() && unitType != null)
			{
				unitValues.UnitType = (int)unitType.Value;
			}
			ShowValues();
		}

		/// <summary>
		/// This is false for the default group, whose row is also the default row. It is also false
		/// when the check box is hidden, when UseDefault is null or false, or when no default row
		/// was given.
		/// </summary>
		private bool UsesDefault =>
			CheckEditUseDefaultVisible && unitValues != null && !unitValues.IsUseDefaultNull() && unitValues.UseDefault
			&& defaultUnitValues != null && defaultUnitValues != unitValues;

		private void ShowValues()
		{
			if (unitValues == null)
			{
				return;
			}
			updating = true;
			try
			{
				// Null columns of the shown row appear as unit factor 1, empty texts, 0 decimals
				// and round-off 0.
				var shown = UsesDefault ? defaultUnitValues : unitValues;
				checkEditUseDefault.Checked = UsesDefault;
				comboBoxEditUnitType.SelectedItem = shown.GetUnitType();
				spinEditUnitFactor.Value = (decimal)(shown.IsUnitFactorNull() ? 1.0 : shown.UnitFactor);
				textEditPrefix[0].Text = shown.IsPrefix1Null() ? "" : shown.Prefix1;
				textEditPrefix[1].Text = shown.IsPrefix2Null() ? "" : shown.Prefix2;
				textEditPrefix[2].Text = shown.IsPrefix3Null() ? "" : shown.Prefix3;
				spinEditFraction[0].Value = (decimal)shown.GetFraction1OrDefault();
				spinEditFraction[1].Value = (decimal)shown.GetFraction2OrDefault();
				spinEditFraction[2].Value = (decimal)shown.GetFraction3OrDefault();
				textEditSuffix[0].Text = shown.IsSuffix1Null() ? "" : shown.Suffix1;
				textEditSuffix[1].Text = shown.IsSuffix2Null() ? "" : shown.Suffix2;
				textEditSuffix[2].Text = shown.IsSuffix3Null() ? "" : shown.Suffix3;
				checkEditShowIfZero[0].Checked = shown.GetShowIfZero1OrDefault();
				checkEditShowIfZero[1].Checked = shown.GetShowIfZero2OrDefault();
				checkEditShowIfZero[2].Checked = shown.GetShowIfZero3OrDefault();
				spinEditDecimalsOfLastUnit.Value = shown.IsDecimalsOfLastUnitNull() ? 0 : shown.DecimalsOfLastUnit;
				spinEditRoundOff.Value = (decimal)(shown.IsRoundOffNull() ? 0.0 : shown.RoundOff);
				comboBoxEditRoundingType.SelectedItem = shown.GetRoundingType();
				SetEditorsEnabled(!UsesDefault);
			}
			finally
			{
				updating = false;
			}
		}

		private void SetEditorsEnabled(bool enabled)
		{
			// Only direct children are visited. Every editor is added straight to this control, so
			// all of them are reached, while labels and the check box stay usable.
			foreach (Control control in Controls)
			{
				if (control != checkEditUseDefault && !(control is LabelControl))
				{
					control.Enabled = enabled;
				}
			}
		}

		private void checkEditUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			if (updating || unitValues == null)
			{
				return;
			}
			unitValues.UseDefault = checkEditUseDefault.Checked;
			if (UsesDefault)
			{
				// The group follows the default row, as the unit dialog's OK does for such rows.
				FormulationParametersDS.CopyUnitRowSettings(defaultUnitValues, unitValues);
			}
			// Reloads from whichever row is now shown. Unchecking keeps the copied default
			// settings in the row as the starting point for edits.
			ShowValues();
		}

		private void editor_EditValueChanged(object sender, EventArgs e)
		{
			// While the default row is shown, changes are ignored, so the row keeps its copy of
			// the default settings.
			if (updating || unitValues == null || UsesDefault)
			{
				return;
			}
			// The combo items are FORMULATION_TYPE values, so the pattern match finds them. With
			// no selection, the UnitType column keeps its old value, and RoundingType below
			// behaves the same way.
			if (comboBoxEditUnitType.SelectedItem is FORMULATION_TYPE type)
			{
				unitValues.UnitType = (int)type;
			}
			unitValues.UnitFactor = (double)spinEditUnitFactor.Value;
			// Every editor is written on each change, so an empty prefix or suffix box stores an
			// empty string rather than null.
			unitValues.Prefix1 = textEditPrefix[0].Text;
			unitValues.Prefix2 = textEditPrefix[1].Text;
			unitValues.Prefix3 = textEditPrefix[2].Text;
			unitValues.Fraction1 = (double)spinEditFraction[0].Value;
			unitValues.Fraction2 = (double)spinEditFraction[1].Value;
			unitValues.Fraction3 = (double)spinEditFraction[2].Value;
			unitValues.Suffix1 = textEditSuffix[0].Text;
			unitValues.Suffix2 = textEditSuffix[1].Text;
			unitValues.Suffix3 = textEditSuffix[2].Text;
			unitValues.Show1IfZero = checkEditShowIfZero[0].Checked;
			unitValues.Show2IfZero = checkEditShowIfZero[1].Checked;
			unitValues.Show3IfZero = checkEditShowIfZero[2].Checked;
			unitValues.DecimalsOfLastUnit = (int)spinEditDecimalsOfLastUnit.Value;
			unitValues.RoundOff = (double)spinEditRoundOff.Value;
			if (comboBoxEditRoundingType.SelectedItem is FormulationUnitRoundingType roundingType)
			{
				unitValues.RoundingType = (int)roundingType;
			}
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
		/// Lays out rows from top to bottom, advancing y by rowHeight each time. A tuple row places
		/// prefix, fraction, suffix and show-if-zero side by side with 6 px gaps, and the control
		/// ends 8 px below the last row. Both combos disable free text, so only listed enum values
		/// can be chosen.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkEditUseDefault = new CheckEdit();
			this.labelUnitType = new LabelControl();
			this.comboBoxEditUnitType = new ComboBoxEdit();
			this.labelUnitFactor = new LabelControl();
			this.spinEditUnitFactor = new SpinEdit();
			this.labelDecimals = new LabelControl();
			this.spinEditDecimalsOfLastUnit = new SpinEdit();
			this.labelRoundOff = new LabelControl();
			this.spinEditRoundOff = new SpinEdit();
			this.labelRoundingType = new LabelControl();
			this.comboBoxEditRoundingType = new ComboBoxEdit();
			this.SuspendLayout();

			const int labelX = 8, editX = 130, rowHeight = 26;
			int y = 8;
			this.checkEditUseDefault.Name = "checkEditUseDefault";
			this.checkEditUseDefault.Properties.Caption = "Use default";
			this.checkEditUseDefault.Location = new System.Drawing.Point(labelX, y);
			this.checkEditUseDefault.Size = new System.Drawing.Size(200, 20);
			this.checkEditUseDefault.CheckedChanged += new EventHandler(this.checkEditUseDefault_CheckedChanged);
			this.Controls.Add(this.checkEditUseDefault);
			y += rowHeight;

			AddRow(this.labelUnitType, "Unit type", this.comboBoxEditUnitType, "comboBoxEditUnitType", labelX, editX, ref y, rowHeight);
			this.comboBoxEditUnitType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			foreach (FORMULATION_TYPE type in Enum.GetValues(typeof(FORMULATION_TYPE)))
			{
				this.comboBoxEditUnitType.Properties.Items.Add(type);
			}
			AddRow(this.labelUnitFactor, "Unit factor", this.spinEditUnitFactor, "spinEditUnitFactor", labelX, editX, ref y, rowHeight);

			for (int i = 0; i < 3; i++)
			{
				int x = labelX;
				this.textEditPrefix[i] = new TextEdit { Name = "textEditPrefix" + (i + 1), Location = new System.Drawing.Point(x, y), Size = new System.Drawing.Size(60, 20) };
				x += 66;
				this.spinEditFraction[i] = new SpinEdit { Name = "spinEditFraction" + (i + 1), Location = new System.Drawing.Point(x, y), Size = new System.Drawing.Size(80, 20) };
				x += 86;
				this.textEditSuffix[i] = new TextEdit { Name = "textEditSuffix" + (i + 1), Location = new System.Drawing.Point(x, y), Size = new System.Drawing.Size(60, 20) };
				x += 66;
				this.checkEditShowIfZero[i] = new CheckEdit { Name = "checkEditShowIfZero" + (i + 1), Location = new System.Drawing.Point(x, y), Size = new System.Drawing.Size(110, 20) };
				this.checkEditShowIfZero[i].Properties.Caption = "Show if zero";
				this.textEditPrefix[i].EditValueChanged += new EventHandler(this.editor_EditValueChanged);
				this.spinEditFraction[i].EditValueChanged += new EventHandler(this.editor_EditValueChanged);
				this.textEditSuffix[i].EditValueChanged += new EventHandler(this.editor_EditValueChanged);
				this.checkEditShowIfZero[i].CheckedChanged += new EventHandler(this.editor_EditValueChanged);
				this.Controls.Add(this.textEditPrefix[i]);
				this.Controls.Add(this.spinEditFraction[i]);
				this.Controls.Add(this.textEditSuffix[i]);
				this.Controls.Add(this.checkEditShowIfZero[i]);
				y += rowHeight;
			}

			AddRow(this.labelDecimals, "Decimals of last unit", this.spinEditDecimalsOfLastUnit, "spinEditDecimalsOfLastUnit", labelX, editX, ref y, rowHeight);
			AddRow(this.labelRoundOff, "Round off", this.spinEditRoundOff, "spinEditRoundOff", labelX, editX, ref y, rowHeight);
			AddRow(this.labelRoundingType, "Rounding", this.comboBoxEditRoundingType, "comboBoxEditRoundingType", labelX, editX, ref y, rowHeight);
			this.comboBoxEditRoundingType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			this.comboBoxEditRoundingType.Properties.Items.Add(FormulationUnitRoundingType.Normal);
			this.comboBoxEditRoundingType.Properties.Items.Add(FormulationUnitRoundingType.RoundOffOnLastUnit);

			this.comboBoxEditUnitType.EditValueChanged += new EventHandler(this.editor_EditValueChanged);
			this.spinEditUnitFactor.EditValueChanged += new EventHandler(this.editor_EditValueChanged);
			this.spinEditDecimalsOfLastUnit.EditValueChanged += new EventHandler(this.editor_EditValueChanged);
			this.spinEditRoundOff.EditValueChanged += new EventHandler(this.editor_EditValueChanged);
			this.comboBoxEditRoundingType.EditValueChanged += new EventHandler(this.editor_EditValueChanged);

			this.Name = "UnitTupleControl";
			this.Size = new System.Drawing.Size(360, y + 8);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The label sits 3 px below the top of its 150 px editor so that their texts line up.
		/// </summary>
		private void AddRow(LabelControl label, string caption, BaseEdit editor, string editorName, int labelX, int editX, ref int y, int rowHeight)
		{
			label.Text = caption;
			label.Location = new System.Drawing.Point(labelX, y + 3);
			editor.Name = editorName;
			editor.Location = new System.Drawing.Point(editX, y);
			editor.Size = new System.Drawing.Size(150, 20);
			this.Controls.Add(label);
			this.Controls.Add(editor);
			y += rowHeight;
		}
	}
}
