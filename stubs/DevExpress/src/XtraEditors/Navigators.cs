// Stand-in written for this project for DevExpress (DevExpress.XtraEditors): record navigators, a
// strip of buttons that move through a list or a grid and show "record N of M".
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors;

public enum NavigatorButtonType { Custom, First, PrevPage, Prev, Next, NextPage, Last, Append, Remove, Edit, EndEdit, CancelEdit }

/// <summary>A button of a navigator.</summary>
public class NavigatorButtonBase
{
    private bool visible = true, enabled = true;

    internal NavigatorButtonsBase Buttons { get; set; }

    public NavigatorButtonType ButtonType { get; protected set; }

    public bool Visible { get => visible; set { visible = value; Buttons?.Owner?.RefreshButtons(); } }

    public bool Enabled { get => enabled; set { enabled = value; Buttons?.Owner?.RefreshButtons(); } }

    public string Hint { get; set; }

    public int ImageIndex { get; set; } = -1;

    public object Tag { get; set; }

    /// <summary>The images the navigator's buttons use.</summary>
    public object ImageList => Buttons?.ImageList;

    /// <summary>
    /// Buttons show these text symbols instead of pictures; ImageIndex and ImageList are never
    /// drawn here, unlike DevExpress, which draws each button from its image.
    /// </summary>
    internal virtual string Symbol => ButtonType switch
    {
        NavigatorButtonType.First => "|<", NavigatorButtonType.PrevPage => "<<", NavigatorButtonType.Prev => "<",
        NavigatorButtonType.Next => ">", NavigatorButtonType.NextPage => ">>", NavigatorButtonType.Last => ">|",
        NavigatorButtonType.Append => "+", NavigatorButtonType.Remove => "-", NavigatorButtonType.Edit => "e",
        NavigatorButtonType.EndEdit => "ok", NavigatorButtonType.CancelEdit => "x", _ => string.Empty,
    };
}

/// <summary>A predefined navigator button.</summary>
public class NavigatorButton : NavigatorButtonBase
{
    public NavigatorButton(NavigatorButtonType type) { ButtonType = type; }
}

/// <summary>A button a program adds to a navigator.</summary>
public class NavigatorCustomButton : NavigatorButtonBase
{
    public NavigatorCustomButton() { ButtonType = NavigatorButtonType.Custom; }

    public NavigatorCustomButton(int imageIndex, string hint) : this() { ImageIndex = imageIndex; Hint = hint; }

    /// <summary>The image index of the button.</summary>
    public int Index { get => ImageIndex; set => ImageIndex = value; }

    internal override string Symbol => Hint ?? string.Empty;
}

/// <summary>The custom buttons of a navigator.</summary>
public class NavigatorCustomButtons : IEnumerable<NavigatorCustomButton>
{
    private readonly List<NavigatorCustomButton> items = new List<NavigatorCustomButton>();
    private readonly NavigatorButtonsBase owner;

    internal NavigatorCustomButtons(NavigatorButtonsBase owner) { this.owner = owner; }

    public int Count => items.Count;

    public NavigatorCustomButton this[int index] => items[index];

    public NavigatorCustomButton Add()
    {
        var b = new NavigatorCustomButton();
        Add(b);
        return b;
    }

    public void Add(NavigatorCustomButton button)
    {
        button.Buttons = owner;
        items.Add(button);
        owner.Owner?.RefreshButtons();
    }

    public void AddRange(NavigatorCustomButton[] buttons)
    {
        foreach (var b in buttons) { b.Buttons = owner; items.Add(b); }
        owner.Owner?.RefreshButtons();
    }

    public void Clear()
    {
        items.Clear();
        owner.Owner?.RefreshButtons();
    }

    public IEnumerator<NavigatorCustomButton> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>The buttons of a navigator and what each does to the records.</summary>
public abstract class NavigatorButtonsBase
{
    private NavigatorButtonsViewInfo viewInfo;

    protected NavigatorButtonsBase(NavigatorBase owner)
    {
        Owner = owner;
        First = Make(NavigatorButtonType.First); PrevPage = Make(NavigatorButtonType.PrevPage); Prev = Make(NavigatorButtonType.Prev);
        Next = Make(NavigatorButtonType.Next); NextPage = Make(NavigatorButtonType.NextPage); Last = Make(NavigatorButtonType.Last);
        Append = Make(NavigatorButtonType.Append); Remove = Make(NavigatorButtonType.Remove); Edit = Make(NavigatorButtonType.Edit);
        EndEdit = Make(NavigatorButtonType.EndEdit); CancelEdit = Make(NavigatorButtonType.CancelEdit);
        CustomButtons = new NavigatorCustomButtons(this);
    }

    private NavigatorButton Make(NavigatorButtonType type) => new NavigatorButton(type) { Buttons = this };

    public NavigatorBase Owner { get; }

    public NavigatorButton First { get; }
    public NavigatorButton PrevPage { get; }
    public NavigatorButton Prev { get; }
    public NavigatorButton Next { get; }
    public NavigatorButton NextPage { get; }
    public NavigatorButton Last { get; }
    public NavigatorButton Append { get; }
    public NavigatorButton Remove { get; }
    public NavigatorButton Edit { get; }
    public NavigatorButton EndEdit { get; }
    public NavigatorButton CancelEdit { get; }

    public NavigatorCustomButtons CustomButtons { get; }

    public ImageCollection ImageList { get; } = new ImageCollection { ImageSize = new Size(16, 16) };

    public NavigatorButtonsViewInfo ViewInfo => viewInfo ??= CreateViewInfo();

    protected virtual NavigatorButtonsViewInfo CreateViewInfo() => new NavigatorButtonsViewInfo(this);

    internal IEnumerable<NavigatorButtonBase> All => new NavigatorButtonBase[] { First, PrevPage, Prev, Next, NextPage, Last, Append, Remove, Edit, EndEdit, CancelEdit }.Concat(CustomButtons);

    /// <summary>The one-based position of the current record, 0 when there is none.</summary>
    public abstract int CurrentRecord { get; }

    public abstract int RecordCount { get; }

    public abstract bool IsActionEnabled(NavigatorButtonType type);

    public abstract void DoAction(NavigatorButtonType type);

    /// <summary>The text that shows the position.</summary>
    public string Text => ViewInfo.TextViewInfo.Text(CurrentRecord, RecordCount);
}

/// <summary>A strip of navigator buttons with the position text.</summary>
public abstract class NavigatorBase : Control
{
    private readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false };
    private NavigatorButtonsBase buttons;
    private string textStringFormat = "Record {0} of {1}";

    protected NavigatorBase()
    {
        Controls.Add(strip);
        Height = 24;
    }

    public event NavigatorButtonClickEventHandler ButtonClick;

    public NavigatorButtonsBase Buttons => buttons ??= CreateButtons();

    protected abstract NavigatorButtonsBase CreateButtons();

    public NavigatorCustomButtons CustomButtons => Buttons.CustomButtons;

    public string TextStringFormat { get => textStringFormat; set { textStringFormat = value; RefreshButtons(); } }

    /// <summary>
    /// Never read here: RefreshButtons gives every item its Hint as ToolTipText whatever this is
    /// set to, unlike DevExpress, where hints show only when ShowToolTips is true.
    /// </summary>
    public bool ShowToolTips { get; set; }

    /// <summary>
    /// This Appearance is never applied to the strip here, unlike DevExpress, which paints the
    /// navigator with it.
    /// </summary>
    public AppearanceObject Appearance { get; } = new AppearanceObject();

    /// <summary>Rebuilds the strip from the buttons' state.</summary>
    public void RefreshButtons()
    {
        if (buttons == null) return;
        strip.Items.Clear();
        foreach (var b in buttons.All.Where(x => x.Visible))
        {
            var item = new ToolStripButton(b.Symbol) { Tag = b, ToolTipText = b.Hint, Enabled = b.Enabled && (b.ButtonType == NavigatorButtonType.Custom || buttons.IsActionEnabled(b.ButtonType)) };
            item.Click += (s, e) => OnButtonClick((NavigatorButtonBase)((ToolStripItem)s).Tag);
            strip.Items.Add(item);
        }
        strip.Items.Add(new ToolStripLabel(buttons.Text));
    }

    protected virtual void OnButtonClick(NavigatorButtonBase button)
    {
        var e = new NavigatorButtonClickEventArgs(button);
        ButtonClick?.Invoke(this, e);
        if (!e.Handled && button.ButtonType != NavigatorButtonType.Custom) Buttons.DoAction(button.ButtonType);
        RefreshButtons();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        RefreshButtons();
    }
}

public class NavigatorButtonClickEventArgs : EventArgs
{
    public NavigatorButtonClickEventArgs(NavigatorButtonBase button) { Button = button; }

    public NavigatorButtonBase Button { get; }

    public bool Handled { get; set; }
}

public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

/// <summary>A navigator through a list, kept in a BindingSource.</summary>
public class DataNavigator : NavigatorBase
{
    private readonly BindingSource binding = new BindingSource();

    public DataNavigator()
    {
        binding.PositionChanged += (s, e) => { PositionChanged?.Invoke(this, EventArgs.Empty); RefreshButtons(); };
        binding.ListChanged += (s, e) => RefreshButtons();
    }

    public event EventHandler PositionChanged;

    public object DataSource { get => binding.DataSource; set => binding.DataSource = value; }

    public string DataMember { get => binding.DataMember; set => binding.DataMember = value; }

    public int Position { get => binding.Position; set => binding.Position = value; }

    public new DataNavigatorButtons Buttons => (DataNavigatorButtons)base.Buttons;

    protected override NavigatorButtonsBase CreateButtons() => new DataNavigatorButtons(this);

    internal BindingSource Binding => binding;
}

/// <summary>The buttons of a data navigator, acting on its BindingSource.</summary>
public class DataNavigatorButtons : NavigatorButtonsBase
{
    public DataNavigatorButtons(DataNavigator owner) : base(owner) { }

    private BindingSource Binding => ((DataNavigator)Owner).Binding;

    public int PageRecordCount { get; set; } = 10;

    public override int CurrentRecord => Binding.Count == 0 ? 0 : Binding.Position + 1;

    public override int RecordCount => Binding.Count;

    public override bool IsActionEnabled(NavigatorButtonType type) => type switch
    {
        NavigatorButtonType.First or NavigatorButtonType.Prev or NavigatorButtonType.PrevPage => Binding.Position > 0,
        NavigatorButtonType.Last or NavigatorButtonType.Next or NavigatorButtonType.NextPage => Binding.Position < Binding.Count - 1,
        NavigatorButtonType.Remove => Binding.Count > 0 && Binding.AllowRemove,
        NavigatorButtonType.Append => Binding.AllowNew,
        _ => true,
    };

    public override void DoAction(NavigatorButtonType type)
    {
        switch (type)
        {
            case NavigatorButtonType.First: Binding.MoveFirst(); break;
            case NavigatorButtonType.Prev: Binding.MovePrevious(); break;
            case NavigatorButtonType.Next: Binding.MoveNext(); break;
            case NavigatorButtonType.Last: Binding.MoveLast(); break;
            case NavigatorButtonType.PrevPage: Binding.Position = Math.Max(0, Binding.Position - PageRecordCount); break;
            case NavigatorButtonType.NextPage: Binding.Position = Math.Min(Binding.Count - 1, Binding.Position + PageRecordCount); break;
            case NavigatorButtonType.Append: Binding.AddNew(); break;
            case NavigatorButtonType.Remove: if (Binding.Count > 0) Binding.RemoveCurrent(); break;
            case NavigatorButtonType.EndEdit: Binding.EndEdit(); break;
            case NavigatorButtonType.CancelEdit: Binding.CancelEdit(); break;
        }
    }
}

/// <summary>A control whose records a navigator moves through.</summary>
public interface INavigatableControl
{
    int RecordCount { get; }

    int Position { get; }

    bool IsActionEnabled(NavigatorButtonType type);

    void DoAction(NavigatorButtonType type);
}

/// <summary>A navigator through the records of a control.</summary>
public class ControlNavigator : NavigatorBase
{
    private INavigatableControl navigatableControl;

    /// <summary>
    /// Nothing here tells the navigator when the control's records or position change, so buttons
    /// and text refresh only when this is set or a button is clicked; in DevExpress the control
    /// notifies its navigators.
    /// </summary>
    public INavigatableControl NavigatableControl { get => navigatableControl; set { navigatableControl = value; RefreshButtons(); } }

    public new ControlNavigatorButtons Buttons => (ControlNavigatorButtons)base.Buttons;

    protected override NavigatorButtonsBase CreateButtons() => new ControlNavigatorButtons(this);
}

/// <summary>The buttons of a control navigator, acting on its control.</summary>
public class ControlNavigatorButtons : NavigatorButtonsBase
{
    public ControlNavigatorButtons(ControlNavigator owner) : base(owner) { }

    private INavigatableControl Target => (Owner as ControlNavigator)?.NavigatableControl;

    public override int CurrentRecord => Target == null || Target.RecordCount == 0 ? 0 : Target.Position + 1;

    public override int RecordCount => Target?.RecordCount ?? 0;

    public override bool IsActionEnabled(NavigatorButtonType type) => Target?.IsActionEnabled(type) ?? false;

    public override void DoAction(NavigatorButtonType type) => Target?.DoAction(type);
}
