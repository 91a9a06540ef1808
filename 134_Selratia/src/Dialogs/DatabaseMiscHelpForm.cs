/*
 * Shows a connection string broken into its parts, as a read-only two-column grid of keys and
 * values. Callers set ProviderName and ConnectionString before the form loads. The Load handler
 * then parses the string with that provider's connection string builder and binds one TableData
 * row per key to the grid.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using Selratia.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Controls.UI;

namespace Selratia.Dialogs;

public partial class DatabaseMiscHelpForm : RootForm2
{
    string providerName;
    string connectionString;
    
    public DatabaseMiscHelpForm()
        => InitializeComponent();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ProviderName { get => providerName; set => providerName = value; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ConnectionString { get => connectionString; set => connectionString = value; }

    void DatabaseMiscHelpForm_Load(object sender, EventArgs e)
    {
        // The provider name must be registered with DbProviderFactories, or GetFactory throws
        // before the grid is filled.
        var connectionStringBuilder = DbProviderFactories.GetFactory(providerName).CreateConnectionStringBuilder();
        connectionStringBuilder.ConnectionString = connectionString;

        var bindingList = new BindingList<TableData>();
        foreach (var key in connectionStringBuilder.Keys)
        {
            var originalKey  = key.ToString();
            var lowerCaseKey = originalKey.ToLowerInvariant();
            // The builder matches keys without regard to case, so the lower-cased lookup finds the
            // same entry, while the original key is kept for display.
            var value        = connectionStringBuilder[lowerCaseKey].ToString();
            bindingList.Add(new TableData(originalKey, value));
        }

        _selratiaGridControl.DataSource = bindingList;
    }

    void buttonCancel_Click(object sender, EventArgs e) => Close();

    void selratiaGridControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        _selratiaGridControl.Focus();
        // Marking the event handled stops the grid's own mouse processing, so a click only gives
        // the grid focus.
        DXMouseEventArgs.GetMouseArgs(e).Handled = true;
    }

    /// <summary>
    /// Key and Value match the FieldName of the two grid columns, which bind to these properties.
    /// </summary>
    public class TableData
    {
        readonly string key;
        readonly string value;

        public TableData(string key, string value)
        {
            this.key   = key;
            this.value = value;
        }

        public string Key   => key;
        public string Value => value;
    }
}

partial class DatabaseMiscHelpForm
{
    IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        var resources      = new ComponentResourceManager(typeof(DatabaseMiscHelpForm));
        buttonCancel       = new SimpleButton();
        _selratiaGridControl      = new SelratiaGridControl();
        _selratiaGridView         = new SelratiaGridView();
        gridColumnKey      = new ColibriGridColumn();
        gridColumnValue    = new ColibriGridColumn();
        var labelControl = new LabelControl();
        ((ISupportInitialize)_selratiaGridControl).BeginInit();
        ((ISupportInitialize)_selratiaGridView).BeginInit();
        SuspendLayout();

        resources.ApplyResources(labelControl, "labelControl");
        labelControl.Appearance.Options.UseTextOptions = true;
        labelControl.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
        labelControl.Name = "labelControl";

        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        buttonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Click += buttonCancel_Click;

        resources.ApplyResources(_selratiaGridControl, "_selratiaGridControl");
        _selratiaGridControl.EmbeddedNavigator.Name = "";
        _selratiaGridControl.LookAndFeel.UseDefaultLookAndFeel = false;
        _selratiaGridControl.MainView = _selratiaGridView;
        _selratiaGridControl.Name = "_selratiaGridControl";
        _selratiaGridControl.TabStop = false;
        _selratiaGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _selratiaGridView });
        _selratiaGridControl.MouseDown += selratiaGridControl_MouseDown;

        _selratiaGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnKey, gridColumnValue });
        _selratiaGridView.FocusRectStyle = DrawFocusRectStyle.None;
        _selratiaGridView.GridControl = _selratiaGridControl;
        _selratiaGridView.Name = "selratiaGridView";
        _selratiaGridView.OptionsBehavior.Editable = false;
        _selratiaGridView.OptionsCustomization.AllowFilter = false;
        _selratiaGridView.OptionsCustomization.AllowGroup = false;
        _selratiaGridView.OptionsMenu.EnableColumnMenu = false;
        _selratiaGridView.OptionsMenu.EnableFooterMenu = false;
        _selratiaGridView.OptionsMenu.EnableGroupPanelMenu = false;
        _selratiaGridView.OptionsView.ShowGroupPanel = false;
        _selratiaGridView.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
        _selratiaGridView.OptionsView.ShowIndicator = false;
        _selratiaGridView.OptionsView.ShowVerticalLines = DefaultBoolean.False;

        resources.ApplyResources(gridColumnKey, "gridColumnKey");
        gridColumnKey.FieldName = "Key";
        gridColumnKey.Name = "gridColumnKey";
        gridColumnKey.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;

        resources.ApplyResources(gridColumnValue, "gridColumnValue");
        gridColumnValue.FieldName = "Value";
        gridColumnValue.Name = "gridColumnValue";

        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton  = buttonCancel;
        Controls.Add(labelControl);
        Controls.Add(_selratiaGridControl);
        Controls.Add(buttonCancel);
        MaximizeBox   = false;
        MinimizeBox   = false;
        Name          = "DatabaseMiscHelpForm";
        ShowIcon      = false;
        ShowInTaskbar = false;
        Load += DatabaseMiscHelpForm_Load;
        ((ISupportInitialize)_selratiaGridControl).EndInit();
        ((ISupportInitialize)_selratiaGridView).EndInit();
        ResumeLayout(false);
    }

    SimpleButton       buttonCancel;
    SelratiaGridControl _selratiaGridControl;
    SelratiaGridView    _selratiaGridView;
    ColibriGridColumn  gridColumnKey;
    ColibriGridColumn  gridColumnValue;
}
