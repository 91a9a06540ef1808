// Stand-in written for this project for DevExpress (DevExpress.XtraTab): a tab control and its
// pages, built on the Windows Forms TabControl. A hidden page is taken out of the tabs and put
// back at its place when shown again.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab;

/// <summary>The appearances of a tab page's parts.</summary>
public class PageAppearance
{
    public AppearanceObject Header { get; } = new AppearanceObject();
    public AppearanceObject HeaderActive { get; } = new AppearanceObject();
    public AppearanceObject HeaderDisabled { get; } = new AppearanceObject();
    public AppearanceObject HeaderHotTracked { get; } = new AppearanceObject();
    public AppearanceObject PageClient { get; } = new AppearanceObject();
}

/// <summary>
/// Tabs whose pages are XtraTabPages. SelectedPageChanging may refuse a change; SelectedPageChanged
/// tells the previous and the new page.
/// </summary>
public class XtraTabControl : TabControl, ISupportInitialize
{
    private XtraTabPage lastPage;

    public XtraTabControl()
    {
        TabPages = new XtraTabPageCollection(this);
    }

    public new XtraTabPageCollection TabPages { get; }

    public event TabPageChangingEventHandler SelectedPageChanging;

    public event TabPageChangedEventHandler SelectedPageChanged;

    public PageAppearance AppearancePage { get; } = new PageAppearance();

    public AppearanceObject Appearance { get; } = new AppearanceObject();

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

    /// <summary>
    /// The getter reads the header height rather than a stored value, so after setting True it
    /// reports Default; DevExpress returns the value that was set.
    /// </summary>
    public DefaultBoolean ShowTabHeader
    {
        get => ItemSize.Height <= 1 ? DefaultBoolean.False : DefaultBoolean.Default;
        set
        {
            if (value == DefaultBoolean.False) { Appearance_ = TabAppearance.FlatButtons; ItemSize = new Size(0, 1); SizeMode = TabSizeMode.Fixed; }
            else { SizeMode = TabSizeMode.Normal; ItemSize = new Size(0, 18); }
        }
    }

    private TabAppearance Appearance_ { set => base.Appearance = value; }

    /// <summary>
    /// Only stored: no close button is ever drawn, unlike DevExpress, which shows close buttons on
    /// the headers when this is True.
    /// </summary>
    public DefaultBoolean ShowCloseButton { get; set; }

    public TabHeaderLocation HeaderLocation
    {
        get => Alignment switch { TabAlignment.Bottom => TabHeaderLocation.Bottom, TabAlignment.Left => TabHeaderLocation.Left, TabAlignment.Right => TabHeaderLocation.Right, _ => TabHeaderLocation.Top };
        set => Alignment = value switch { TabHeaderLocation.Bottom => TabAlignment.Bottom, TabHeaderLocation.Left => TabAlignment.Left, TabHeaderLocation.Right => TabAlignment.Right, _ => TabAlignment.Top };
    }

    public XtraTabPage SelectedTabPage
    {
        get => SelectedTab as XtraTabPage;
        set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; }
    }

    public int SelectedTabPageIndex
    {
        get => SelectedIndex;
        set { if (value >= 0 && value < base.TabPages.Count) SelectedIndex = value; }
    }

    /// <summary>What is at a point: the page whose tab is there.</summary>
    public ViewInfo.XtraTabHitInfo CalcHitInfo(Point pt)
    {
        for (int i = 0; i < base.TabPages.Count; i++)
            if (GetTabRect(i).Contains(pt)) return new ViewInfo.XtraTabHitInfo { Page = base.TabPages[i] as XtraTabPage, HitPoint = pt };
        return new ViewInfo.XtraTabHitInfo { HitPoint = pt };
    }

    protected override void OnSelecting(TabControlCancelEventArgs e)
    {
        base.OnSelecting(e);
        if (e.Cancel || SelectedPageChanging == null) return;
        var args = new TabPageChangingEventArgs(lastPage ?? SelectedTab as XtraTabPage, e.TabPage as XtraTabPage);
        SelectedPageChanging(this, args);
        e.Cancel = args.Cancel;
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        var page = SelectedTab as XtraTabPage;
        var prev = lastPage;
        lastPage = page;
        SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        if (lastPage == null && SelectedTab is XtraTabPage p) lastPage = p;
    }

    public void BeginInit() => SuspendLayout();

    public void EndInit() => ResumeLayout();
}

public enum TabHeaderLocation { Top, Bottom, Left, Right }

/// <summary>The pages of an XtraTabControl, as XtraTabPages.</summary>
public class XtraTabPageCollection : TabControl.TabPageCollection, IEnumerable<XtraTabPage>
{
    private readonly XtraTabControl owner;

    public XtraTabPageCollection(XtraTabControl owner) : base(owner) { this.owner = owner; }

    public new XtraTabPage this[int index] => (XtraTabPage)base[index];

    public XtraTabPage Add(string text)
    {
        var page = new XtraTabPage { Text = text };
        Add(page);
        return page;
    }

    public void Add(XtraTabPage page) => base.Add(page);

    /// <summary>Adds a new empty page and returns it.</summary>
    public XtraTabPage Add()
    {
        var page = new XtraTabPage();
        Add(page);
        return page;
    }

    public void AddRange(XtraTabPage[] pages) => base.AddRange(pages);

    public int IndexOf(XtraTabPage page) => base.IndexOf(page);

    public void Insert(int index, XtraTabPage page) => base.Insert(index, page);

    /// <summary>Moves a page to a new index.</summary>
    public void Move(int newIndex, XtraTabPage page)
    {
        var selected = owner.SelectedTab;
        var old = IndexOf(page);
        base.Remove(page);
        base.Insert(Math.Min(Math.Max(newIndex > old ? newIndex - 1 : newIndex, 0), Count), page);
        if (selected != null) owner.SelectedTab = selected;
    }

    public new IEnumerator<XtraTabPage> GetEnumerator() => this.Cast<TabPage>().OfType<XtraTabPage>().GetEnumerator();
}

/// <summary>A tab page; setting PageVisible false takes it out of the tabs until set true again.</summary>
public class XtraTabPage : TabPage
{
    private bool pageVisible = true, pageEnabled = true;
    private XtraTabControl hiddenFrom;
    private int hiddenIndex;
    private static readonly ToolTip toolTips = new ToolTip();

    public PageAppearance Appearance { get; } = new PageAppearance();

    /// <summary>
    /// Only stored: the image is never drawn on the tab, whereas DevExpress shows it in the page
    /// header.
    /// </summary>
    public Image Image { get; set; }

    public string Tooltip { get => ToolTipText; set => ToolTipText = value; }

    public XtraTabControl TabControl => Parent as XtraTabControl ?? hiddenFrom;

    /// <summary>
    /// Only enables or disables the page's child controls, so the tab can still be selected,
    /// whereas a disabled DevExpress page cannot be activated.
    /// </summary>
    public bool PageEnabled
    {
        get => pageEnabled;
        set
        {
            pageEnabled = value;
            foreach (Control c in Controls) c.Enabled = value;
        }
    }

    /// <summary>
    /// Hiding removes the page from TabPages, and showing puts it back at its old index, capped at
    /// the current count, so counts and indices shift. In DevExpress a hidden page stays in the
    /// collection.
    /// </summary>
    public bool PageVisible
    {
        get => pageVisible;
        set
        {
            if (pageVisible == value) return;
            pageVisible = value;
            if (!value && Parent is XtraTabControl tc)
            {
                hiddenFrom = tc;
                hiddenIndex = tc.TabPages.IndexOf(this);
                tc.TabPages.Remove(this);
            }
            else if (value && hiddenFrom != null)
            {
                hiddenFrom.TabPages.Insert(Math.Min(hiddenIndex, hiddenFrom.TabPages.Count), this);
                hiddenFrom = null;
            }
        }
    }
}

public class TabPageChangedEventArgs : EventArgs
{
    public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
    {
        PrevPage = prevPage;
        Page = page;
    }

    public XtraTabPage PrevPage { get; }

    public XtraTabPage Page { get; }
}

public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

public class TabPageChangingEventArgs : TabPageChangedEventArgs
{
    public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }

    public bool Cancel { get; set; }
}

public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
