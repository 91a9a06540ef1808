namespace Selratia.QC.QCReport
{
    partial class QCReportMainForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarButtonItem barButtonFilter;
        private DevExpress.XtraBars.BarButtonItem barButtonResult;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private QCReportFilterControl qcReportFilterControl1;
        private DevExpress.XtraEditors.PanelControl panelControlsContainer;
        private DevExpress.XtraBars.BarButtonItem barButtonStandardsSamples;
        private Selratia.XtraGrid.SampleGrid sampleGrid1;
        private Selratia.Controls.UI.JobGrid jobGrid1;
        private DevExpress.XtraBars.BarButtonItem barButtonResults;
        private ResultGrid resultGrid1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonWriteXML;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCReportMainForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barButtonFilter = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonResult = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonStandardsSamples = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonResults = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.qcReportFilterControl1 = new QCReportFilterControl();
            this.panelControlsContainer = new DevExpress.XtraEditors.PanelControl();
            this.resultGrid1 = new ResultGrid();
            this.sampleGrid1 = new Selratia.XtraGrid.SampleGrid();
            this.jobGrid1 = new Selratia.Controls.UI.JobGrid();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.simpleButtonWriteXML = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.panelControlsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonFilter,
            this.barButtonResult,
            this.barButtonStandardsSamples,
            this.barButtonResults});
            this.barManager1.MaxItemId = 4;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 4";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonFilter),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonResult),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonStandardsSamples),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonResults)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barButtonFilter
            // 
            resources.ApplyResources(this.barButtonFilter, "barButtonFilter");
            this.barButtonFilter.Id = 0;
            this.barButtonFilter.Name = "barButtonFilter";
            this.barButtonFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFilter_ItemClick);
            // 
            // barButtonResult
            // 
            resources.ApplyResources(this.barButtonResult, "barButtonResult");
            this.barButtonResult.Id = 1;
            this.barButtonResult.Name = "barButtonResult";
            this.barButtonResult.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemResult_ItemClick);
            // 
            // barButtonStandardsSamples
            // 
            resources.ApplyResources(this.barButtonStandardsSamples, "barButtonStandardsSamples");
            this.barButtonStandardsSamples.Id = 2;
            this.barButtonStandardsSamples.Name = "barButtonStandardsSamples";
            this.barButtonStandardsSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonStandardsSamples_ItemClick);
            // 
            // barButtonResults
            // 
            resources.ApplyResources(this.barButtonResults, "barButtonResults");
            this.barButtonResults.Id = 3;
            this.barButtonResults.Name = "barButtonResults";
            this.barButtonResults.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonResults_ItemClick);
            // 
            // qcReportFilterControl1
            // 
            resources.ApplyResources(this.qcReportFilterControl1, "qcReportFilterControl1");
            this.qcReportFilterControl1.Name = "qcReportFilterControl1";
            // 
            // panelControlsContainer
            // 
            resources.ApplyResources(this.panelControlsContainer, "panelControlsContainer");
            this.panelControlsContainer.Controls.Add(this.resultGrid1);
            this.panelControlsContainer.Controls.Add(this.sampleGrid1);
            this.panelControlsContainer.Controls.Add(this.jobGrid1);
            this.panelControlsContainer.Controls.Add(this.qcReportFilterControl1);
            this.panelControlsContainer.Name = "panelControlsContainer";
            // 
            // resultGrid1
            // 
            resources.ApplyResources(this.resultGrid1, "resultGrid1");
            this.resultGrid1.Name = "resultGrid1";
            // 
            // sampleGrid1
            // 
            this.sampleGrid1.AllowMultiSelection = false;
            resources.ApplyResources(this.sampleGrid1, "sampleGrid1");
            this.sampleGrid1.Name = "sampleGrid1";
            // 
            // jobGrid1
            // 
            resources.ApplyResources(this.jobGrid1, "jobGrid1");
            this.jobGrid1.Name = "jobGrid1";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // simpleButtonWriteXML
            // 
            resources.ApplyResources(this.simpleButtonWriteXML, "simpleButtonWriteXML");
            this.simpleButtonWriteXML.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.simpleButtonWriteXML.LookAndFeel.UseDefaultLookAndFeel = true;
            this.simpleButtonWriteXML.Name = "simpleButtonWriteXML";
            this.simpleButtonWriteXML.Click += new System.EventHandler(this.simpleButtonWriteXML_Click);
            // 
            // QCReportMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.simpleButtonWriteXML);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.panelControlsContainer);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "QCReportMainForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.panelControlsContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
