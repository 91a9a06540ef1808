// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Repository): the
// settings of each editor kind, shared by a stand-alone editor and by the grid cells that use it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository;

/// <summary>
/// Settings of an editor. The editor that owns them (or a grid column that uses them) applies
/// them whenever they change; their events are raised by every editor they serve, with that
/// editor as sender.
/// </summary>
public class RepositoryItem : Component, ISupportInitialize
{
    private bool readOnly, enabled = true;
    private BorderStyles borderStyle;
    private int updateCount;

    public RepositoryItem()
    {
        Appearance.Changed += (s, e) => OnPropertiesChanged();
    }

    /// <summary>Raised when a setting changed, so editors apply it.</summary>
    public event EventHandler PropertiesChanged;

    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;
    public event EventHandler Click;
    public event EventHandler Enter;
    public event EventHandler Leave;
    public event CancelEventHandler Validating;
    public event CustomDisplayTextEventHandler CustomDisplayText;
    public event KeyEventHandler KeyDown;
    public event KeyPressEventHandler KeyPress;

    public virtual string EditorTypeName => "BaseEdit";

    /// <summary>The stand-alone editor these settings belong to, or null for grid-column settings.</summary>
    public BaseEdit OwnerEdit { get; internal set; }

    public string Name { get; set; }

    public object Tag { get; set; }

    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
    public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
    public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public FormatInfo DisplayFormat { get; } = new FormatInfo();

    public FormatInfo EditFormat { get; } = new FormatInfo();

    public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }

    public bool Enabled { get => enabled; set { enabled = value; OnPropertiesChanged(); } }

    public BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; OnPropertiesChanged(); } }

    public bool AutoHeight { get; set; } = true;

    public bool AllowFocused { get; set; } = true;

    public string AccessibleName { get; set; }

    public string AccessibleDescription { get; set; }

    public AccessibleRole AccessibleRole { get; set; } = AccessibleRole.Default;

    public string NullText { get; set; } = string.Empty;

    public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

    /// <summary>The default delay (ms) of buffered EditValueChanged for all editors, as in DevExpress (static, 500).</summary>
    public static int EditValueChangedFiringDelay { get; set; } = 500; // static: used by ColibriMainForm

    /// <summary>This editor's delay (ms); 0 means the static EditValueChangedFiringDelay applies.</summary>
    public int EditValueChangedDelay { get; set; }

    public bool ValidateOnEnterKey { get; set; }

    /// <summary>True between BeginInit and the end of EndInit: editors raise no change events then.</summary>
    public bool IsLoading { get; private set; }

    public void BeginInit() { IsLoading = true; updateCount++; }

    public void EndInit()
    {
        EndUpdate();
        IsLoading = false;
        if (updateCount == 0) OwnerEdit?.LoadOnce();
    }

    public void BeginUpdate() => updateCount++;

    public void EndUpdate()
    {
        if (--updateCount <= 0)
        {
            updateCount = 0;
            OnPropertiesChanged();
        }
    }

    protected internal void OnPropertiesChanged()
    {
        if (updateCount == 0) PropertiesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Copies the settings that all kinds share.</summary>
    public virtual void Assign(RepositoryItem item)
    {
        // Only these shared settings are copied. The other appearances, AutoHeight, the
        // accessibility settings, the firing mode and the handlers are not. DevExpress Assign
        // copies the whole set.
        readOnly = item.readOnly; enabled = item.enabled; borderStyle = item.borderStyle;
        Appearance.Assign(item.Appearance);
        DisplayFormat.FormatType = item.DisplayFormat.FormatType; DisplayFormat.FormatString = item.DisplayFormat.FormatString;
        EditFormat.FormatType = item.EditFormat.FormatType; EditFormat.FormatString = item.EditFormat.FormatString;
        NullText = item.NullText;
        OnPropertiesChanged();
    }

    /// <summary>Makes an editor of the registered kind for these settings.</summary>
    public virtual BaseEdit CreateEditor()
    {
        var info = Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName];
        var editor = info != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
        editor.Properties.Assign(this);
        return editor;
    }

    /// <summary>The text a value shows: the display format, then CustomDisplayText.</summary>
    public virtual string GetDisplayText(object editValue)
    {
        var text = editValue == null || editValue is DBNull ? NullText : DisplayFormat.GetDisplayText(editValue);
        if (CustomDisplayText != null)
        {
            var e = new CustomDisplayTextEventArgs(editValue, text);
            CustomDisplayText(OwnerEdit ?? (object)this, e);
            text = e.DisplayText;
        }
        return text;
    }

    internal void RaiseEditValueChanged(object sender, EventArgs e) => EditValueChanged?.Invoke(sender, e);
    internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);
    internal void RaiseClick(object sender, EventArgs e) => Click?.Invoke(sender, e);
    internal void RaiseEnter(object sender, EventArgs e) => Enter?.Invoke(sender, e);
    internal void RaiseLeave(object sender, EventArgs e) => Leave?.Invoke(sender, e);
    internal void RaiseValidating(object sender, CancelEventArgs e) => Validating?.Invoke(sender, e);
    internal void RaiseKeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);
    internal void RaiseKeyPress(object sender, KeyPressEventArgs e) => KeyPress?.Invoke(sender, e);
}

/// <summary>The input mask of a text editor.</summary>
public class MaskProperties
{
    public MaskType MaskType { get; set; }

    public string EditMask { get; set; } = string.Empty;

    public bool BeepOnError { get; set; }

    public bool UseMaskAsDisplayFormat { get; set; }

    public bool ShowPlaceHolders { get; set; } = true;

    public bool SaveLiteral { get; set; } = true;

    public bool IgnoreMaskBlank { get; set; } = true;

    public char PlaceHolder { get; set; } = '_';

    /// <summary>Whether text typed under this mask is acceptable.</summary>
    public bool IsValid(string text)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(EditMask)) return true;
        return MaskType switch
        {
            MaskType.RegEx => System.Text.RegularExpressions.Regex.IsMatch(text, "^(?:" + EditMask + ")$"),
            MaskType.Numeric => decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out _),
            MaskType.DateTime or MaskType.DateTimeAdvancingCaret => DateTime.TryParse(text, out _),
            _ => true,
        };
    }
}

/// <summary>Mask settings set in one call.</summary>
public class MaskSettings
{
    private readonly MaskProperties mask;

    internal MaskSettings(MaskProperties mask) { this.mask = mask; }

    public void Set(string name, object value)
    {
        // Only the "mask" name is handled; every other name and its value are silently ignored.
        // DevExpress MaskSettings.Set also accepts the other mask option names.
        if (name == "mask") mask.EditMask = Convert.ToString(value);
    }
}

public class RepositoryItemTextEdit : RepositoryItem
{
    private char passwordChar;
    private int maxLength;
    private bool useSystemPasswordChar;

    public RepositoryItemTextEdit()
    {
        MaskSettings = new MaskSettings(Mask);
    }

    public override string EditorTypeName => "TextEdit";

    public MaskProperties Mask { get; } = new MaskProperties();

    public MaskSettings MaskSettings { get; }

    public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }

    public bool BeepOnError { get => Mask.BeepOnError; set => Mask.BeepOnError = value; }

    public bool UseMaskAsDisplayFormat { get => Mask.UseMaskAsDisplayFormat; set => Mask.UseMaskAsDisplayFormat = value; }

    /// <summary>Whether an empty text stands for a null value.</summary>
    public DefaultBoolean AllowNullInput { get; set; }

    public char PasswordChar { get => passwordChar; set { passwordChar = value; OnPropertiesChanged(); } }

    public bool UseSystemPasswordChar { get => useSystemPasswordChar; set { useSystemPasswordChar = value; OnPropertiesChanged(); } }

    public int MaxLength { get => maxLength; set { maxLength = value; OnPropertiesChanged(); } }

    public CharacterCasing CharacterCasing { get; set; }

    public HorzAlignment HAlignment => Appearance.TextOptions.HAlignment;

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemTextEdit t)
        {
            Mask.EditMask = t.Mask.EditMask; Mask.MaskType = t.Mask.MaskType;
            passwordChar = t.passwordChar; maxLength = t.maxLength;
        }
        base.Assign(item);
    }
}

public class RepositoryItemButtonEdit : RepositoryItemTextEdit
{
    private TextEditStyles textEditStyle;

    public RepositoryItemButtonEdit()
    {
        Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public event ButtonPressedEventHandler ButtonClick;
    public event ButtonPressedEventHandler ButtonPressed;

    public override string EditorTypeName => "ButtonEdit";

    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

    public BorderStyles ButtonsStyle { get; set; }

    public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemButtonEdit b)
        {
            textEditStyle = b.textEditStyle;
            Buttons.Clear();
            foreach (EditorButton button in b.Buttons) Buttons.Add(button);
        }
        base.Assign(item);
    }

    internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);
    internal void RaiseButtonPressed(object sender, ButtonPressedEventArgs e) => ButtonPressed?.Invoke(sender, e);
}

public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
{
    public RepositoryItemSpinEdit()
    {
        DisplayFormat.FormatType = FormatType.Numeric;
        EditFormat.FormatType = FormatType.Numeric;
        Mask.MaskType = MaskType.Numeric;
    }

    public event EventHandler ValueChanged;

    public override string EditorTypeName => "SpinEdit";

    public decimal Increment { get; set; } = 1m;

    public decimal MinValue { get; set; }

    public decimal MaxValue { get; set; }

    public bool IsFloatValue { get; set; } = true;

    /// <summary>Keeps a value within MinValue..MaxValue; with both bounds zero there is no range.</summary>
    public decimal CheckValue(decimal value)
    {
        if (MinValue == 0 && MaxValue == 0) return value;
        return Math.Min(Math.Max(value, MinValue), MaxValue);
    }

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemSpinEdit s)
        {
            Increment = s.Increment; MinValue = s.MinValue; MaxValue = s.MaxValue; IsFloatValue = s.IsFloatValue;
        }
        base.Assign(item);
    }

    internal void RaiseValueChanged(object sender, EventArgs e) => ValueChanged?.Invoke(sender, e);
}

public class RepositoryItemCalcEdit : RepositoryItemButtonEdit
{
    public override string EditorTypeName => "CalcEdit";

    public int Precision { get; set; } = 6;
}

public class RepositoryItemComboBox : RepositoryItemButtonEdit
{
    public RepositoryItemComboBox()
    {
        Items.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public event CancelEventHandler QueryPopUp;
    public event EventHandler SelectedIndexChanged;

    public override string EditorTypeName => "ComboBoxEdit";

    public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

    public int DropDownRows { get; set; } = 7;

    public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

    public bool ImmediatePopup { get; set; }

    public bool AutoComplete { get; set; } = true;

    public bool Sorted { get; set; }

    public bool CaseSensitiveSearch { get; set; }

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemComboBox c)
        {
            Items.BeginUpdate();
            Items.Clear();
            foreach (var i in c.Items) Items.Add(i);
            Items.EndUpdate();
        }
        base.Assign(item);
    }

    internal bool RaiseQueryPopUp(object sender)
    {
        var e = new CancelEventArgs();
        QueryPopUp?.Invoke(sender, e);
        return !e.Cancel;
    }

    internal void RaiseSelectedIndexChanged(object sender, EventArgs e) => SelectedIndexChanged?.Invoke(sender, e);
}

public class RepositoryItemImageComboBox : RepositoryItemComboBox
{
    public RepositoryItemImageComboBox()
    {
        Items.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public event ListBoxDrawItemEventHandler DrawItem;

    public override string EditorTypeName => "ImageComboBoxEdit";

    /// <summary>
    /// This is a second, separate list that hides RepositoryItemComboBox.Items, so the inherited
    /// Assign copies only the base-class list. In DevExpress, both properties return the same item
    /// collection.
    /// </summary>
    public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();

    public object SmallImages { get; set; }

    public object LargeImages { get; set; }

    public HorzAlignment GlyphAlignment { get; set; }

    public override string GetDisplayText(object editValue)
    {
        var item = Items.GetItem(editValue);
        return item != null ? item.Description : base.GetDisplayText(editValue);
    }

    internal bool RaiseDrawItem(object sender, ListBoxDrawItemEventArgs e)
    {
        DrawItem?.Invoke(sender, e);
        return e.Handled;
    }
}

public class RepositoryItemColorEdit : RepositoryItemButtonEdit
{
    public override string EditorTypeName => "ColorEdit";

    public HorzAlignment ColorAlignment { get; set; }

    public ColorText ColorText { get; set; }

    public Color[] CustomColors { get; set; } = new Color[0];

    public bool ShowColorDialog { get; set; } = true;

    public bool StoreColorAsInteger { get; set; }

    public bool ShowCustomColors { get; set; } = true;

    public bool ShowSystemColors { get; set; } = true;

    public bool ShowWebColors { get; set; } = true;
}

public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
{
    private object dataSource;
    private string displayMember = string.Empty, valueMember = string.Empty;

    public RepositoryItemLookUpEdit()
    {
        Columns.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public event ProcessNewValueEventHandler ProcessNewValue;
    public event LookUpEditAutoSuggestEventHandler AutoSuggest;
    public event EventHandler BeforePopup;
    public event CancelEventHandler QueryPopUp;
    public event EventHandler Popup;
    public event CloseUpEventHandler CloseUp;

    public override string EditorTypeName => "LookUpEdit";

    public object DataSource { get => dataSource; set { dataSource = value; OnPropertiesChanged(); } }

    public string DisplayMember { get => displayMember; set { displayMember = value ?? string.Empty; OnPropertiesChanged(); } }

    public string ValueMember { get => valueMember; set { valueMember = value ?? string.Empty; OnPropertiesChanged(); } }

    public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

    public int DropDownRows { get; set; } = 7;

    public bool ShowHeader { get; set; } = true;

    public bool ShowFooter { get; set; } = true;

    public bool ShowLines { get; set; } = true;

    public int PopupWidth { get; set; }

    public bool PopupSizeable { get; set; } = true;

    public int SortColumnIndex { get; set; } = -1;

    public BestFitMode BestFitMode { get; set; }

    public SearchMode SearchMode { get; set; }

    public PopupFilterMode PopupFilterMode { get; set; }

    public int AutoSearchColumnIndex { get; set; }

    public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

    public AppearanceObject AppearanceDropDownHeader { get; } = new AppearanceObject();

    public bool ImmediatePopup { get; set; }

    public PopupBorderStyles PopupBorderStyle { get; set; }

    public Size PopupFormMinSize { get; set; }

    public int PopupFormWidth { get; set; }

    public bool ShowPopupShadow { get; set; } = true;

    /// <summary>Adds a column for each field of the data source that has none yet.</summary>
    public void PopulateColumns()
    {
        var props = ListBindingHelper.GetListItemProperties(dataSource);
        Columns.BeginUpdate();
        foreach (PropertyDescriptor p in props)
            if (Columns[p.Name] == null) Columns.Add(new LookUpColumnInfo(p.Name, p.DisplayName));
        Columns.EndUpdate();
    }

    /// <summary>
    /// The body is empty, so column widths never change. DevExpress sizes the lookup columns to fit
    /// their content here.
    /// </summary>
    public void BestFit() { }

    /// <summary>The value of a field in the given row of the data source.</summary>
    public object GetDataSourceValue(string fieldName, int rowIndex)
    {
        var list = ListBindingHelper.GetList(dataSource) as System.Collections.IList;
        if (list == null || rowIndex < 0 || rowIndex >= list.Count) return null;
        var row = list[rowIndex];
        var prop = TypeDescriptor.GetProperties(row)[fieldName];
        return prop?.GetValue(row);
    }

    /// <summary>The value of the display field for the row whose value field is the given value.</summary>
    public object GetDisplayValueByKeyValue(object keyValue)
    {
        var index = GetIndexByKeyValue(keyValue);
        return index < 0 ? null : GetDataSourceValue(displayMember, index);
    }

    public int GetIndexByKeyValue(object keyValue)
    {
        var list = ListBindingHelper.GetList(dataSource) as System.Collections.IList;
        if (list == null) return -1;
        for (int i = 0; i < list.Count; i++)
            if (Equals(GetDataSourceValue(valueMember, i), keyValue)) return i;
        return -1;
    }

    public override string GetDisplayText(object editValue)
    {
        if (dataSource != null && !string.IsNullOrEmpty(valueMember))
        {
            var display = GetDisplayValueByKeyValue(editValue);
            if (display != null) return Convert.ToString(display);
        }
        return base.GetDisplayText(editValue);
    }

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemLookUpEdit l)
        {
            dataSource = l.dataSource; displayMember = l.displayMember; valueMember = l.valueMember;
        }
        base.Assign(item);
    }

    internal bool RaiseProcessNewValue(object sender, ProcessNewValueEventArgs e)
    {
        ProcessNewValue?.Invoke(sender, e);
        return e.Handled;
    }

    internal bool HasAutoSuggest => AutoSuggest != null;
    internal void RaiseAutoSuggest(object sender, LookUpEditAutoSuggestEventArgs e) => AutoSuggest?.Invoke(sender, e);
    internal void RaiseBeforePopup(object sender) => BeforePopup?.Invoke(sender, EventArgs.Empty);
    internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
    internal void RaiseCloseUp(object sender, CloseUpEventArgs e) => CloseUp?.Invoke(sender, e);

    internal bool RaiseQueryPopUp(object sender)
    {
        var e = new CancelEventArgs();
        QueryPopUp?.Invoke(sender, e);
        return !e.Cancel;
    }
}

public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
{
    public event OpenLinkEventHandler OpenLink;

    public override string EditorTypeName => "HyperLinkEdit";

    public string Caption { get; set; }

    public bool SingleClick { get; set; }

    public Color LinkColor { get; set; } = Color.Blue;

    internal bool RaiseOpenLink(object sender, OpenLinkEventArgs e)
    {
        OpenLink?.Invoke(sender, e);
        return e.Handled;
    }
}

public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
{
    public event EventHandler Popup;
    public event QueryResultValueEventHandler QueryResultValue;
    public event CloseUpEventHandler CloseUp;

    public override string EditorTypeName => "PopupContainerEdit";

    public PopupContainerControl PopupControl { get; set; }

    public bool ShowPopupCloseButton { get; set; } = true;

    internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);

    internal object RaiseQueryResultValue(object sender, object current)
    {
        var e = new QueryResultValueEventArgs { Value = current };
        QueryResultValue?.Invoke(sender, e);
        return e.Value;
    }

    internal void RaiseCloseUp(object sender, CloseUpEventArgs e) => CloseUp?.Invoke(sender, e);
}

public class RepositoryItemCheckEdit : RepositoryItem
{
    private string caption = string.Empty;

    public event EventHandler CheckedChanged;
    public event EventHandler CheckStateChanged;

    public override string EditorTypeName => "CheckEdit";

    public string Caption { get => caption; set { caption = value ?? string.Empty; OnPropertiesChanged(); } }

    public CheckStyles CheckStyle { get; set; }

    public int RadioGroupIndex { get; set; } = -1;

    public bool AllowGrayed { get; set; }

    public StyleIndeterminate NullStyle { get; set; }

    public object ValueChecked { get; set; } = true;

    public object ValueUnchecked { get; set; } = false;

    public object ValueGrayed { get; set; }

    public Image PictureChecked { get; set; }

    public Image PictureUnchecked { get; set; }

    public Image PictureGrayed { get; set; }

    public HorzAlignment GlyphAlignment { get; set; }

    public bool FullFocusRect { get; set; }

    public bool AutoWidth { get; set; }

    /// <summary>The check state a value stands for.</summary>
    public CheckState GetCheckState(object value)
    {
        if (Equals(value, ValueChecked) || (value is bool b && b && ValueChecked is bool)) return CheckState.Checked;
        if (Equals(value, ValueUnchecked) || (value is bool b2 && !b2 && ValueUnchecked is bool)) return CheckState.Unchecked;
        return AllowGrayed || NullStyle == StyleIndeterminate.Grayed ? CheckState.Indeterminate : CheckState.Unchecked;
    }

    /// <summary>The value a check state stands for.</summary>
    public object GetValue(CheckState state) => state switch
    {
        CheckState.Checked => ValueChecked,
        CheckState.Unchecked => ValueUnchecked,
        _ => ValueGrayed,
    };

    public override string GetDisplayText(object editValue) => GetCheckState(editValue).ToString();

    public override void Assign(RepositoryItem item)
    {
        if (item is RepositoryItemCheckEdit c)
        {
            caption = c.caption; CheckStyle = c.CheckStyle; AllowGrayed = c.AllowGrayed;
            ValueChecked = c.ValueChecked; ValueUnchecked = c.ValueUnchecked; ValueGrayed = c.ValueGrayed;
        }
        base.Assign(item);
    }

    internal void RaiseCheckedChanged(object sender, EventArgs e) => CheckedChanged?.Invoke(sender, e);
    internal void RaiseCheckStateChanged(object sender, EventArgs e) => CheckStateChanged?.Invoke(sender, e);
}

public class RepositoryItemPictureEdit : RepositoryItem
{
    private PictureSizeMode sizeMode;

    public override string EditorTypeName => "PictureEdit";

    public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; OnPropertiesChanged(); } }

    public bool ShowMenu { get; set; } = true;

    public DefaultBoolean ShowZoomSubMenu { get; set; }

    public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;

    public bool ShowScrollBars { get; set; }

    public int ZoomPercent { get; set; } = 100;
}

public class RepositoryItemProgressBar : RepositoryItem
{
    private int minimum, maximum = 100, step = 10;

    public override string EditorTypeName => "ProgressBarControl";

    public int Minimum { get => minimum; set { minimum = value; OnPropertiesChanged(); } }

    public int Maximum { get => maximum; set { maximum = value; OnPropertiesChanged(); } }

    public int Step { get => step; set { step = value; OnPropertiesChanged(); } }

    public bool PercentView { get; set; } = true;

    public bool ShowTitle { get; set; }

    public ProgressViewStyle ProgressViewStyle { get; set; }

    public Color StartColor { get; set; }

    public Color EndColor { get; set; }

    public Orientation Orientation { get; set; }
}

public class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar
{
    public override string EditorTypeName => "MarqueeProgressBarControl";

    public int MarqueeAnimationSpeed { get; set; } = 100;
}

public class RepositoryItemMemoEdit : RepositoryItemTextEdit
{
    private ScrollBars scrollBars = ScrollBars.Vertical;
    private bool wordWrap = true;

    public override string EditorTypeName => "MemoEdit";

    public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; OnPropertiesChanged(); } }

    public bool WordWrap { get => wordWrap; set { wordWrap = value; OnPropertiesChanged(); } }

    public bool AcceptsReturn { get; set; } = true;

    public bool AcceptsTab { get; set; }

    public int LinesCount { get; set; }
}

public class RepositoryItemDateEdit : RepositoryItemButtonEdit
{
    public override string EditorTypeName => "DateEdit";

    public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();

    public RepositoryItemTimeEdit VistaTimeProperties => CalendarTimeProperties;

    public bool ShowWeekNumbers { get; set; }

    public bool ShowClear { get; set; } = true;

    public bool ShowToday { get; set; } = true;

    public DateTime MinValue { get; set; } = DateTime.MinValue;

    public DateTime MaxValue { get; set; } = DateTime.MaxValue;
}

public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
{
    public override string EditorTypeName => "TimeEdit";

    public bool ShowMeridian { get; set; }
}

public class RepositoryItemTrackBar : RepositoryItem
{
    private int minimum, maximum = 10, tickFrequency = 1;

    public override string EditorTypeName => "TrackBarControl";

    public int Minimum { get => minimum; set { minimum = value; OnPropertiesChanged(); } }

    public int Maximum { get => maximum; set { maximum = value; OnPropertiesChanged(); } }

    public int TickFrequency { get => tickFrequency; set { tickFrequency = value; OnPropertiesChanged(); } }

    public int SmallChange { get; set; } = 1;

    public int LargeChange { get; set; } = 5;

    public Orientation Orientation { get; set; }

    public TickStyle TickStyle { get; set; } = TickStyle.BottomRight;

    public bool ShowValueToolTip { get; set; }
}

public class RepositoryItemRadioGroup : RepositoryItem
{
    public RepositoryItemRadioGroup()
    {
        Items.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public event EventHandler SelectedIndexChanged;

    public override string EditorTypeName => "RadioGroup";

    public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();

    public int Columns { get; set; }

    public HorzAlignment GlyphAlignment { get; set; }

    public bool EnableFocusRect { get; set; }

    public override string GetDisplayText(object editValue)
    {
        var i = Items.GetItemIndexByValue(editValue);
        return i >= 0 ? Items[i].Description : base.GetDisplayText(editValue);
    }

    internal void RaiseSelectedIndexChanged(object sender, EventArgs e) => SelectedIndexChanged?.Invoke(sender, e);
}

public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit
{
    public RepositoryItemCheckedComboBoxEdit()
    {
        Items.CollectionChanged += (s, e) => OnPropertiesChanged();
    }

    public override string EditorTypeName => "CheckedComboBoxEdit";

    public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

    public char SeparatorChar { get; set; } = ',';

    public int DropDownRows { get; set; } = 7;

    public bool SelectAllItemVisible { get; set; } = true;
}

public class RepositoryItemFontEdit : RepositoryItemComboBox
{
    public override string EditorTypeName => "FontEdit";
}

public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEdit
{
    public override string EditorTypeName => "GridLookUpEdit";

    public XtraGrid.Views.Grid.GridView View { get; set; } = new XtraGrid.Views.Grid.GridView();

    public XtraGrid.Views.Grid.GridView PopupView { get => View; set => View = value; }

    public int PopupFormWidth { get; set; }

    public Size PopupFormMinSize { get; set; }
}

/// <summary>The editor settings a grid keeps for its columns.</summary>
public class RepositoryItemCollection : System.Collections.CollectionBase
{
    public RepositoryItem this[int index] => (RepositoryItem)List[index];

    public int Add(RepositoryItem item) => List.Add(item);

    public void AddRange(RepositoryItem[] items)
    {
        foreach (var i in items) List.Add(i);
    }

    public bool Contains(RepositoryItem item) => List.Contains(item);

    public void Remove(RepositoryItem item) => List.Remove(item);
}
