// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Controls): editor
// buttons, list items, the localizer and the event arguments of the editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls;

/// <summary>
/// Mimics the DevExpress editor enums, editor buttons, list item collections, localizer and
/// event-argument classes. Buttons and item collections raise a change event that the editors
/// listen to. A ListItemCollection holds that event back from BeginUpdate until the last matching
/// EndUpdate, then raises it once.
/// </summary>
public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

public enum ButtonPredefines { Ellipsis, Delete, OK, Plus, Minus, Redo, Undo, Down, Up, Left, Right, SpinUp, SpinDown, SpinLeft, SpinRight, Combo, DropDown, Glyph, Close, Search, Clear, Separator }

public enum CheckStyles { Standard, Radio, UserDefined, Default, Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, Style9, Style10, Style11, Style12, Style13, Style14, Style15, Style16 }

public enum ColorText { Native, Integer }

public enum EditValueChangedFiringMode { Default, Buffered }

public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }

public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }

public enum PopupBorderStyles { Default, NoBorder, Simple, Flat, Style3D }

public enum ProgressViewStyle { Broken, Solid }

public enum StyleIndeterminate { Unchecked, Grayed, Inactive }

public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

public enum BestFitMode { None, BestFit, BestFitResizePopup }

public enum PopupFilterMode { Default, StartsWith, Contains }

public enum SearchMode { Default, OnlyInPopup, AutoComplete, AutoFilter, AutoSuggest }

public enum StringId { None }

/// <summary>A button of a button editor; clicking it raises the editor's ButtonClick.</summary>
public class EditorButton
{
    private bool visible = true, enabled = true;

    public EditorButton() : this(ButtonPredefines.Ellipsis) { }

    public EditorButton(ButtonPredefines kind) : this(kind, string.Empty) { }

    public EditorButton(ButtonPredefines kind, string caption) : this(kind, caption, -1) { }

    public EditorButton(ButtonPredefines kind, string caption, int width) : this(kind, caption, width, true, true, false) { }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft)
    {
        Kind = kind;
        Caption = caption ?? string.Empty;
        Width = width;
        this.enabled = enabled;
        this.visible = visible;
        IsLeft = isLeft;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation)
        : this(kind, caption, width, enabled, visible, isLeft)
    {
        ImageOptions.Location = imageLocation;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image)
        : this(kind, caption, width, enabled, visible, isLeft)
    {
        ImageOptions.Image = image;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation)
    {
        ImageOptions.Image = image;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image)
    {
        Shortcut = shortcut;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut)
    {
        if (appearance != null) Appearance.Assign(appearance);
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance)
    {
        ToolTip = toolTip;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance, toolTip)
    {
        Tag = tag;
        SuperTip = superTip;
        ImageOptions.EnableTransparency = enableImageTransparency;
    }

    /// <summary>
    /// The toolTipAnchor argument is dropped in this stub. In DevExpress it sets the button's
    /// ToolTipAnchor.
    /// </summary>
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
        : this(kind, caption, width, enabled, visible, isLeft, imageLocation, image, shortcut, appearance, toolTip)
    {
        Tag = tag;
        SuperTip = superTip;
    }

    /// <summary>
    /// The appearanceHovered, appearancePressed and appearanceDisabled arguments are dropped in
    /// this stub, so every button state uses the one Appearance. In DevExpress they fill the
    /// button's AppearanceHovered, AppearancePressed and AppearanceDisabled.
    /// </summary>
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
        AppearanceObject appearance, AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled)
        : this(kind, caption, width, enabled, visible, isLeft)
    {
        if (imageOptions != null) ImageOptions = imageOptions;
        Shortcut = shortcut;
        if (appearance != null) Appearance.Assign(appearance);
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
        AppearanceObject appearance, AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled, string toolTip)
        : this(kind, caption, width, enabled, visible, isLeft, imageOptions, shortcut, appearance, appearanceHovered, appearancePressed, appearanceDisabled)
    {
        ToolTip = toolTip;
    }

    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
        AppearanceObject appearance, AppearanceObject appearanceHovered, AppearanceObject appearancePressed, AppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
        : this(kind, caption, width, enabled, visible, isLeft, imageOptions, shortcut, appearance, appearanceHovered, appearancePressed, appearanceDisabled, toolTip)
    {
        Tag = tag;
        SuperTip = superTip;
    }

    internal event EventHandler Changed;

    public ButtonPredefines Kind { get; set; }

    public string Caption { get; set; }

    public int Width { get; set; }

    public bool Enabled { get => enabled; set { enabled = value; Changed?.Invoke(this, EventArgs.Empty); } }

    public bool Visible { get => visible; set { visible = value; Changed?.Invoke(this, EventArgs.Empty); } }

    public bool IsLeft { get; set; }

    public bool IsDefaultButton { get; set; }

    public KeyShortcut Shortcut { get; set; } = KeyShortcut.Empty;

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public EditorButtonImageOptions ImageOptions { get; private set; } = new EditorButtonImageOptions();

    public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }

    public string ToolTip { get; set; }

    public SuperToolTip SuperTip { get; set; }

    public object Tag { get; set; }

    public int Index { get; internal set; }

    /// <summary>The text the button shows: its caption, or a sign for its kind.</summary>
    internal string DisplayText => !string.IsNullOrEmpty(Caption) ? Caption : Kind switch
    {
        ButtonPredefines.Ellipsis => "...",
        ButtonPredefines.Delete or ButtonPredefines.Close or ButtonPredefines.Clear => "x",
        ButtonPredefines.Plus => "+",
        ButtonPredefines.Minus => "-",
        ButtonPredefines.OK => "OK",
        ButtonPredefines.Combo or ButtonPredefines.DropDown or ButtonPredefines.Down or ButtonPredefines.SpinDown => "v",
        ButtonPredefines.Up or ButtonPredefines.SpinUp => "^",
        ButtonPredefines.Left or ButtonPredefines.SpinLeft => "<",
        ButtonPredefines.Right or ButtonPredefines.SpinRight => ">",
        ButtonPredefines.Search => "?",
        _ => string.Empty,
    };
}

/// <summary>The image of an editor button.</summary>
public class EditorButtonImageOptions
{
    public Image Image { get; set; }

    public int ImageIndex { get; set; } = -1;

    public ImageLocation Location { get; set; }

    public bool EnableTransparency { get; set; } = true;

    public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
}

/// <summary>The buttons of a button editor, in order.</summary>
public class EditorButtonCollection : CollectionBase
{
    public event EventHandler CollectionChanged;

    public EditorButton this[int index] => (EditorButton)List[index];

    public int Add(EditorButton button) => List.Add(button);

    public void AddRange(EditorButton[] buttons)
    {
        foreach (var b in buttons) List.Add(b);
    }

    public void Insert(int index, EditorButton button) => List.Insert(index, button);

    public void Remove(EditorButton button) => List.Remove(button);

    public int IndexOf(EditorButton button) => List.IndexOf(button);

    public bool Contains(EditorButton button) => List.Contains(button);

    protected override void OnInsertComplete(int index, object value)
    {
        ((EditorButton)value).Changed += OnButtonChanged;
        Renumber();
    }

    protected override void OnRemoveComplete(int index, object value)
    {
        ((EditorButton)value).Changed -= OnButtonChanged;
        Renumber();
    }

    protected override void OnClearComplete() => Renumber();

    private void OnButtonChanged(object sender, EventArgs e) => CollectionChanged?.Invoke(this, EventArgs.Empty);

    private void Renumber()
    {
        for (int i = 0; i < Count; i++) this[i].Index = i;
        CollectionChanged?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>Items of a list editor; a change tells the editor to refill its list.</summary>
public class ListItemCollection<T> : CollectionBase
{
    private int updateCount;

    public event EventHandler CollectionChanged;

    public T this[int index] { get => (T)List[index]; set => List[index] = value; }

    public virtual int Add(T item) => List.Add(item);

    public virtual void AddRange(T[] items)
    {
        BeginUpdate();
        try { foreach (var i in items) List.Add(i); }
        finally { EndUpdate(); }
    }

    public void Insert(int index, T item) => List.Insert(index, item);

    public void Remove(T item) => List.Remove(item);

    public int IndexOf(T item) => List.IndexOf(item);

    public bool Contains(T item) => List.Contains(item);

    public void BeginUpdate() => updateCount++;

    public void EndUpdate()
    {
        if (--updateCount <= 0)
        {
            updateCount = 0;
            OnChanged();
        }
    }

    protected override void OnInsertComplete(int index, object value) => OnChanged();

    protected override void OnRemoveComplete(int index, object value) => OnChanged();

    protected override void OnSetComplete(int index, object oldValue, object newValue) => OnChanged();

    protected override void OnClearComplete() => OnChanged();

    private void OnChanged()
    {
        if (updateCount == 0) CollectionChanged?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>Items of a combo box: any objects, shown by their text.</summary>
public class ComboBoxItemCollection : ListItemCollection<object>
{
    public void AddRange(ICollection items)
    {
        BeginUpdate();
        try { foreach (var i in items) Add(i); }
        finally { EndUpdate(); }
    }
}

/// <summary>An item of a combo box with a value of its own.</summary>
public class ComboBoxItem
{
    public ComboBoxItem() { }

    public ComboBoxItem(object value) { Value = value; }

    public object Value { get; set; }

    public override string ToString() => Convert.ToString(Value);
}

/// <summary>An item of an image combo box: a value shown by its description.</summary>
public class ImageComboBoxItem
{
    public ImageComboBoxItem() { }

    public ImageComboBoxItem(object value) : this(string.Empty, value, -1) { }

    public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }

    public ImageComboBoxItem(string description, int imageIndex) : this(description, null, imageIndex) { }

    public ImageComboBoxItem(object value, int imageIndex) : this(string.Empty, value, imageIndex) { }

    public ImageComboBoxItem(string description, object value, int imageIndex)
    {
        Description = description;
        Value = value;
        ImageIndex = imageIndex;
    }

    public string Description { get; set; }

    public object Value { get; set; }

    public int ImageIndex { get; set; } = -1;

    public override string ToString() => Description ?? Convert.ToString(Value);
}

/// <summary>Items of an image combo box.</summary>
public class ImageComboBoxItemCollection : ListItemCollection<ImageComboBoxItem>
{
    public void Add(string description, object value, int imageIndex) => Add(new ImageComboBoxItem(description, value, imageIndex));

    public ImageComboBoxItem GetItem(object value)
    {
        foreach (ImageComboBoxItem i in this) if (Equals(i.Value, value)) return i;
        return null;
    }

    public void AddEnum(Type enumType)
    {
        foreach (var v in Enum.GetValues(enumType)) Add(new ImageComboBoxItem(v.ToString(), v));
    }
}

/// <summary>An item of a checked list: a value, its description and its check state.</summary>
public class CheckedListBoxItem
{
    public CheckedListBoxItem() { }

    public CheckedListBoxItem(object value) : this(value, null, CheckState.Unchecked) { }

    public CheckedListBoxItem(object value, bool isChecked) : this(value, null, isChecked ? CheckState.Checked : CheckState.Unchecked) { }

    public CheckedListBoxItem(object value, string description) : this(value, description, CheckState.Unchecked) { }

    public CheckedListBoxItem(object value, string description, CheckState checkState)
    {
        Value = value;
        Description = description;
        CheckState = checkState;
    }

    public object Value { get; set; }

    public string Description { get; set; }

    public CheckState CheckState { get; set; }

    public bool Enabled { get; set; } = true;

    public object Tag { get; set; }

    public override string ToString() => Description ?? Convert.ToString(Value);
}

/// <summary>Items of a checked list.</summary>
public class CheckedListBoxItemCollection : ListItemCollection<CheckedListBoxItem>
{
    public int Add(object value) => base.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value));

    public int Add(object value, bool isChecked) => base.Add(new CheckedListBoxItem(value, isChecked));

    public int Add(object value, string description) => base.Add(new CheckedListBoxItem(value, description));

    public int Add(object value, string description, CheckState state, bool enabled) => base.Add(new CheckedListBoxItem(value, description, state) { Enabled = enabled });
}

/// <summary>An item of a radio group: a value and the text shown beside its button.</summary>
public class RadioGroupItem
{
    public RadioGroupItem() { }

    public RadioGroupItem(object value, string description)
    {
        Value = value;
        Description = description;
    }

    public RadioGroupItem(object value, string description, bool enabled)
    {
        Value = value;
        Description = description;
        Enabled = enabled;
    }

    public RadioGroupItem(object value, string description, bool enabled, object tag, string accessibleName)
    {
        Value = value;
        Description = description;
        Enabled = enabled;
        Tag = tag;
        AccessibleName = accessibleName;
    }

    public string AccessibleName { get; set; }

    public object Value { get; set; }

    public string Description { get; set; }

    public bool Enabled { get; set; } = true;

    public object Tag { get; set; }
}

/// <summary>Items of a radio group.</summary>
public class RadioGroupItemCollection : ListItemCollection<RadioGroupItem>, System.Collections.Generic.IEnumerable<RadioGroupItem> // IEnumerable<T> used by the QuaveNor driver
{
    System.Collections.Generic.IEnumerator<RadioGroupItem> System.Collections.Generic.IEnumerable<RadioGroupItem>.GetEnumerator()
    {
        foreach (RadioGroupItem item in List) yield return item;
    }

    public RadioGroupItem GetItemByValue(object value)
    {
        var i = GetItemIndexByValue(value);
        return i < 0 ? null : this[i];
    }

    public int GetItemIndexByValue(object value)
    {
        for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
        return -1;
    }
}

/// <summary>A column shown in a lookup's drop-down list.</summary>
public class LookUpColumnInfo
{
    public LookUpColumnInfo() { }

    public LookUpColumnInfo(string fieldName) : this(fieldName, fieldName) { }

    public LookUpColumnInfo(string fieldName, string caption) : this(fieldName, caption, 20) { }

    public LookUpColumnInfo(string fieldName, int width) : this(fieldName, fieldName, width) { }

    public LookUpColumnInfo(string fieldName, string caption, int width)
    {
        FieldName = fieldName;
        Caption = caption;
        Width = width;
    }

    public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        : this(fieldName, caption, width)
    {
        FormatType = formatType;
        FormatString = formatString;
        Visible = visible;
        Alignment = alignment;
    }

    public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, Data.ColumnSortOrder sortOrder)
        : this(fieldName, caption, width, formatType, formatString, visible, alignment)
    {
        SortOrder = sortOrder;
    }

    /// <summary>
    /// The allowSort argument is dropped in this stub. In DevExpress it sets the column's
    /// AllowSort.
    /// </summary>
    public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
        : this(fieldName, caption, width, formatType, formatString, visible, alignment, sortOrder)
    {
    }

    public string FieldName { get; set; }

    public string Caption { get; set; }

    public int Width { get; set; }

    public FormatType FormatType { get; set; }

    public string FormatString { get; set; }

    public bool Visible { get; set; } = true;

    public HorzAlignment Alignment { get; set; }

    public Data.ColumnSortOrder SortOrder { get; set; }
}

/// <summary>The columns of a lookup's drop-down list.</summary>
public class LookUpColumnInfoCollection : ListItemCollection<LookUpColumnInfo>, IEnumerable<LookUpColumnInfo> // IEnumerable<T> for LINQ over Columns
{
    // The columns in order, for LINQ (BreakdownLevelForm Columns.FirstOrDefault)
    IEnumerator<LookUpColumnInfo> IEnumerable<LookUpColumnInfo>.GetEnumerator()
    {
        foreach (LookUpColumnInfo c in List) yield return c;
    }

    public LookUpColumnInfo this[string fieldName]
    {
        get
        {
            foreach (LookUpColumnInfo c in this) if (c.FieldName == fieldName) return c;
            return null;
        }
    }
}

/// <summary>The texts the editors show, replaceable by an application's own translator.</summary>
public class Localizer : Utils.Localization.XtraLocalizer<StringId>
{
    private static Utils.Localization.XtraLocalizer<StringId> active = new Localizer();

    public static Utils.Localization.XtraLocalizer<StringId> Active { get => active; set => active = value ?? new Localizer(); }

    /// <summary>
    /// This stub returns the enum name for every id. The DevExpress localizer returns built-in
    /// display text for each id.
    /// </summary>
    public override string GetLocalizedString(StringId id) => id.ToString();
}

public class ButtonPressedEventArgs : EventArgs
{
    public ButtonPressedEventArgs(EditorButton button) { Button = button; }

    public EditorButton Button { get; }
}

public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

public class ChangingEventArgs : CancelEventArgs
{
    public ChangingEventArgs(object oldValue, object newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public object OldValue { get; }

    public object NewValue { get; set; }
}

public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

public class CloseUpEventArgs : EventArgs
{
    public CloseUpEventArgs(object value, bool accept)
    {
        Value = value;
        AcceptValue = accept;
    }

    public object Value { get; set; }

    public bool AcceptValue { get; set; }
}

public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

public class CustomDisplayTextEventArgs : EventArgs
{
    public CustomDisplayTextEventArgs(object value, string displayText)
    {
        Value = value;
        DisplayText = displayText;
    }

    public object Value { get; }

    public string DisplayText { get; set; }
}

public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

public class InvalidValueExceptionEventArgs : EventArgs
{
    public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value)
    {
        ErrorText = errorText;
        Exception = exception;
        Value = value;
    }

    public string ErrorText { get; set; }

    public Exception Exception { get; }

    public object Value { get; }

    public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;

    public string WindowCaption { get; set; }

    public string WindowText { get; set; }
}

public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

public class ItemCheckEventArgs : EventArgs
{
    public ItemCheckEventArgs(int index, CheckState state)
    {
        Index = index;
        State = state;
    }

    public int Index { get; }

    public CheckState State { get; }
}

public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

public class ItemCheckingEventArgs : CancelEventArgs
{
    public ItemCheckingEventArgs(int index, CheckState newValue, CheckState oldValue)
    {
        Index = index;
        NewValue = newValue;
        OldValue = oldValue;
    }

    public int Index { get; }

    public CheckState NewValue { get; set; }

    public CheckState OldValue { get; }
}

public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);

public class OpenLinkEventArgs : EventArgs
{
    public OpenLinkEventArgs(object editValue) { EditValue = editValue; }

    public object EditValue { get; set; }

    public bool Handled { get; set; }
}

public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

public class ProcessNewValueEventArgs : EventArgs
{
    public ProcessNewValueEventArgs(object displayValue) { DisplayValue = displayValue; }

    public object DisplayValue { get; set; }

    public bool Handled { get; set; }
}

public delegate void ProcessNewValueEventHandler(object sender, ProcessNewValueEventArgs e);

public class QueryResultValueEventArgs : EventArgs
{
    public object Value { get; set; }
}

public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

public class SpinEventArgs : EventArgs
{
    public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }

    public bool IsSpinUp { get; }

    public bool Handled { get; set; }
}

public delegate void SpinEventHandler(object sender, SpinEventArgs e);

public class BaseContainerValidateEditorEventArgs : EventArgs
{
    public BaseContainerValidateEditorEventArgs(object value) { Value = value; }

    public object Value { get; set; }

    public bool Valid { get; set; } = true;

    public string ErrorText { get; set; }
}

public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

/// <summary>Asks for the suggestions that match the text typed into a lookup.</summary>
public class LookUpEditAutoSuggestEventArgs : EventArgs
{
    public LookUpEditAutoSuggestEventArgs(string text, CancellationToken cancellationToken)
    {
        Text = text;
        CancellationToken = cancellationToken;
    }

    public string Text { get; }

    public CancellationToken CancellationToken { get; }

    public Task<ICollection> QuerySuggestions { get; set; }
}

public delegate void LookUpEditAutoSuggestEventHandler(object sender, LookUpEditAutoSuggestEventArgs e);
