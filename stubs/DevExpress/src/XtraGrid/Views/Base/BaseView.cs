// Stand-in written for this project for DevExpress (DevExpress.XtraGrid.Views.Base): the views a
// grid control shows its data through.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base;

/// <summary>A view of a grid control: how the control's data is shown.</summary>
public class BaseView : Component, ISupportInitialize
{
    private GridControl gridControl;
    private int updateCount;

    public BaseView() { }

    public BaseView(GridControl grid) { GridControl = grid; }

    public string Name { get; set; } = string.Empty;

    public object Tag { get; set; }

    public string ViewCaption { get; set; }

    public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

    public GridControl GridControl
    {
        get => gridControl;
        set
        {
            gridControl = value;
            OnGridControlChanged();
        }
    }

    protected virtual string ViewName => "BaseView";

    protected virtual void OnGridControlChanged() { }

    /// <summary>The data the view shows: its grid control's data source.</summary>
    public object DataSource => gridControl?.DataSource;

    public virtual int DataRowCount => 0;

    public bool IsUpdating => updateCount > 0;

    public void BeginUpdate() => updateCount++;

    public void EndUpdate()
    {
        if (--updateCount <= 0)
        {
            updateCount = 0;
            OnEndUpdate();
        }
    }

    public void BeginDataUpdate() => BeginUpdate();

    public void EndDataUpdate() => EndUpdate();

    protected virtual void OnEndUpdate() { }

    public void BeginInit() => BeginUpdate();

    public void EndInit() => EndUpdate();

    public virtual void Focus() => gridControl?.Focus();

    public virtual void RefreshData() => gridControl?.Refresh();

    public void Invalidate() => gridControl?.Invalidate();

    public void LayoutChanged() => OnEndUpdate();

    // A batch of selection changes is one update of the view
    public void BeginSelection() => BeginUpdate();

    public void EndSelection() => EndUpdate();

    /// <summary>The data row object of the row handle (column views hold rows; other views none).</summary>
    public object GetRow(int rowHandle) => this is ColumnView columnView ? columnView.GetRow(rowHandle) : null;

    public virtual void CloseEditor() => gridControl?.EndEdit();

    public virtual bool UpdateCurrentRow() => gridControl == null || gridControl.EndEdit();

    /// <summary>
    /// The options are ignored here, while XtraGrid applies them to the exported file.
    /// </summary>
    public void ExportToXls(string path, XtraPrinting.XlsExportOptionsEx options) => gridControl?.ExportToXls(path);

    public void ExportToXlsx(string path, XtraPrinting.XlsxExportOptionsEx options) => gridControl?.ExportToXlsx(path);

    public void ExportToXlsx(string path) => gridControl?.ExportToXlsx(path);

    public event EventHandler Click;
    public event EventHandler DoubleClick;
    public event MouseEventHandler MouseDown;
    public event MouseEventHandler MouseUp;
    public event MouseEventHandler MouseMove;
    public event KeyEventHandler KeyDown;
    public event KeyEventHandler KeyUp;
    public event KeyPressEventHandler KeyPress;
    public event EventHandler GotFocus;
    public event EventHandler LostFocus;

    internal void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
    internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
    internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
    internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
    internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
    internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
    internal void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
    internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
    internal void RaiseGotFocus(EventArgs e) => GotFocus?.Invoke(this, e);
    internal void RaiseLostFocus(EventArgs e) => LostFocus?.Invoke(this, e);

    /// <summary>Writes the layout of the view (its columns) as XML.</summary>
    public virtual void SaveLayoutToStream(Stream stream) { }

    /// <summary>Reads a layout written by SaveLayoutToStream.</summary>
    public virtual void RestoreLayoutFromStream(Stream stream) { }

    public void SaveLayoutToXml(string path)
    {
        using var f = File.Create(path);
        SaveLayoutToStream(f);
    }

    public void RestoreLayoutFromXml(string path)
    {
        using var f = File.OpenRead(path);
        RestoreLayoutFromStream(f);
    }
}
