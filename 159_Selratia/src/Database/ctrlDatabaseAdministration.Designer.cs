namespace Selratia.Database
{
  partial class ctrlDatabaseAdministration
  {
    /// <summary>Required designer variable.</summary>
    private readonly System.ComponentModel.Container components = null;

    /// <summary>Clean up any resources being used.</summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>Required method for Designer support.</summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlDatabaseAdministration));
      this.tabFixes = new DevExpress.XtraTab.XtraTabPage();
      this.simpleButtonSetPrintType = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonFixJobPassedFailed = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonConvertSciSce = new DevExpress.XtraEditors.SimpleButton();
      this.buttonDeleteOrphanObjects = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonFixSpectrums = new DevExpress.XtraEditors.SimpleButton();
      this.buttonMergeFolders = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonFixGroupAccess = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonFixSpectrumConditions = new DevExpress.XtraEditors.SimpleButton();
      this.tabTools = new DevExpress.XtraTab.XtraTabPage();
      this.simpleButtonContrast = new DevExpress.XtraEditors.SimpleButton();
      this.buttonChangeDefaults = new DevExpress.XtraEditors.SimpleButton();
      this.buttonCheckConstraints = new DevExpress.XtraEditors.SimpleButton();
      this.buttonUsageAnalyzer = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonOptimize = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonDBBenchmark = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonUpdateColorPreview = new DevExpress.XtraEditors.SimpleButton();
      this.simpleCalcLAB = new DevExpress.XtraEditors.SimpleButton();
      this.tabDeleteDb = new DevExpress.XtraTab.XtraTabPage();
      this.panelPleaseWait = new DevExpress.XtraEditors.PanelControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
      this.label5 = new DevExpress.XtraEditors.LabelControl();
      this.btnConnect = new DevExpress.XtraEditors.SimpleButton();
      this.lookUpColibriDatabaseList = new SelratiaDatabaseList();
      this.ctrlSaConnector = new ctrlSaConnector();
      this.tableLayoutPanelRestore = new System.Windows.Forms.TableLayoutPanel();
      this.tabRestore = new DevExpress.XtraTab.XtraTabPage();
      this.ctrlDatabaseRestore1 = new ctrlDatabaseRestore();
      this.lblConnectedDatabaseName = new DevExpress.XtraEditors.LabelControl();
      this.label6 = new DevExpress.XtraEditors.LabelControl();
      this.lblRestoreWarning = new DevExpress.XtraEditors.LabelControl();
      this.tableLayoutPanelBackup = new System.Windows.Forms.TableLayoutPanel();
      this.tabBackup = new DevExpress.XtraTab.XtraTabPage();
      this.lblBackupWarning = new DevExpress.XtraEditors.LabelControl();
      this.ctrlDatabaseBackup1 = new ctrlDatabaseBackup();
      this.tabDatabaseAdministration = new DevExpress.XtraTab.XtraTabControl();
      this.tabFixes.SuspendLayout();
      this.tabTools.SuspendLayout();
      this.tabDeleteDb.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.panelPleaseWait).BeginInit();
      this.panelPleaseWait.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.lookUpColibriDatabaseList.Properties).BeginInit();
      this.tableLayoutPanelRestore.SuspendLayout();
      this.tabRestore.SuspendLayout();
      this.tableLayoutPanelBackup.SuspendLayout();
      this.tabBackup.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)this.tabDatabaseAdministration).BeginInit();
      this.tabDatabaseAdministration.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabFixes
      // 
      this.tabFixes.Controls.Add(this.simpleButtonSetPrintType);
      this.tabFixes.Controls.Add(this.simpleButtonFixJobPassedFailed);
      this.tabFixes.Controls.Add(this.simpleButtonConvertSciSce);
      this.tabFixes.Controls.Add(this.buttonDeleteOrphanObjects);
      this.tabFixes.Controls.Add(this.simpleButtonFixSpectrums);
      this.tabFixes.Controls.Add(this.buttonMergeFolders);
      this.tabFixes.Controls.Add(this.simpleButtonFixGroupAccess);
      this.tabFixes.Controls.Add(this.simpleButtonFixSpectrumConditions);
      this.tabFixes.Name = "tabFixes";
      resources.ApplyResources(this.tabFixes, "tabFixes");
      // 
      // simpleButtonSetPrintType
      // 
      this.simpleButtonSetPrintType.Appearance.Options.UseTextOptions = true;
      this.simpleButtonSetPrintType.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonSetPrintType, "simpleButtonSetPrintType");
      this.simpleButtonSetPrintType.Name = "simpleButtonSetPrintType";
      this.simpleButtonSetPrintType.Click += new System.EventHandler(this.simpleButtonSetPrintType_Click);
      // 
      // simpleButtonFixJobPassedFailed
      // 
      this.simpleButtonFixJobPassedFailed.Appearance.Options.UseTextOptions = true;
      this.simpleButtonFixJobPassedFailed.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonFixJobPassedFailed, "simpleButtonFixJobPassedFailed");
      this.simpleButtonFixJobPassedFailed.Name = "simpleButtonFixJobPassedFailed";
      this.simpleButtonFixJobPassedFailed.Click += new System.EventHandler(this.simpleButtonFixJobPassedFailed_Click);
      // 
      // simpleButtonConvertSciSce
      // 
      this.simpleButtonConvertSciSce.Appearance.Options.UseTextOptions = true;
      this.simpleButtonConvertSciSce.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonConvertSciSce, "simpleButtonConvertSciSce");
      this.simpleButtonConvertSciSce.Name = "simpleButtonConvertSciSce";
      this.simpleButtonConvertSciSce.Click += new System.EventHandler(this.simpleButtonConvertSciSce_Click);
      // 
      // buttonDeleteOrphanObjects
      // 
      this.buttonDeleteOrphanObjects.Appearance.Options.UseTextOptions = true;
      this.buttonDeleteOrphanObjects.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.buttonDeleteOrphanObjects, "buttonDeleteOrphanObjects");
      this.buttonDeleteOrphanObjects.Name = "buttonDeleteOrphanObjects";
      this.buttonDeleteOrphanObjects.Click += new System.EventHandler(this.buttonDeleteOrphanObjects_Click);
      // 
      // simpleButtonFixSpectrums
      // 
      this.simpleButtonFixSpectrums.Appearance.Options.UseTextOptions = true;
      this.simpleButtonFixSpectrums.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonFixSpectrums, "simpleButtonFixSpectrums");
      this.simpleButtonFixSpectrums.Name = "simpleButtonFixSpectrums";
      this.simpleButtonFixSpectrums.Click += new System.EventHandler(this.simpleButtonFixSpectrums_Click);
      // 
      // buttonMergeFolders
      // 
      this.buttonMergeFolders.Appearance.Options.UseTextOptions = true;
      this.buttonMergeFolders.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.buttonMergeFolders, "buttonMergeFolders");
      this.buttonMergeFolders.Name = "buttonMergeFolders";
      this.buttonMergeFolders.Click += new System.EventHandler(this.buttonMergeFolders_Click);
      // 
      // simpleButtonFixGroupAccess
      // 
      this.simpleButtonFixGroupAccess.Appearance.Options.UseTextOptions = true;
      this.simpleButtonFixGroupAccess.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonFixGroupAccess, "simpleButtonFixGroupAccess");
      this.simpleButtonFixGroupAccess.Name = "simpleButtonFixGroupAccess";
      this.simpleButtonFixGroupAccess.Click += new System.EventHandler(this.simpleButtonFixGroupAccess_Click);
      // 
      // simpleButtonFixSpectrumConditions
      // 
      this.simpleButtonFixSpectrumConditions.Appearance.Options.UseTextOptions = true;
      this.simpleButtonFixSpectrumConditions.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonFixSpectrumConditions, "simpleButtonFixSpectrumConditions");
      this.simpleButtonFixSpectrumConditions.Name = "simpleButtonFixSpectrumConditions";
      this.simpleButtonFixSpectrumConditions.Click += new System.EventHandler(this.simpleButtonFixSpectrumConditions_Click);
      // 
      // tabTools
      // 
      this.tabTools.Controls.Add(this.simpleButtonContrast);
      this.tabTools.Controls.Add(this.buttonChangeDefaults);
      this.tabTools.Controls.Add(this.buttonCheckConstraints);
      this.tabTools.Controls.Add(this.buttonUsageAnalyzer);
      this.tabTools.Controls.Add(this.simpleButtonOptimize);
      this.tabTools.Controls.Add(this.simpleButtonDBBenchmark);
      this.tabTools.Controls.Add(this.simpleButtonUpdateColorPreview);
      this.tabTools.Controls.Add(this.simpleCalcLAB);
      this.tabTools.Name = "tabTools";
      resources.ApplyResources(this.tabTools, "tabTools");
      // 
      // simpleButtonContrast
      // 
      this.simpleButtonContrast.Appearance.Options.UseTextOptions = true;
      this.simpleButtonContrast.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonContrast, "simpleButtonContrast");
      this.simpleButtonContrast.Name = "simpleButtonContrast";
      this.simpleButtonContrast.Click += new System.EventHandler(this.simpleButtonContrast_Click);
      // 
      // buttonChangeDefaults
      // 
      this.buttonChangeDefaults.Appearance.Options.UseTextOptions = true;
      this.buttonChangeDefaults.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.buttonChangeDefaults, "buttonChangeDefaults");
      this.buttonChangeDefaults.Name = "buttonChangeDefaults";
      this.buttonChangeDefaults.Click += new System.EventHandler(this.buttonChangeDefaults_Click);
      // 
      // buttonCheckConstraints
      // 
      this.buttonCheckConstraints.Appearance.Options.UseTextOptions = true;
      this.buttonCheckConstraints.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.buttonCheckConstraints, "buttonCheckConstraints");
      this.buttonCheckConstraints.Name = "buttonCheckConstraints";
      this.buttonCheckConstraints.Click += new System.EventHandler(this.buttonCheckConstraints_Click);
      // 
      // buttonUsageAnalyzer
      // 
      this.buttonUsageAnalyzer.Appearance.Options.UseTextOptions = true;
      this.buttonUsageAnalyzer.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.buttonUsageAnalyzer, "buttonUsageAnalyzer");
      this.buttonUsageAnalyzer.Name = "buttonUsageAnalyzer";
      this.buttonUsageAnalyzer.Click += new System.EventHandler(this.buttonUsageAnalyzer_Click);
      // 
      // simpleButtonOptimize
      // 
      this.simpleButtonOptimize.Appearance.Options.UseTextOptions = true;
      this.simpleButtonOptimize.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonOptimize, "simpleButtonOptimize");
      this.simpleButtonOptimize.Name = "simpleButtonOptimize";
      this.simpleButtonOptimize.Click += new System.EventHandler(this.simpleButtonOptimize_Click);
      // 
      // simpleButtonDBBenchmark
      // 
      this.simpleButtonDBBenchmark.Appearance.Options.UseTextOptions = true;
      this.simpleButtonDBBenchmark.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonDBBenchmark, "simpleButtonDBBenchmark");
      this.simpleButtonDBBenchmark.Name = "simpleButtonDBBenchmark";
      this.simpleButtonDBBenchmark.Click += new System.EventHandler(this.simpleButtonDBBenchmark_Click);
      // 
      // simpleButtonUpdateColorPreview
      // 
      this.simpleButtonUpdateColorPreview.Appearance.Options.UseTextOptions = true;
      this.simpleButtonUpdateColorPreview.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleButtonUpdateColorPreview, "simpleButtonUpdateColorPreview");
      this.simpleButtonUpdateColorPreview.Name = "simpleButtonUpdateColorPreview";
      this.simpleButtonUpdateColorPreview.Click += new System.EventHandler(this.simpleButtonUpdateColorPreview_Click);
      // 
      // simpleCalcLAB
      // 
      this.simpleCalcLAB.Appearance.Options.UseTextOptions = true;
      this.simpleCalcLAB.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(this.simpleCalcLAB, "simpleCalcLAB");
      this.simpleCalcLAB.Name = "simpleCalcLAB";
      this.simpleCalcLAB.Click += new System.EventHandler(this.simpleCalcLAB_Click);
      // 
      // tabDeleteDb
      // 
      this.tabDeleteDb.Controls.Add(this.panelPleaseWait);
      this.tabDeleteDb.Controls.Add(this.btnDelete);
      this.tabDeleteDb.Controls.Add(this.label5);
      this.tabDeleteDb.Controls.Add(this.btnConnect);
      this.tabDeleteDb.Controls.Add(this.lookUpColibriDatabaseList);
      this.tabDeleteDb.Controls.Add(this.ctrlSaConnector);
      this.tabDeleteDb.Name = "tabDeleteDb";
      resources.ApplyResources(this.tabDeleteDb, "tabDeleteDb");
      // 
      // panelPleaseWait
      // 
      this.panelPleaseWait.Controls.Add(this.labelControl1);
      resources.ApplyResources(this.panelPleaseWait, "panelPleaseWait");
      this.panelPleaseWait.Name = "panelPleaseWait";
      // 
      // labelControl1
      // 
      this.labelControl1.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl1.Appearance.Font");
      this.labelControl1.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // btnConnect
      // 
      resources.ApplyResources(this.btnConnect, "btnConnect");
      this.btnConnect.Name = "btnConnect";
      this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
      // 
      // lookUpColibriDatabaseList
      // 
      resources.ApplyResources(this.lookUpColibriDatabaseList, "lookUpColibriDatabaseList");
      this.lookUpColibriDatabaseList.Name = "lookUpColibriDatabaseList";
      this.lookUpColibriDatabaseList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
      {
        new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lookUpColibriDatabaseList.Properties.Buttons"))
      });
      this.lookUpColibriDatabaseList.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[]
      {
        new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpColibriDatabaseList.Properties.Columns"), resources.GetString("lookUpColibriDatabaseList.Properties.Columns1")),
        new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpColibriDatabaseList.Properties.Columns2"), resources.GetString("lookUpColibriDatabaseList.Properties.Columns3"))
      });
      this.lookUpColibriDatabaseList.Properties.Name = "fProperties";
      this.lookUpColibriDatabaseList.Properties.NullText = resources.GetString("lookUpColibriDatabaseList.Properties.NullText");
      this.lookUpColibriDatabaseList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      // 
      // ctrlSaConnector
      // 
      resources.ApplyResources(this.ctrlSaConnector, "ctrlSaConnector");
      this.ctrlSaConnector.Name = "ctrlSaConnector";
      // 
      // tabRestore
      // 
      this.tabRestore.Controls.Add(this.tableLayoutPanelRestore);
      this.tabRestore.Controls.Add(this.lblConnectedDatabaseName);
      this.tabRestore.Controls.Add(this.label6);
      resources.ApplyResources(this.tabRestore, "tabRestore");
      this.tabRestore.Name = "tabRestore";
      // 
      // tableLayoutPanelRestore
      // 
      resources.ApplyResources(this.tableLayoutPanelRestore, "tableLayoutPanelRestore");
      this.tableLayoutPanelRestore.ColumnCount = 1;
      this.tableLayoutPanelRestore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelRestore.Controls.Add(this.lblRestoreWarning, 0, 0);
      this.tableLayoutPanelRestore.Controls.Add(this.ctrlDatabaseRestore1, 0, 1);
      this.tableLayoutPanelRestore.Name = "tableLayoutPanelRestore";
      this.tableLayoutPanelRestore.Padding = new System.Windows.Forms.Padding(4);
      this.tableLayoutPanelRestore.RowCount = 2;
      this.tableLayoutPanelRestore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.tableLayoutPanelRestore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      // 
      // ctrlDatabaseRestore1
      // 
      resources.ApplyResources(this.ctrlDatabaseRestore1, "ctrlDatabaseRestore1");
      this.ctrlDatabaseRestore1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctrlDatabaseRestore1.Name = "ctrlDatabaseRestore1";
      // 
      // lblConnectedDatabaseName
      // 
      this.lblConnectedDatabaseName.Appearance.Font = (System.Drawing.Font)resources.GetObject("lblConnectedDatabaseName.Appearance.Font");
      this.lblConnectedDatabaseName.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.lblConnectedDatabaseName, "lblConnectedDatabaseName");
      this.lblConnectedDatabaseName.Name = "lblConnectedDatabaseName";
      // 
      // label6
      // 
      this.label6.Appearance.Font = (System.Drawing.Font)resources.GetObject("label6.Appearance.Font");
      this.label6.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // lblRestoreWarning
      // 
      resources.ApplyResources(this.lblRestoreWarning, "lblRestoreWarning");
      this.lblRestoreWarning.Appearance.ForeColor = System.Drawing.Color.Red;
      this.lblRestoreWarning.Appearance.Options.UseForeColor = true;
      this.lblRestoreWarning.Appearance.Options.UseTextOptions = true;
      this.lblRestoreWarning.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      this.lblRestoreWarning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.lblRestoreWarning.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblRestoreWarning.Name = "lblRestoreWarning";
      // 
      // tabBackup
      // 
      resources.ApplyResources(this.tabBackup, "tabBackup");
      this.tabBackup.Controls.Add(this.tableLayoutPanelBackup);
      this.tabBackup.Name = "tabBackup";
      // 
      // tableLayoutPanelBackup
      // 
      resources.ApplyResources(this.tableLayoutPanelBackup, "tableLayoutPanelBackup");
      this.tableLayoutPanelBackup.ColumnCount = 1;
      this.tableLayoutPanelBackup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelBackup.Controls.Add(this.lblBackupWarning, 0, 0);
      this.tableLayoutPanelBackup.Controls.Add(this.ctrlDatabaseBackup1, 0, 1);
      this.tableLayoutPanelBackup.Name = "tableLayoutPanelBackup";
      this.tableLayoutPanelBackup.Padding = new System.Windows.Forms.Padding(4);
      this.tableLayoutPanelBackup.RowCount = 2;
      this.tableLayoutPanelBackup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      this.tableLayoutPanelBackup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
      // 
      // lblBackupWarning
      // 
      resources.ApplyResources(this.lblBackupWarning, "lblBackupWarning");
      this.lblBackupWarning.Appearance.ForeColor = System.Drawing.Color.Red;
      this.lblBackupWarning.Appearance.Options.UseForeColor = true;
      this.lblBackupWarning.Appearance.Options.UseTextOptions = true;
      this.lblBackupWarning.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      this.lblBackupWarning.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.lblBackupWarning.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblBackupWarning.Name = "lblBackupWarning";
      // 
      // ctrlDatabaseBackup1
      // 
      resources.ApplyResources(this.ctrlDatabaseBackup1, "ctrlDatabaseBackup1");
      this.ctrlDatabaseBackup1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ctrlDatabaseBackup1.Name = "ctrlDatabaseBackup1";
      // 
      // tabDatabaseAdministration
      // 
      resources.ApplyResources(this.tabDatabaseAdministration, "tabDatabaseAdministration");
      this.tabDatabaseAdministration.Name = "tabDatabaseAdministration";
      this.tabDatabaseAdministration.SelectedTabPage = this.tabBackup;
      this.tabDatabaseAdministration.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
      {
        this.tabBackup,
        this.tabRestore,
        this.tabDeleteDb,
        this.tabTools,
        this.tabFixes
      });
      this.tabDatabaseAdministration.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabDatabaseAdministration_SelectedPageChanged);
      // 
      // ctrlDatabaseAdministration
      // 
      this.Controls.Add(this.tabDatabaseAdministration);
      this.Name = "ctrlDatabaseAdministration";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.ctrlDatabaseAdministration_Load);
      this.tabFixes.ResumeLayout(false);
      this.tabTools.ResumeLayout(false);
      this.tabDeleteDb.ResumeLayout(false);
      this.tabDeleteDb.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.panelPleaseWait).EndInit();
      this.panelPleaseWait.ResumeLayout(false);
      this.panelPleaseWait.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)this.lookUpColibriDatabaseList.Properties).EndInit();
      this.tableLayoutPanelRestore.ResumeLayout(false);
      this.tableLayoutPanelRestore.PerformLayout();
      this.tabRestore.ResumeLayout(false);
      this.tabRestore.PerformLayout();
      this.tableLayoutPanelBackup.ResumeLayout(false);
      this.tableLayoutPanelBackup.PerformLayout();
      this.tabBackup.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)this.tabDatabaseAdministration).EndInit();
      this.tabDatabaseAdministration.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraTab.XtraTabPage tabFixes;
    private DevExpress.XtraEditors.SimpleButton buttonDeleteOrphanObjects;
    private DevExpress.XtraEditors.SimpleButton simpleButtonFixSpectrums;
    private DevExpress.XtraEditors.SimpleButton buttonMergeFolders;
    private DevExpress.XtraEditors.SimpleButton simpleButtonFixGroupAccess;
    private DevExpress.XtraEditors.SimpleButton simpleButtonFixSpectrumConditions;
    private DevExpress.XtraTab.XtraTabPage tabTools;
    private DevExpress.XtraEditors.SimpleButton buttonCheckConstraints;
    private DevExpress.XtraEditors.SimpleButton buttonUsageAnalyzer;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOptimize;
    private DevExpress.XtraEditors.SimpleButton simpleButtonDBBenchmark;
    private DevExpress.XtraEditors.SimpleButton simpleButtonUpdateColorPreview;
    private DevExpress.XtraEditors.SimpleButton simpleCalcLAB;
    private DevExpress.XtraTab.XtraTabPage tabDeleteDb;
    private DevExpress.XtraEditors.SimpleButton btnDelete;
    private DevExpress.XtraEditors.LabelControl label5;
    private DevExpress.XtraEditors.SimpleButton btnConnect;
    protected SelratiaDatabaseList lookUpColibriDatabaseList;
    private ctrlSaConnector ctrlSaConnector;
    private DevExpress.XtraTab.XtraTabPage tabRestore;
    private ctrlDatabaseRestore ctrlDatabaseRestore1;
    private DevExpress.XtraEditors.LabelControl lblConnectedDatabaseName;
    private DevExpress.XtraEditors.LabelControl label6;
    private DevExpress.XtraEditors.LabelControl lblRestoreWarning;
    private DevExpress.XtraTab.XtraTabPage tabBackup;
    private ctrlDatabaseBackup ctrlDatabaseBackup1;
    private DevExpress.XtraTab.XtraTabControl tabDatabaseAdministration;
    private DevExpress.XtraEditors.PanelControl panelPleaseWait;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.SimpleButton buttonChangeDefaults;
    private DevExpress.XtraEditors.SimpleButton simpleButtonContrast;
    private DevExpress.XtraEditors.SimpleButton simpleButtonConvertSciSce;
    private DevExpress.XtraEditors.SimpleButton simpleButtonFixJobPassedFailed;
    private DevExpress.XtraEditors.SimpleButton simpleButtonSetPrintType;
    private DevExpress.XtraEditors.LabelControl lblBackupWarning;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRestore;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBackup;
  }
}
