// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): the editors that
// host a CheckBox, PictureBox, radio buttons, ProgressBar, TrackBar, DateTimePicker or a bound
// ComboBox.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors;

/// <summary>
/// A check box editor. Its text is Properties.Caption; its value is ValueChecked, ValueUnchecked
/// or ValueGrayed. Checking one of several editors that share a RadioGroupIndex unchecks the
/// others in the same parent.
/// </summary>
public class CheckEdit : BaseEdit
{
    public CheckEdit()
    {
        Box.CheckStateChanged += (s, e) =>
        {
            if (IsUpdatingInner) return;
            if (!SetEditValue(Properties.GetValue(Box.CheckState), fromInner: true)) return;
        };
        InitEditValue(false);
        ApplyProperties();
    }

    private CheckBox Box => (CheckBox)Inner;

    protected override Control CreateInnerControl() => new CheckBox { AutoCheck = true };

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();

    public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

    public event EventHandler CheckedChanged;
    public event EventHandler CheckStateChanged;

    public bool AutoSizeInLayoutControl { get; set; }

    public bool Checked
    {
        get => CheckState == CheckState.Checked;
        set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
    }

    public CheckState CheckState
    {
        get => Properties.GetCheckState(EditValue);
        set => EditValue = Properties.GetValue(value);
    }

    public override string Text { get => Properties.Caption; set => Properties.Caption = value; }

    protected override void ShowValueCore(object value) => Box.CheckState = Properties.GetCheckState(value);

    protected override void OnEditValueChanged()
    {
        var state = CheckState;
        if (state == CheckState.Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
            foreach (var other in Parent.Controls.OfType<CheckEdit>())
                if (other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex && other.Checked)
                    other.Checked = false;
        base.OnEditValueChanged();
        Properties.RaiseCheckedChanged(this, EventArgs.Empty);
        CheckedChanged?.Invoke(this, EventArgs.Empty);
        Properties.RaiseCheckStateChanged(this, EventArgs.Empty);
        CheckStateChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner == null) return;
        Box.Text = Properties.Caption;
        Box.ThreeState = Properties.AllowGrayed;
        Box.AutoCheck = !Properties.ReadOnly;
        Box.CheckAlign = Properties.GlyphAlignment == Utils.HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        Box.TextAlign = Properties.Appearance.TextOptions.ToContentAlignment();
    }
}

/// <summary>A picture editor: a PictureBox host. The value is an Image, or image bytes.</summary>
public class PictureEdit : BaseEdit
{
    protected override Control CreateInnerControl() => new PictureBox();

    private PictureBox Picture => (PictureBox)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();

    public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

    public event EventHandler ImageChanged;

    public Image Image
    {
        get => Picture.Image;
        set => EditValue = value;
    }

    protected override void ShowValueCore(object value)
    {
        Picture.Image = value switch
        {
            Image i => i,
            byte[] b when b.Length > 0 => Image.FromStream(new MemoryStream(b)),
            _ => null,
        };
    }

    protected override void OnEditValueChanged()
    {
        base.OnEditValueChanged();
        ImageChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner == null) return;
        // StretchHorizontal and StretchVertical here stretch both ways, and Squeeze also enlarges
        // small images, unlike DevExpress, where the first two stretch in one direction only and
        // Squeeze shrinks large images but leaves smaller ones at their own size.
        Picture.SizeMode = Properties.SizeMode switch
        {
            PictureSizeMode.Stretch or PictureSizeMode.StretchHorizontal or PictureSizeMode.StretchVertical => PictureBoxSizeMode.StretchImage,
            PictureSizeMode.Zoom or PictureSizeMode.Squeeze => PictureBoxSizeMode.Zoom,
            _ => PictureBoxSizeMode.Normal,
        };
    }
}

/// <summary>A group of radio buttons, one per item; the value is the Value of the checked item.</summary>
public class RadioGroup : BaseEdit
{
    private RadioButton[] buttons = new RadioButton[0];

    public RadioGroup()
    {
        ApplyProperties();
    }

    protected override Size DefaultSize => new Size(100, 96);

    protected override Control CreateInnerControl() => new TableLayoutPanel();

    private TableLayoutPanel Table => (TableLayoutPanel)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();

    public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

    public event EventHandler SelectedIndexChanged;

    public int SelectedIndex
    {
        get => Properties.Items.GetItemIndexByValue(EditValue);
        set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
    }

    protected override void ShowValueCore(object value)
    {
        var index = Properties.Items.GetItemIndexByValue(value);
        for (int i = 0; i < buttons.Length; i++) buttons[i].Checked = i == index;
    }

    protected override void OnEditValueChanged()
    {
        base.OnEditValueChanged();
        Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner == null || base.Properties is not RepositoryItemRadioGroup p) return;
        var items = p.Items.Cast<RadioGroupItem>().ToArray();
        Table.SuspendLayout();
        Table.Controls.Clear();
        int columns = p.Columns > 0 ? p.Columns : (Height >= items.Length * 20 ? 1 : Math.Max(1, items.Length));
        Table.ColumnCount = columns;
        Table.RowCount = Math.Max(1, (items.Length + columns - 1) / columns);
        Table.ColumnStyles.Clear();
        for (int c = 0; c < columns; c++) Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / columns));
        buttons = items.Select((item, i) =>
        {
            var rb = new RadioButton { Text = item.Description, Enabled = item.Enabled && !p.ReadOnly, AutoSize = true, Tag = i };
            rb.CheckedChanged += (s, e) =>
            {
                var b = (RadioButton)s;
                if (!IsUpdatingInner && b.Checked) SetEditValue(p.Items[(int)b.Tag].Value, fromInner: true);
            };
            return rb;
        }).ToArray();
        for (int i = 0; i < buttons.Length; i++) Table.Controls.Add(buttons[i], i % columns, i / columns);
        Table.ResumeLayout();
        ShowValue();
    }
}

/// <summary>A progress bar: a ProgressBar host; the value is the position.</summary>
public class ProgressBarControl : BaseEdit
{
    public ProgressBarControl()
    {
        InitEditValue(0);
        ApplyProperties();
    }

    protected override Control CreateInnerControl() => new ProgressBar();

    protected ProgressBar Bar => (ProgressBar)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();

    public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

    public int Position
    {
        get => EditValue == null ? 0 : Convert.ToInt32(EditValue, CultureInfo.InvariantCulture);
        set => EditValue = Math.Min(Math.Max(value, Properties.Minimum), Properties.Maximum);
    }

    public void PerformStep() => Position += Properties.Step;

    public void Increment(int value) => Position += value;

    protected override void ShowValueCore(object value)
    {
        var v = value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        Bar.Value = Math.Min(Math.Max(v, Bar.Minimum), Bar.Maximum);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner == null || base.Properties is not RepositoryItemProgressBar p) return;
        Bar.Minimum = p.Minimum;
        Bar.Maximum = Math.Max(p.Minimum, p.Maximum);
        Bar.Step = p.Step;
        ShowValue();
    }
}

/// <summary>A progress bar that only shows that work goes on.</summary>
public class MarqueeProgressBarControl : ProgressBarControl
{
    public MarqueeProgressBarControl()
    {
        Bar.Style = ProgressBarStyle.Marquee;
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMarqueeProgressBar();

    public new RepositoryItemMarqueeProgressBar Properties => (RepositoryItemMarqueeProgressBar)base.Properties;
}

/// <summary>A slider: a TrackBar host; the value is the slider position.</summary>
public class TrackBarControl : BaseEdit
{
    public TrackBarControl()
    {
        Track.ValueChanged += (s, e) => { if (!IsUpdatingInner) SetEditValue(Track.Value, fromInner: true); };
        InitEditValue(0);
        ApplyProperties();
    }

    protected override Size DefaultSize => new Size(100, 45);

    protected override Control CreateInnerControl() => new TrackBar();

    private TrackBar Track => (TrackBar)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTrackBar();

    public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;

    public event EventHandler ValueChanged;

    public int Value
    {
        get => EditValue == null ? 0 : Convert.ToInt32(EditValue, CultureInfo.InvariantCulture);
        set => EditValue = Math.Min(Math.Max(value, Properties.Minimum), Properties.Maximum);
    }

    protected override void ShowValueCore(object value)
    {
        var v = value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        Track.Value = Math.Min(Math.Max(v, Track.Minimum), Track.Maximum);
    }

    protected override void OnEditValueChanged()
    {
        base.OnEditValueChanged();
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner == null || base.Properties is not RepositoryItemTrackBar p) return;
        Track.Minimum = p.Minimum;
        Track.Maximum = Math.Max(p.Minimum, p.Maximum);
        Track.TickFrequency = p.TickFrequency;
        Track.SmallChange = p.SmallChange;
        Track.LargeChange = p.LargeChange;
        Track.Orientation = p.Orientation;
        Track.TickStyle = p.TickStyle;
        ShowValue();
    }
}

/// <summary>A date editor: a DateTimePicker host; the value is a DateTime, or null.</summary>
public class DateEdit : ButtonEdit
{
    public DateEdit()
    {
        Picker.ValueChanged += (s, e) => { if (!IsUpdatingInner) SetEditValue(Picker.Value, fromInner: true); };
        ApplyProperties();
    }

    protected override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Short };

    protected DateTimePicker Picker => (DateTimePicker)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();

    public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

    protected override bool IsInnerButton(EditorButton button) => button.Kind is ButtonPredefines.Combo or ButtonPredefines.DropDown;

    public DateTime DateTime
    {
        get => EditValue is DateTime d ? d : DateTime.MinValue;
        set => EditValue = value;
    }

    /// <summary>
    /// A null or out-of-range value leaves the picker on its last date, unlike DevExpress, which
    /// shows an empty editor for a null value.
    /// </summary>
    protected override void ShowValueCore(object value)
    {
        if (value is DateTime d && d >= Picker.MinDate && d <= Picker.MaxDate) Picker.Value = d;
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner is DateTimePicker picker && base.Properties is RepositoryItemButtonEdit p)
        {
            picker.Enabled = p.Enabled && !p.ReadOnly;
            var fmt = p.DisplayFormat.FormatString;
            // Format strings of one character, such as the standard "d", are ignored here and the
            // short date format stays, while DevExpress applies them.
            if (!string.IsNullOrEmpty(fmt) && fmt.Length > 1)
            {
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = fmt;
            }
        }
    }
}

/// <summary>A time editor: a DateTimePicker host showing the time.</summary>
public class TimeEdit : ButtonEdit
{
    public TimeEdit()
    {
        Picker.ValueChanged += (s, e) => { if (!IsUpdatingInner) SetEditValue(Picker.Value, fromInner: true); };
    }

    protected override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };

    private DateTimePicker Picker => (DateTimePicker)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTimeEdit();

    public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

    protected override bool IsInnerButton(EditorButton button) => true;

    public DateTime Time
    {
        get => EditValue is DateTime d ? d : DateTime.MinValue;
        set => EditValue = value;
    }

    protected override void ShowValueCore(object value)
    {
        if (value is DateTime d && d >= Picker.MinDate && d <= Picker.MaxDate) Picker.Value = d;
        else if (value is TimeSpan t) Picker.Value = DateTime.Today + t;
    }
}

/// <summary>
/// A lookup: a ComboBox bound to Properties.DataSource, showing DisplayMember; the value is the
/// ValueMember of the chosen row (the row itself when no ValueMember is set).
/// </summary>
public class LookUpEdit : ButtonEdit
{
    private CancellationTokenSource suggest;

    public LookUpEdit()
    {
        Combo.SelectionChangeCommitted += (s, e) => TakeSelection();
        Combo.SelectedIndexChanged += (s, e) => { if (!IsUpdatingInner && Combo.Focused) TakeSelection(); };
        Combo.DropDown += (s, e) =>
        {
            Properties.RaiseBeforePopup(this);
            BeforePopup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
        };
        Combo.DropDownClosed += (s, e) => Properties.RaiseCloseUp(this, new CloseUpEventArgs(EditValue, true));
        Combo.TextUpdate += (s, e) => OnTextTyped();
        Combo.BindingContextChanged += (s, e) => ShowValue();
        ApplyProperties();
    }

    /// <summary>
    /// The list here is a ComboBox showing one DisplayMember text per row, unlike DevExpress, which
    /// opens a popup with columns.
    /// </summary>
    protected override Control CreateInnerControl() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, IntegralHeight = false };

    private ComboBox Combo => (ComboBox)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();

    public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

    public event ProcessNewValueEventHandler ProcessNewValue
    {
        add => Properties.ProcessNewValue += value;
        remove => Properties.ProcessNewValue -= value;
    }

    public event LookUpEditAutoSuggestEventHandler AutoSuggest
    {
        add => Properties.AutoSuggest += value;
        remove => Properties.AutoSuggest -= value;
    }

    public event EventHandler BeforePopup;

    protected override bool IsInnerButton(EditorButton button) => button.Kind is ButtonPredefines.Combo or ButtonPredefines.DropDown;

    public int ItemIndex
    {
        get => Combo.SelectedIndex;
        set
        {
            if (value < 0 || value >= Combo.Items.Count) { EditValue = null; return; }
            EditValue = ValueAt(value);
        }
    }

    public object GetSelectedDataRow() => Combo.SelectedIndex >= 0 ? Combo.Items[Combo.SelectedIndex] : null;

    public object GetColumnValue(string fieldName)
    {
        var row = GetSelectedDataRow();
        return row == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
    }

    private object ValueAt(int index)
    {
        var row = Combo.Items[index];
        if (string.IsNullOrEmpty(Properties.ValueMember)) return row;
        return TypeDescriptor.GetProperties(row)[Properties.ValueMember]?.GetValue(row);
    }

    private void TakeSelection()
    {
        if (IsUpdatingInner || Combo.SelectedIndex < 0) return;
        SetEditValue(ValueAt(Combo.SelectedIndex), fromInner: true);
    }

    private void OnTextTyped()
    {
        if (!Properties.HasAutoSuggest) return;
        suggest?.Cancel();
        suggest = new CancellationTokenSource();
        var e = new LookUpEditAutoSuggestEventArgs(Combo.Text, suggest.Token);
        Properties.RaiseAutoSuggest(this, e);
        var query = e.QuerySuggestions;
        if (query == null) return;
        var token = suggest.Token;
        query.ContinueWith(t =>
        {
            if (token.IsCancellationRequested || t.Status != System.Threading.Tasks.TaskStatus.RanToCompletion || IsDisposed) return;
            BeginInvoke(new Action(() => Properties.DataSource = t.Result));
        });
    }

    protected override void OnValidating(CancelEventArgs e)
    {
        if (Combo.DropDownStyle == ComboBoxStyle.DropDown && Combo.SelectedIndex < 0 && !string.IsNullOrEmpty(Combo.Text))
        {
            var args = new ProcessNewValueEventArgs(Combo.Text);
            if (Properties.RaiseProcessNewValue(this, args)) ApplyProperties();
        }
        base.OnValidating(e);
    }

    protected override void ShowValueCore(object value)
    {
        for (int i = 0; i < Combo.Items.Count; i++)
            if (Equals(ValueAt(i), value)) { Combo.SelectedIndex = i; return; }
        Combo.SelectedIndex = -1;
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner is not ComboBox combo || base.Properties is not RepositoryItemLookUpEdit p) return;
        combo.DropDownStyle = p.TextEditStyle == TextEditStyles.Standard && (p.HasAutoSuggest || p.SearchMode == SearchMode.AutoSuggest) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        combo.Enabled = p.Enabled && !p.ReadOnly;
        combo.MaxDropDownItems = Math.Max(1, p.DropDownRows);
        var list = ListBindingHelper.GetList(p.DataSource) as IList;
        combo.BeginUpdate();
        combo.Items.Clear();
        if (list != null) foreach (var row in list) combo.Items.Add(row);
        combo.DisplayMember = p.DisplayMember;
        combo.EndUpdate();
        ShowValue();
    }

    protected override void OnLoaded() => base.OnLoaded();
}

/// <summary>A lookup whose list is described by a grid view.</summary>
public class GridLookUpEdit : LookUpEdit
{
    /// <summary>
    /// Only the repository item changes here: the list still opens as the inherited ComboBox, not
    /// as the grid DevExpress shows.
    /// </summary>
    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();

    public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
}

/// <summary>A link: a LinkLabel-like text; clicking it raises OpenLink and, unless handled, opens the link.</summary>
public class HyperLinkEdit : ButtonEdit
{
    public HyperLinkEdit()
    {
        var box = (TextBox)Inner;
        box.ForeColor = Color.Blue;
        box.Font = new Font(box.Font, FontStyle.Underline);
        box.Cursor = Cursors.Hand;
        box.Click += (s, e) => { if (Properties.SingleClick) DoOpenLink(); };
        box.DoubleClick += (s, e) => { if (!Properties.SingleClick) DoOpenLink(); };
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemHyperLinkEdit();

    public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;

    public event OpenLinkEventHandler OpenLink
    {
        add => Properties.OpenLink += value;
        remove => Properties.OpenLink -= value;
    }

    public void ShowBrowser() => DoOpenLink();

    private void DoOpenLink()
    {
        var e = new OpenLinkEventArgs(EditValue);
        if (!Properties.RaiseOpenLink(this, e) && e.EditValue != null)
            System.Diagnostics.Process.Start(Convert.ToString(e.EditValue));
    }

    public override string GetDisplayText(object value) => string.IsNullOrEmpty(Properties.Caption) ? base.GetDisplayText(value) : Properties.Caption;
}

/// <summary>A colour editor: the colour's name and a button that opens a ColorDialog.</summary>
public class ColorEdit : ButtonEdit
{
    public ColorEdit()
    {
        ((TextBox)Inner).ReadOnly = true;
        Inner.DoubleClick += (s, e) => PickColor();
        InitEditValue(Color.Empty);
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorEdit();

    public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;

    public event EventHandler ColorChanged;

    public Color Color
    {
        get => EditValue switch { Color c => c, int argb => Color.FromArgb(argb), _ => Color.Empty };
        set => EditValue = Properties.StoreColorAsInteger ? (object)value.ToArgb() : value;
    }

    protected override void OnClickButton(EditorButton button)
    {
        base.OnClickButton(button);
        PickColor();
    }

    private void PickColor()
    {
        // With ShowColorDialog false no picker opens at all; the colour is chosen only through
        // this ColorDialog, unlike DevExpress, which opens a palette popup and uses
        // ShowColorDialog only for its extra dialog.
        if (Properties.ReadOnly || !Properties.ShowColorDialog) return;
        using var dialog = new ColorDialog { Color = Color, FullOpen = true, CustomColors = Properties.CustomColors.Select(c => c.B << 16 | c.G << 8 | c.R).ToArray() };
        if (dialog.ShowDialog(FindForm()) == DialogResult.OK) Color = dialog.Color;
    }

    protected override void ShowValueCore(object value)
    {
        var c = Color;
        Inner.Text = c.IsEmpty ? string.Empty : (Properties.ColorText == ColorText.Integer ? c.ToArgb().ToString(CultureInfo.InvariantCulture) : (c.IsNamedColor ? c.Name : $"{c.R}, {c.G}, {c.B}"));
        Inner.BackColor = c.IsEmpty ? SystemColors.Window : Color.FromArgb(255, c);
    }

    protected override void OnEditValueChanged()
    {
        base.OnEditValueChanged();
        ColorChanged?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>
/// A drop-down of check boxes; the value is the checked items' values joined by SeparatorChar.
/// The list opens in a CheckedPopupContainerForm (PopupWindow) while the popup is open.
/// </summary>
public class CheckedComboBoxEdit : ButtonEdit, Utils.Win.IPopupControl
{
    private Popup.CheckedPopupContainerForm popupForm;

    public CheckedComboBoxEdit()
    {
        ((TextBox)Inner).ReadOnly = true;
        Inner.Click += (s, e) => ShowPopup();
        Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();

    public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

    public event EventHandler Popup;
    public event CloseUpEventHandler CloseUp;

    public Form PopupWindow => popupForm;

    public bool IsPopupOpen => popupForm != null && popupForm.Visible;

    protected override void OnClickButton(EditorButton button)
    {
        base.OnClickButton(button);
        ShowPopup();
    }

    public void ShowPopup()
    {
        if (Properties.ReadOnly || IsPopupOpen) return;
        var list = new CheckedListBoxControl();
        foreach (CheckedListBoxItem item in Properties.Items) list.Items.Add(item, item.CheckState == CheckState.Checked);
        popupForm = new Popup.CheckedPopupContainerForm(list)
        {
            Location = PointToScreen(new Point(0, Height)),
            Size = new Size(Width, Math.Min(Math.Max(Properties.Items.Count, 1), Properties.DropDownRows) * 18 + 6),
        };
        // The popup closes, and its checks are taken, whenever it loses activation; there are no
        // OK or Cancel buttons here, unlike DevExpress.
        popupForm.Deactivate += (s, e) => ClosePopup();
        Popup?.Invoke(this, EventArgs.Empty);
        popupForm.Show(FindForm());
    }

    public void ClosePopup()
    {
        var form = popupForm;
        if (form == null) return;
        var list = form.CheckedList;
        for (int i = 0; i < list.Items.Count; i++) ((CheckedListBoxItem)list.Items[i]).CheckState = list.GetItemCheckState(i);
        var value = string.Join(Properties.SeparatorChar + " ", Properties.Items.Cast<CheckedListBoxItem>().Where(x => x.CheckState == CheckState.Checked).Select(x => Convert.ToString(x.Value)));
        // AcceptValue always starts true here, so the checks are kept unless a CloseUp handler
        // clears it; in DevExpress closing by cancel starts it false.
        var args = new CloseUpEventArgs(value, true);
        CloseUp?.Invoke(this, args);
        popupForm = null;
        form.Close();
        if (args.AcceptValue) EditValue = args.Value;
    }

    protected override void ShowValueCore(object value)
    {
        var parts = Convert.ToString(value)?.Split(Properties.SeparatorChar).Select(x => x.Trim()).ToList() ?? new System.Collections.Generic.List<string>();
        foreach (CheckedListBoxItem item in Properties.Items)
            item.CheckState = parts.Contains(Convert.ToString(item.Value)) ? CheckState.Checked : CheckState.Unchecked;
        Inner.Text = Convert.ToString(value);
    }
}
