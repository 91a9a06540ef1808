/*
 * Shows the QC data of a job in one of two ways. In sequential display mode, or for the default QC
 * template, it shows a single multi-standard QCControl. Otherwise it shows a tab strip with one
 * tab per dependent standard, plus optional summary and statistics tabs. It subscribes to QcData
 * value-change events and, depending on the event kind, rebuilds, refreshes or reorders tabs.
 * Standard tabs build their QC control lazily the first time they are selected. Users can drag
 * standard tabs into a new order, which AcceptData writes back to the job on an accept event or
 * when navigating away from this control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.Notification;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.QC.Interfaces;
using Selratia.QC.Model;
using DevExpress.XtraTab.ViewInfo;

namespace Selratia.QC {

  public class QCTabControl : DevExpress.XtraEditors.XtraUserControl, IQCDataAccessor, INavigationBarControl, IReadOnly, INavigationBarListener {

    private bool                        readOnly          = false;
    private Selratia.QC.Model.QcData     qcData            = null;
    /// <summary>
    /// Created on the first UpdateData call in sequential or default-template mode and reused
    /// afterwards; when present it also takes over UpdateVisibility and
    /// VisibilityControlledControls.
    /// </summary>
    private QCControl                   multiStandardControl;
    /// <summary>
    /// Tab under the mouse at the last button press; DragOver moves this tab, not the drag payload.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage page;
    /// <summary>
    /// Drag start point in tab-control coordinates; Point.Empty means no drag is armed.
    /// </summary>
    private Point                       p                 = Point.Empty;
    /// <summary>
    /// Set when a drag reorders tabs and cleared by AcceptData once the new order has been written
    /// to the job.
    /// </summary>
    private bool                        sortOrderChanged  = false;
    /// <summary>
    /// True while tabs are being removed in bulk, so that selection changes caused by removal do
    /// not initialize pages.
    /// </summary>
    private bool                        removingTabPages  = false;

    public QCTabControl() {
      InitializeComponent();
      this.tabControl1.SelectedPageChanged += this.TabControl1_SelectedPageChanged;
      this.tabControl1.DragOver            += TabControl1_DragOver;
      this.tabControl1.MouseDown           += TabControl1_MouseDown;
      this.tabControl1.MouseMove           += TabControl1_MouseMove;
    }

    private void ClearTabs() {
      // The QC pages are copied out first because clearing and disposing them while enumerating
      // TabPages would change the collection being walked.
      List<QCTabPage> pages = new List<QCTabPage>(this.tabControl1.TabPages.Count);
      foreach (DevExpress.XtraTab.XtraTabPage page in  this.tabControl1.TabPages){
        if(page is QCTabPage){
          pages.Add((QCTabPage)page);
        }
      }

      this.removingTabPages = true;
      foreach (QCTabPage page in pages){
        page.Clear();
        page.Dispose();
      }
      // Clear also drops any page that is not a QCTabPage; those pages are not disposed here.
      this.tabControl1.TabPages.Clear();
      this.removingTabPages = false;
    }
    
    public void UpdateData() {
      this.UpdateData(null);
    }

    public void CloseAllGridEditors() {
      if(this.tabControl1?.TabPages != null) {
        foreach(DevExpress.XtraTab.XtraTabPage page in this.tabControl1.TabPages) {
          (page as QCStandardTabPage)?.CloseAllGridEditors();
        }
      }
      // Both targets are tried, because the multi-standard control and the tabs can exist side by
      // side, with only one of them visible.
      this.multiStandardControl?.CloseAllGridEditors();
    }

    /// <summary>
    /// With a standard given, refreshes only the tabs showing it; with null, reconciles the whole
    /// tab set against the job's dependent standards.
    /// </summary>
    public void UpdateData(IStandard standard) {

      // Sequential display or the default template hides the tab strip and uses the single
      // multi-standard control instead.
      if(this.QCData.Job != null && (this.QCData.Job.DisplaySequentialMode || this.QCData.Job.IsDefaultQCTemplate)) {
        this.tabControl1.Visible = false;
        if(this.multiStandardControl == null) {
          this.multiStandardControl                        = new QCControl();
          this.multiStandardControl.BeginInit();
          this.multiStandardControl.DisplayMultiStandard   = true;
          this.multiStandardControl.Dock                   = DockStyle.Fill;
          this.Controls.Add(this.multiStandardControl);
          this.multiStandardControl.QCData                 = QCData;
          this.multiStandardControl.UpdateData();
          this.multiStandardControl.EndInit();
        }
        else {
          // On later calls the existing multi-standard control is only shown again; its data is
          // not refreshed here.
          this.multiStandardControl.Visible = true;
        }
      }
      else {
        if(this.multiStandardControl != null) this.multiStandardControl.Visible = false;
        this.tabControl1.Visible = true;

        if(standard != null) {
          foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages){
            QCStandardTabPage page = pageTmp as QCStandardTabPage;
            // Tabs are matched by OID, so every tab showing that standard gets refreshed.
            if(page != null && page.DependentStandard != null && page.DependentStandard.OID == standard.OID) {
              page.UpdateData();
            }
          }
        }
        else {
          // Without a job no tabs are shown at all.
          if(this.QCData == null || this.QCData.Job == null) {
            this.ClearTabs();
            return;
          }

          IEnumerator<IDependentStandard> enumer      = this.QCData.Job.DependentStandardEnum;
          List<Guid>                      activeGuids = new List<Guid>();
          List<QCTabPage>                 removeTabs  = new List<QCTabPage>();
          // Every existing summary tab is queued for removal, so a freshly built summary tab
          // replaces it on each full update.
          foreach(QCTabPage p in this.tabControl1.TabPages) {
            if(p is QCSummaryTabPage) removeTabs.Add(p);
          }

          QCSettings settings = UserSettings.Instance.GetQCSettings();

          // The second MoveNext means a summary tab is added only when the job has at least two
          // dependent standards and a summary element is enabled. Index 0 keeps it first.
          if(enumer.MoveNext()) {
            if (this.QCData.QcDisplayData.SummaryShowTrendchart || this.QCData.QcDisplayData.SummaryShowLastSample) {
              if (enumer.MoveNext()) tabControl1.TabPages.Insert(0, new QCSummaryTabPage(this.QCData));
            }
          }
          // Rewinds the enumerator, which was advanced above, so the loop below sees every
          // standard from the first.
          enumer.Reset();

          // Collects the OIDs of the standards that should stay. Existing tabs are kept as they
          // are, so their loaded state survives.
          while(enumer.MoveNext()) {
            activeGuids.Add(enumer.Current.OID);
            if(!this.HasDependentStandard(enumer.Current)){
              QCStandardTabPage page = new QCStandardTabPage(this.QCData, enumer.Current);
              page.Dock = DockStyle.Fill;
              this.tabControl1.TabPages.Add(page);
              // Layout is applied only after the page has been added to the tab control.
              page.SetLayout();
            }
            
            // With ShowOnlyTopStandard only the first standard counts as active, so the tabs of
            // all later standards are removed below.
            if(settings != null && settings.ShowOnlyTopStandard) break;
          }
          
          foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages){
            QCStandardTabPage tsPage = pageTmp as QCStandardTabPage;
            if(tsPage != null) {
              // Removes tabs whose standard left the job, or was skipped by the top-only setting.
              if (tsPage.DependentStandard == null || !activeGuids.Contains(tsPage.DependentStandard.OID)) removeTabs.Add(tsPage);
            }
            else if(pageTmp is QCStatisticsTabPage) {
              // The statistics tab is always removed and re-added at the end when enabled, so it
              // ends up as the last tab.
              removeTabs.Add( (QCTabPage) pageTmp );
            }
            else if(pageTmp is QCSummaryTabPage && !this.QCData.QcDisplayData.SummaryShowLastSample && !this.QCData.QcDisplayData.SummaryShowTrendchart) {
              removeTabs.Add((QCTabPage)pageTmp);
            }
          }
          
          this.removingTabPages = true;
          // Each page is cleared before it is removed and disposed.
          foreach(QCTabPage page in removeTabs) {
            page.Clear();
            this.tabControl1.TabPages.Remove(page);
            page.Dispose();
          }
          this.removingTabPages = false;

          QcStatisticsDisplayData dispData = new QcStatisticsDisplayData(this.QCData);
          // Statistics appear only when the statistics display data asks for them.
          if(dispData.ShowOnScreen()) {
            if(!this.tabControl1.TabPages.Any(t => t is QCStatisticsTabPage)) {
              this.tabControl1.TabPages.Add(new QCStatisticsTabPage(this.QCData));
            }
          }
        }
      }
    }

    public void UpdateVisibility() {
      // Once the multi-standard control exists it alone is updated, even while the tab strip is
      // the visible view.
      if(this.multiStandardControl != null) {
        this.multiStandardControl.UpdateVisibility();
      }
      else {
        foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages){
          QCStandardTabPage page = pageTmp as QCStandardTabPage;
          if(page != null) page.UpdateVisibility();
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly {
      set {
        this.readOnly = value;
        // Pushed to every page implementing IReadOnly. New standard pages pick the value up
        // through their own field when first initialized.
        foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages){
          IReadOnly page = pageTmp as IReadOnly;
          if(page != null) page.ReadOnly = value;
        }
        if(this.multiStandardControl != null) {
          this.multiStandardControl.ReadOnly = value;
        }
      }
      get { 
        return this.readOnly;
      }
    }

    /// <summary>
    /// Matches by OID. Pages whose standard is null never match.
    /// </summary>
    public bool HasDependentStandard(IDependentStandard dependentStandard) {
      foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages){
        QCStandardTabPage page = pageTmp as QCStandardTabPage;

        if(page != null && page.DependentStandard != null && page.DependentStandard.OID == dependentStandard.OID) return true;
      }

      return false;
    }
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Selratia.QC.Model.QcData QCData {
      set {
        // The handler is detached from the old QcData before the new one is attached, so events
        // from a replaced data object no longer reach this control.
        if(this.qcData != null) {
          this.qcData.OnValueChanged                           -= new global::ValueChangedEventHandler(_qcData_OnValueChanged);
        }
        
        this.qcData = value;

        if(this.qcData != null) {
          this.qcData.OnValueChanged                           += new global::ValueChangedEventHandler(_qcData_OnValueChanged);
        }
      }
      get { return this.qcData; }
    }

    protected override void Dispose(bool disposing) {
      if(disposing) {
        if(components != null) {
          components.Dispose();
        }
        if(this.qcData != null) {
          this.qcData.OnValueChanged                           -= new global::ValueChangedEventHandler(_qcData_OnValueChanged);
        }
        if(this.tabControl1 != null) {
          this.tabControl1.SelectedPageChanged -= this.TabControl1_SelectedPageChanged;
          this.tabControl1.MouseDown -= this.TabControl1_MouseDown;
          this.tabControl1.MouseMove -= this.TabControl1_MouseMove;
          this.tabControl1.DragOver -= TabControl1_DragOver;
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Dispatches on the event kind in this order: accept data, whole-data change (null child), job
    /// change, single standard change, sort-order change, then standard property change.
    /// </summary>
    private void _qcData_OnValueChanged(object sender, ValueChangedEvent ev) {
      if(this.QCData.IsAcceptDataEvent(ev)) {
        this.AcceptData();
      }
      else if(ev.child == null) {
        // A change of the whole data object discards all tabs and rebuilds them from scratch.
        this.ClearTabs();
        this.UpdateData();
      } else if(ev.child == this.QCData.Job) { 
        QCSettings settings = UserSettings.Instance.QCSettings;
        if(settings != null && settings.ShowOnlyTopStandard) {
          // Under top-only display in sequential mode the tabs are fully rebuilt; otherwise the
          // existing set is reconciled.
          if(this.QCData.Job.SequentialMode) {
            this.ClearTabs();
            this.UpdateData();
          }
          else {
            this.UpdateData();
            foreach(DevExpress.XtraTab.XtraTabPage pageTemp in this.tabControl1.TabPages) {
              QCStandardTabPage page = pageTemp as QCStandardTabPage;
              if (page != null && page.Visible && !settings.ShowOnlyTopStandard) page.UpdateData();
            }
          }
        }
        else {
          this.UpdateData();
        }
      } else if(ev.child is IStandard) {
        IDependentStandard std = ev.child as IDependentStandard;
        // The child may be an IStandard that is not an IDependentStandard. Then std is null and
        // UpdateData runs a full reconcile instead of a targeted refresh.
        this.UpdateData(std);
      } else if(this.QCData.IsUpdateStandardSortOrder(ev)) {
        this.UpdateStandardSortOrder();
      } else if(this.QCData.IsUpdateStandardEvent(ev)) {
        foreach(DevExpress.XtraTab.XtraTabPage pageTemp in this.tabControl1.TabPages) {
          QCStandardTabPage page = pageTemp as QCStandardTabPage;
          if(page != null) page.UpdateStandard();
        }
      }
    }

    public void AcceptData() {
      // Runs only after a drag reorder. The standard tabs are read in their visual order, so tabs
      // A, C, B give the job the order A, C, B, and the job is marked as needing a save.
      if(this.sortOrderChanged) {
        List<ISample> standardList = new List<ISample>(this.tabControl1.TabPages.Count);
        foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages) {
          QCStandardTabPage page = pageTmp as QCStandardTabPage;
          if(page != null) standardList.Add(page.DependentStandard);
        }
        this.QCData.Job.ReorderStandards(standardList);
        this.sortOrderChanged = false;
        this.QCData.NeedSaving = true;
      }
    }

    /// <summary>
    /// Rearranges the existing tabs to match the job's standard order, without rebuilding them.
    /// </summary>
    private void UpdateStandardSortOrder() {
      if(this.QCData.Job == null) return;

      // In sequential display there are no standard tabs to reorder, so the view is simply
      // updated.
      if(this.QCData.Job.DisplaySequentialMode) {
        this.UpdateData();
        return;
      }

      // Moving each matching tab to the end in job order leaves the tabs in job order. For
      // example, tabs A, B, Stats with job order B, A become A, Stats, B, then Stats, B, A.
      // Summary tabs are never moved, so a summary tab at the front stays there.
      foreach(IDependentStandard standard in this.QCData.Job.DependentStandardList) {
        foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages) {
          QCStandardTabPage page = pageTmp as QCStandardTabPage;
          if(page != null && page.DependentStandard.OID == standard.OID) {
            this.tabControl1.TabPages.Move(Int32.MaxValue, page);
            break;
          }
        }
      }
      // Moving the statistics tab to the end afterwards puts it behind the standards again: B, A,
      // Stats.
      foreach(DevExpress.XtraTab.XtraTabPage pageTmp in this.tabControl1.TabPages) {
        QCStatisticsTabPage page = pageTmp as QCStatisticsTabPage;
        if(page != null) {
          this.tabControl1.TabPages.Move(Int32.MaxValue, page);
          break;
        }
      }
    }

    /// <summary>
    /// In tab mode this returns the list of the first standard tab only, and null when there is
    /// none.
    /// </summary>
    public IList<Control> VisibilityControlledControls {
      get {
        if(this.multiStandardControl != null) {
          return this.multiStandardControl.VisibilityControlledControls;
        }
        else {
          foreach(DevExpress.XtraTab.XtraTabPage pageTemp in this.tabControl1.TabPages) {
            QCStandardTabPage page = pageTemp as QCStandardTabPage;
            if(page != null) return page.VisibilityControlledControls;
          }
        }
        return null;
      }
    }

    public UserControl UserControl {
      get { return this; }
    }

    private void TabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) {
      // If QCData or Job is null the comparison with false fails, so nothing happens. Pages are
      // also left alone while a bulk removal is running.
      if(this.QCData?.Job?.DisplaySequentialMode == false && !this.removingTabPages) {
        QCStandardTabPage standardPage = e.Page as QCStandardTabPage;
        if(standardPage != null) standardPage.Update();
        QCStatisticsTabPage statisticsPage = e.Page as QCStatisticsTabPage;
        if(statisticsPage != null) statisticsPage.Update();
      }
    }

    /// <summary>
    /// Common base for all pages this control owns. Clear is a no-op hook that standard pages
    /// override.
    /// </summary>
    private class QCTabPage : DevExpress.XtraTab.XtraTabPage {
      public virtual void Clear() {
      }
    }

    private sealed class QCStandardTabPage : QCTabPage, IReadOnly {
      private bool                       readOnly    = false;
      private QCControl                  qcControl   = null;
      private IDependentStandard         standard    = null;
      private QcData                     qcData      = null;

      public QCStandardTabPage() {}
      public QCStandardTabPage(QcData qcData, IDependentStandard dependentStandard) {
        // The tab name falls back to the standard's ID when its name is empty.
        this.Name    = dependentStandard.Name.Length == 0 ? dependentStandard.ID : dependentStandard.Name;
        // The tab caption shows the breakdown level only when it is not 100, e.g. 50 gives
        // "[50%]".
        this.Text    = dependentStandard.BreakdownLevel == 100 ? "" : "[" + dependentStandard.BreakdownLevel.ToString() + "%]";
        Tooltip      = this.Name;
        this.Image   = DevExpressHelperWin.GetColorPreviewImage(dependentStandard, 12, 12);
        this.standard= dependentStandard;
        this.qcData  = qcData;

        this.qcControl           = new QCControl(false);
        this.qcControl.Dock      = DockStyle.Fill;
        this.Controls.Add(this.qcControl);
      }

      public override void Clear() {
        if(this.qcControl != null) {
          this.qcControl.Clear();
        }
      }

      /// <summary>
      /// The first call initializes the QC control and hands it the data, the standard and the
      /// read-only state. Later calls only switch it to its result page.
      /// </summary>
      public void Update() {
        if(!this.qcControl.IsInitialized) {
          this.qcControl.Init();
          this.qcControl.QCData          = this.qcData;
          this.qcControl.DependentStandard = this.standard;
          this.qcControl.ReadOnly          = this.readOnly;
        }
        else {
          this.qcControl.SetResultPage();
        }
      }

      public void CloseAllGridEditors() {
        this.qcControl?.CloseAllGridEditors();
      }

      public IDependentStandard DependentStandard {
        get { return this.standard; }
      }

      public void UpdateData() {
        this.qcControl.UpdateData();
      }

      public void UpdateStandard() {
        Tooltip      = this.standard.Name;
        this.Text    = this.standard.BreakdownLevel == 100 ? "" : "[" + this.standard.BreakdownLevel.ToString() + "%]";
        this.Image   = DevExpressHelperWin.GetColorPreviewImage(this.standard, 12, 12);
      }

      protected override void Dispose(bool disposing) {
        if(this.qcControl != null) {
          this.qcControl.Dispose();
        }
        base.Dispose(disposing);
      }

      public void SetLayout() {
        if(this.qcControl != null) {
          this.qcControl.SetLayout();
        }
      }

      /// <summary>
      /// Stays false until Update has initialized the control and set its DependentStandard.
      /// </summary>
      public bool HasSample(Guid sampleGuid) {
        if(this.qcControl == null || this.qcControl.DependentStandard == null) return false;

        return this.qcControl.DependentStandard.OID == sampleGuid;
      }
      
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool ReadOnly {
        set {
          this.readOnly = value;
          this.qcControl.ReadOnly = value;
        }
        get { 
          return this.readOnly;
        }
      }

      public IList<Control> VisibilityControlledControls {
        get {
          return this.qcControl.VisibilityControlledControls;
        }
      }

      public void UpdateVisibility() {
        this.qcControl.UpdateVisibility();
      }
    }

    private sealed class QCStatisticsTabPage : QCTabPage {
      private QcData                     qcData      = null;
      /// <summary>
      /// Starts dirty, so the first Update builds the statistics control.
      /// </summary>
      private Boolean                    dirty       = true;

      public QCStatisticsTabPage() : this(null) {}
      public QCStatisticsTabPage(QcData qcData) {
        this.Name    = "Statistics";
        this.Text    = Literals.Instance.GetLiteral("STATISTICS");
        Tooltip      = Literals.Instance.GetLiteral("STATISTICS");
        this.Image   = ImageLoader.Instance.GetStatisticsImage();
        this.qcData  = qcData;
        if(qcData != null) {
          this.qcData.OnValueChanged += new global::ValueChangedEventHandler(qcData_OnValueChanged);
        }
      }

      private void qcData_OnValueChanged(object sender, ValueChangedEvent ev) {
        // Broad changes mark the statistics stale. An explicit statistics event also rebuilds them
        // at once.
        if(ev.child == null || ev.child == this.qcData.Job || ev.child is List<IResultSequence> || this.qcData.IsUpdateSlotEvent(ev) || this.qcData.IsUpdateStatisticsEvent(ev)) this.dirty = true;
        if(this.qcData.IsUpdateStatisticsEvent(ev)) this.Update();
      }

      /// <summary>
      /// Rebuilds only when dirty; otherwise selecting the tab reuses the existing statistics
      /// control.
      /// </summary>
      public void Update() {
        if(dirty) {
          // Children are copied to an array first so that disposing them does not disturb the
          // enumeration.
          foreach(Control old in this.Controls.Cast<Control>().ToArray()) {
            old.Dispose();
          }
          this.Controls.Clear();
          QcStatisticsControl control = new QcStatisticsControl(qcData);

          control.Dock = DockStyle.Fill;
          this.Controls.Add(control);
          
        }
        this.dirty = false;
      }

      protected override void Dispose(bool disposing) {
        foreach(Control c in this.Controls) {
          c.Dispose();
        }

        if(this.qcData != null) {
          this.qcData.OnValueChanged -= new global::ValueChangedEventHandler(qcData_OnValueChanged);
        }
        base.Dispose(disposing);
      }
    }

    private sealed class QCSummaryTabPage : QCTabPage {
      public QCSummaryTabPage() {}
      public QCSummaryTabPage(QcData qcData) {
        this.Name    = "Summary";
        this.Text    = Literals.Instance.GetLiteral("SUMMARY");
        Tooltip      = Literals.Instance.GetLiteral("SUMMARY");
        // Needs qcData.Job to be non-null, because the image is taken from the job's colour
        // preview.
        this.Image   = DevExpressHelperWin.GetColorPreviewImage(qcData.Job.ColorPreview);
        QCSummaryControl control = new QCSummaryControl();
        control.QCData = qcData;
        control.Dock = DockStyle.Fill;
        this.Controls.Add(control);

        control.OnChangeTab += new QCSummaryControl.ChangeTabEventHandler(qcSummaryControl_OnChangeTab);
      }

      /// <summary>
      /// Selects the standard tab whose QC control shows the given sample. Tabs whose control is
      /// not yet initialized report no match, so they are initialized through Update and checked
      /// again. This initializes every unmatched standard tab along the way.
      /// </summary>
      private void qcSummaryControl_OnChangeTab(object sender, Guid sampleGuid) {
        for(int i = 0; i < TabControl.TabPages.Count; i++) {
          QCStandardTabPage page = TabControl.TabPages[i] as QCStandardTabPage;
          
          if(page != null) {
            if(page.HasSample(sampleGuid)) {
              TabControl.SelectedTabPage = TabControl.TabPages[i];
            }
            else {
              page.Update();
              if(page.HasSample(sampleGuid)) {
                TabControl.SelectedTabPage = TabControl.TabPages[i];
              }
            }
          }
        }
      }

      /// <summary>
      /// Detaches the change-tab handler from the summary control before the page is disposed.
      /// </summary>
      protected override void Dispose(bool disposing) {
        foreach(Control c in this.Controls) {
          if(c is QCSummaryControl) {
            ((QCSummaryControl)c).OnChangeTab -= new QCSummaryControl.ChangeTabEventHandler(qcSummaryControl_OnChangeTab);
            break;
          }
          c.Dispose();
        }
        base.Dispose(disposing);
      }
    }


    #region Designer code
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraTab.XtraTabControl tabControl1;

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCTabControl));
      this.tabControl1 = new DevExpress.XtraTab.XtraTabControl();
      ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.AllowDrop = true;
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Name = "tabControl1";
      // 
      // QCTabControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.tabControl1);
      this.Name = "QCTabControl";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region D&D
    /// <summary>
    /// Records the press point and the tab under it. A press on empty space, the summary tab or the
    /// statistics tab clears the point, so no drag starts.
    /// </summary>
    private void TabControl1_MouseDown(object sender, MouseEventArgs e) {
      DevExpress.XtraTab.XtraTabControl tc = sender as DevExpress.XtraTab.XtraTabControl;
      if(tc == null) return;
      p = new Point(e.X, e.Y);
      XtraTabHitInfo hitInfo = tc.CalcHitInfo(p);
      this.page = hitInfo.Page;
      if(hitInfo.Page == null || page is QCSummaryTabPage || page is QCStatisticsTabPage ) p = Point.Empty;
    }

    private void TabControl1_MouseMove(object sender, MouseEventArgs e) {
      if(e.Button ==MouseButtons.Left && p != Point.Empty) {
        // A drag starts only after the pointer has left the system drag rectangle on either axis
        // while the left button is held.
        if(Math.Abs(e.X - p.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - p.Y) > SystemInformation.DragSize.Height) {
          this.tabControl1.DoDragDrop(sender, DragDropEffects.Move);
        }
      }
    }

    /// <summary>
    /// Converts the screen coordinates of the drag to client coordinates to find the hovered tab.
    /// Summary and statistics tabs refuse the drop.
    /// </summary>
    private void TabControl1_DragOver(object sender, DragEventArgs e) {
      DevExpress.XtraTab.XtraTabControl tc = sender as DevExpress.XtraTab.XtraTabControl;
      if(tc == null) return;
      XtraTabHitInfo hitInfo = tc.CalcHitInfo(tc.PointToClient(new Point(e.X, e.Y)));
      if(hitInfo.Page != null && !(hitInfo.Page is QCSummaryTabPage) &&!(hitInfo.Page is QCStatisticsTabPage) ) {
        if(hitInfo.Page != this.page) {
          // Hovering a tab before the dragged one moves the dragged tab to that index; hovering a
          // later tab uses the index plus one. Each hover over another tab flags the order as
          // changed.
          if(tc.TabPages.IndexOf(hitInfo.Page) < tc.TabPages.IndexOf(this.page)) {
            tc.TabPages.Move(tc.TabPages.IndexOf(hitInfo.Page), this.page);
          }
          else {
            tc.TabPages.Move(tc.TabPages.IndexOf(hitInfo.Page) + 1, this.page);
          }
          this.sortOrderChanged = true;
        }
        e.Effect = DragDropEffects.Move;
      }
      else {
        e.Effect = DragDropEffects.None;
      }
    }
    #endregion
    #region INavigationBarControl implementation
    /// <summary>
    /// When leaving this control, the dragged order is written to the job and a sort-order event is
    /// fired. It always returns true, so navigation is never blocked.
    /// </summary>
    public bool Navigate(UserControl from, UserControl to) {
      if(this.QCData.Job == null) return true;
      if(from == this) {
        this.AcceptData();
        this.QCData.FireUpdateStandardSortOrder();
      }
      return true;
    }
    #endregion
  }
}
