// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): the text-based
// editors, each a host of a TextBox or ComboBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors;

/// <summary>
/// A text editor: a TextBox host. The value shows by its display text; text typed in sets the
/// value (a string, or what <see cref="ParseEditText"/> makes of it).
/// </summary>
public class TextEdit : BaseEdit
{
    public TextEdit()
    {
        Inner.TextChanged += (s, e) =>
        {
            if (!IsUpdatingInner) OnInnerTextEdited();
            OnTextChanged(EventArgs.Empty);
        };
        ApplyProperties();
        if (Inner is TextBox) InitEditValue(string.Empty);
    }

    protected override Control CreateInnerControl() => new TextBox();

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();

    public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

    /// <summary>The box the text is typed into.</summary>
    public TextBoxBase MaskBox => Inner as TextBoxBase;

    public int SelectionStart { get => MaskBox?.SelectionStart ?? 0; set { if (MaskBox != null) MaskBox.SelectionStart = value; } }

    public int SelectionLength { get => MaskBox?.SelectionLength ?? 0; set { if (MaskBox != null) MaskBox.SelectionLength = value; } }

    public string SelectedText { get => MaskBox?.SelectedText ?? string.Empty; set { if (MaskBox != null) MaskBox.SelectedText = value; } }

    public void ScrollToCaret() => MaskBox?.ScrollToCaret();

    public void DeselectAll() => MaskBox?.DeselectAll();

    /// <summary>The value the typed text stands for.</summary>
    protected virtual object ParseEditText(string text) => text;

    protected virtual void OnInnerTextEdited()
    {
        SetEditValue(ParseEditText(Inner.Text), fromInner: true);
    }

    /// <summary>The value read as a double: 0 when it is empty or not a number.</summary>
    public double GetTextEditValueAsDouble()
    {
        var v = EditValue;
        if (v == null || v is DBNull) return 0;
        if (v is IConvertible && !(v is string)) return Convert.ToDouble(v, CultureInfo.CurrentCulture);
        return double.TryParse(Convert.ToString(v, CultureInfo.CurrentCulture), NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : 0;
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner is TextBox box)
        {
            var p = Properties;
            box.ReadOnly = p.ReadOnly || (p is RepositoryItemButtonEdit b && b.TextEditStyle != TextEditStyles.Standard);
            box.Visible = !(p is RepositoryItemButtonEdit b2 && b2.TextEditStyle == TextEditStyles.HideTextEditor);
            box.UseSystemPasswordChar = p.UseSystemPasswordChar;
            box.PasswordChar = p.PasswordChar;
            // A MaxLength of 0 or less becomes 32767, the TextBox default, so this stub caps the
            // text there, unlike DevExpress, where 0 means no limit.
            box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            box.CharacterCasing = p.CharacterCasing;
            box.TextAlign = p.Appearance.TextOptions.HAlignment switch
            {
                Utils.HorzAlignment.Center => HorizontalAlignment.Center,
                Utils.HorzAlignment.Far => HorizontalAlignment.Right,
                _ => HorizontalAlignment.Left,
            };
        }
    }

    protected override void OnValidating(CancelEventArgs e)
    {
        var text = Inner.Text;
        if (!Properties.Mask.IsValid(text))
        {
            e.Cancel = true;
            OnInvalidValue(new FormatException(text));
            return;
        }
        base.OnValidating(e);
    }
}

/// <summary>A multi-line text editor.</summary>
public class MemoEdit : TextEdit
{
    public MemoEdit()
    {
        var box = (TextBox)Inner;
        box.Multiline = true;
        ApplyProperties();
    }

    protected override Size DefaultSize => new Size(100, 96);

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();

    public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

    public string[] Lines { get => ((TextBox)Inner).Lines; set => ((TextBox)Inner).Lines = value; }

    /// <summary>
    /// Only stored: nothing in this stub reads it, so it has no effect on drawing, unlike
    /// DevExpress, where it chooses how the memo renders.
    /// </summary>
    public bool UseOptimizedRendering { get; set; }

    public BaseEditViewInfo GetViewInfo() => new MemoEditViewInfo(this);

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (Inner is TextBox box && base.Properties is RepositoryItemMemoEdit p)
        {
            box.ScrollBars = p.ScrollBars;
            box.WordWrap = p.WordWrap;
            box.AcceptsReturn = p.AcceptsReturn;
            box.AcceptsTab = p.AcceptsTab;
        }
    }
}

/// <summary>
/// A text editor with buttons beside its text; a click on one raises ButtonPressed and
/// ButtonClick.
/// </summary>
public class ButtonEdit : TextEdit
{
    private readonly Panel buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };
    private readonly Panel leftPanel = new Panel { Dock = DockStyle.Left, Width = 0 };

    public ButtonEdit()
    {
        Controls.Add(buttonPanel);
        Controls.Add(leftPanel);
        Inner.BringToFront();
        ApplyProperties();
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();

    public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

    public event ButtonPressedEventHandler ButtonClick;
    public event ButtonPressedEventHandler ButtonPressed;

    /// <summary>Buttons the inner control already provides (a combo's drop-down arrow).</summary>
    protected virtual bool IsInnerButton(EditorButton button) => false;

    /// <summary>Presses a button as a click on it does.</summary>
    public void PerformClick(EditorButton button)
    {
        var e = new ButtonPressedEventArgs(button);
        Properties.RaiseButtonPressed(this, e);
        ButtonPressed?.Invoke(this, e);
        OnClickButton(button);
    }

    protected virtual void OnClickButton(EditorButton button)
    {
        var e = new ButtonPressedEventArgs(button);
        Properties.RaiseButtonClick(this, e);
        ButtonClick?.Invoke(this, e);
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (buttonPanel == null || !(base.Properties is RepositoryItemButtonEdit p)) return;
        buttonPanel.Controls.Clear();
        leftPanel.Controls.Clear();
        int right = 0, left = 0;
        foreach (EditorButton b in p.Buttons)
        {
            if (!b.Visible || IsInnerButton(b)) continue;
            var btn = new Button
            {
                Text = b.Image == null ? b.DisplayText : string.Empty,
                Image = b.Image,
                Enabled = b.Enabled && p.Enabled,
                Width = b.Width > 0 ? b.Width : 20,
                Dock = b.IsLeft ? DockStyle.Left : DockStyle.Right,
                FlatStyle = FlatStyle.System,
                TabStop = false,
                Tag = b,
            };
            btn.Click += (s, e) => PerformClick((EditorButton)((Button)s).Tag);
            if (b.IsLeft) { leftPanel.Controls.Add(btn); left += btn.Width; }
            else { buttonPanel.Controls.Add(btn); right += btn.Width; }
        }
        buttonPanel.Width = right;
        leftPanel.Width = left;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        foreach (EditorButton b in Properties.Buttons)
            if (b.Shortcut != null && b.Shortcut.IsExist && b.Shortcut.Key == e.KeyData)
            {
                PerformClick(b);
                e.Handled = true;
                return;
            }
        base.OnKeyDown(e);
    }
}

/// <summary>
/// A number editor. Spinning (its buttons, the arrow keys or the wheel) goes through OnSpin, which
/// moves the value one Increment within MinValue..MaxValue (no range when both are zero).
/// </summary>
public class SpinEdit : ButtonEdit
{
    private readonly Panel spinPanel = new Panel { Dock = DockStyle.Right, Width = 16 };

    public SpinEdit()
    {
        var up = new Button { Text = "▲", Dock = DockStyle.Top, Height = 10, TabStop = false, FlatStyle = FlatStyle.Flat, Font = new Font(FontFamily.GenericSansSerif, 5f) };
        var down = new Button { Text = "▼", Dock = DockStyle.Fill, TabStop = false, FlatStyle = FlatStyle.Flat, Font = new Font(FontFamily.GenericSansSerif, 5f) };
        up.Click += (s, e) => Spin(true);
        down.Click += (s, e) => Spin(false);
        spinPanel.Controls.Add(down);
        spinPanel.Controls.Add(up);
        Controls.Add(spinPanel);
        Inner.BringToFront();
        Inner.KeyDown += (s, e) =>
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Spin(e.KeyCode == Keys.Up);
                e.Handled = true;
            }
        };
        Inner.MouseWheel += (s, e) => Spin(e.Delta > 0);
        InitEditValue(0m);
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();

    public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

    public event EventHandler ValueChanged;

    /// <summary>The spin buttons are the editor's own, so its plain buttons are not shown again.</summary>
    protected override bool IsInnerButton(EditorButton button) =>
        button.Kind is ButtonPredefines.Ellipsis or ButtonPredefines.Combo or ButtonPredefines.SpinUp or ButtonPredefines.SpinDown or ButtonPredefines.SpinLeft or ButtonPredefines.SpinRight;

    public decimal Value
    {
        get => ToDecimal(EditValue);
        set => EditValue = Properties.CheckValue(value);
    }

    private static decimal ToDecimal(object v)
    {
        if (v == null || v is DBNull) return 0m;
        if (v is string s) return decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) ? d : 0m;
        try { return Convert.ToDecimal(v, CultureInfo.CurrentCulture); }
        catch (OverflowException) { return 0m; }
    }

    private void Spin(bool up)
    {
        if (Properties.ReadOnly || !Enabled) return;
        OnSpin(new SpinEventArgs(up));
    }

    /// <summary>Moves the value one Increment up or down unless a handler took the spin.</summary>
    protected virtual void OnSpin(SpinEventArgs e)
    {
        // This stub raises no public Spin event, unlike DevExpress, so Handled is only already set
        // when an override sets it before calling this base.
        if (e.Handled) return;
        Value = Value + (e.IsSpinUp ? Properties.Increment : -Properties.Increment);
        e.Handled = true;
    }

    protected override object ParseEditText(string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return Properties.AllowNullInput == Utils.DefaultBoolean.True ? null : (object)0m;
        return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) ? (object)d : EditValue;
    }

    protected override void OnEditValueChanged()
    {
        base.OnEditValueChanged();
        Properties.RaiseValueChanged(this, EventArgs.Empty);
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnLeave(EventArgs e)
    {
        var v = Value;
        var checkedValue = Properties.CheckValue(v);
        if (checkedValue != v) Value = checkedValue;
        else ShowValue();
        base.OnLeave(e);
    }

    /// <summary>A spin editor has no popup, so there is nothing to close.</summary>
    public void ClosePopup() { }
}

/// <summary>A number editor with a calculator button; the value is a decimal.</summary>
public class CalcEdit : ButtonEdit
{
    /// <summary>
    /// This stub opens no calculator popup, unlike DevExpress; the value comes only from typed text
    /// or from code.
    /// </summary>
    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCalcEdit();

    public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;

    public decimal Value
    {
        get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
        set => EditValue = value;
    }

    protected override object ParseEditText(string text) =>
        decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d) ? (object)d : (string.IsNullOrWhiteSpace(text) ? null : EditValue);
}

/// <summary>
/// A drop-down list editor: a ComboBox host. The value is the selected item, or the typed text
/// when typing is allowed.
/// </summary>
public class ComboBoxEdit : ButtonEdit
{
    public ComboBoxEdit()
    {
        Combo.SelectedIndexChanged += (s, e) =>
        {
            if (IsUpdatingInner) return;
            SetEditValue(Combo.SelectedItem, fromInner: true);
            OnSelectedIndexChanged(EventArgs.Empty);
        };
        Combo.DropDown += (s, e) => OnPopup();
        Combo.DropDownClosed += (s, e) => OnCloseUp();
        ApplyProperties();
    }

    protected override Control CreateInnerControl() => new ComboBox { IntegralHeight = false };

    protected ComboBox Combo => (ComboBox)Inner;

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();

    public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

    public event EventHandler SelectedIndexChanged;
    public event EventHandler SelectedValueChanged;
    public event EventHandler Popup;
    public event CloseUpEventHandler CloseUp;

    /// <summary>
    /// Only stored: nothing in this stub reads it, so no tooltips appear for the items.
    /// </summary>
    public bool ShowToolTips { get; set; } = true;

    protected override bool IsInnerButton(EditorButton button) => button.Kind is ButtonPredefines.Combo or ButtonPredefines.DropDown;

    public int SelectedIndex
    {
        get => Combo.SelectedIndex;
        set
        {
            if (value < -1 || value >= Combo.Items.Count) value = -1;
            EditValue = value < 0 ? null : Combo.Items[value];
        }
    }

    /// <summary>The editor's value, as DevExpress documents it, also when the list no longer holds it.</summary>
    public object SelectedItem
    {
        get => EditValue;
        set => EditValue = value;
    }

    protected virtual void OnSelectedIndexChanged(EventArgs e)
    {
        if (base.Properties.IsLoading) return;
        if (base.Properties is RepositoryItemComboBox p) p.RaiseSelectedIndexChanged(this, e);
        SelectedIndexChanged?.Invoke(this, e);
        SelectedValueChanged?.Invoke(this, e);
    }

    protected virtual void OnPopup() => Popup?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// AcceptValue is always true in this stub, even when the list closes without a choice, unlike
    /// DevExpress, where closing with Escape gives false.
    /// </summary>
    protected virtual void OnCloseUp() => CloseUp?.Invoke(this, new CloseUpEventArgs(EditValue, true));

    public void ShowPopup() => Combo.DroppedDown = true;

    public void ClosePopup() => Combo.DroppedDown = false;

    /// <summary>The items shown, in the order the settings hold them.</summary>
    protected virtual object[] GetItems() => Properties.Items.Cast<object>().ToArray();

    protected override void ShowValueCore(object value)
    {
        int before = Combo.SelectedIndex;
        var index = IndexOfValue(value);
        Combo.SelectedIndex = index;
        if (index < 0 && Combo.DropDownStyle != ComboBoxStyle.DropDownList) Combo.Text = GetDisplayText(value);
        if (before != Combo.SelectedIndex) OnSelectedIndexChanged(EventArgs.Empty);
    }

    protected virtual int IndexOfValue(object value)
    {
        for (int i = 0; i < Combo.Items.Count; i++)
            if (Equals(Combo.Items[i], value) || (value != null && Equals(Convert.ToString(Combo.Items[i]), value as string))) return i;
        return -1;
    }

    protected override void ApplyProperties()
    {
        base.ApplyProperties();
        if (!(base.Properties is RepositoryItemButtonEdit p) || Combo == null) return;
        Combo.DropDownStyle = p.TextEditStyle == TextEditStyles.Standard && !p.ReadOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        Combo.Enabled = p.Enabled && !p.ReadOnly;
        var items = GetItems();
        if (!items.SequenceEqual(Combo.Items.Cast<object>()))
        {
            Combo.BeginUpdate();
            Combo.Items.Clear();
            Combo.Items.AddRange(items);
            Combo.EndUpdate();
            ShowValue();
        }
    }
}

/// <summary>A drop-down list of items that show a description for their value.</summary>
public class ImageComboBoxEdit : ComboBoxEdit
{
    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();

    public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;

    protected override object[] GetItems() => base.Properties is RepositoryItemImageComboBox p ? p.Items.Cast<object>().ToArray() : new object[0];

    public new object SelectedItem
    {
        get => Combo.SelectedIndex >= 0 ? Combo.SelectedItem : null;
        set => EditValue = (value as ImageComboBoxItem)?.Value ?? value;
    }

    public override object EditValue
    {
        get => base.EditValue is ImageComboBoxItem i ? i.Value : base.EditValue;
        set => base.EditValue = value;
    }

    protected override int IndexOfValue(object value)
    {
        for (int i = 0; i < Combo.Items.Count; i++)
        {
            var item = (ImageComboBoxItem)Combo.Items[i];
            if (ReferenceEquals(item, value) || Equals(item.Value, value)) return i;
        }
        return -1;
    }
}

/// <summary>A drop-down list of the installed font families.</summary>
public class FontEdit : ComboBoxEdit
{
    public FontEdit()
    {
        Properties.Items.BeginUpdate();
        foreach (var f in FontFamily.Families) Properties.Items.Add(f.Name);
        Properties.Items.EndUpdate();
    }

    protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemFontEdit();

    public new RepositoryItemFontEdit Properties => (RepositoryItemFontEdit)base.Properties;
}
