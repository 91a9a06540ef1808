// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): the base of the
// editors. Each editor hosts the Windows Forms control that does its job and keeps an edit value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors;

/// <summary>
/// An editor: a host control around an inner Windows Forms control, its settings
/// (<see cref="Properties"/>) and its value (<see cref="EditValue"/>). Setting the value shows it;
/// a change made in the inner control sets the value; EditValueChanging can refuse a change.
/// </summary>
[DefaultEvent("EditValueChanged")]
public class BaseEdit : Control, ISupportInitialize
{
    private readonly RepositoryItem properties;
    private object editValue;
    private int updating;
    private string errorText;
    private static readonly ErrorProvider errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
    private static readonly ToolTip toolTips = new ToolTip();
    private string toolTip;
    private bool loaded;

    public BaseEdit()
    {
        properties = CreateRepositoryItem();
        properties.OwnerEdit = this;
        properties.PropertiesChanged += (s, e) => ApplyProperties();
        Inner = CreateInnerControl();
        if (Inner != null)
        {
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Inner.Enter += (s, e) => properties.RaiseEnter(this, e);
            Inner.Leave += (s, e) => properties.RaiseLeave(this, e);
            Inner.Click += (s, e) => { OnClick(e); };
            Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            Inner.KeyDown += (s, e) => { properties.RaiseKeyDown(this, e); if (!e.Handled) OnKeyDown(e); };
            Inner.KeyUp += (s, e) => OnKeyUp(e);
            Inner.KeyPress += (s, e) => { properties.RaiseKeyPress(this, e); if (!e.Handled) OnKeyPress(e); };
            Inner.MouseDown += (s, e) => OnMouseDown(e);
            Inner.MouseUp += (s, e) => OnMouseUp(e);
            Inner.MouseMove += (s, e) => OnMouseMove(e);
            Inner.MouseEnter += (s, e) => OnMouseEnter(e);
            Inner.MouseLeave += (s, e) => OnMouseLeave(e);
        }
        SetStyle(ControlStyles.SupportsTransparentBackColor, true); // the editors take a transparent background (MultilineLabelControl, radio groups)
        Size = DefaultSize;
        LookAndFeel.StyleChanged += (s, e) => Invalidate();
    }

    protected override Size DefaultSize => new Size(100, 20);

    /// <summary>The Windows Forms control that shows and edits the value.</summary>
    protected internal Control Inner { get; }

    protected virtual Control CreateInnerControl() => null;

    protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

    public RepositoryItem Properties => properties;

    public virtual string EditorTypeName => properties.EditorTypeName;

    public event EventHandler EditValueChanged;
    public event ChangingEventHandler EditValueChanging;
    public event InvalidValueExceptionEventHandler InvalidValue;
    public event CustomDisplayTextEventHandler CustomDisplayText;

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    public BorderStyles BorderStyle { get => properties.BorderStyle; set => properties.BorderStyle = value; }

    public bool IsModified { get; set; }

    public bool EnterMoveNextControl { get; set; }

    public object StyleController { get; set; }

    public ToolTipController ToolTipController { get; set; }

    public XtraBars.BarManager MenuManager { get; set; }

    public string ToolTip
    {
        get => toolTip;
        set
        {
            toolTip = value;
            toolTips.SetToolTip(this, value);
            if (Inner != null) toolTips.SetToolTip(Inner, value);
        }
    }

    public string ToolTipTitle { get; set; }

    public SuperToolTip SuperTip { get; set; }

    /// <summary>The error shown beside the editor; null or empty clears it.</summary>
    public string ErrorText
    {
        get => errorText;
        set
        {
            errorText = value;
            errors.SetIconAlignment(this, ErrorIconAlignment);
            errors.SetError(this, value ?? string.Empty);
        }
    }

    public ErrorIconAlignment ErrorIconAlignment { get; set; } = ErrorIconAlignment.MiddleRight;

    public Image ErrorIcon { get; set; }

    public virtual object EditValue
    {
        get => editValue;
        set => SetEditValue(value, fromInner: false);
    }

    public virtual object OldEditValue { get; private set; }

    /// <summary>Sets the value an editor starts with, without raising events.</summary>
    protected void InitEditValue(object value)
    {
        editValue = value;
        ShowValue();
    }

    /// <summary>Whether the value was set from the inner control or from code.</summary>
    protected bool IsUpdatingInner => updating > 0;

    /// <summary>
    /// Takes a new value: asks EditValueChanging, stores it, shows it (unless it came from the
    /// inner control) and raises EditValueChanged. False when a handler refused it.
    /// </summary>
    protected bool SetEditValue(object value, bool fromInner)
    {
        if (Equals(editValue, value))
            return true;
        var changing = new ChangingEventArgs(editValue, value);
        properties.RaiseEditValueChanging(this, changing);
        if (!changing.Cancel) OnEditValueChanging(changing);
        if (changing.Cancel)
        {
            if (fromInner) ShowValue();
            return false;
        }
        OldEditValue = editValue;
        editValue = changing.NewValue;
        IsModified = true;
        if (!fromInner) ShowValue();
        OnEditValueChanged();
        return true;
    }

    protected virtual void OnEditValueChanging(ChangingEventArgs e) => EditValueChanging?.Invoke(this, e);

    protected virtual void OnEditValueChanged()
    {
        properties.RaiseEditValueChanged(this, EventArgs.Empty);
        EditValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Raises EditValueChanged for the present value.</summary>
    public void RaiseEditValueChanged() => OnEditValueChanged();

    /// <summary>Shows the present value in the inner control.</summary>
    protected void ShowValue()
    {
        updating++;
        try { ShowValueCore(editValue); }
        finally { updating--; }
    }

    protected virtual void ShowValueCore(object value)
    {
        if (Inner != null) Inner.Text = GetDisplayText(value);
    }

    /// <summary>The text the value shows: the settings' display text, then CustomDisplayText.</summary>
    public virtual string GetDisplayText(object value)
    {
        var text = properties.GetDisplayText(value);
        if (CustomDisplayText != null)
        {
            var e = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText(this, e);
            text = e.DisplayText;
        }
        return text;
    }

    public override string Text
    {
        get => Inner != null ? Inner.Text : base.Text;
        set
        {
            if (Inner != null) Inner.Text = value;
            else base.Text = value;
        }
    }

    /// <summary>Puts the settings on the inner control.</summary>
    protected virtual void ApplyProperties()
    {
        if (Inner == null) return;
        Inner.Enabled = properties.Enabled;
        properties.Appearance.ApplyTo(Inner, opaqueBackOnly: true);
        if (Inner is TextBoxBase tb)
            tb.BorderStyle = properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
    }

    /// <summary>Reports a value the editor cannot take: raises InvalidValue and shows its error text.</summary>
    protected virtual void OnInvalidValue(Exception exception)
    {
        var e = new InvalidValueExceptionEventArgs(exception.Message, exception, editValue);
        InvalidValue?.Invoke(this, e);
        if (e.ExceptionMode == ExceptionMode.DisplayError) ErrorText = e.ErrorText;
        else if (e.ExceptionMode == ExceptionMode.ThrowException) throw exception;
    }

    protected override void OnValidating(CancelEventArgs e)
    {
        properties.RaiseValidating(this, e);
        base.OnValidating(e);
    }

    protected override void OnClick(EventArgs e)
    {
        properties.RaiseClick(this, e);
        base.OnClick(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        if (Inner != null) Inner.Enabled = Enabled && properties.Enabled;
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Inner?.Focus();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        LoadOnce();
    }

    internal void LoadOnce()
    {
        if (!loaded)
        {
            loaded = true;
            OnLoaded();
        }
    }

    /// <summary>Runs once: when the designer's EndInit of the properties has run, or else when the editor first gets its window.</summary>
    protected virtual void OnLoaded() { }

    public void SelectAll() => (Inner as TextBoxBase)?.SelectAll();

    public void Reset() => EditValue = null;

    public virtual bool DoValidate()
    {
        var e = new CancelEventArgs();
        OnValidating(e);
        if (!e.Cancel) OnValidated(EventArgs.Empty);
        return !e.Cancel;
    }

    public void BeginInit() => properties.BeginInit();

    public void EndInit() => properties.EndInit();

    public override Color BackColor { get => base.BackColor; set { base.BackColor = value; if (Inner != null && value != Color.Transparent) Inner.BackColor = value; } }

    public override Color ForeColor { get => base.ForeColor; set { base.ForeColor = value; if (Inner != null) Inner.ForeColor = value; } }

    protected override void Dispose(bool disposing)
    {
        if (disposing) errors.SetError(this, string.Empty);
        base.Dispose(disposing);
    }
}
