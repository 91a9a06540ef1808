using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Selratia.Domain.Constants;
using Visibility = Selratia.Biz.Recipe.Visibility;

namespace Selratia.RecipeCalculation.VisibilityPopups
{
	/// <summary>
	/// Visibility settings of one navigation step of an editor (standard editor, QC job): whether the
	/// step is shown and, for each control the step has under visibility control, its GUI element
	/// state. The settings live in a visibility table (columns Name, GuiElementState, StepIsVisible):
	/// a row named after the step holds whether it is shown, a row named after a control its state.
	/// The static members apply such a table to navigation buttons and controls.
	/// </summary>
	public class VisibilityControl : XtraUserControl
	{
		private const string ColumnName = "Name";
		private const string ColumnGuiElementState = "GuiElementState";
		private const string ColumnStepIsVisible = "StepIsVisible";

		private readonly Dictionary<string, VisibilitySelectorControl> selectors = new Dictionary<string, VisibilitySelectorControl>();
		private CheckEdit checkEditIsStepVisible;
		private PanelControl panelSelectors;
		private int nextSelectorTop = 8;
		private System.ComponentModel.IContainer components = null;

		public VisibilityControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The name of the step (its navigation button's name).
		/// </summary>
		public string StepName { get; private set; }

		/// <summary>
		/// The step's caption, shown as the tab text.
		/// </summary>
		public string Caption { get; private set; }

		/// <summary>
		/// A step that is always shown cannot be switched off.
		/// </summary>
		public bool StepIsAlwaysVisible
		{
			get { return !checkEditIsStepVisible.Enabled; }
			set
			{
				checkEditIsStepVisible.Enabled = !value;
				if (value)
				{
					checkEditIsStepVisible.Checked = true;
				}
			}
		}

		public void SetStepName(string name, string caption)
		{
			StepName = name;
			Caption = caption;
			checkEditIsStepVisible.Properties.Caption = caption;
		}

		/// <summary>
		/// Adds a state selector for a control of the step (keyed by the control's name).
		/// </summary>
		public void AddVisibilitySelectorControl(Control control)
		{
			if (control == null || string.IsNullOrEmpty(control.Name) || selectors.ContainsKey(control.Name))
			{
				return;
			}

			var label = new LabelControl
			{
				Name = "label_" + control.Name,
				Text = string.IsNullOrEmpty(control.Text) ? control.Name : control.Text,
				Location = new System.Drawing.Point(8, nextSelectorTop + 3)
			};
			var selector = new VisibilitySelectorControl
			{
				Name = "visibility_" + control.Name,
				Location = new System.Drawing.Point(200, nextSelectorTop),
				Width = 160
			};
			panelSelectors.Controls.Add(label);
			panelSelectors.Controls.Add(selector);
			selectors.Add(control.Name, selector);
			nextSelectorTop += 28;
		}

		/// <summary>
		/// Shows the table's settings: the step's flag (shown when the table has none) and each
		/// control's state (ENABLED when the table has none).
		/// </summary>
		public void ApplyDataTableToState(DataTable visibility)
		{
			var stepRow = FindRow(visibility, StepName);
			checkEditIsStepVisible.Checked = StepIsAlwaysVisible || stepRow == null || IsStepVisible(stepRow);
			foreach (var entry in selectors)
			{
				var row = FindRow(visibility, entry.Key);
				entry.Value.EditValue = row == null ? GUI_ELEMENT_STATE.ENABLED : GetState(row);
			}
			panelSelectors.Enabled = checkEditIsStepVisible.Checked;
		}

		/// <summary>
		/// Writes the settings into the table, adding the rows that are missing.
		/// </summary>
		public void ApplyStateToDataTable(DataTable visibility)
		{
			if (visibility == null)
			{
				return;
			}
			var stepRow = FindOrAddRow(visibility, StepName);
			stepRow[ColumnStepIsVisible] = checkEditIsStepVisible.Checked;
			foreach (var entry in selectors)
			{
				var row = FindOrAddRow(visibility, entry.Key);
				row[ColumnGuiElementState] = (int)entry.Value.EditValue;
			}
		}

		/// <summary>
		/// Shows the navigation button unless the table switches its step off.
		/// </summary>
		public static void ApplyDataTableToButton(DataTable visibility, BarItem button)
		{
			if (button == null)
			{
				return;
			}
			var row = FindRow(visibility, button.Name);
			button.Visibility = row == null || IsStepVisible(row) ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		/// <summary>
		/// Gives each control the state the table holds for it; a control the table does not name
		/// is hidden when onlyControlsInTable is set, else enabled.
		/// </summary>
		public static void ApplyDataTableToControls(DataTable visibility, IList<Control> controls, bool onlyControlsInTable)
		{
			if (controls == null)
			{
				return;
			}
			foreach (var control in controls)
			{
				var row = FindRow(visibility, control?.Name);
				if (row != null)
				{
					Visibility.SetVisibility(control, GetState(row));
				}
				else
				{
					Visibility.SetVisibility(control, onlyControlsInTable ? GUI_ELEMENT_STATE.HIDDEN : GUI_ELEMENT_STATE.ENABLED);
				}
			}
		}

		/// <summary>
		/// Shows and enables every control (visibility settings ignored).
		/// </summary>
		public static void EnableControls(IList<Control> controls)
		{
			if (controls == null)
			{
				return;
			}
			foreach (var control in controls)
			{
				Visibility.SetVisibility(control, GUI_ELEMENT_STATE.ENABLED);
			}
		}

		private static DataRow FindRow(DataTable visibility, string name)
		{
			if (visibility == null || string.IsNullOrEmpty(name) || !visibility.Columns.Contains(ColumnName))
			{
				return null;
			}
			return visibility.Rows.Cast<DataRow>()
				.FirstOrDefault(r => r.RowState != DataRowState.Deleted && !r.IsNull(ColumnName) && (string)r[ColumnName] == name);
		}

		private static DataRow FindOrAddRow(DataTable visibility, string name)
		{
			var row = FindRow(visibility, name);
			if (row == null)
			{
				row = visibility.NewRow();
				row[ColumnName] = name;
				row[ColumnGuiElementState] = (int)GUI_ELEMENT_STATE.ENABLED;
				row[ColumnStepIsVisible] = true;
				visibility.Rows.Add(row);
			}
			return row;
		}

		private static bool IsStepVisible(DataRow row)
		{
			return row.IsNull(ColumnStepIsVisible) || Convert.ToBoolean(row[ColumnStepIsVisible]);
		}

		private static GUI_ELEMENT_STATE GetState(DataRow row)
		{
			return row.IsNull(ColumnGuiElementState) ? GUI_ELEMENT_STATE.ENABLED : (GUI_ELEMENT_STATE)Convert.ToInt32(row[ColumnGuiElementState]);
		}

		private void checkEditIsStepVisible_CheckedChanged(object sender, EventArgs e)
		{
			panelSelectors.Enabled = checkEditIsStepVisible.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.checkEditIsStepVisible = new CheckEdit();
			this.panelSelectors = new PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelSelectors)).BeginInit();
			this.SuspendLayout();
			// 
			// checkEditIsStepVisible
			// 
			this.checkEditIsStepVisible.Name = "checkEditIsStepVisible";
			this.checkEditIsStepVisible.Dock = DockStyle.Top;
			this.checkEditIsStepVisible.Checked = true;
			this.checkEditIsStepVisible.CheckedChanged += new EventHandler(this.checkEditIsStepVisible_CheckedChanged);
			// 
			// panelSelectors
			// 
			this.panelSelectors.Name = "panelSelectors";
			this.panelSelectors.Dock = DockStyle.Fill;
			this.panelSelectors.AutoScroll = true;
			// 
			// VisibilityControl
			// 
			this.Controls.Add(this.panelSelectors);
			this.Controls.Add(this.checkEditIsStepVisible);
			this.Name = "VisibilityControl";
			this.Size = new System.Drawing.Size(380, 300);
			((System.ComponentModel.ISupportInitialize)(this.checkEditIsStepVisible.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelSelectors)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
