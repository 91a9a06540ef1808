namespace Selratia.Admin;

using System.ComponentModel;

public partial class EditCalibrationSamplesForm
{
    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditCalibrationSamplesForm));
        DevExpress.XtraGrid.StyleFormatCondition UnselectedHighlighting = new DevExpress.XtraGrid.StyleFormatCondition();
        this.splitContainerControlGraphics = new DevExpress.XtraEditors.SplitContainerControl();
        this.xtraTabChart1 = new DevExpress.XtraTab.XtraTabControl();
        this.xtraTabPageSpectrum1 = new DevExpress.XtraTab.XtraTabPage();
        this.spectrumChartControl1 = new SpectrumChartControl();
        this.xtraTabPageOpticalData1 = new DevExpress.XtraTab.XtraTabPage();
        this.opticalDataChartControl1 = new OpticalDataChartControl();
        this.xtraTabChart2 = new DevExpress.XtraTab.XtraTabControl();
        this.xtraTabPageSpectrum2 = new DevExpress.XtraTab.XtraTabPage();
        this.spectrumChartControl2 = new SpectrumChartControl();
        this.xtraTabPageOpticalData2 = new DevExpress.XtraTab.XtraTabPage();
        this.opticalDataChartControl2 = new OpticalDataChartControl();
        this.splitContainerControlOverall = new DevExpress.XtraEditors.SplitContainerControl();
        this.panelHeader = new DevExpress.XtraEditors.PanelControl();
        this.textBoxViscosityWarning = new System.Windows.Forms.TextBox();
        this.groupBoxWeightVolume = new DevExpress.XtraEditors.GroupControl();
        this.labelControlVolumetricWarning = new DevExpress.XtraEditors.LabelControl();
        this.radioGroupWeightVolume = new DevExpress.XtraEditors.RadioGroup();
        this.groupBoxCalculationParameters = new DevExpress.XtraEditors.GroupControl();
        this.spinEditRefractiveIndex = new Selratia.Controls.UI.SnapSpinEdit();
        this.radioGroupRefractiveIndex = new DevExpress.XtraEditors.RadioGroup();
        this.labelRefractiveIndex = new DevExpress.XtraEditors.LabelControl();
        this.radioGroupConcCorrBlack = new DevExpress.XtraEditors.RadioGroup();
        this.labelConcCorrBlack = new DevExpress.XtraEditors.LabelControl();
        this.radioGroupBinderOpaque = new DevExpress.XtraEditors.RadioGroup();
        this.labelScattering = new DevExpress.XtraEditors.LabelControl();
        this.labelBinderOpaque = new DevExpress.XtraEditors.LabelControl();
        this.radioGroupScattering = new DevExpress.XtraEditors.RadioGroup();
        this.radioGroupConcCorr = new DevExpress.XtraEditors.RadioGroup();
        this.labelConcCorr = new DevExpress.XtraEditors.LabelControl();
        this.labelInkInputType = new DevExpress.XtraEditors.LabelControl();
        this.selectionBoxInkInputType = new DevExpress.XtraEditors.ComboBoxEdit();
        this.groupBoxModel = new DevExpress.XtraEditors.GroupControl();
        this.checkEdit128Flux = new DevExpress.XtraEditors.CheckEdit();
        this.checkEdit32Flux = new DevExpress.XtraEditors.CheckEdit();
        this.checkEdit16Flux = new DevExpress.XtraEditors.CheckEdit();
        this.checkEdit6Flux = new DevExpress.XtraEditors.CheckEdit();
        this.labelUnit = new DevExpress.XtraEditors.LabelControl();
        this.cboxFormulationType = new DevExpress.XtraEditors.ComboBoxEdit();
        this.labelSubstrateForMeasurement = new DevExpress.XtraEditors.LabelControl();
        this.textSubstrateForMeasurement = new DevExpress.XtraEditors.LabelControl();
        this.groupBoxCalculationMode = new DevExpress.XtraEditors.GroupControl();
        this.radioGroupRefinement = new DevExpress.XtraEditors.RadioGroup();
        this.gridControlRecipes = new Selratia.XtraGrid.SelratiaGridControl();
        this.gridViewRecipes = new Selratia.XtraGrid.SelratiaGridView();
        this.colRef1 = new Selratia.XtraGrid.ColibriGridColumn();
        this.colRef2 = new Selratia.XtraGrid.ColibriGridColumn();
        this.colSelected = new Selratia.XtraGrid.ColibriGridColumn();
        this.checkEditSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.colRememberedSelected = new Selratia.XtraGrid.ColibriGridColumn();
        this.colName = new Selratia.XtraGrid.ColibriGridColumn();
        this.colThickness = new Selratia.XtraGrid.ColibriGridColumn();
        this.colTopcoat = new Selratia.XtraGrid.ColibriGridColumn();
        this.colViscosity = new Selratia.XtraGrid.ColibriGridColumn();
        this.colBinder = new Selratia.XtraGrid.ColibriGridColumn();
        this.colColorant = new Selratia.XtraGrid.ColibriGridColumn();
        this.colWhite = new Selratia.XtraGrid.ColibriGridColumn();
        this.colBlack = new Selratia.XtraGrid.ColibriGridColumn();
        this.colAdditionalIngredient1 = new Selratia.XtraGrid.ColibriGridColumn();
        this.colAdditionalIngredient2 = new Selratia.XtraGrid.ColibriGridColumn();
        this.colBackingName = new Selratia.XtraGrid.ColibriGridColumn();
        this.barManager = new DevExpress.XtraBars.BarManager(this.components);
        this.barMenu = new DevExpress.XtraBars.Bar();
        this.menuEdit = new DevExpress.XtraBars.BarSubItem();
        this.btnEditNew = new DevExpress.XtraBars.BarButtonItem();
        this.btnAddIngredient = new DevExpress.XtraBars.BarButtonItem();
        this.btnSelectAll = new DevExpress.XtraBars.BarButtonItem();
        this.btnDeselectAll = new DevExpress.XtraBars.BarButtonItem();
        this.btnButtonSave = new DevExpress.XtraBars.BarButtonItem();
        this.menuOpticalData = new DevExpress.XtraBars.BarSubItem();
        this.btnIncludeAll = new DevExpress.XtraBars.BarButtonItem();
        this.btnIncludeNone = new DevExpress.XtraBars.BarButtonItem();
        this.btnCalculate = new DevExpress.XtraBars.BarButtonItem();
        this.menuBacking = new DevExpress.XtraBars.BarSubItem();
        this.btnSelectBacking = new DevExpress.XtraBars.BarButtonItem();
        this.btnEditSubstrate = new DevExpress.XtraBars.BarButtonItem();
        this.barSamples = new DevExpress.XtraBars.Bar();
        this.btnEditDelete = new DevExpress.XtraBars.BarButtonItem();
        this.barOpticalData = new DevExpress.XtraBars.Bar();
        this.barSave = new DevExpress.XtraBars.Bar();
        this.btnSave = new DevExpress.XtraBars.BarButtonItem();
        this.barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
        this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
        this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
        this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
        this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
        this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.checkEditShowSpectrum = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.panelControlButtons = new DevExpress.XtraEditors.PanelControl();
        this.buttonEditSubstrate = new DevExpress.XtraEditors.SimpleButton();
        this.buttonSaveAsRecipe = new DevExpress.XtraEditors.SimpleButton();
        this.buttonEdit = new DevExpress.XtraEditors.SimpleButton();
        this.buttonCopy = new DevExpress.XtraEditors.SimpleButton();
        this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
        this.buttonMeasure = new DevExpress.XtraEditors.SimpleButton();
        this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
        this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
        this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
        this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
        this.helpProvider1 = new System.Windows.Forms.HelpProvider();
        this.osProgress = new Selratia.Controls.InfiniteProgressbar.OSProgress();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics.Panel1)).BeginInit();
        this.splitContainerControlGraphics.Panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics.Panel2)).BeginInit();
        this.splitContainerControlGraphics.Panel2.SuspendLayout();
        this.splitContainerControlGraphics.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabChart1)).BeginInit();
        this.xtraTabChart1.SuspendLayout();
        this.xtraTabPageSpectrum1.SuspendLayout();
        this.xtraTabPageOpticalData1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabChart2)).BeginInit();
        this.xtraTabChart2.SuspendLayout();
        this.xtraTabPageSpectrum2.SuspendLayout();
        this.xtraTabPageOpticalData2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall.Panel1)).BeginInit();
        this.splitContainerControlOverall.Panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall.Panel2)).BeginInit();
        this.splitContainerControlOverall.Panel2.SuspendLayout();
        this.splitContainerControlOverall.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).BeginInit();
        this.panelHeader.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxWeightVolume)).BeginInit();
        this.groupBoxWeightVolume.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupWeightVolume.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalculationParameters)).BeginInit();
        this.groupBoxCalculationParameters.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditRefractiveIndex.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupRefractiveIndex.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupConcCorrBlack.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupBinderOpaque.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupScattering.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupConcCorr.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.selectionBoxInkInputType.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxModel)).BeginInit();
        this.groupBoxModel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit128Flux.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit32Flux.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit16Flux.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit6Flux.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cboxFormulationType.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalculationMode)).BeginInit();
        this.groupBoxCalculationMode.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupRefinement.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipes)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipes)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowSpectrum)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).BeginInit();
        this.panelControlButtons.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
        this.SuspendLayout();
        // 
        // splitContainerControlGraphics
        // 
        resources.ApplyResources(this.splitContainerControlGraphics, "splitContainerControlGraphics");
        this.splitContainerControlGraphics.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
        this.splitContainerControlGraphics.Name = "splitContainerControlGraphics";
        // 
        // splitContainerControlGraphics.Panel1
        // 
        this.splitContainerControlGraphics.Panel1.Controls.Add(this.xtraTabChart1);
        this.splitContainerControlGraphics.Panel1.MinSize = 250;
        resources.ApplyResources(this.splitContainerControlGraphics.Panel1, "splitContainerControlGraphics.Panel1");
        // 
        // splitContainerControlGraphics.Panel2
        // 
        this.splitContainerControlGraphics.Panel2.Controls.Add(this.xtraTabChart2);
        this.splitContainerControlGraphics.Panel2.MinSize = 250;
        resources.ApplyResources(this.splitContainerControlGraphics.Panel2, "splitContainerControlGraphics.Panel2");
        this.splitContainerControlGraphics.SplitterPosition = 561;
        // 
        // xtraTabChart1
        // 
        resources.ApplyResources(this.xtraTabChart1, "xtraTabChart1");
        this.xtraTabChart1.Name = "xtraTabChart1";
        this.xtraTabChart1.SelectedTabPage = this.xtraTabPageSpectrum1;
        this.xtraTabChart1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.xtraTabPageSpectrum1,
        this.xtraTabPageOpticalData1});
        // 
        // xtraTabPageSpectrum1
        // 
        this.xtraTabPageSpectrum1.Controls.Add(this.spectrumChartControl1);
        this.xtraTabPageSpectrum1.Name = "xtraTabPageSpectrum1";
        resources.ApplyResources(this.xtraTabPageSpectrum1, "xtraTabPageSpectrum1");
        // 
        // spectrumChartControl1
        // 
        this.spectrumChartControl1.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.spectrumChartControl1, "spectrumChartControl1");
        this.spectrumChartControl1.Name = "spectrumChartControl1";
        this.spectrumChartControl1.SettingsName = "CSESpectrumChart1";
        // 
        // xtraTabPageOpticalData1
        // 
        this.xtraTabPageOpticalData1.Controls.Add(this.opticalDataChartControl1);
        this.xtraTabPageOpticalData1.Name = "xtraTabPageOpticalData1";
        resources.ApplyResources(this.xtraTabPageOpticalData1, "xtraTabPageOpticalData1");
        // 
        // opticalDataChartControl1
        // 
        resources.ApplyResources(this.opticalDataChartControl1, "opticalDataChartControl1");
        this.opticalDataChartControl1.Name = "opticalDataChartControl1";
        this.opticalDataChartControl1.SettingsName = "CSEOpticalDataChart1";
        // 
        // xtraTabChart2
        // 
        resources.ApplyResources(this.xtraTabChart2, "xtraTabChart2");
        this.xtraTabChart2.Name = "xtraTabChart2";
        this.xtraTabChart2.SelectedTabPage = this.xtraTabPageSpectrum2;
        this.xtraTabChart2.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.xtraTabPageSpectrum2,
        this.xtraTabPageOpticalData2});
        // 
        // xtraTabPageSpectrum2
        // 
        this.xtraTabPageSpectrum2.Controls.Add(this.spectrumChartControl2);
        this.xtraTabPageSpectrum2.Name = "xtraTabPageSpectrum2";
        resources.ApplyResources(this.xtraTabPageSpectrum2, "xtraTabPageSpectrum2");
        // 
        // spectrumChartControl2
        // 
        this.spectrumChartControl2.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this.spectrumChartControl2, "spectrumChartControl2");
        this.spectrumChartControl2.Name = "spectrumChartControl2";
        this.spectrumChartControl2.SettingsName = "CSESpectrumChart2";
        // 
        // xtraTabPageOpticalData2
        // 
        this.xtraTabPageOpticalData2.Controls.Add(this.opticalDataChartControl2);
        this.xtraTabPageOpticalData2.Name = "xtraTabPageOpticalData2";
        resources.ApplyResources(this.xtraTabPageOpticalData2, "xtraTabPageOpticalData2");
        // 
        // opticalDataChartControl2
        // 
        resources.ApplyResources(this.opticalDataChartControl2, "opticalDataChartControl2");
        this.opticalDataChartControl2.Name = "opticalDataChartControl2";
        this.opticalDataChartControl2.SettingsName = "CSEOpticalDataChart2";
        // 
        // splitContainerControlOverall
        // 
        resources.ApplyResources(this.splitContainerControlOverall, "splitContainerControlOverall");
        this.splitContainerControlOverall.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
        this.splitContainerControlOverall.Horizontal = false;
        this.splitContainerControlOverall.Name = "splitContainerControlOverall";
        // 
        // splitContainerControlOverall.Panel1
        // 
        this.splitContainerControlOverall.Panel1.Controls.Add(this.panelHeader);
        this.splitContainerControlOverall.Panel1.MinSize = 300;
        resources.ApplyResources(this.splitContainerControlOverall.Panel1, "splitContainerControlOverall.Panel1");
        // 
        // splitContainerControlOverall.Panel2
        // 
        this.splitContainerControlOverall.Panel2.Controls.Add(this.gridControlRecipes);
        this.splitContainerControlOverall.Panel2.Controls.Add(this.panelControlButtons);
        this.splitContainerControlOverall.Panel2.MinSize = 130;
        resources.ApplyResources(this.splitContainerControlOverall.Panel2, "splitContainerControlOverall.Panel2");
        this.splitContainerControlOverall.SplitterPosition = 427;
        // 
        // panelHeader
        // 
        this.panelHeader.Controls.Add(this.textBoxViscosityWarning);
        this.panelHeader.Controls.Add(this.groupBoxWeightVolume);
        this.panelHeader.Controls.Add(this.splitContainerControlGraphics);
        this.panelHeader.Controls.Add(this.groupBoxCalculationParameters);
        this.panelHeader.Controls.Add(this.labelInkInputType);
        this.panelHeader.Controls.Add(this.selectionBoxInkInputType);
        this.panelHeader.Controls.Add(this.groupBoxModel);
        this.panelHeader.Controls.Add(this.labelUnit);
        this.panelHeader.Controls.Add(this.cboxFormulationType);
        this.panelHeader.Controls.Add(this.labelSubstrateForMeasurement);
        this.panelHeader.Controls.Add(this.textSubstrateForMeasurement);
        this.panelHeader.Controls.Add(this.groupBoxCalculationMode);
        resources.ApplyResources(this.panelHeader, "panelHeader");
        this.panelHeader.Name = "panelHeader";
        // 
        // textBoxViscosityWarning
        // 
        resources.ApplyResources(this.textBoxViscosityWarning, "textBoxViscosityWarning");
        this.textBoxViscosityWarning.Name = "textBoxViscosityWarning";
        // 
        // groupBoxWeightVolume
        // 
        this.groupBoxWeightVolume.Controls.Add(this.labelControlVolumetricWarning);
        this.groupBoxWeightVolume.Controls.Add(this.radioGroupWeightVolume);
        resources.ApplyResources(this.groupBoxWeightVolume, "groupBoxWeightVolume");
        this.groupBoxWeightVolume.Name = "groupBoxWeightVolume";
        // 
        // labelControlVolumetricWarning
        // 
        this.labelControlVolumetricWarning.Appearance.ForeColor = System.Drawing.Color.Blue;
        this.labelControlVolumetricWarning.Appearance.Options.UseForeColor = true;
        resources.ApplyResources(this.labelControlVolumetricWarning, "labelControlVolumetricWarning");
        this.labelControlVolumetricWarning.Name = "labelControlVolumetricWarning";
        this.helpProvider1.SetShowHelp(this.labelControlVolumetricWarning, ((bool)(resources.GetObject("labelControlVolumetricWarning.ShowHelp"))));
        this.labelControlVolumetricWarning.UseMnemonic = false;
        // 
        // radioGroupWeightVolume
        // 
        resources.ApplyResources(this.radioGroupWeightVolume, "radioGroupWeightVolume");
        this.radioGroupWeightVolume.Name = "radioGroupWeightVolume";
        this.radioGroupWeightVolume.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupWeightVolume.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupWeightVolume.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupWeightVolume.Properties.Columns = 1;
        this.radioGroupWeightVolume.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupWeightVolume.Properties.Items"), resources.GetString("radioGroupWeightVolume.Properties.Items1")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupWeightVolume.Properties.Items2"), resources.GetString("radioGroupWeightVolume.Properties.Items3"))});
        this.radioGroupWeightVolume.SelectedIndexChanged += new System.EventHandler(this.radioGroupWeightVolume_SelectedIndexChanged);
        // 
        // groupBoxCalculationParameters
        // 
        this.groupBoxCalculationParameters.Controls.Add(this.spinEditRefractiveIndex);
        this.groupBoxCalculationParameters.Controls.Add(this.radioGroupRefractiveIndex);
        this.groupBoxCalculationParameters.Controls.Add(this.labelRefractiveIndex);
        this.groupBoxCalculationParameters.Controls.Add(this.radioGroupConcCorrBlack);
        this.groupBoxCalculationParameters.Controls.Add(this.labelConcCorrBlack);
        this.groupBoxCalculationParameters.Controls.Add(this.radioGroupBinderOpaque);
        this.groupBoxCalculationParameters.Controls.Add(this.labelScattering);
        this.groupBoxCalculationParameters.Controls.Add(this.labelBinderOpaque);
        this.groupBoxCalculationParameters.Controls.Add(this.radioGroupScattering);
        this.groupBoxCalculationParameters.Controls.Add(this.radioGroupConcCorr);
        this.groupBoxCalculationParameters.Controls.Add(this.labelConcCorr);
        resources.ApplyResources(this.groupBoxCalculationParameters, "groupBoxCalculationParameters");
        this.groupBoxCalculationParameters.Name = "groupBoxCalculationParameters";
        // 
        // spinEditRefractiveIndex
        // 
        this.spinEditRefractiveIndex.DoubleValue = 1D;
        resources.ApplyResources(this.spinEditRefractiveIndex, "spinEditRefractiveIndex");
        this.spinEditRefractiveIndex.IntValue = 1;
        this.spinEditRefractiveIndex.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
        this.spinEditRefractiveIndex.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
        this.spinEditRefractiveIndex.Name = "spinEditRefractiveIndex";
        this.spinEditRefractiveIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEditRefractiveIndex.Properties.DisplayFormat.FormatString = "#0.##";
        this.spinEditRefractiveIndex.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditRefractiveIndex.Properties.EditFormat.FormatString = "#0.##";
        this.spinEditRefractiveIndex.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.spinEditRefractiveIndex.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
        this.spinEditRefractiveIndex.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.spinEditRefractiveIndex.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
        // 
        // radioGroupRefractiveIndex
        // 
        resources.ApplyResources(this.radioGroupRefractiveIndex, "radioGroupRefractiveIndex");
        this.radioGroupRefractiveIndex.Name = "radioGroupRefractiveIndex";
        this.radioGroupRefractiveIndex.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupRefractiveIndex.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupRefractiveIndex.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupRefractiveIndex.Properties.Columns = 2;
        this.radioGroupRefractiveIndex.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(),
        new DevExpress.XtraEditors.Controls.RadioGroupItem()});
        this.radioGroupRefractiveIndex.SelectedIndexChanged += new System.EventHandler(this.radioGroupRefractiveIndex_SelectedIndexChanged);
        // 
        // labelRefractiveIndex
        // 
        resources.ApplyResources(this.labelRefractiveIndex, "labelRefractiveIndex");
        this.labelRefractiveIndex.Name = "labelRefractiveIndex";
        // 
        // radioGroupConcCorrBlack
        // 
        resources.ApplyResources(this.radioGroupConcCorrBlack, "radioGroupConcCorrBlack");
        this.radioGroupConcCorrBlack.Name = "radioGroupConcCorrBlack";
        this.radioGroupConcCorrBlack.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupConcCorrBlack.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupConcCorrBlack.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupConcCorrBlack.Properties.Columns = 2;
        this.radioGroupConcCorrBlack.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(),
        new DevExpress.XtraEditors.Controls.RadioGroupItem()});
        // 
        // labelConcCorrBlack
        // 
        resources.ApplyResources(this.labelConcCorrBlack, "labelConcCorrBlack");
        this.labelConcCorrBlack.Name = "labelConcCorrBlack";
        // 
        // radioGroupBinderOpaque
        // 
        resources.ApplyResources(this.radioGroupBinderOpaque, "radioGroupBinderOpaque");
        this.radioGroupBinderOpaque.Name = "radioGroupBinderOpaque";
        this.radioGroupBinderOpaque.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupBinderOpaque.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupBinderOpaque.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupBinderOpaque.Properties.Columns = 2;
        this.radioGroupBinderOpaque.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(),
        new DevExpress.XtraEditors.Controls.RadioGroupItem()});
        // 
        // labelScattering
        // 
        resources.ApplyResources(this.labelScattering, "labelScattering");
        this.labelScattering.Name = "labelScattering";
        // 
        // labelBinderOpaque
        // 
        resources.ApplyResources(this.labelBinderOpaque, "labelBinderOpaque");
        this.labelBinderOpaque.Name = "labelBinderOpaque";
        // 
        // radioGroupScattering
        // 
        resources.ApplyResources(this.radioGroupScattering, "radioGroupScattering");
        this.radioGroupScattering.Name = "radioGroupScattering";
        this.radioGroupScattering.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupScattering.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupScattering.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupScattering.Properties.Columns = 2;
        this.radioGroupScattering.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(),
        new DevExpress.XtraEditors.Controls.RadioGroupItem()});
        // 
        // radioGroupConcCorr
        // 
        resources.ApplyResources(this.radioGroupConcCorr, "radioGroupConcCorr");
        this.radioGroupConcCorr.Name = "radioGroupConcCorr";
        this.radioGroupConcCorr.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupConcCorr.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupConcCorr.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupConcCorr.Properties.Columns = 2;
        this.radioGroupConcCorr.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(),
        new DevExpress.XtraEditors.Controls.RadioGroupItem()});
        // 
        // labelConcCorr
        // 
        resources.ApplyResources(this.labelConcCorr, "labelConcCorr");
        this.labelConcCorr.Name = "labelConcCorr";
        // 
        // labelInkInputType
        // 
        resources.ApplyResources(this.labelInkInputType, "labelInkInputType");
        this.labelInkInputType.Name = "labelInkInputType";
        // 
        // selectionBoxInkInputType
        // 
        resources.ApplyResources(this.selectionBoxInkInputType, "selectionBoxInkInputType");
        this.selectionBoxInkInputType.Name = "selectionBoxInkInputType";
        this.selectionBoxInkInputType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("selectionBoxInkInputType.Properties.Buttons"))))});
        this.selectionBoxInkInputType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.selectionBoxInkInputType.SelectedIndexChanged += new System.EventHandler(this.cboxInkDisplayType_SelectedIndexChanged);
        this.selectionBoxInkInputType.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.cboxInkDisplayType_EditValueChanging);
        // 
        // groupBoxModel
        // 
        this.groupBoxModel.Controls.Add(this.checkEdit128Flux);
        this.groupBoxModel.Controls.Add(this.checkEdit32Flux);
        this.groupBoxModel.Controls.Add(this.checkEdit16Flux);
        this.groupBoxModel.Controls.Add(this.checkEdit6Flux);
        resources.ApplyResources(this.groupBoxModel, "groupBoxModel");
        this.groupBoxModel.Name = "groupBoxModel";
        // 
        // checkEdit128Flux
        // 
        resources.ApplyResources(this.checkEdit128Flux, "checkEdit128Flux");
        this.checkEdit128Flux.Name = "checkEdit128Flux";
        this.checkEdit128Flux.Properties.Caption = resources.GetString("checkEdit128Flux.Properties.Caption");
        this.checkEdit128Flux.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEdit128Flux.Properties.RadioGroupIndex = 5;
        this.checkEdit128Flux.TabStop = false;
        this.checkEdit128Flux.CheckedChanged += new System.EventHandler(this.radioGroupModel_SelectedIndexChanged);
        // 
        // checkEdit32Flux
        // 
        resources.ApplyResources(this.checkEdit32Flux, "checkEdit32Flux");
        this.checkEdit32Flux.Name = "checkEdit32Flux";
        this.checkEdit32Flux.Properties.Caption = resources.GetString("checkEdit32Flux.Properties.Caption");
        this.checkEdit32Flux.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEdit32Flux.Properties.RadioGroupIndex = 5;
        this.checkEdit32Flux.TabStop = false;
        this.checkEdit32Flux.CheckedChanged += new System.EventHandler(this.radioGroupModel_SelectedIndexChanged);
        // 
        // checkEdit16Flux
        // 
        resources.ApplyResources(this.checkEdit16Flux, "checkEdit16Flux");
        this.checkEdit16Flux.Name = "checkEdit16Flux";
        this.checkEdit16Flux.Properties.Caption = resources.GetString("checkEdit16Flux.Properties.Caption");
        this.checkEdit16Flux.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEdit16Flux.Properties.RadioGroupIndex = 5;
        this.checkEdit16Flux.TabStop = false;
        this.checkEdit16Flux.CheckedChanged += new System.EventHandler(this.radioGroupModel_SelectedIndexChanged);
        // 
        // checkEdit6Flux
        // 
        resources.ApplyResources(this.checkEdit6Flux, "checkEdit6Flux");
        this.checkEdit6Flux.Name = "checkEdit6Flux";
        this.checkEdit6Flux.Properties.Caption = resources.GetString("checkEdit6Flux.Properties.Caption");
        this.checkEdit6Flux.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
        this.checkEdit6Flux.Properties.RadioGroupIndex = 5;
        this.checkEdit6Flux.CheckedChanged += new System.EventHandler(this.radioGroupModel_SelectedIndexChanged);
        // 
        // labelUnit
        // 
        resources.ApplyResources(this.labelUnit, "labelUnit");
        this.labelUnit.Name = "labelUnit";
        // 
        // cboxFormulationType
        // 
        resources.ApplyResources(this.cboxFormulationType, "cboxFormulationType");
        this.cboxFormulationType.Name = "cboxFormulationType";
        this.cboxFormulationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cboxFormulationType.Properties.Buttons"))))});
        this.cboxFormulationType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.cboxFormulationType.SelectedIndexChanged += new System.EventHandler(this.cboxFormulationType_SelectedIndexChanged);
        // 
        // labelSubstrateForMeasurement
        // 
        resources.ApplyResources(this.labelSubstrateForMeasurement, "labelSubstrateForMeasurement");
        this.labelSubstrateForMeasurement.Name = "labelSubstrateForMeasurement";
        // 
        // textSubstrateForMeasurement
        // 
        this.textSubstrateForMeasurement.Appearance.ForeColor = System.Drawing.Color.Blue;
        this.textSubstrateForMeasurement.Appearance.Options.UseForeColor = true;
        resources.ApplyResources(this.textSubstrateForMeasurement, "textSubstrateForMeasurement");
        this.textSubstrateForMeasurement.Name = "textSubstrateForMeasurement";
        this.textSubstrateForMeasurement.UseMnemonic = false;
        // 
        // groupBoxCalculationMode
        // 
        this.groupBoxCalculationMode.Controls.Add(this.radioGroupRefinement);
        resources.ApplyResources(this.groupBoxCalculationMode, "groupBoxCalculationMode");
        this.groupBoxCalculationMode.Name = "groupBoxCalculationMode";
        // 
        // radioGroupRefinement
        // 
        resources.ApplyResources(this.radioGroupRefinement, "radioGroupRefinement");
        this.radioGroupRefinement.Name = "radioGroupRefinement";
        this.radioGroupRefinement.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
        this.radioGroupRefinement.Properties.Appearance.Options.UseBackColor = true;
        this.radioGroupRefinement.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupRefinement.Properties.Columns = 2;
        this.radioGroupRefinement.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRefinement.Properties.Items"), resources.GetString("radioGroupRefinement.Properties.Items1")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRefinement.Properties.Items2"), resources.GetString("radioGroupRefinement.Properties.Items3")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupRefinement.Properties.Items4"), resources.GetString("radioGroupRefinement.Properties.Items5"))});
        // 
        // gridControlRecipes
        // 
        resources.ApplyResources(this.gridControlRecipes, "gridControlRecipes");
        this.gridControlRecipes.MainView = this.gridViewRecipes;
        this.gridControlRecipes.MenuManager = this.barManager;
        this.gridControlRecipes.Name = "gridControlRecipes";
        this.gridControlRecipes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.checkEditSelected,
        this.checkEditShowSpectrum});
        this.gridControlRecipes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gridViewRecipes});
        // 
        // gridViewRecipes
        // 
        this.gridViewRecipes.Appearance.HeaderPanel.Options.UseTextOptions = true;
        this.gridViewRecipes.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
        this.gridViewRecipes.ColumnPanelRowHeight = 32;
        this.gridViewRecipes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        this.colRef1,
        this.colRef2,
        this.colSelected,
        this.colRememberedSelected,
        this.colName,
        this.colThickness,
        this.colTopcoat,
        this.colViscosity,
        this.colBinder,
        this.colColorant,
        this.colWhite,
        this.colBlack,
        this.colAdditionalIngredient1,
        this.colAdditionalIngredient2,
        this.colBackingName});
        UnselectedHighlighting.Appearance.BackColor = System.Drawing.SystemColors.InactiveBorder;
        UnselectedHighlighting.Appearance.Options.UseBackColor = true;
        UnselectedHighlighting.ApplyToRow = true;
        UnselectedHighlighting.Column = this.colRememberedSelected;
        UnselectedHighlighting.Condition = DevExpress.XtraGrid.FormatConditionEnum.Equal;
        UnselectedHighlighting.Value1 = false;
        this.gridViewRecipes.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
        UnselectedHighlighting});
        this.gridViewRecipes.GridControl = this.gridControlRecipes;
        resources.ApplyResources(this.gridViewRecipes, "gridViewRecipes");
        this.gridViewRecipes.Name = "gridViewRecipes";
        this.gridViewRecipes.OptionsBehavior.ImmediateUpdateRowPosition = false;
        this.gridViewRecipes.OptionsCustomization.AllowFilter = false;
        this.gridViewRecipes.OptionsCustomization.AllowGroup = false;
        this.gridViewRecipes.OptionsDetail.AllowZoomDetail = false;
        this.gridViewRecipes.OptionsDetail.EnableMasterViewMode = false;
        this.gridViewRecipes.OptionsDetail.SmartDetailExpand = false;
        this.gridViewRecipes.OptionsSelection.MultiSelect = true;
        this.gridViewRecipes.OptionsView.ShowFooter = true;
        this.gridViewRecipes.OptionsView.ShowGroupPanel = false;
        this.gridViewRecipes.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
        new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colName, DevExpress.Data.ColumnSortOrder.Ascending)});
        this.gridViewRecipes.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
        this.gridViewRecipes.CustomDrawFooterCell += new DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventHandler(this.gridViewRecipes_CustomDrawFooterCell);
        this.gridViewRecipes.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.gridViewRecipes_CalculateAverageColourDifferences);
        this.gridViewRecipes.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewRecipes_SelectionChanged);
        this.gridViewRecipes.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.gridViewRecipes_InitNewRow);
        this.gridViewRecipes.HiddenEditor += new System.EventHandler(this.gridViewRecipes_HiddenEditor);
        this.gridViewRecipes.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewRecipes_FocusedRowChanged);
        this.gridViewRecipes.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridViewRecipes_InvalidRowException);
        this.gridViewRecipes.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridViewRecipes_ValidateRow);
        this.gridViewRecipes.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewIngredient_MouseMove);
        this.gridViewRecipes.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridViewRecipes_ValidatingEditor);
        this.gridViewRecipes.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.gridViewRecipes_InvalidValueException);
        // 
        // colRef1
        // 
        this.colRef1.FieldName = "Ref1";
        this.colRef1.MinWidth = 40;
        this.colRef1.Name = "colRef1";
        this.colRef1.OptionsColumn.AllowEdit = false;
        this.colRef1.OptionsColumn.AllowFocus = false;
        this.colRef1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colRef1.OptionsColumn.AllowMove = false;
        this.colRef1.OptionsColumn.AllowSize = false;
        this.colRef1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colRef1.OptionsColumn.FixedWidth = true;
        this.colRef1.OptionsColumn.ReadOnly = true;
        this.colRef1.OptionsColumn.ShowInCustomizationForm = false;
        this.colRef1.OptionsFilter.AllowFilter = false;
        resources.ApplyResources(this.colRef1, "colRef1");
        // 
        // colRef2
        // 
        this.colRef2.FieldName = "Ref2";
        this.colRef2.MinWidth = 40;
        this.colRef2.Name = "colRef2";
        this.colRef2.OptionsColumn.AllowEdit = false;
        this.colRef2.OptionsColumn.AllowFocus = false;
        this.colRef2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colRef2.OptionsColumn.AllowMove = false;
        this.colRef2.OptionsColumn.AllowSize = false;
        this.colRef2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colRef2.OptionsColumn.FixedWidth = true;
        this.colRef2.OptionsColumn.ReadOnly = true;
        this.colRef2.OptionsColumn.ShowInCustomizationForm = false;
        this.colRef2.OptionsFilter.AllowFilter = false;
        resources.ApplyResources(this.colRef2, "colRef2");
        // 
        // colSelected
        // 
        this.colSelected.ColumnEdit = this.checkEditSelected;
        this.colSelected.FieldName = "SelectedCalibration";
        this.colSelected.Name = "colSelected";
        this.colSelected.OptionsColumn.AllowSize = false;
        this.colSelected.OptionsColumn.FixedWidth = true;
        this.colSelected.OptionsColumn.ShowInCustomizationForm = false;
        resources.ApplyResources(this.colSelected, "colSelected");
        // 
        // checkEditSelected
        // 
        resources.ApplyResources(this.checkEditSelected, "checkEditSelected");
        this.checkEditSelected.Name = "checkEditSelected";
        this.checkEditSelected.EditValueChanged += new System.EventHandler(this.checkEditSelected_EditValueChanged);
        // 
        // colRememberedSelected
        // 
        this.colRememberedSelected.FieldName = "RememberedSelectedCalibration";
        this.colRememberedSelected.Name = "colRememberedSelected";
        this.colRememberedSelected.OptionsColumn.AllowEdit = false;
        this.colRememberedSelected.OptionsColumn.AllowFocus = false;
        this.colRememberedSelected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colRememberedSelected.OptionsColumn.AllowIncrementalSearch = false;
        this.colRememberedSelected.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
        this.colRememberedSelected.OptionsColumn.AllowMove = false;
        this.colRememberedSelected.OptionsColumn.AllowSize = false;
        this.colRememberedSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colRememberedSelected.OptionsColumn.FixedWidth = true;
        this.colRememberedSelected.OptionsColumn.ReadOnly = true;
        this.colRememberedSelected.OptionsColumn.ShowCaption = false;
        this.colRememberedSelected.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colThickness
        // 
        this.colThickness.AppearanceHeader.Options.UseTextOptions = true;
        this.colThickness.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
        resources.ApplyResources(this.colThickness, "colThickness");
        this.colThickness.DisplayFormat.FormatString = "########0.###";
        this.colThickness.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colThickness.FieldName = "ThicknessU";
        this.colThickness.Name = "colThickness";
        // 
        // colTopcoat
        // 
        resources.ApplyResources(this.colTopcoat, "colTopcoat");
        this.colTopcoat.DisplayFormat.FormatString = "########0.###";
        this.colTopcoat.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colTopcoat.FieldName = "TopcoatU";
        this.colTopcoat.Name = "colTopcoat";
        this.colTopcoat.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colTopcoat.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colViscosity
        // 
        resources.ApplyResources(this.colViscosity, "colViscosity");
        this.colViscosity.DisplayFormat.FormatString = "########0.#";
        this.colViscosity.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colViscosity.FieldName = "Viscosity";
        this.colViscosity.Name = "colViscosity";
        this.colViscosity.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        this.colViscosity.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colBinder
        // 
        resources.ApplyResources(this.colBinder, "colBinder");
        this.colBinder.DisplayFormat.FormatString = "########0.###";
        this.colBinder.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colBinder.FieldName = "Binder";
        this.colBinder.Name = "colBinder";
        this.colBinder.OptionsColumn.AllowEdit = false;
        this.colBinder.OptionsColumn.AllowFocus = false;
        this.colBinder.OptionsColumn.ReadOnly = true;
        // 
        // colColorant
        // 
        resources.ApplyResources(this.colColorant, "colColorant");
        this.colColorant.DisplayFormat.FormatString = "########0.###";
        this.colColorant.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colColorant.FieldName = "Colorant";
        this.colColorant.Name = "colColorant";
        // 
        // colWhite
        // 
        resources.ApplyResources(this.colWhite, "colWhite");
        this.colWhite.DisplayFormat.FormatString = "########0.###";
        this.colWhite.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colWhite.FieldName = "White";
        this.colWhite.Name = "colWhite";
        // 
        // colBlack
        // 
        resources.ApplyResources(this.colBlack, "colBlack");
        this.colBlack.DisplayFormat.FormatString = "########0.###";
        this.colBlack.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colBlack.FieldName = "Black";
        this.colBlack.Name = "colBlack";
        // 
        // colAdditionalIngredient1
        // 
        resources.ApplyResources(this.colAdditionalIngredient1, "colAdditionalIngredient1");
        this.colAdditionalIngredient1.DisplayFormat.FormatString = "########0.###";
        this.colAdditionalIngredient1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colAdditionalIngredient1.FieldName = "AdditionalIngredient1";
        this.colAdditionalIngredient1.Name = "colAdditionalIngredient1";
        // 
        // colAdditionalIngredient2
        // 
        resources.ApplyResources(this.colAdditionalIngredient2, "colAdditionalIngredient2");
        this.colAdditionalIngredient2.DisplayFormat.FormatString = "########0.###";
        this.colAdditionalIngredient2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.colAdditionalIngredient2.FieldName = "AdditionalIngredient2";
        this.colAdditionalIngredient2.Name = "colAdditionalIngredient2";
        // 
        // colBackingName
        // 
        resources.ApplyResources(this.colBackingName, "colBackingName");
        this.colBackingName.FieldName = "BackingName";
        this.colBackingName.Name = "colBackingName";
        this.colBackingName.OptionsColumn.AllowEdit = false;
        this.colBackingName.OptionsColumn.AllowFocus = false;
        this.colBackingName.OptionsColumn.ReadOnly = true;
        // 
        // barManager
        // 
        this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
        this.barMenu,
        this.barSamples,
        this.barOpticalData,
        this.barSave});
        this.barManager.Controller = this.barAndDockingController;
        this.barManager.DockControls.Add(this.barDockControlTop);
        this.barManager.DockControls.Add(this.barDockControlBottom);
        this.barManager.DockControls.Add(this.barDockControlLeft);
        this.barManager.DockControls.Add(this.barDockControlRight);
        this.barManager.Form = this;
        this.barManager.Images = this.imageListButtons;
        this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
        this.menuEdit,
        this.menuOpticalData,
        this.btnCalculate,
        this.btnEditNew,
        this.btnEditDelete,
        this.btnAddIngredient,
        this.menuBacking,
        this.btnSelectBacking,
        this.btnIncludeAll,
        this.btnIncludeNone,
        this.btnSelectAll,
        this.btnDeselectAll,
        this.btnEditSubstrate,
        this.barButtonItem3,
        this.barSubItem1,
        this.barEditItem1,
        this.btnSave,
        this.btnButtonSave});
        this.barManager.MainMenu = this.barMenu;
        this.barManager.MaxItemId = 55;
        this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.repositoryItemTextEdit1});
        // 
        // barMenu
        // 
        this.barMenu.BarName = "Menu Bar";
        this.barMenu.DockCol = 0;
        this.barMenu.DockRow = 0;
        this.barMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        this.barMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.menuEdit),
        new DevExpress.XtraBars.LinkPersistInfo(this.menuOpticalData),
        new DevExpress.XtraBars.LinkPersistInfo(this.menuBacking)});
        this.barMenu.OptionsBar.AllowQuickCustomization = false;
        this.barMenu.OptionsBar.DisableClose = true;
        this.barMenu.OptionsBar.DisableCustomization = true;
        this.barMenu.OptionsBar.DrawDragBorder = false;
        this.barMenu.OptionsBar.MultiLine = true;
        this.barMenu.OptionsBar.UseWholeRow = true;
        resources.ApplyResources(this.barMenu, "barMenu");
        // 
        // menuEdit
        // 
        resources.ApplyResources(this.menuEdit, "menuEdit");
        this.menuEdit.Id = 1;
        this.menuEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.btnEditNew),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnAddIngredient),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnSelectAll, true),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnDeselectAll),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnButtonSave)});
        this.menuEdit.Name = "menuEdit";
        // 
        // btnEditNew
        // 
        resources.ApplyResources(this.btnEditNew, "btnEditNew");
        this.btnEditNew.Id = 6;
        this.btnEditNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnEditNew.ImageOptions.ImageIndex")));
        this.btnEditNew.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
        this.btnEditNew.Name = "btnEditNew";
        this.btnEditNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditNew_ItemClick);
        // 
        // btnAddIngredient
        // 
        resources.ApplyResources(this.btnAddIngredient, "btnAddIngredient");
        this.btnAddIngredient.Id = 18;
        this.btnAddIngredient.Name = "btnAddIngredient";
        this.btnAddIngredient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddIngredient_ItemClick);
        // 
        // btnSelectAll
        // 
        resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
        this.btnSelectAll.Id = 26;
        this.btnSelectAll.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A));
        this.btnSelectAll.Name = "btnSelectAll";
        this.btnSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSelectAll_ItemClick);
        // 
        // btnDeselectAll
        // 
        resources.ApplyResources(this.btnDeselectAll, "btnDeselectAll");
        this.btnDeselectAll.Id = 27;
        this.btnDeselectAll.Name = "btnDeselectAll";
        this.btnDeselectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeselectAll_ItemClick);
        // 
        // btnButtonSave
        // 
        resources.ApplyResources(this.btnButtonSave, "btnButtonSave");
        this.btnButtonSave.Id = 54;
        this.btnButtonSave.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnButtonSave.ImageOptions.ImageIndex")));
        this.btnButtonSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
        this.btnButtonSave.Name = "btnButtonSave";
        this.btnButtonSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSave_ItemClick);
        // 
        // menuOpticalData
        // 
        resources.ApplyResources(this.menuOpticalData, "menuOpticalData");
        this.menuOpticalData.Id = 3;
        this.menuOpticalData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.btnIncludeAll),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnIncludeNone),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnCalculate, true)});
        this.menuOpticalData.Name = "menuOpticalData";
        // 
        // btnIncludeAll
        // 
        resources.ApplyResources(this.btnIncludeAll, "btnIncludeAll");
        this.btnIncludeAll.Id = 24;
        this.btnIncludeAll.Name = "btnIncludeAll";
        this.btnIncludeAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnIncludeAll_ItemClick);
        // 
        // btnIncludeNone
        // 
        resources.ApplyResources(this.btnIncludeNone, "btnIncludeNone");
        this.btnIncludeNone.Id = 25;
        this.btnIncludeNone.Name = "btnIncludeNone";
        this.btnIncludeNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnIncludeNone_ItemClick);
        // 
        // btnCalculate
        // 
        resources.ApplyResources(this.btnCalculate, "btnCalculate");
        this.btnCalculate.Id = 5;
        this.btnCalculate.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCalculate.ImageOptions.ImageIndex")));
        this.btnCalculate.Name = "btnCalculate";
        this.btnCalculate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOpticalDataCalculate_ItemClick);
        // 
        // menuBacking
        // 
        resources.ApplyResources(this.menuBacking, "menuBacking");
        this.menuBacking.Id = 20;
        this.menuBacking.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.btnSelectBacking),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnEditSubstrate)});
        this.menuBacking.Name = "menuBacking";
        // 
        // btnSelectBacking
        // 
        resources.ApplyResources(this.btnSelectBacking, "btnSelectBacking");
        this.btnSelectBacking.Id = 21;
        this.btnSelectBacking.Name = "btnSelectBacking";
        this.btnSelectBacking.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSelectBacking_ItemClick);
        // 
        // btnEditSubstrate
        // 
        resources.ApplyResources(this.btnEditSubstrate, "btnEditSubstrate");
        this.btnEditSubstrate.Id = 49;
        this.btnEditSubstrate.Name = "btnEditSubstrate";
        this.btnEditSubstrate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditSubstrate_ItemClick);
        // 
        // barSamples
        // 
        this.barSamples.BarName = "Samples";
        this.barSamples.DockCol = 0;
        this.barSamples.DockRow = 1;
        this.barSamples.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        this.barSamples.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnEditNew, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnEditDelete, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu)});
        this.barSamples.OptionsBar.AllowQuickCustomization = false;
        this.barSamples.OptionsBar.DisableClose = true;
        this.barSamples.OptionsBar.DisableCustomization = true;
        this.barSamples.OptionsBar.DrawDragBorder = false;
        resources.ApplyResources(this.barSamples, "barSamples");
        // 
        // btnEditDelete
        // 
        resources.ApplyResources(this.btnEditDelete, "btnEditDelete");
        this.btnEditDelete.Id = 8;
        this.btnEditDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnEditDelete.ImageOptions.ImageIndex")));
        this.btnEditDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete));
        this.btnEditDelete.Name = "btnEditDelete";
        this.btnEditDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditDelete_ItemClick);
        // 
        // barOpticalData
        // 
        this.barOpticalData.BarName = "Optical Data";
        this.barOpticalData.DockCol = 1;
        this.barOpticalData.DockRow = 1;
        this.barOpticalData.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        this.barOpticalData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnCalculate, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu)});
        this.barOpticalData.OptionsBar.AllowQuickCustomization = false;
        this.barOpticalData.OptionsBar.DisableClose = true;
        this.barOpticalData.OptionsBar.DisableCustomization = true;
        this.barOpticalData.OptionsBar.DrawDragBorder = false;
        resources.ApplyResources(this.barOpticalData, "barOpticalData");
        // 
        // barSave
        // 
        this.barSave.BarName = "Save";
        this.barSave.DockCol = 2;
        this.barSave.DockRow = 1;
        this.barSave.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        this.barSave.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.btnSave, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu)});
        this.barSave.Offset = 187;
        this.barSave.OptionsBar.AllowQuickCustomization = false;
        this.barSave.OptionsBar.DisableClose = true;
        this.barSave.OptionsBar.DisableCustomization = true;
        this.barSave.OptionsBar.DrawDragBorder = false;
        resources.ApplyResources(this.barSave, "barSave");
        // 
        // btnSave
        // 
        resources.ApplyResources(this.btnSave, "btnSave");
        this.btnSave.Id = 53;
        this.btnSave.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnSave.ImageOptions.ImageIndex")));
        this.btnSave.Name = "btnSave";
        this.btnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSave_ItemClick);
        // 
        // barAndDockingController
        // 
        this.barAndDockingController.PropertiesBar.AllowLinkLighting = false;
        // 
        // barDockControlTop
        // 
        this.barDockControlTop.CausesValidation = false;
        resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
        this.barDockControlTop.Manager = this.barManager;
        // 
        // barDockControlBottom
        // 
        this.barDockControlBottom.CausesValidation = false;
        resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
        this.barDockControlBottom.Manager = this.barManager;
        // 
        // barDockControlLeft
        // 
        this.barDockControlLeft.CausesValidation = false;
        resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
        this.barDockControlLeft.Manager = this.barManager;
        // 
        // barDockControlRight
        // 
        this.barDockControlRight.CausesValidation = false;
        resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
        this.barDockControlRight.Manager = this.barManager;
        // 
        // imageListButtons
        // 
        this.imageListButtons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
        this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // barButtonItem3
        // 
        resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
        this.barButtonItem3.Id = 50;
        this.barButtonItem3.Name = "barButtonItem3";
        // 
        // barSubItem1
        // 
        resources.ApplyResources(this.barSubItem1, "barSubItem1");
        this.barSubItem1.Id = 51;
        this.barSubItem1.Name = "barSubItem1";
        // 
        // barEditItem1
        // 
        resources.ApplyResources(this.barEditItem1, "barEditItem1");
        this.barEditItem1.Edit = this.repositoryItemTextEdit1;
        this.barEditItem1.Id = 52;
        this.barEditItem1.Name = "barEditItem1";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // checkEditShowSpectrum
        // 
        resources.ApplyResources(this.checkEditShowSpectrum, "checkEditShowSpectrum");
        this.checkEditShowSpectrum.Name = "checkEditShowSpectrum";
        // 
        // panelControlButtons
        // 
        this.panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlButtons.Controls.Add(this.buttonEditSubstrate);
        this.panelControlButtons.Controls.Add(this.buttonSaveAsRecipe);
        this.panelControlButtons.Controls.Add(this.buttonEdit);
        this.panelControlButtons.Controls.Add(this.buttonCopy);
        this.panelControlButtons.Controls.Add(this.buttonManual);
        this.panelControlButtons.Controls.Add(this.buttonMeasure);
        resources.ApplyResources(this.panelControlButtons, "panelControlButtons");
        this.panelControlButtons.Name = "panelControlButtons";
        // 
        // buttonEditSubstrate
        // 
        resources.ApplyResources(this.buttonEditSubstrate, "buttonEditSubstrate");
        this.buttonEditSubstrate.Name = "buttonEditSubstrate";
        this.buttonEditSubstrate.Click += new System.EventHandler(this.buttonEditSubstrate_Click);
        // 
        // buttonSaveAsRecipe
        // 
        resources.ApplyResources(this.buttonSaveAsRecipe, "buttonSaveAsRecipe");
        this.buttonSaveAsRecipe.Name = "buttonSaveAsRecipe";
        this.buttonSaveAsRecipe.Click += new System.EventHandler(this.OnColumnSave);
        // 
        // buttonEdit
        // 
        resources.ApplyResources(this.buttonEdit, "buttonEdit");
        this.buttonEdit.Name = "buttonEdit";
        this.buttonEdit.Click += new System.EventHandler(this.OnColumnEdit);
        // 
        // buttonCopy
        // 
        resources.ApplyResources(this.buttonCopy, "buttonCopy");
        this.buttonCopy.Name = "buttonCopy";
        this.buttonCopy.Click += new System.EventHandler(this.OnColumnCopy);
        // 
        // buttonManual
        // 
        resources.ApplyResources(this.buttonManual, "buttonManual");
        this.buttonManual.Name = "buttonManual";
        this.buttonManual.Click += new System.EventHandler(this.OnColumnManual);
        // 
        // buttonMeasure
        // 
        resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
        this.buttonMeasure.Name = "buttonMeasure";
        this.buttonMeasure.Click += new System.EventHandler(this.OnColumnMeasure);
        // 
        // popupMenu
        // 
        this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
        new DevExpress.XtraBars.LinkPersistInfo(this.btnEditNew),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnEditDelete),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnSelectAll, true),
        new DevExpress.XtraBars.LinkPersistInfo(this.btnDeselectAll)});
        this.popupMenu.Manager = this.barManager;
        this.popupMenu.Name = "popupMenu";
        // 
        // barButtonItem1
        // 
        this.barButtonItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
        resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
        this.barButtonItem1.CloseSubMenuOnClickMode = DevExpress.Utils.DefaultBoolean.False;
        this.barButtonItem1.Down = true;
        this.barButtonItem1.Id = 34;
        this.barButtonItem1.Name = "barButtonItem1";
        // 
        // barButtonItem2
        // 
        this.barButtonItem2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
        resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
        this.barButtonItem2.CloseSubMenuOnClickMode = DevExpress.Utils.DefaultBoolean.False;
        this.barButtonItem2.Down = true;
        this.barButtonItem2.Id = 34;
        this.barButtonItem2.Name = "barButtonItem2";
        // 
        // barButtonItem4
        // 
        resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
        this.barButtonItem4.Id = 53;
        this.barButtonItem4.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem4.ImageOptions.ImageIndex")));
        this.barButtonItem4.Name = "barButtonItem4";
        // 
        // osProgress
        //
        resources.ApplyResources(this.osProgress, "osProgress");
        this.osProgress.Name = "osProgress";
        this.osProgress.Position = 0;
        this.osProgress.ProgressBoxStyle = Selratia.Controls.InfiniteProgressbar.OSProgress.OSProgressBoxStyleConstants.osOpaque;
        this.osProgress.ProgressStyle = Selratia.Controls.InfiniteProgressbar.OSProgress.OSProgressStyleConstants.osContinuous;
        this.helpProvider1.SetShowHelp(this.osProgress, ((bool)(resources.GetObject("osProgress.ShowHelp"))));
        // 
        // EditCalibrationSamplesForm
        // 
        this.Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.osProgress);
        this.Controls.Add(this.splitContainerControlOverall);
        this.Controls.Add(this.barDockControlLeft);
        this.Controls.Add(this.barDockControlRight);
        this.Controls.Add(this.barDockControlBottom);
        this.Controls.Add(this.barDockControlTop);
        this.Name = "EditCalibrationSamplesForm";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditCalibrationSamplesForm_Closing);
        this.Load += new System.EventHandler(this.EditCalibrationSamplesForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics.Panel1)).EndInit();
        this.splitContainerControlGraphics.Panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics.Panel2)).EndInit();
        this.splitContainerControlGraphics.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlGraphics)).EndInit();
        this.splitContainerControlGraphics.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabChart1)).EndInit();
        this.xtraTabChart1.ResumeLayout(false);
        this.xtraTabPageSpectrum1.ResumeLayout(false);
        this.xtraTabPageOpticalData1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabChart2)).EndInit();
        this.xtraTabChart2.ResumeLayout(false);
        this.xtraTabPageSpectrum2.ResumeLayout(false);
        this.xtraTabPageOpticalData2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall.Panel1)).EndInit();
        this.splitContainerControlOverall.Panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall.Panel2)).EndInit();
        this.splitContainerControlOverall.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlOverall)).EndInit();
        this.splitContainerControlOverall.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelHeader)).EndInit();
        this.panelHeader.ResumeLayout(false);
        this.panelHeader.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxWeightVolume)).EndInit();
        this.groupBoxWeightVolume.ResumeLayout(false);
        this.groupBoxWeightVolume.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupWeightVolume.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalculationParameters)).EndInit();
        this.groupBoxCalculationParameters.ResumeLayout(false);
        this.groupBoxCalculationParameters.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinEditRefractiveIndex.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupRefractiveIndex.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupConcCorrBlack.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupBinderOpaque.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupScattering.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupConcCorr.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.selectionBoxInkInputType.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxModel)).EndInit();
        this.groupBoxModel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit128Flux.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit32Flux.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit16Flux.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEdit6Flux.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cboxFormulationType.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupBoxCalculationMode)).EndInit();
        this.groupBoxCalculationMode.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupRefinement.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridControlRecipes)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridViewRecipes)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditSelected)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowSpectrum)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).EndInit();
        this.panelControlButtons.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
