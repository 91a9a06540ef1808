using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Spectrometer.Windows.OnTheWayOut.UI;

/// <summary>
/// The settings panel of a driver whose configuration data set has no panel of its own: a caption
/// and an editor per setting of the set's one Configuration row. Each change is written to that row
/// at once, where the driver reads it and from where the instrument settings save it.
/// </summary>
public class ConfigurationRowControl : ConfigurationControlBase
{
    private readonly DataSet configuration;
    private readonly TableLayoutPanel layout = new() { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };

    protected ConfigurationRowControl(DataSet configuration)
    {
        this.configuration = configuration;
        Controls.Add(layout);
    }

    public override DataSet ConfigurationDS => configuration;

    /// <summary>Row 0: the drivers add a default row when their settings file holds none.</summary>
    protected DataRow ConfigurationRow => configuration.Tables["Configuration"].Rows[0];

    /// <summary>A choice among <paramref name="items"/>; the chosen item's <paramref name="value"/> is stored in <paramref name="column"/>.</summary>
    protected void AddChoice<T>(string caption, string column, IEnumerable<T> items, T selected, Func<T, object> value)
    {
        var combo = new ComboBoxEdit { Name = "comboBox" + column, Width = 220 };
        combo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        foreach (var item in items)
        {
            combo.Properties.Items.Add(item);
        }
        combo.SelectedItem = selected;
        // A single choice is shown but cannot be changed, as in the other drivers' panels.
        combo.Enabled = combo.Properties.Items.Count > 1;
        combo.SelectedIndexChanged += (s, e) =>
        {
            if (combo.SelectedItem is T item)
            {
                ConfigurationRow[column] = value(item);
            }
        };
        AddRow(caption, combo);
    }

    /// <summary>A switch stored in the boolean <paramref name="column"/>; a null value reads as off.</summary>
    protected void AddCheck(string caption, string column)
    {
        var check = new CheckEdit { Name = "checkEdit" + column, Checked = ConfigurationRow[column] is true };
        check.CheckedChanged += (s, e) => ConfigurationRow[column] = check.Checked;
        AddRow(caption, check);
    }

    /// <summary>A number within <paramref name="min"/>..<paramref name="max"/>, stored in <paramref name="column"/> as its own type.</summary>
    protected void AddNumber(string caption, string column, decimal min, decimal max)
    {
        var spin = new SpinEdit { Name = "spinEdit" + column, Width = 100 };
        spin.Properties.MinValue = min;
        spin.Properties.MaxValue = max;
        spin.Value = ConfigurationRow.IsNull(column) ? min : Convert.ToDecimal(ConfigurationRow[column]);
        spin.EditValueChanged += (s, e) =>
            ConfigurationRow[column] = Convert.ChangeType(spin.Value, ConfigurationRow.Table.Columns[column].DataType);
        AddRow(caption, spin);
    }

    private void AddRow(string caption, Control editor)
    {
        layout.Controls.Add(new LabelControl { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
        layout.Controls.Add(editor);
    }
}
