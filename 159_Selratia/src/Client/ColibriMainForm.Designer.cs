namespace Selratia.Client
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Selratia.Controls.UI;

    using DevExpress.Data;
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors.Repository;

#pragma warning disable S2094 // Classes should not be empty
    public partial class ColibriMainForm : RootForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColibriMainForm));
            this.mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barMainMenu = new DevExpress.XtraBars.Bar();
            this.btnFile = new DevExpress.XtraBars.BarSubItem();
            this.menuItemConnect = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExit = new DevExpress.XtraBars.BarButtonItem();
            this.barSubitemShortcut = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemStandard = new DevExpress.XtraBars.BarSubItem();
            this.buttonNewMasterStandard = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewStandardFromTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.buttonNewMeasurement = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditStandards = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewStandardTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditStandardTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewStandardReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditStandardReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewAdvancedStandardReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditAdvancedStandardReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemRecipe = new DevExpress.XtraBars.BarSubItem();
            this.menuItemNewRecipeFromDefault = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewRecipeFromTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSearchRecipe = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCorrectRecipe = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalRecipeTalmevia = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalRecipeLanletix = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewColormatchTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditColormatchTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNewProductTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditProductTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewRecipeReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditRecipeReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewAdvancedRecipeReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditAdvancedRecipeReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemQC = new DevExpress.XtraBars.BarSubItem();
            this.menuItemNewQCJob = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewQCJobFromTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditQCJob = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOpenExternalQCJob = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemQCReport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalQCTalmevia = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalQCDravavo = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewQCTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditQCTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewJobReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditJobReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewAdvancedJobReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditAdvancedJobReportTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemSubstrate = new DevExpress.XtraBars.BarSubItem();
            this.menuItemNewSubstrate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditSubstrate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewCalibrationSubstrate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditCalibrationSubstrate = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemTinting = new DevExpress.XtraBars.BarSubItem();
            this.menuItemTinting = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemManualDispense = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDispenserMaintenance = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemNewCan = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditCan = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemTintLabelPrinter = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSelectDispenser = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDispenserDisplaySettings = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemTintUserGroupForPriceCalc = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemTintProdRecipeSaveOptions = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemTools = new DevExpress.XtraBars.BarSubItem();
            this.menuItemBrowseWorkingDB = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemBatchRecipeCalculation = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemBatchRecipeUpdate = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemProductTemplateCalculation = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemBatchCalculationMonitor = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemGamutViewer = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemObjectViewer = new DevExpress.XtraBars.BarButtonItem();
            this.menuSubItemImportDatabase = new DevExpress.XtraBars.BarSubItem();
            this.menuItemAccuShade = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSelveRa = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemIsomatch = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemLargoMatch = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemLargoRFL = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemQTX = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCxF = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCxF21 = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCxF3 = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemLspImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemPropaletteImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDB = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemOBRANORecipeImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemPlasticolorImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCibaTextileImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemIfrxRecipeImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemBtrieveImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSAMImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemIMatchImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemSpectraMagicNXImport = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDalvoLinConverter = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemFileConversion = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMelvatiaExport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportTools = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemImportExport = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemAdministration = new DevExpress.XtraBars.BarSubItem();
            this.menuItemNewColorantSet = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditColorantSet = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCatalogAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.menuSubItemPermissions = new DevExpress.XtraBars.BarSubItem();
            this.menuItemUserAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemGroupAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemRoleAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDBAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemCreateDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditCosts = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditTintStrength = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemEditCustomProperties = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonEditIngredientCombiExcludeList = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditThicknessDefinition = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEditAniloxRoller = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemsettings = new DevExpress.XtraBars.BarSubItem();
            this.menuItemSpectrometerSettings = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDispenserMachine = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemBalanceSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemLanguage = new DevExpress.XtraBars.BarSubItem();
            this.barItemChangePassword = new DevExpress.XtraBars.BarButtonItem();
            this.barItemChangeDefaultGroup = new DevExpress.XtraBars.BarButtonItem();
            this.barItemResetUI = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemImportExportSettings = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemRecipeSearchConfig = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemPrintOptions = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemQcSettings = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemColorMatchSettings = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemDefaultStandardSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMenuShortcuts = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemSkin = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemDistributedRecipeCalculation = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItemDistributedRecipeCalculationEnabled = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemDistributedRecipeCalculationDisabled = new DevExpress.XtraBars.BarCheckItem();
            this.menuItemExternalRecipeConfigurationTalmevia = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalQCConfigurationTalmevia = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalQCConfigurationDravavo = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalRecipeConfigurationLanletix = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemExternalQCConfigurationIxrano = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCustomizeToolbars = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemConnection = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemWindow = new DevExpress.XtraBars.BarSubItem();
            this.menuItemCascade = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemTileHorizontally = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemTileVertically = new DevExpress.XtraBars.BarButtonItem();
            this.barMdiChildrenListItem = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.barSubItemHelp = new DevExpress.XtraBars.BarSubItem();
            this.menuItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemUpdateCheck = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemRegistration = new DevExpress.XtraBars.BarButtonItem();
            this.menuItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemTestNewQc = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemLanguagePacks = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemTest = new DevExpress.XtraBars.BarSubItem();
            this.barMainToolbar = new DevExpress.XtraBars.Bar();
            this.barItemSearchRecipe = new DevExpress.XtraBars.BarButtonItem();
            this.barItemNewRecipe = new DevExpress.XtraBars.BarButtonItem();
            this.barItemCorrectRecipe = new DevExpress.XtraBars.BarButtonItem();
            this.barItemTinting = new DevExpress.XtraBars.BarButtonItem();
            this.barItemQC = new DevExpress.XtraBars.BarButtonItem();
            this.barItemEditQC = new DevExpress.XtraBars.BarButtonItem();
            this.barItemBrowseWorkingDB = new DevExpress.XtraBars.BarButtonItem();
            this.barItemEditColorantSet = new DevExpress.XtraBars.BarButtonItem();
            this.barItemStandardAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.barItemCatalogAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.barItemConnect = new DevExpress.XtraBars.BarButtonItem();
            this.barStatusBar = new DevExpress.XtraBars.Bar();
            this.barButtonDatabaseCaption = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemDBConnection = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemUserIDCaption = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemUserID = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemDefaultGroup = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemUserGroup = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemTestVersionCaption = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemTestversion = new DevExpress.XtraBars.BarStaticItem();
            this.barButtonItemSpectrometer = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemSpectrometer = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemMemory = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemVersion = new DevExpress.XtraBars.BarStaticItem();
            this.barAndDockingControllerMain = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.mainMenubarDockControl = new DevExpress.XtraBars.BarDockControl();
            this.mainToolbarDockControl = new DevExpress.XtraBars.BarDockControl();
            this.mainStatusbarDockControl = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.timerMemoryUpdate = new System.Windows.Forms.Timer(this.components);
            this.styleController1 = new DevExpress.XtraEditors.StyleController(this.components);
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemEditIngredientVisibility = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.mainBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingControllerMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).BeginInit();
            this.SuspendLayout();
            //
            // repositoryItemPictureEdit1
            //
            this.repositoryItemPictureEdit1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemPictureEdit1.Appearance.Options.UseBackColor = true;
            this.repositoryItemPictureEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            this.repositoryItemPictureEdit1.ReadOnly = true;
            this.repositoryItemPictureEdit1.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            //
            // toolTipController
            //
            this.toolTipController.Appearance.Options.UseFont = true;
            this.toolTipController.AppearanceTitle.Options.UseFont = true;
            this.toolTipController.AutoPopDelay = 10000;
            this.toolTipController.InitialDelay = 300;
            this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            //
            // timerMemoryUpdate
            //
            this.timerMemoryUpdate.Enabled = true;
            this.timerMemoryUpdate.Interval = 5000;
            this.timerMemoryUpdate.Tick += new System.EventHandler(this.timerFreeMemUpdate_Tick);
            //
            // styleController1
            //
            this.styleController1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // barSubItem1
            // 
            resources.ApplyResources(this.barSubItem1, "barSubItem1");
            this.barSubItem1.Id = 290;
            this.barSubItem1.Name = "barSubItem1";
            //
            // barButtonItemEditIngredientVisibility
            // 
            this.barButtonItemEditIngredientVisibility.AllowDrawArrowInMenu = false;
            resources.ApplyResources(this.barButtonItemEditIngredientVisibility, "barButtonItemEditIngredientVisibility");
            this.barButtonItemEditIngredientVisibility.Id = 291;
            this.barButtonItemEditIngredientVisibility.Name = "barButtonItemEditIngredientVisibility";
            this.barButtonItemEditIngredientVisibility.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditIngredientVisibility_ItemClick);
            //
            // mainBarManager
            //
            this.mainBarManager.AllowQuickCustomization = false;
            this.mainBarManager.AllowShowToolbarsPopup = false;
            this.mainBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMainMenu,
            this.barMainToolbar,
            this.barStatusBar});
            this.mainBarManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories1"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories2"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories3"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories4"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories5"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories6"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories7"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories8"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories9"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("mainBarManager.Categories10"))),
        });
            this.mainBarManager.Controller = this.barAndDockingControllerMain;
            this.mainBarManager.DockControls.Add(this.mainMenubarDockControl);
            this.mainBarManager.DockControls.Add(this.mainToolbarDockControl);
            this.mainBarManager.DockControls.Add(this.mainStatusbarDockControl);
            this.mainBarManager.DockControls.Add(this.barDockControl4);
            this.mainBarManager.Form = this;
            this.mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnFile,
            this.menuItemExit,
            this.menuItemNewRecipeFromTemplate,
            this.barSubItemHelp,
            this.menuItemAbout,
            this.barItemNewRecipe,
            this.barSubItemsettings,
            this.menuItemSpectrometerSettings,
            this.barSubItemAdministration,
            this.menuItemBrowseWorkingDB,
            this.menuItemNewColorantSet,
            this.barSubItemWindow,
            this.menuItemCascade,
            this.menuItemTileHorizontally,
            this.menuItemTileVertically,
            this.barItemBrowseWorkingDB,
            this.barItemEditColorantSet,
            this.menuItemConnect,
            this.menuItemNewColormatchTemplate,
            this.menuItemEditColormatchTemplate,
            this.menuItemCorrectRecipe,
            this.menuItemNewQCJobFromTemplate,
            this.menuItemDBAdmin,
            this.menuItemUserAdmin,
            this.barSubItemTools,
            this.menuItemBatchRecipeCalculation,
            this.menuItemBatchRecipeUpdate,
            this.menuItemHelp,
            this.menuItemCatalogAdmin,
            this.barItemConnect,
            this.barItemCorrectRecipe,
            this.barItemQC,
            this.barItemEditQC,
            this.barItemCatalogAdmin,
            this.menuItemEditColorantSet,
            this.menuItemCreateDatabase,
            this.menuItemEditStandards,
            this.barItemStandardAdmin,
            this.barStaticItemDBConnection,
            this.barStaticItemUserID,
            this.barStaticItemTestversion,
            this.barStaticItemVersion,
            this.barButtonDatabaseCaption,
            this.barButtonItemUserIDCaption,
            this.barButtonItemTestVersionCaption,
            this.menuItemSearchRecipe,
            this.barItemSearchRecipe,
            this.barItemTinting,
            this.menuItemTinting,
            this.menuItemRecipeSearchConfig,
            this.menuItemGroupAdmin,
            this.menuItemRegistration,
            this.menuSubItemImportDatabase,
            this.menuItemAccuShade,
            this.menuItemRoleAdmin,
            this.barItemChangePassword,
            this.menuSubItemPermissions,
            this.barSubItemLanguage,
            this.menuItemIsomatch,
            this.menuItemEditCosts,
            this.menuItemEditTintStrength,
            this.barButtonItemDefaultGroup,
            this.barStaticItemUserGroup,
            this.barItemChangeDefaultGroup,
            this.menuItemNewStandardFromTemplate,
            this.buttonNewMasterStandard,
            this.menuItemNewQCTemplate,
            this.menuItemEditQCTemplate,
            this.menuItemNewStandardTemplate,
            this.menuItemEditStandardTemplate,
            this.menuItemNewJobReportTemplate,
            this.menuItemEditJobReportTemplate,
            this.menuItemNewAdvancedJobReportTemplate,
            this.menuItemEditAdvancedJobReportTemplate,
            this.menuItemNewStandardReportTemplate,
            this.menuItemEditStandardReportTemplate,
            this.menuItemNewRecipeReportTemplate,
            this.menuItemEditRecipeReportTemplate,
            this.menuItemEditQCJob,
            this.menuItemLargoMatch,
            this.menuItemLargoRFL,
            this.menuItemQTX,
            this.menuItemUpdateCheck,
            this.menuItemCxF,
            this.menuItemCxF3,
            this.menuItemPropaletteImport,
            this.barItemResetUI,
            this.barButtonItemTestNewQc,
            this.buttonNewMeasurement,
            this.barButtonItemOpenExternalQCJob,
            this.barStaticItemMemory,
            this.menuItemImportExportSettings,
            this.menuItemQCReport,
            this.menuItemFileConversion,
            this.menuItemLspImport,
            this.menuItemPrintOptions,
            this.menuItemQcSettings,
            this.menuItemColorMatchSettings,
            this.menuItemDefaultStandardSettings,
            this.menuItemNewRecipeFromDefault,
            this.barSubitemShortcut,
            this.barButtonItemMenuShortcuts,
            this.menuItemNewQCJob,
            this.menuItemNewSubstrate,
            this.menuItemEditSubstrate,
            this.menuItemNewCalibrationSubstrate,
            this.menuItemEditCalibrationSubstrate,
            this.menuItemDispenserMachine,
            this.menuItemSelveRa,
            this.barSubItemSkin,
            this.barStaticItemSpectrometer,
            this.barButtonItemSpectrometer,
            this.menuItemManualDispense,
            this.barSubItemStandard,
            this.barSubItemRecipe,
            this.barSubItemQC,
            this.barSubItemSubstrate,
            this.menuItemDB,
            this.menuItemOBRANORecipeImport,
            this.menuItemPlasticolorImport,
            this.menuItemCibaTextileImport,
            this.menuItemIfrxRecipeImport,
            this.menuItemBalanceSettings,
            this.barSubItemDistributedRecipeCalculation,
            this.barCheckItemDistributedRecipeCalculationEnabled,
            this.barCheckItemDistributedRecipeCalculationDisabled,
            this.menuItemBtrieveImport,
            this.menuItemSAMImport,
            this.menuItemExternalRecipeTalmevia,
            this.menuItemExternalRecipeConfigurationTalmevia,
            this.menuItemExternalQCTalmevia,
            this.menuItemExternalQCConfigurationTalmevia,
            this.barSubItemTinting,
            this.menuItemDispenserMaintenance,
            this.menuItemNewCan,
            this.menuItemEditCan,
            this.menuItemTintLabelPrinter,
            this.menuItemSelectDispenser,
            this.menuItemDispenserDisplaySettings,
            this.menuItemTintUserGroupForPriceCalc,
            this.menuItemTintProdRecipeSaveOptions,
            this.menuItemGamutViewer,
            this.menuItemExternalQCDravavo,
            this.menuItemExternalQCConfigurationDravavo,
            this.menuItemObjectViewer,
            this.barSubItemLanguagePacks,
            this.barButtonItemCustomizeToolbars,
            this.menuItemIMatchImport,
            this.barMdiChildrenListItem,
            this.menuItemNewAdvancedStandardReportTemplate,
            this.menuItemEditAdvancedStandardReportTemplate,
            this.menuItemNewAdvancedRecipeReportTemplate,
            this.menuItemEditAdvancedRecipeReportTemplate,
            this.menuItemExternalRecipeLanletix,
            this.menuItemExternalRecipeConfigurationLanletix,
            this.menuItemSpectraMagicNXImport,
            this.menuItemExternalQCConfigurationIxrano,
            this.barButtonItemExportTools,
            this.barButtonItemNewProductTemplate,
            this.barButtonItemConnection,
            this.menuItemBatchCalculationMonitor,
            this.menuItemEditCustomProperties,
            this.menuItemCxF21,
            this.menuItemDalvoLinConverter,
            this.menuItemProductTemplateCalculation,
            this.menuItemEditProductTemplate,
            this.barButtonEditIngredientCombiExcludeList,
            this.barSubItemTest,
            this.barButtonItemEditThicknessDefinition,
            this.barButtonItemImportExport,
            this.barButtonItemEditAniloxRoller,
            this.barButtonItemMelvatiaExport,
            this.barSubItem1,
            this.barButtonItemEditIngredientVisibility});
            this.mainBarManager.MainMenu = this.barMainMenu;
            this.mainBarManager.MaxItemId = 292;
            this.mainBarManager.OptionsLayout.LayoutVersion = "1";
            this.mainBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1});
            this.mainBarManager.ShowFullMenus = true;
            this.mainBarManager.ShowFullMenusAfterDelay = false;
            this.mainBarManager.StatusBar = this.barStatusBar;
            this.mainBarManager.ToolTipController = this.toolTipController;
            this.mainBarManager.CreateCustomizationForm += new DevExpress.XtraBars.CreateCustomizationFormEventHandler(this.mainBarManager_CreateCustomizationForm);
            //
            // barMainMenu
            //
            this.barMainMenu.BarName = "COLIBRIMainMenu";
            this.barMainMenu.DockCol = 0;
            this.barMainMenu.DockRow = 0;
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubitemShortcut),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemStandard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemRecipe),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemQC),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemSubstrate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemTinting),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemAdministration),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemsettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemWindow),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemHelp)});
            this.barMainMenu.OptionsBar.AllowQuickCustomization = false;
            this.barMainMenu.OptionsBar.DisableClose = true;
            this.barMainMenu.OptionsBar.DisableCustomization = true;
            this.barMainMenu.OptionsBar.DrawDragBorder = false;
            this.barMainMenu.OptionsBar.MultiLine = true;
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            this.barMainMenu.Tag = "NoStateRestauration";
            resources.ApplyResources(this.barMainMenu, "barMainMenu");
            //
            // btnFile
            //
            resources.ApplyResources(this.btnFile, "btnFile");
            this.btnFile.CategoryGuid = new System.Guid("8f43e07d-f5fa-4a3e-8440-7a840e36a3d2");
            this.btnFile.Id = 7;
            this.btnFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemConnect),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExit, true)});
            this.btnFile.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
            this.btnFile.Name = "btnFile";
            //
            // menuItemConnect
            //
            resources.ApplyResources(this.menuItemConnect, "menuItemConnect");
            this.menuItemConnect.CategoryGuid = new System.Guid("b2e18a0c-aa31-41b8-9599-3b62d1c73da6");
            this.menuItemConnect.Id = 38;
            this.menuItemConnect.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.menuItemConnect.Name = "menuItemConnect";
            this.menuItemConnect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ConnectMenuItem_ItemClick);
            //
            // menuItemExit
            //
            resources.ApplyResources(this.menuItemExit, "menuItemExit");
            this.menuItemExit.CategoryGuid = new System.Guid("8f43e07d-f5fa-4a3e-8440-7a840e36a3d2");
            this.menuItemExit.Id = 8;
            this.menuItemExit.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4));
            this.menuItemExit.MergeOrder = 30;
            this.menuItemExit.Name = "menuItemExit";
            this.menuItemExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Exit_ItemClick);
            //
            // barSubitemShortcut
            //
            resources.ApplyResources(this.barSubitemShortcut, "barSubitemShortcut");
            this.barSubitemShortcut.Id = 166;
            this.barSubitemShortcut.Name = "barSubitemShortcut";
            //
            // barSubItemStandard
            //
            resources.ApplyResources(this.barSubItemStandard, "barSubItemStandard");
            this.barSubItemStandard.Id = 203;
            this.barSubItemStandard.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonNewMasterStandard),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewStandardFromTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonNewMeasurement),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditStandards),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewStandardTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditStandardTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewStandardReportTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditStandardReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewAdvancedStandardReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditAdvancedStandardReportTemplate)});
            this.barSubItemStandard.Name = "barSubItemStandard";
            //
            // buttonNewMasterStandard
            //
            resources.ApplyResources(this.buttonNewMasterStandard, "buttonNewMasterStandard");
            this.buttonNewMasterStandard.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.buttonNewMasterStandard.Id = 130;
            this.buttonNewMasterStandard.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.S));
            this.buttonNewMasterStandard.Name = "buttonNewMasterStandard";
            this.buttonNewMasterStandard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonNewMasterStandard_ItemClick);
            //
            // menuItemNewStandardFromTemplate
            //
            resources.ApplyResources(this.menuItemNewStandardFromTemplate, "menuItemNewStandardFromTemplate");
            this.menuItemNewStandardFromTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemNewStandardFromTemplate.Id = 195;
            this.menuItemNewStandardFromTemplate.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.menuItemNewStandardFromTemplate.Name = "menuItemNewStandardFromTemplate";
            this.menuItemNewStandardFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewStandardFromTemplate_ItemClick);
            //
            // buttonNewMeasurement
            //
            resources.ApplyResources(this.buttonNewMeasurement, "buttonNewMeasurement");
            this.buttonNewMeasurement.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.buttonNewMeasurement.Id = 146;
            this.buttonNewMeasurement.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M));
            this.buttonNewMeasurement.Name = "buttonNewMeasurement";
            this.buttonNewMeasurement.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.buttonNewMeasurement_ItemClick);
            //
            // menuItemEditStandards
            //
            resources.ApplyResources(this.menuItemEditStandards, "menuItemEditStandards");
            this.menuItemEditStandards.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemEditStandards.Id = 79;
            this.menuItemEditStandards.Name = "menuItemEditStandards";
            this.menuItemEditStandards.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemStandardAdmin_ItemClick);
            //
            // menuItemNewStandardTemplate
            //
            resources.ApplyResources(this.menuItemNewStandardTemplate, "menuItemNewStandardTemplate");
            this.menuItemNewStandardTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemNewStandardTemplate.Id = 200;
            this.menuItemNewStandardTemplate.Name = "menuItemNewStandardTemplate";
            this.menuItemNewStandardTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewStandardTemplate_ItemClick);
            //
            // menuItemEditStandardTemplate
            //
            resources.ApplyResources(this.menuItemEditStandardTemplate, "menuItemEditStandardTemplate");
            this.menuItemEditStandardTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemEditStandardTemplate.Id = 201;
            this.menuItemEditStandardTemplate.Name = "menuItemEditStandardTemplate";
            this.menuItemEditStandardTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditStandardTemplate_ItemClick);
            //
            // menuItemNewStandardReportTemplate
            //
            resources.ApplyResources(this.menuItemNewStandardReportTemplate, "menuItemNewStandardReportTemplate");
            this.menuItemNewStandardReportTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemNewStandardReportTemplate.Id = 213;
            this.menuItemNewStandardReportTemplate.Name = "menuItemNewStandardReportTemplate";
            this.menuItemNewStandardReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewStandardReportTemplate_ItemClick);
            //
            // menuItemEditStandardReportTemplate
            //
            resources.ApplyResources(this.menuItemEditStandardReportTemplate, "menuItemEditStandardReportTemplate");
            this.menuItemEditStandardReportTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemEditStandardReportTemplate.Id = 214;
            this.menuItemEditStandardReportTemplate.Name = "menuItemEditStandardReportTemplate";
            this.menuItemEditStandardReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditStandardReportTemplate_ItemClick);
            //
            // menuItemNewAdvancedStandardReportTemplate
            //
            resources.ApplyResources(this.menuItemNewAdvancedStandardReportTemplate, "menuItemNewAdvancedStandardReportTemplate");
            this.menuItemNewAdvancedStandardReportTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemNewAdvancedStandardReportTemplate.Id = 252;
            this.menuItemNewAdvancedStandardReportTemplate.Name = "menuItemNewAdvancedStandardReportTemplate";
            this.menuItemNewAdvancedStandardReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewAdvancedStandardReportTemplate_ItemClick);
            //
            // menuItemEditAdvancedStandardReportTemplate
            //
            resources.ApplyResources(this.menuItemEditAdvancedStandardReportTemplate, "menuItemEditAdvancedStandardReportTemplate");
            this.menuItemEditAdvancedStandardReportTemplate.CategoryGuid = new System.Guid("1c3f61ee-f95d-40a2-875c-ed65527fdf98");
            this.menuItemEditAdvancedStandardReportTemplate.Id = 253;
            this.menuItemEditAdvancedStandardReportTemplate.Name = "menuItemEditAdvancedStandardReportTemplate";
            this.menuItemEditAdvancedStandardReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditAdvancedStandardReportTemplate_ItemClick);
            //
            // barSubItemRecipe
            //
            resources.ApplyResources(this.barSubItemRecipe, "barSubItemRecipe");
            this.barSubItemRecipe.Id = 204;
            this.barSubItemRecipe.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewRecipeFromDefault),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewRecipeFromTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSearchRecipe),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCorrectRecipe),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalRecipeTalmevia),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalRecipeLanletix),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewColormatchTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditColormatchTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNewProductTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditProductTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewRecipeReportTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditRecipeReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewAdvancedRecipeReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditAdvancedRecipeReportTemplate)});
            this.barSubItemRecipe.Name = "barSubItemRecipe";
            //
            // menuItemNewRecipeFromDefault
            //
            resources.ApplyResources(this.menuItemNewRecipeFromDefault, "menuItemNewRecipeFromDefault");
            this.menuItemNewRecipeFromDefault.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemNewRecipeFromDefault.DropDownEnabled = false;
            this.menuItemNewRecipeFromDefault.Id = 165;
            this.menuItemNewRecipeFromDefault.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.N));
            this.menuItemNewRecipeFromDefault.Name = "menuItemNewRecipeFromDefault";
            this.menuItemNewRecipeFromDefault.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewRecipeBarItem_Click);
            //
            // menuItemNewRecipeFromTemplate
            //
            resources.ApplyResources(this.menuItemNewRecipeFromTemplate, "menuItemNewRecipeFromTemplate");
            this.menuItemNewRecipeFromTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemNewRecipeFromTemplate.DropDownEnabled = false;
            this.menuItemNewRecipeFromTemplate.Id = 9;
            this.menuItemNewRecipeFromTemplate.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.menuItemNewRecipeFromTemplate.Name = "menuItemNewRecipeFromTemplate";
            this.menuItemNewRecipeFromTemplate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.menuItemNewRecipeFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewRecipeFromTemplateBarItem_Click);
            //
            // menuItemSearchRecipe
            //
            resources.ApplyResources(this.menuItemSearchRecipe, "menuItemSearchRecipe");
            this.menuItemSearchRecipe.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemSearchRecipe.Id = 101;
            this.menuItemSearchRecipe.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F3);
            this.menuItemSearchRecipe.Name = "menuItemSearchRecipe";
            this.menuItemSearchRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonRecipeSearch_ItemClick);
            //
            // menuItemCorrectRecipe
            //
            resources.ApplyResources(this.menuItemCorrectRecipe, "menuItemCorrectRecipe");
            this.menuItemCorrectRecipe.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemCorrectRecipe.Id = 41;
            this.menuItemCorrectRecipe.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R));
            this.menuItemCorrectRecipe.Name = "menuItemCorrectRecipe";
            this.menuItemCorrectRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CorrectRecipeMenuItem_ItemClick);
            //
            // menuItemExternalRecipeTalmevia
            //
            resources.ApplyResources(this.menuItemExternalRecipeTalmevia, "menuItemExternalRecipeTalmevia");
            this.menuItemExternalRecipeTalmevia.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemExternalRecipeTalmevia.Id = 224;
            this.menuItemExternalRecipeTalmevia.Name = "menuItemExternalRecipeTalmevia";
            this.menuItemExternalRecipeTalmevia.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalRecipeTalmevia_ItemClick);
            //
            // menuItemExternalRecipeLanletix
            //
            resources.ApplyResources(this.menuItemExternalRecipeLanletix, "menuItemExternalRecipeLanletix");
            this.menuItemExternalRecipeLanletix.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemExternalRecipeLanletix.Id = 257;
            this.menuItemExternalRecipeLanletix.Name = "menuItemExternalRecipeLanletix";
            this.menuItemExternalRecipeLanletix.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalRecipeLanletix_ItemClick);
            //
            // menuItemNewColormatchTemplate
            //
            resources.ApplyResources(this.menuItemNewColormatchTemplate, "menuItemNewColormatchTemplate");
            this.menuItemNewColormatchTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemNewColormatchTemplate.Id = 39;
            this.menuItemNewColormatchTemplate.Name = "menuItemNewColormatchTemplate";
            this.menuItemNewColormatchTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewColormatchTemplateMenuItem_ItemClick);
            //
            // menuItemEditColormatchTemplate
            //
            resources.ApplyResources(this.menuItemEditColormatchTemplate, "menuItemEditColormatchTemplate");
            this.menuItemEditColormatchTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemEditColormatchTemplate.Id = 40;
            this.menuItemEditColormatchTemplate.Name = "menuItemEditColormatchTemplate";
            this.menuItemEditColormatchTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditColormatchTemplateMenuItem_ItemClick);
            //
            // barButtonItemNewProductTemplate
            //
            resources.ApplyResources(this.barButtonItemNewProductTemplate, "barButtonItemNewProductTemplate");
            this.barButtonItemNewProductTemplate.Id = 270;
            this.barButtonItemNewProductTemplate.Name = "barButtonItemNewProductTemplate";
            this.barButtonItemNewProductTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNewProductTemplate_ItemClick);
            //
            // menuItemEditProductTemplate
            //
            resources.ApplyResources(this.menuItemEditProductTemplate, "menuItemEditProductTemplate");
            this.menuItemEditProductTemplate.Id = 277;
            this.menuItemEditProductTemplate.Name = "menuItemEditProductTemplate";
            this.menuItemEditProductTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditProductTemplate_ItemClick);
            //
            // menuItemNewRecipeReportTemplate
            //
            resources.ApplyResources(this.menuItemNewRecipeReportTemplate, "menuItemNewRecipeReportTemplate");
            this.menuItemNewRecipeReportTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemNewRecipeReportTemplate.Id = 215;
            this.menuItemNewRecipeReportTemplate.Name = "menuItemNewRecipeReportTemplate";
            this.menuItemNewRecipeReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewRecipeReportTemplate_ItemClick);
            //
            // menuItemEditRecipeReportTemplate
            //
            resources.ApplyResources(this.menuItemEditRecipeReportTemplate, "menuItemEditRecipeReportTemplate");
            this.menuItemEditRecipeReportTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemEditRecipeReportTemplate.Id = 216;
            this.menuItemEditRecipeReportTemplate.Name = "menuItemEditRecipeReportTemplate";
            this.menuItemEditRecipeReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditRecipeReportTemplate_ItemClick);
            //
            // menuItemNewAdvancedRecipeReportTemplate
            //
            resources.ApplyResources(this.menuItemNewAdvancedRecipeReportTemplate, "menuItemNewAdvancedRecipeReportTemplate");
            this.menuItemNewAdvancedRecipeReportTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemNewAdvancedRecipeReportTemplate.Id = 254;
            this.menuItemNewAdvancedRecipeReportTemplate.Name = "menuItemNewAdvancedRecipeReportTemplate";
            this.menuItemNewAdvancedRecipeReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewAdvancedRecipeReportTemplate_ItemClick);
            //
            // menuItemEditAdvancedRecipeReportTemplate
            //
            resources.ApplyResources(this.menuItemEditAdvancedRecipeReportTemplate, "menuItemEditAdvancedRecipeReportTemplate");
            this.menuItemEditAdvancedRecipeReportTemplate.CategoryGuid = new System.Guid("7eab9f44-9248-4902-a5f1-a416f374c558");
            this.menuItemEditAdvancedRecipeReportTemplate.Id = 255;
            this.menuItemEditAdvancedRecipeReportTemplate.Name = "menuItemEditAdvancedRecipeReportTemplate";
            this.menuItemEditAdvancedRecipeReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditAdvancedRecipeReportTemplate_ItemClick);
            //
            // barSubItemQC
            //
            resources.ApplyResources(this.barSubItemQC, "barSubItemQC");
            this.barSubItemQC.Id = 205;
            this.barSubItemQC.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewQCJob),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewQCJobFromTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditQCJob),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpenExternalQCJob),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemQCReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalQCTalmevia),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalQCDravavo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewQCTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditQCTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewJobReportTemplate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditJobReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewAdvancedJobReportTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditAdvancedJobReportTemplate)});
            this.barSubItemQC.Name = "barSubItemQC";
            //
            // menuItemNewQCJob
            //
            resources.ApplyResources(this.menuItemNewQCJob, "menuItemNewQCJob");
            this.menuItemNewQCJob.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemNewQCJob.Id = 169;
            this.menuItemNewQCJob.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Q));
            this.menuItemNewQCJob.Name = "menuItemNewQCJob";
            this.menuItemNewQCJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewQCJob_ItemClick);
            //
            // menuItemNewQCJobFromTemplate
            //
            resources.ApplyResources(this.menuItemNewQCJobFromTemplate, "menuItemNewQCJobFromTemplate");
            this.menuItemNewQCJobFromTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemNewQCJobFromTemplate.Id = 43;
            this.menuItemNewQCJobFromTemplate.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q));
            this.menuItemNewQCJobFromTemplate.Name = "menuItemNewQCJobFromTemplate";
            this.menuItemNewQCJobFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.QCMenuItem_ItemClick);
            //
            // menuItemEditQCJob
            //
            resources.ApplyResources(this.menuItemEditQCJob, "menuItemEditQCJob");
            this.menuItemEditQCJob.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemEditQCJob.Id = 134;
            this.menuItemEditQCJob.Name = "menuItemEditQCJob";
            this.menuItemEditQCJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditQCJob_ItemClick);
            //
            // barButtonItemOpenExternalQCJob
            //
            resources.ApplyResources(this.barButtonItemOpenExternalQCJob, "barButtonItemOpenExternalQCJob");
            this.barButtonItemOpenExternalQCJob.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.barButtonItemOpenExternalQCJob.Id = 148;
            this.barButtonItemOpenExternalQCJob.Name = "barButtonItemOpenExternalQCJob";
            this.barButtonItemOpenExternalQCJob.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpenExternalQCJob_ItemClick);
            //
            // menuItemQCReport
            //
            resources.ApplyResources(this.menuItemQCReport, "menuItemQCReport");
            this.menuItemQCReport.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemQCReport.Id = 152;
            this.menuItemQCReport.Name = "menuItemQCReport";
            this.menuItemQCReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemQCReport_ItemClick);
            //
            // menuItemExternalQCTalmevia
            //
            resources.ApplyResources(this.menuItemExternalQCTalmevia, "menuItemExternalQCTalmevia");
            this.menuItemExternalQCTalmevia.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemExternalQCTalmevia.Id = 243;
            this.menuItemExternalQCTalmevia.Name = "menuItemExternalQCTalmevia";
            this.menuItemExternalQCTalmevia.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalQCTalmevia_ItemClick);
            //
            // menuItemExternalQCDravavo
            //
            resources.ApplyResources(this.menuItemExternalQCDravavo, "menuItemExternalQCDravavo");
            this.menuItemExternalQCDravavo.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemExternalQCDravavo.Id = 246;
            this.menuItemExternalQCDravavo.Name = "menuItemExternalQCDravavo";
            this.menuItemExternalQCDravavo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExternalQCDravavo_ItemClick);
            //
            // menuItemNewQCTemplate
            //
            resources.ApplyResources(this.menuItemNewQCTemplate, "menuItemNewQCTemplate");
            this.menuItemNewQCTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemNewQCTemplate.Id = 131;
            this.menuItemNewQCTemplate.Name = "menuItemNewQCTemplate";
            this.menuItemNewQCTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewQCTemplate_ItemClick);
            //
            // menuItemEditQCTemplate
            //
            resources.ApplyResources(this.menuItemEditQCTemplate, "menuItemEditQCTemplate");
            this.menuItemEditQCTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemEditQCTemplate.Id = 132;
            this.menuItemEditQCTemplate.Name = "menuItemEditQCTemplate";
            this.menuItemEditQCTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditQCTemplate_ItemClick);
            //
            // menuItemNewJobReportTemplate
            //
            resources.ApplyResources(this.menuItemNewJobReportTemplate, "menuItemNewJobReportTemplate");
            this.menuItemNewJobReportTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemNewJobReportTemplate.Id = 209;
            this.menuItemNewJobReportTemplate.Name = "menuItemNewJobReportTemplate";
            this.menuItemNewJobReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewJobReportTemplate_ItemClick);
            //
            // menuItemEditJobReportTemplate
            //
            resources.ApplyResources(this.menuItemEditJobReportTemplate, "menuItemEditJobReportTemplate");
            this.menuItemEditJobReportTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemEditJobReportTemplate.Id = 210;
            this.menuItemEditJobReportTemplate.Name = "menuItemEditJobReportTemplate";
            this.menuItemEditJobReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditJobReportTemplate_ItemClick);
            //
            // menuItemNewAdvancedJobReportTemplate
            //
            resources.ApplyResources(this.menuItemNewAdvancedJobReportTemplate, "menuItemNewAdvancedJobReportTemplate");
            this.menuItemNewAdvancedJobReportTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemNewAdvancedJobReportTemplate.Id = 211;
            this.menuItemNewAdvancedJobReportTemplate.Name = "menuItemNewAdvancedJobReportTemplate";
            this.menuItemNewAdvancedJobReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewAdvancedJobReportTemplate_ItemClick);
            //
            // menuItemEditAdvancedJobReportTemplate
            //
            resources.ApplyResources(this.menuItemEditAdvancedJobReportTemplate, "menuItemEditAdvancedJobReportTemplate");
            this.menuItemEditAdvancedJobReportTemplate.CategoryGuid = new System.Guid("69836d22-d213-424d-9ce1-6ec4aadea738");
            this.menuItemEditAdvancedJobReportTemplate.Id = 212;
            this.menuItemEditAdvancedJobReportTemplate.Name = "menuItemEditAdvancedJobReportTemplate";
            this.menuItemEditAdvancedJobReportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditAdvancedJobReportTemplate_ItemClick);
            //
            // barSubItemSubstrate
            //
            resources.ApplyResources(this.barSubItemSubstrate, "barSubItemSubstrate");
            this.barSubItemSubstrate.Id = 206;
            this.barSubItemSubstrate.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewSubstrate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditSubstrate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewCalibrationSubstrate, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditCalibrationSubstrate)});
            this.barSubItemSubstrate.Name = "barSubItemSubstrate";
            //
            // menuItemNewSubstrate
            //
            resources.ApplyResources(this.menuItemNewSubstrate, "menuItemNewSubstrate");
            this.menuItemNewSubstrate.CategoryGuid = new System.Guid("c45183a0-d85c-4684-a247-b4a67a1641b7");
            this.menuItemNewSubstrate.Id = 171;
            this.menuItemNewSubstrate.Name = "menuItemNewSubstrate";
            this.menuItemNewSubstrate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewSubstrate_ItemClick);
            //
            // menuItemEditSubstrate
            //
            resources.ApplyResources(this.menuItemEditSubstrate, "menuItemEditSubstrate");
            this.menuItemEditSubstrate.CategoryGuid = new System.Guid("c45183a0-d85c-4684-a247-b4a67a1641b7");
            this.menuItemEditSubstrate.Id = 172;
            this.menuItemEditSubstrate.Name = "menuItemEditSubstrate";
            this.menuItemEditSubstrate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditSubstrate_ItemClick);
            //
            // menuItemNewCalibrationSubstrate
            //
            resources.ApplyResources(this.menuItemNewCalibrationSubstrate, "menuItemNewCalibrationSubstrate");
            this.menuItemNewCalibrationSubstrate.CategoryGuid = new System.Guid("c45183a0-d85c-4684-a247-b4a67a1641b7");
            this.menuItemNewCalibrationSubstrate.Id = 173;
            this.menuItemNewCalibrationSubstrate.Name = "menuItemNewCalibrationSubstrate";
            this.menuItemNewCalibrationSubstrate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemNewCalibrationSubstrate_ItemClick);
            //
            // menuItemEditCalibrationSubstrate
            //
            resources.ApplyResources(this.menuItemEditCalibrationSubstrate, "menuItemEditCalibrationSubstrate");
            this.menuItemEditCalibrationSubstrate.CategoryGuid = new System.Guid("c45183a0-d85c-4684-a247-b4a67a1641b7");
            this.menuItemEditCalibrationSubstrate.Id = 174;
            this.menuItemEditCalibrationSubstrate.Name = "menuItemEditCalibrationSubstrate";
            this.menuItemEditCalibrationSubstrate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditCalibrationSubstrate_ItemClick);
            //
            // barSubItemTinting
            //
            resources.ApplyResources(this.barSubItemTinting, "barSubItemTinting");
            this.barSubItemTinting.Id = 226;
            this.barSubItemTinting.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTinting),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemManualDispense),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDispenserMaintenance, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewCan, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditCan),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTintLabelPrinter, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSelectDispenser, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDispenserDisplaySettings, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTintUserGroupForPriceCalc),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTintProdRecipeSaveOptions)});
            this.barSubItemTinting.Name = "barSubItemTinting";
            //
            // menuItemTinting
            //
            resources.ApplyResources(this.menuItemTinting, "menuItemTinting");
            this.menuItemTinting.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemTinting.Id = 104;
            this.menuItemTinting.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D));
            this.menuItemTinting.Name = "menuItemTinting";
            this.menuItemTinting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemTinting_ItemClick);
            //
            // menuItemManualDispense
            //
            resources.ApplyResources(this.menuItemManualDispense, "menuItemManualDispense");
            this.menuItemManualDispense.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemManualDispense.Id = 202;
            this.menuItemManualDispense.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.D));
            this.menuItemManualDispense.Name = "menuItemManualDispense";
            this.menuItemManualDispense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MenuItemManualDispense_ItemClick);
            //
            // menuItemDispenserMaintenance
            //
            resources.ApplyResources(this.menuItemDispenserMaintenance, "menuItemDispenserMaintenance");
            this.menuItemDispenserMaintenance.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemDispenserMaintenance.Id = 227;
            this.menuItemDispenserMaintenance.Name = "menuItemDispenserMaintenance";
            this.menuItemDispenserMaintenance.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDispenserMaintenance_ItemClick);
            //
            // menuItemNewCan
            //
            resources.ApplyResources(this.menuItemNewCan, "menuItemNewCan");
            this.menuItemNewCan.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemNewCan.Id = 228;
            this.menuItemNewCan.Name = "menuItemNewCan";
            this.menuItemNewCan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCanNew_ItemClick);
            //
            // menuItemEditCan
            //
            resources.ApplyResources(this.menuItemEditCan, "menuItemEditCan");
            this.menuItemEditCan.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemEditCan.Id = 229;
            this.menuItemEditCan.Name = "menuItemEditCan";
            this.menuItemEditCan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCanEdit_ItemClick);
            //
            // menuItemTintLabelPrinter
            //
            resources.ApplyResources(this.menuItemTintLabelPrinter, "menuItemTintLabelPrinter");
            this.menuItemTintLabelPrinter.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemTintLabelPrinter.Id = 234;
            this.menuItemTintLabelPrinter.Name = "menuItemTintLabelPrinter";
            this.menuItemTintLabelPrinter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDispenserLocal_LabelPrint_ItemClick);
            //
            // menuItemSelectDispenser
            //
            resources.ApplyResources(this.menuItemSelectDispenser, "menuItemSelectDispenser");
            this.menuItemSelectDispenser.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemSelectDispenser.Id = 236;
            this.menuItemSelectDispenser.Name = "menuItemSelectDispenser";
            this.menuItemSelectDispenser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDispenserLocal_LocalDispenser_ItemClick);
            //
            // menuItemDispenserDisplaySettings
            //
            resources.ApplyResources(this.menuItemDispenserDisplaySettings, "menuItemDispenserDisplaySettings");
            this.menuItemDispenserDisplaySettings.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemDispenserDisplaySettings.Id = 237;
            this.menuItemDispenserDisplaySettings.Name = "menuItemDispenserDisplaySettings";
            this.menuItemDispenserDisplaySettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDispenserDisplaySettings_ItemClick);
            //
            // menuItemTintUserGroupForPriceCalc
            //
            resources.ApplyResources(this.menuItemTintUserGroupForPriceCalc, "menuItemTintUserGroupForPriceCalc");
            this.menuItemTintUserGroupForPriceCalc.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemTintUserGroupForPriceCalc.Id = 238;
            this.menuItemTintUserGroupForPriceCalc.Name = "menuItemTintUserGroupForPriceCalc";
            this.menuItemTintUserGroupForPriceCalc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemTintUserGroupForPriceCalc_ItemClick);
            //
            // menuItemTintProdRecipeSaveOptions
            //
            resources.ApplyResources(this.menuItemTintProdRecipeSaveOptions, "menuItemTintProdRecipeSaveOptions");
            this.menuItemTintProdRecipeSaveOptions.CategoryGuid = new System.Guid("7d995311-640c-47e8-a83e-438f33cc4329");
            this.menuItemTintProdRecipeSaveOptions.Id = 239;
            this.menuItemTintProdRecipeSaveOptions.Name = "menuItemTintProdRecipeSaveOptions";
            this.menuItemTintProdRecipeSaveOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDispenserLocal_SaveSetting_ItemClick);
            //
            // barSubItemTools
            //
            resources.ApplyResources(this.barSubItemTools, "barSubItemTools");
            this.barSubItemTools.Id = 48;
            this.barSubItemTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBrowseWorkingDB),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBatchRecipeCalculation, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBatchRecipeUpdate),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemProductTemplateCalculation),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBatchCalculationMonitor),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemGamutViewer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemObjectViewer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSubItemImportDatabase, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemFileConversion),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemMelvatiaExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExportTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemImportExport)});
            this.barSubItemTools.Name = "barSubItemTools";
            //
            // menuItemBrowseWorkingDB
            //
            resources.ApplyResources(this.menuItemBrowseWorkingDB, "menuItemBrowseWorkingDB");
            this.menuItemBrowseWorkingDB.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemBrowseWorkingDB.Id = 24;
            this.menuItemBrowseWorkingDB.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E));
            this.menuItemBrowseWorkingDB.Name = "menuItemBrowseWorkingDB";
            this.menuItemBrowseWorkingDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BrowseWorkingDBItem_ItemClick);
            //
            // menuItemBatchRecipeCalculation
            //
            resources.ApplyResources(this.menuItemBatchRecipeCalculation, "menuItemBatchRecipeCalculation");
            this.menuItemBatchRecipeCalculation.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemBatchRecipeCalculation.Id = 49;
            this.menuItemBatchRecipeCalculation.Name = "menuItemBatchRecipeCalculation";
            this.menuItemBatchRecipeCalculation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BatchRecipeCalculation_ItemClick);
            //
            // menuItemBatchRecipeUpdate
            //
            resources.ApplyResources(this.menuItemBatchRecipeUpdate, "menuItemBatchRecipeUpdate");
            this.menuItemBatchRecipeUpdate.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemBatchRecipeUpdate.Id = 100;
            this.menuItemBatchRecipeUpdate.Name = "menuItemBatchRecipeUpdate";
            this.menuItemBatchRecipeUpdate.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.menuItemBatchRecipeUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemBatchRecipeUpdate_ItemClick);
            //
            // menuItemProductTemplateCalculation
            //
            resources.ApplyResources(this.menuItemProductTemplateCalculation, "menuItemProductTemplateCalculation");
            this.menuItemProductTemplateCalculation.Id = 276;
            this.menuItemProductTemplateCalculation.Name = "menuItemProductTemplateCalculation";
            this.menuItemProductTemplateCalculation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemProductTemplateCalculation_ItemClick);
            //
            // menuItemBatchCalculationMonitor
            //
            resources.ApplyResources(this.menuItemBatchCalculationMonitor, "menuItemBatchCalculationMonitor");
            this.menuItemBatchCalculationMonitor.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemBatchCalculationMonitor.Id = 273;
            this.menuItemBatchCalculationMonitor.Name = "menuItemBatchCalculationMonitor";
            this.menuItemBatchCalculationMonitor.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.menuItemBatchCalculationMonitor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemBatchCalculationMonitor_ItemClick);
            //
            // menuItemGamutViewer
            //
            resources.ApplyResources(this.menuItemGamutViewer, "menuItemGamutViewer");
            this.menuItemGamutViewer.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemGamutViewer.Id = 242;
            this.menuItemGamutViewer.Name = "menuItemGamutViewer";
            this.menuItemGamutViewer.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.menuItemGamutViewer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemGamutViewer_ItemClick);
            //
            // menuItemObjectViewer
            //
            resources.ApplyResources(this.menuItemObjectViewer, "menuItemObjectViewer");
            this.menuItemObjectViewer.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemObjectViewer.Id = 248;
            this.menuItemObjectViewer.Name = "menuItemObjectViewer";
            this.menuItemObjectViewer.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.menuItemObjectViewer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemObjectViewer_ItemClick);
            //
            // menuSubItemImportDatabase
            //
            resources.ApplyResources(this.menuSubItemImportDatabase, "menuSubItemImportDatabase");
            this.menuSubItemImportDatabase.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuSubItemImportDatabase.Id = 113;
            this.menuSubItemImportDatabase.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemAccuShade),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSelveRa),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemIsomatch),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemLargoMatch),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemLargoRFL),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemQTX),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCxF),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCxF21),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCxF3),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemLspImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemPropaletteImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDB),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemOBRANORecipeImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemPlasticolorImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCibaTextileImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemIfrxRecipeImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBtrieveImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSAMImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemIMatchImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSpectraMagicNXImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDalvoLinConverter)});
            this.menuSubItemImportDatabase.Name = "menuSubItemImportDatabase";
            //
            // menuItemAccuShade
            //
            resources.ApplyResources(this.menuItemAccuShade, "menuItemAccuShade");
            this.menuItemAccuShade.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemAccuShade.Id = 114;
            this.menuItemAccuShade.Name = "menuItemAccuShade";
            //
            // menuItemSelveRa
            //
            resources.ApplyResources(this.menuItemSelveRa, "menuItemSelveRa");
            this.menuItemSelveRa.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemSelveRa.Id = 181;
            this.menuItemSelveRa.Name = "menuItemSelveRa";
            this.menuItemSelveRa.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemSelveRa_ItemClick_1);
            //
            // menuItemIsomatch
            //
            resources.ApplyResources(this.menuItemIsomatch, "menuItemIsomatch");
            this.menuItemIsomatch.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemIsomatch.Id = 123;
            this.menuItemIsomatch.Name = "menuItemIsomatch";
            //
            // menuItemLargoMatch
            //
            resources.ApplyResources(this.menuItemLargoMatch, "menuItemLargoMatch");
            this.menuItemLargoMatch.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemLargoMatch.Id = 136;
            this.menuItemLargoMatch.Name = "menuItemLargoMatch";
            this.menuItemLargoMatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemLargoMatch_ItemClick);
            //
            // menuItemLargoRFL
            //
            resources.ApplyResources(this.menuItemLargoRFL, "menuItemLargoRFL");
            this.menuItemLargoRFL.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemLargoRFL.Id = 182;
            this.menuItemLargoRFL.Name = "menuItemLargoRFL";
            this.menuItemLargoRFL.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemLargoRFL_ItemClick);
            //
            // menuItemQTX
            //
            resources.ApplyResources(this.menuItemQTX, "menuItemQTX");
            this.menuItemQTX.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemQTX.Id = 137;
            this.menuItemQTX.Name = "menuItemQTX";
            this.menuItemQTX.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemSelveRa_ItemClick);
            //
            // menuItemCxF
            //
            resources.ApplyResources(this.menuItemCxF, "menuItemCxF");
            this.menuItemCxF.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemCxF.Id = 141;
            this.menuItemCxF.Name = "menuItemCxF";
            this.menuItemCxF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCxF_ItemClick);
            //
            // menuItemCxF21
            //
            resources.ApplyResources(this.menuItemCxF21, "menuItemCxF21");
            this.menuItemCxF21.Id = 275;
            this.menuItemCxF21.Name = "menuItemCxF21";
            //
            // menuItemCxF3
            //
            resources.ApplyResources(this.menuItemCxF3, "menuItemCxF3");
            this.menuItemCxF3.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemCxF3.Id = 142;
            this.menuItemCxF3.Name = "menuItemCxF3";
            this.menuItemCxF3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCxF3_ItemClick);
            //
            // menuItemLspImport
            //
            resources.ApplyResources(this.menuItemLspImport, "menuItemLspImport");
            this.menuItemLspImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemLspImport.Id = 157;
            this.menuItemLspImport.Name = "menuItemLspImport";
            //
            // menuItemPropaletteImport
            //
            resources.ApplyResources(this.menuItemPropaletteImport, "menuItemPropaletteImport");
            this.menuItemPropaletteImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemPropaletteImport.Id = 183;
            this.menuItemPropaletteImport.Name = "menuItemPropaletteImport";
            //
            // menuItemDB
            //
            resources.ApplyResources(this.menuItemDB, "menuItemDB");
            this.menuItemDB.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemDB.Id = 207;
            this.menuItemDB.Name = "menuItemDB";
            //
            // menuItemOBRANORecipeImport
            //
            resources.ApplyResources(this.menuItemOBRANORecipeImport, "menuItemOBRANORecipeImport");
            this.menuItemOBRANORecipeImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemOBRANORecipeImport.Id = 208;
            this.menuItemOBRANORecipeImport.Name = "menuItemOBRANORecipeImport";
            //
            // menuItemPlasticolorImport
            //
            resources.ApplyResources(this.menuItemPlasticolorImport, "menuItemPlasticolorImport");
            this.menuItemPlasticolorImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemPlasticolorImport.Id = 324;
            this.menuItemPlasticolorImport.Name = "menuItemPlasticolorImport";
            //
            // menuItemCibaTextileImport
            //
            resources.ApplyResources(this.menuItemCibaTextileImport, "menuItemCibaTextileImport");
            this.menuItemCibaTextileImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemCibaTextileImport.Id = 322;
            this.menuItemCibaTextileImport.Name = "menuItemCibaTextileImport";
            //
            // menuItemIfrxRecipeImport
            //
            resources.ApplyResources(this.menuItemIfrxRecipeImport, "menuItemIfrxRecipeImport");
            this.menuItemIfrxRecipeImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemIfrxRecipeImport.Id = 323;
            this.menuItemIfrxRecipeImport.Name = "menuItemIfrxRecipeImport";
            this.menuItemIfrxRecipeImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemIfrxRecipeImport_ItemClick);
            //
            // menuItemBtrieveImport
            //
            resources.ApplyResources(this.menuItemBtrieveImport, "menuItemBtrieveImport");
            this.menuItemBtrieveImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemBtrieveImport.Id = 219;
            this.menuItemBtrieveImport.Name = "menuItemBtrieveImport";
            //
            // menuItemSAMImport
            //
            resources.ApplyResources(this.menuItemSAMImport, "menuItemSAMImport");
            this.menuItemSAMImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemSAMImport.Id = 220;
            this.menuItemSAMImport.Name = "menuItemSAMImport";
            //
            // menuItemIMatchImport 
            //
            resources.ApplyResources(this.menuItemIMatchImport, "menuItemIMatchImport");
            this.menuItemIMatchImport.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemIMatchImport.Id = 256;
            this.menuItemIMatchImport.Name = "menuItemIMatchImport";
            this.menuItemIMatchImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemIMatchImport_ItemClick);
            //
            // menuItemSpectraMagicNXImport
            //
            resources.ApplyResources(this.menuItemSpectraMagicNXImport, "menuItemSpectraMagicNXImport");
            this.menuItemSpectraMagicNXImport.Id = 256;
            this.menuItemSpectraMagicNXImport.Name = "menuItemSpectraMagicNXImport";
            this.menuItemSpectraMagicNXImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemSpectraMagicNXImport_ItemClick);
            //
            // menuItemDalvoLinConverter
            //
            resources.ApplyResources(this.menuItemDalvoLinConverter, "menuItemDalvoLinConverter");
            this.menuItemDalvoLinConverter.Id = 275;
            this.menuItemDalvoLinConverter.Name = "menuItemDalvoLinConverter";
            //
            // menuItemFileConversion
            //
            resources.ApplyResources(this.menuItemFileConversion, "menuItemFileConversion");
            this.menuItemFileConversion.CategoryGuid = new System.Guid("86e2a2b4-250d-4fb8-a377-0baa169f6713");
            this.menuItemFileConversion.Id = 155;
            this.menuItemFileConversion.Name = "menuItemFileConversion";
            this.menuItemFileConversion.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemFileConversion_ItemClick);
            //
            // barButtonItemMelvatiaExport
            //
            resources.ApplyResources(this.barButtonItemMelvatiaExport, "barButtonItemMelvatiaExport");
            this.barButtonItemMelvatiaExport.Id = 289;
            this.barButtonItemMelvatiaExport.Name = "barButtonItemMelvatiaExport";
            this.barButtonItemMelvatiaExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemMelvatiaExport_ItemClick);
            // 
            // barButtonItemExportTools
            // 
            resources.ApplyResources(this.barButtonItemExportTools, "barButtonItemExportTools");
            this.barButtonItemExportTools.Id = 269;
            this.barButtonItemExportTools.Name = "barButtonItemExportTools";
            this.barButtonItemExportTools.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportTools_ItemClick);
            // 
            // barButtonItemImportExport
            // 
            resources.ApplyResources(this.barButtonItemImportExport, "barButtonItemImportExport");
            this.barButtonItemImportExport.Id = 287;
            this.barButtonItemImportExport.Name = "barButtonItemImportExport";
            this.barButtonItemImportExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImportExport_ItemClick);
            //
            // barSubItemAdministration
            //
            resources.ApplyResources(this.barSubItemAdministration, "barSubItemAdministration");
            this.barSubItemAdministration.Id = 23;
            this.barSubItemAdministration.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemNewColorantSet, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditColorantSet),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCatalogAdmin, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuSubItemPermissions, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDBAdmin),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCreateDatabase),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditCosts, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditTintStrength),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditCustomProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonEditIngredientCombiExcludeList),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditThicknessDefinition),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditAniloxRoller),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemEditIngredientVisibility)});
            this.barSubItemAdministration.MergeOrder = 27;
            this.barSubItemAdministration.Name = "barSubItemAdministration";
            //
            // menuItemNewColorantSet
            //
            resources.ApplyResources(this.menuItemNewColorantSet, "menuItemNewColorantSet");
            this.menuItemNewColorantSet.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemNewColorantSet.Id = 26;
            this.menuItemNewColorantSet.Name = "menuItemNewColorantSet";
            this.menuItemNewColorantSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewColorantSetItem_ItemClick);
            //
            // menuItemEditColorantSet
            //
            resources.ApplyResources(this.menuItemEditColorantSet, "menuItemEditColorantSet");
            this.menuItemEditColorantSet.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemEditColorantSet.Id = 64;
            this.menuItemEditColorantSet.Name = "menuItemEditColorantSet";
            this.menuItemEditColorantSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditColorantSetItem_ItemClick);
            //
            // menuItemCatalogAdmin
            //
            resources.ApplyResources(this.menuItemCatalogAdmin, "menuItemCatalogAdmin");
            this.menuItemCatalogAdmin.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemCatalogAdmin.Id = 56;
            this.menuItemCatalogAdmin.Name = "menuItemCatalogAdmin";
            this.menuItemCatalogAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCatalogAdmin_ItemClick);
            //
            // menuSubItemPermissions
            //
            resources.ApplyResources(this.menuSubItemPermissions, "menuSubItemPermissions");
            this.menuSubItemPermissions.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuSubItemPermissions.Id = 120;
            this.menuSubItemPermissions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemUserAdmin),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemGroupAdmin),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemRoleAdmin)});
            this.menuSubItemPermissions.Name = "menuSubItemPermissions";
            //
            // menuItemUserAdmin
            //
            resources.ApplyResources(this.menuItemUserAdmin, "menuItemUserAdmin");
            this.menuItemUserAdmin.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemUserAdmin.Id = 46;
            this.menuItemUserAdmin.Name = "menuItemUserAdmin";
            this.menuItemUserAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UserAdminItem_ItemClick);
            //
            // menuItemGroupAdmin
            //
            resources.ApplyResources(this.menuItemGroupAdmin, "menuItemGroupAdmin");
            this.menuItemGroupAdmin.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemGroupAdmin.Id = 109;
            this.menuItemGroupAdmin.Name = "menuItemGroupAdmin";
            this.menuItemGroupAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemGroupAdmin_ItemClick);
            //
            // menuItemRoleAdmin
            //
            resources.ApplyResources(this.menuItemRoleAdmin, "menuItemRoleAdmin");
            this.menuItemRoleAdmin.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemRoleAdmin.Id = 116;
            this.menuItemRoleAdmin.Name = "menuItemRoleAdmin";
            this.menuItemRoleAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemRoleAdmin_ItemClick);
            //
            // menuItemDBAdmin
            //
            resources.ApplyResources(this.menuItemDBAdmin, "menuItemDBAdmin");
            this.menuItemDBAdmin.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemDBAdmin.Id = 45;
            this.menuItemDBAdmin.Name = "menuItemDBAdmin";
            this.menuItemDBAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DBAdminItem_ItemClick);
            //
            // menuItemCreateDatabase
            //
            resources.ApplyResources(this.menuItemCreateDatabase, "menuItemCreateDatabase");
            this.menuItemCreateDatabase.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemCreateDatabase.Id = 73;
            this.menuItemCreateDatabase.Name = "menuItemCreateDatabase";
            this.menuItemCreateDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCreateDatabase_ItemClick);
            //
            // menuItemEditCosts
            //
            resources.ApplyResources(this.menuItemEditCosts, "menuItemEditCosts");
            this.menuItemEditCosts.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemEditCosts.Id = 125;
            this.menuItemEditCosts.Name = "menuItemEditCosts";
            this.menuItemEditCosts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditCosts_ItemClick);
            //
            // menuItemEditTintStrength
            //
            resources.ApplyResources(this.menuItemEditTintStrength, "menuItemEditTintStrength");
            this.menuItemEditTintStrength.CategoryGuid = new System.Guid("2b3dbd72-d143-4901-bf2a-505386e64758");
            this.menuItemEditTintStrength.Id = 126;
            this.menuItemEditTintStrength.Name = "menuItemEditTintStrength";
            this.menuItemEditTintStrength.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditTintStrength_ItemClick);
            //
            // menuItemEditCustomProperties
            //
            resources.ApplyResources(this.menuItemEditCustomProperties, "menuItemEditCustomProperties");
            this.menuItemEditCustomProperties.Id = 274;
            this.menuItemEditCustomProperties.Name = "menuItemEditCustomProperties";
            this.menuItemEditCustomProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditCustomProperties_ItemClick);
            //
            // barButtonEditIngredientCombiExcludeList
            //
            resources.ApplyResources(this.barButtonEditIngredientCombiExcludeList, "barButtonEditIngredientCombiExcludeList");
            this.barButtonEditIngredientCombiExcludeList.Id = 284;
            this.barButtonEditIngredientCombiExcludeList.Name = "barButtonEditIngredientCombiExcludeList";
            this.barButtonEditIngredientCombiExcludeList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonEditIngredientCombiExcludeList_ItemClick);
            //
            // barButtonItemEditThicknessDefinition
            //
            resources.ApplyResources(this.barButtonItemEditThicknessDefinition, "barButtonItemEditThicknessDefinition");
            this.barButtonItemEditThicknessDefinition.Id = 286;
            this.barButtonItemEditThicknessDefinition.Name = "barButtonItemEditThicknessDefinition";
            this.barButtonItemEditThicknessDefinition.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditThicknessDefinition_ItemClick);
            //
            // barButtonItemEditAniloxRoller
            //
            resources.ApplyResources(this.barButtonItemEditAniloxRoller, "barButtonItemEditAniloxRoller");
            this.barButtonItemEditAniloxRoller.Id = 288;
            this.barButtonItemEditAniloxRoller.Name = "barButtonItemEditAniloxRoller";
            this.barButtonItemEditAniloxRoller.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEditAniloxRoller_ItemClick);
            //
            // barSubItemsettings
            //
            resources.ApplyResources(this.barSubItemsettings, "barSubItemsettings");
            this.barSubItemsettings.Id = 21;
            this.barSubItemsettings.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemSpectrometerSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDispenserMachine),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemBalanceSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemLanguage, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemChangePassword),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemChangeDefaultGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemResetUI),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemImportExportSettings,true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemRecipeSearchConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemPrintOptions,true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemQcSettings,true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemColorMatchSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDefaultStandardSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemMenuShortcuts, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemSkin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemDistributedRecipeCalculation),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalRecipeConfigurationTalmevia),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalQCConfigurationTalmevia),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalQCConfigurationDravavo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalRecipeConfigurationLanletix),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExternalQCConfigurationIxrano),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCustomizeToolbars),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemConnection)});
            this.barSubItemsettings.MergeOrder = 28;
            this.barSubItemsettings.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
            this.barSubItemsettings.Name = "barSubItemsettings";
            //
            // menuItemSpectrometerSettings
            //
            resources.ApplyResources(this.menuItemSpectrometerSettings, "menuItemSpectrometerSettings");
            this.menuItemSpectrometerSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemSpectrometerSettings.Id = 22;
            this.menuItemSpectrometerSettings.Name = "menuItemSpectrometerSettings";
            this.menuItemSpectrometerSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.InstrumentSettingsItem_ItemClick);
            //
            // menuItemDispenserMachine
            //
            resources.ApplyResources(this.menuItemDispenserMachine, "menuItemDispenserMachine");
            this.menuItemDispenserMachine.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemDispenserMachine.Id = 179;
            this.menuItemDispenserMachine.Name = "menuItemDispenserMachine";
            this.menuItemDispenserMachine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDispenserMachine_ItemClick);
            //
            // menuItemBalanceSettings
            //
            resources.ApplyResources(this.menuItemBalanceSettings, "menuItemBalanceSettings");
            this.menuItemBalanceSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemBalanceSettings.Id = 341;
            this.menuItemBalanceSettings.Name = "menuItemBalanceSettings";
            this.menuItemBalanceSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemBalanceSettings_ItemClick);
            //
            // barSubItemLanguage
            //
            resources.ApplyResources(this.barSubItemLanguage, "barSubItemLanguage");
            this.barSubItemLanguage.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barSubItemLanguage.Id = 121;
            this.barSubItemLanguage.Name = "barSubItemLanguage";
            //
            // barItemChangePassword
            //
            resources.ApplyResources(this.barItemChangePassword, "barItemChangePassword");
            this.barItemChangePassword.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barItemChangePassword.Id = 118;
            this.barItemChangePassword.Name = "barItemChangePassword";
            this.barItemChangePassword.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemChangePassword_ItemClick);
            //
            // barItemChangeDefaultGroup
            //
            resources.ApplyResources(this.barItemChangeDefaultGroup, "barItemChangeDefaultGroup");
            this.barItemChangeDefaultGroup.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barItemChangeDefaultGroup.Id = 129;
            this.barItemChangeDefaultGroup.Name = "barItemChangeDefaultGroup";
            this.barItemChangeDefaultGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemChangeDefaultGroup_ItemClick);
            //
            // barItemResetUI
            //
            resources.ApplyResources(this.barItemResetUI, "barItemResetUI");
            this.barItemResetUI.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barItemResetUI.Id = 143;
            this.barItemResetUI.Name = "barItemResetUI";
            this.barItemResetUI.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemResetUI_ItemClick);
            //
            // menuItemImportExportSettings
            //
            resources.ApplyResources(this.menuItemImportExportSettings, "menuItemImportExportSettings");
            this.menuItemImportExportSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemImportExportSettings.Id = 151;
            this.menuItemImportExportSettings.Name = "menuItemImportExportSettings";
            this.menuItemImportExportSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemImportExportSettings_ItemClick);
            //
            // menuItemRecipeSearchConfig
            //
            resources.ApplyResources(this.menuItemRecipeSearchConfig, "menuItemRecipeSearchConfig");
            this.menuItemRecipeSearchConfig.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemRecipeSearchConfig.Id = 107;
            this.menuItemRecipeSearchConfig.Name = "menuItemRecipeSearchConfig";
            this.menuItemRecipeSearchConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MenuItemRecipeSearchConfig_ItemClick);
            //
            // menuItemPrintOptions
            //
            resources.ApplyResources(this.menuItemPrintOptions, "menuItemPrintOptions");
            this.menuItemPrintOptions.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemPrintOptions.Id = 158;
            this.menuItemPrintOptions.Name = "menuItemPrintOptions";
            this.menuItemPrintOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemPrintOptions_ItemClick);
            //
            // menuItemQcSettings
            //
            resources.ApplyResources(this.menuItemQcSettings, "menuItemQcSettings");
            this.menuItemQcSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemQcSettings.Id = 161;
            this.menuItemQcSettings.Name = "menuItemQcSettings";
            this.menuItemQcSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemQcSettings_ItemClick);
            //
            // menuItemColorMatchSettings
            //
            resources.ApplyResources(this.menuItemColorMatchSettings, "menuItemColorMatchSettings");
            this.menuItemColorMatchSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemColorMatchSettings.Id = 162;
            this.menuItemColorMatchSettings.Name = "menuItemColorMatchSettings";
            this.menuItemColorMatchSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.MenuItemColorMatchSettings_ItemClick);
            //
            // menuItemDefaultStandardSettings
            //
            resources.ApplyResources(this.menuItemDefaultStandardSettings, "menuItemDefaultStandardSettings");
            this.menuItemDefaultStandardSettings.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemDefaultStandardSettings.Id = 164;
            this.menuItemDefaultStandardSettings.Name = "menuItemDefaultStandardSettings";
            this.menuItemDefaultStandardSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDefaultStandardSettings_ItemClick);
            //
            // barButtonItemMenuShortcuts
            // 
            resources.ApplyResources(this.barButtonItemMenuShortcuts, "barButtonItemMenuShortcuts");
            this.barButtonItemMenuShortcuts.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barButtonItemMenuShortcuts.Id = 168;
            this.barButtonItemMenuShortcuts.Name = "barButtonItemMenuShortcuts";
            this.barButtonItemMenuShortcuts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemMenuShortcuts_ItemClick);
            //
            // barSubItemSkin
            //
            resources.ApplyResources(this.barSubItemSkin, "barSubItemSkin");
            this.barSubItemSkin.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barSubItemSkin.Id = 190;
            this.barSubItemSkin.Name = "barSubItemSkin";
            //
            // barSubItemDistributedRecipeCalculation
            //
            resources.ApplyResources(this.barSubItemDistributedRecipeCalculation, "barSubItemDistributedRecipeCalculation");
            this.barSubItemDistributedRecipeCalculation.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barSubItemDistributedRecipeCalculation.Id = 320;
            this.barSubItemDistributedRecipeCalculation.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemDistributedRecipeCalculationEnabled),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemDistributedRecipeCalculationDisabled)});
            this.barSubItemDistributedRecipeCalculation.Name = "barSubItemDistributedRecipeCalculation";
            //
            // barCheckItemDistributedRecipeCalculationEnabled
            //
            resources.ApplyResources(this.barCheckItemDistributedRecipeCalculationEnabled, "barCheckItemDistributedRecipeCalculationEnabled");
            this.barCheckItemDistributedRecipeCalculationEnabled.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barCheckItemDistributedRecipeCalculationEnabled.Id = 217;
            this.barCheckItemDistributedRecipeCalculationEnabled.Name = "barCheckItemDistributedRecipeCalculationEnabled";
            this.barCheckItemDistributedRecipeCalculationEnabled.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDistributedRecipeCalculationEnabled_CheckedChanged);
            //
            // barCheckItemDistributedRecipeCalculationDisabled
            //
            resources.ApplyResources(this.barCheckItemDistributedRecipeCalculationDisabled, "barCheckItemDistributedRecipeCalculationDisabled");
            this.barCheckItemDistributedRecipeCalculationDisabled.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barCheckItemDistributedRecipeCalculationDisabled.Id = 218;
            this.barCheckItemDistributedRecipeCalculationDisabled.Name = "barCheckItemDistributedRecipeCalculationDisabled";
            this.barCheckItemDistributedRecipeCalculationDisabled.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDistributedRecipeCalculationDisabled_CheckedChanged);
            //
            // menuItemExternalRecipeConfigurationTalmevia
            //
            resources.ApplyResources(this.menuItemExternalRecipeConfigurationTalmevia, "menuItemExternalRecipeConfigurationTalmevia");
            this.menuItemExternalRecipeConfigurationTalmevia.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemExternalRecipeConfigurationTalmevia.Id = 225;
            this.menuItemExternalRecipeConfigurationTalmevia.Name = "menuItemExternalRecipeConfigurationTalmevia";
            this.menuItemExternalRecipeConfigurationTalmevia.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalRecipeConfigurationTalmevia_ItemClick);
            //
            // menuItemExternalQCConfigurationTalmevia
            //
            resources.ApplyResources(this.menuItemExternalQCConfigurationTalmevia, "menuItemExternalQCConfigurationTalmevia");
            this.menuItemExternalQCConfigurationTalmevia.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemExternalQCConfigurationTalmevia.Id = 244;
            this.menuItemExternalQCConfigurationTalmevia.Name = "menuItemExternalQCConfigurationTalmevia";
            this.menuItemExternalQCConfigurationTalmevia.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalQCConfigurationTalmevia_ItemClick);
            //
            // menuItemExternalQCConfigurationDravavo
            //
            resources.ApplyResources(this.menuItemExternalQCConfigurationDravavo, "menuItemExternalQCConfigurationDravavo");
            this.menuItemExternalQCConfigurationDravavo.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemExternalQCConfigurationDravavo.Id = 247;
            this.menuItemExternalQCConfigurationDravavo.Name = "menuItemExternalQCConfigurationDravavo";
            this.menuItemExternalQCConfigurationDravavo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalRecipeConfigurationDravavo_ItemClick);
            //
            // menuItemExternalRecipeConfigurationLanletix
            //
            resources.ApplyResources(this.menuItemExternalRecipeConfigurationLanletix, "menuItemExternalRecipeConfigurationLanletix");
            this.menuItemExternalRecipeConfigurationLanletix.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.menuItemExternalRecipeConfigurationLanletix.Id = 258;
            this.menuItemExternalRecipeConfigurationLanletix.Name = "menuItemExternalRecipeConfigurationLanletix";
            this.menuItemExternalRecipeConfigurationLanletix.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalRecipeConfigurationLanletix_ItemClick);
            // 
            // menuItemExternalQCConfigurationIxrano
            // 
            resources.ApplyResources(this.menuItemExternalQCConfigurationIxrano, "menuItemExternalQCConfigurationIxrano");
            this.menuItemExternalQCConfigurationIxrano.Id = 258;
            this.menuItemExternalQCConfigurationIxrano.Name = "menuItemExternalQCConfigurationIxrano";
            this.menuItemExternalQCConfigurationIxrano.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExternalQCConfigurationIxrano_ItemClick);
            // 
            // barButtonItemCustomizeToolbars
            // 
            resources.ApplyResources(this.barButtonItemCustomizeToolbars, "barButtonItemCustomizeToolbars");
            this.barButtonItemCustomizeToolbars.CategoryGuid = new System.Guid("890ff80e-a840-41d9-a05c-42cd3e0067a3");
            this.barButtonItemCustomizeToolbars.Id = 250;
            this.barButtonItemCustomizeToolbars.Name = "barButtonItemCustomizeToolbars";
            this.barButtonItemCustomizeToolbars.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCustomizeToolbars_ItemClick);
            // 
            // barButtonItemConnection
            // 
            resources.ApplyResources(this.barButtonItemConnection, "barButtonItemConnection");
            this.barButtonItemConnection.Id = 269;
            this.barButtonItemConnection.Name = "barButtonItemConnection";
            this.barButtonItemConnection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemConnection_ItemClick);
            //
            // barSubItemWindow
            //
            resources.ApplyResources(this.barSubItemWindow, "barSubItemWindow");
            this.barSubItemWindow.Id = 27;
            this.barSubItemWindow.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCascade),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTileHorizontally),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemTileVertically),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMdiChildrenListItem, true)});
            this.barSubItemWindow.MergeOrder = 29;
            this.barSubItemWindow.MergeType = DevExpress.XtraBars.BarMenuMerge.Replace;
            this.barSubItemWindow.Name = "barSubItemWindow";
            //
            // menuItemCascade
            //
            resources.ApplyResources(this.menuItemCascade, "menuItemCascade");
            this.menuItemCascade.CategoryGuid = new System.Guid("d78e3da8-836f-4c8a-8b5b-11877bf82675");
            this.menuItemCascade.Id = 28;
            this.menuItemCascade.Name = "menuItemCascade";
            this.menuItemCascade.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CascadeItem_ItemClick);
            //
            // menuItemTileHorizontally
            //
            resources.ApplyResources(this.menuItemTileHorizontally, "menuItemTileHorizontally");
            this.menuItemTileHorizontally.CategoryGuid = new System.Guid("d78e3da8-836f-4c8a-8b5b-11877bf82675");
            this.menuItemTileHorizontally.Id = 29;
            this.menuItemTileHorizontally.Name = "menuItemTileHorizontally";
            this.menuItemTileHorizontally.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TileHorizontallyItem_ItemClick);
            //
            // menuItemTileVertically
            //
            resources.ApplyResources(this.menuItemTileVertically, "menuItemTileVertically");
            this.menuItemTileVertically.CategoryGuid = new System.Guid("d78e3da8-836f-4c8a-8b5b-11877bf82675");
            this.menuItemTileVertically.Id = 30;
            this.menuItemTileVertically.Name = "menuItemTileVertically";
            this.menuItemTileVertically.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TileVerticallyItem_ItemClick);
            //
            // barMdiChildrenListItem
            //
            resources.ApplyResources(this.barMdiChildrenListItem, "barMdiChildrenListItem");
            this.barMdiChildrenListItem.Id = 251;
            this.barMdiChildrenListItem.Name = "barMdiChildrenListItem";
            //
            // barSubItemHelp
            //
            resources.ApplyResources(this.barSubItemHelp, "barSubItemHelp");
            this.barSubItemHelp.Id = 10;
            this.barSubItemHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemUpdateCheck),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemRegistration),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemAbout, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemTestNewQc),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemLanguagePacks),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemTest)});
            this.barSubItemHelp.MergeOrder = 30;
            this.barSubItemHelp.MergeType = DevExpress.XtraBars.BarMenuMerge.MergeItems;
            this.barSubItemHelp.Name = "barSubItemHelp";
            //
            // menuItemHelp
            //
            resources.ApplyResources(this.menuItemHelp, "menuItemHelp");
            this.menuItemHelp.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.menuItemHelp.Id = 50;
            this.menuItemHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F1));
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.HelpItem_ItemClick);
            //
            // menuItemUpdateCheck
            //
            resources.ApplyResources(this.menuItemUpdateCheck, "menuItemUpdateCheck");
            this.menuItemUpdateCheck.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.menuItemUpdateCheck.Id = 139;
            this.menuItemUpdateCheck.Name = "menuItemUpdateCheck";
            this.menuItemUpdateCheck.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemUpdateCheck_ItemClick);
            //
            // menuItemRegistration
            //
            resources.ApplyResources(this.menuItemRegistration, "menuItemRegistration");
            this.menuItemRegistration.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.menuItemRegistration.Id = 111;
            this.menuItemRegistration.Name = "menuItemRegistration";
            this.menuItemRegistration.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemRegistration_ItemClick);
            //
            // menuItemAbout
            //
            resources.ApplyResources(this.menuItemAbout, "menuItemAbout");
            this.menuItemAbout.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.menuItemAbout.Id = 11;
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AboutBoxBarItem_Click);
            //
            // barButtonItemTestNewQc
            //
            resources.ApplyResources(this.barButtonItemTestNewQc, "barButtonItemTestNewQc");
            this.barButtonItemTestNewQc.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.barButtonItemTestNewQc.Id = 149;
            this.barButtonItemTestNewQc.Name = "barButtonItemTestNewQc";
            this.barButtonItemTestNewQc.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItemTestNewQc.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemTestNewQc_ItemClick);
            //
            // barSubItemLanguagePacks
            //
            resources.ApplyResources(this.barSubItemLanguagePacks, "barSubItemLanguagePacks");
            this.barSubItemLanguagePacks.CategoryGuid = new System.Guid("95c663be-7adb-4005-ad05-e105d34522fd");
            this.barSubItemLanguagePacks.Id = 249;
            this.barSubItemLanguagePacks.Name = "barSubItemLanguagePacks";
            this.barSubItemLanguagePacks.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            //
            // barSubItemTest
            //
            resources.ApplyResources(this.barSubItemTest, "barSubItemTest");
            this.barSubItemTest.Id = 285;
            this.barSubItemTest.Name = "barSubItemTest";
            //
            // barMainToolbar
            //
            this.barMainToolbar.BarName = "MainToolbar";
            this.barMainToolbar.CanDockStyle = ((DevExpress.XtraBars.BarCanDockStyle)((((DevExpress.XtraBars.BarCanDockStyle.Floating | DevExpress.XtraBars.BarCanDockStyle.Top)
            | DevExpress.XtraBars.BarCanDockStyle.Right)
            | DevExpress.XtraBars.BarCanDockStyle.Bottom)));
            this.barMainToolbar.DockCol = 0;
            this.barMainToolbar.DockRow = 1;
            this.barMainToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainToolbar.FloatLocation = new System.Drawing.Point(362, 174);
            this.barMainToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemSearchRecipe, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barItemNewRecipe, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemCorrectRecipe),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemTinting),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemQC, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemEditQC),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemBrowseWorkingDB, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemEditColorantSet, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemStandardAdmin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemCatalogAdmin),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemConnect, true)});
            this.barMainToolbar.OptionsBar.DisableClose = true;
            this.barMainToolbar.OptionsBar.DrawDragBorder = false;
            this.barMainToolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barMainToolbar, "barMainToolbar");
            //
            // barItemSearchRecipe
            //
            resources.ApplyResources(this.barItemSearchRecipe, "barItemSearchRecipe");
            this.barItemSearchRecipe.Id = 102;
            this.barItemSearchRecipe.Name = "barItemSearchRecipe";
            this.barItemSearchRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonRecipeSearch_ItemClick);
            //
            // barItemNewRecipe
            //
            resources.ApplyResources(this.barItemNewRecipe, "barItemNewRecipe");
            this.barItemNewRecipe.Id = 15;
            this.barItemNewRecipe.ItemAppearance.Normal.Options.UseFont = true;
            this.barItemNewRecipe.Name = "barItemNewRecipe";
            this.barItemNewRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NewRecipeFromTemplateBarItem_Click);
            //
            // barItemCorrectRecipe
            //
            resources.ApplyResources(this.barItemCorrectRecipe, "barItemCorrectRecipe");
            this.barItemCorrectRecipe.Id = 59;
            this.barItemCorrectRecipe.Name = "barItemCorrectRecipe";
            this.barItemCorrectRecipe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CorrectRecipeMenuItem_ItemClick);
            //
            // barItemTinting
            //
            resources.ApplyResources(this.barItemTinting, "barItemTinting");
            this.barItemTinting.Id = 103;
            this.barItemTinting.Name = "barItemTinting";
            this.barItemTinting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemTinting_ItemClick);
            //
            // barItemQC
            //
            resources.ApplyResources(this.barItemQC, "barItemQC");
            this.barItemQC.Id = 61;
            this.barItemQC.Name = "barItemQC";
            this.barItemQC.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.QCMenuItem_ItemClick);
            //
            // barItemEditQC
            //
            resources.ApplyResources(this.barItemEditQC, "barItemEditQC");
            this.barItemEditQC.Id = 144;
            this.barItemEditQC.Name = "barItemEditQC";
            this.barItemEditQC.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditQCJob_ItemClick);
            //
            // barItemBrowseWorkingDB
            //
            resources.ApplyResources(this.barItemBrowseWorkingDB, "barItemBrowseWorkingDB");
            this.barItemBrowseWorkingDB.Id = 36;
            this.barItemBrowseWorkingDB.Name = "barItemBrowseWorkingDB";
            this.barItemBrowseWorkingDB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BrowseWorkingDBItem_ItemClick);
            //
            // barItemEditColorantSet
            //
            resources.ApplyResources(this.barItemEditColorantSet, "barItemEditColorantSet");
            this.barItemEditColorantSet.Id = 37;
            this.barItemEditColorantSet.Name = "barItemEditColorantSet";
            this.barItemEditColorantSet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditColorantSetItem_ItemClick);
            //
            // barItemStandardAdmin
            //
            resources.ApplyResources(this.barItemStandardAdmin, "barItemStandardAdmin");
            this.barItemStandardAdmin.Id = 80;
            this.barItemStandardAdmin.Name = "barItemStandardAdmin";
            this.barItemStandardAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemStandardAdmin_ItemClick);
            //
            // barItemCatalogAdmin
            //
            resources.ApplyResources(this.barItemCatalogAdmin, "barItemCatalogAdmin");
            this.barItemCatalogAdmin.Id = 62;
            this.barItemCatalogAdmin.Name = "barItemCatalogAdmin";
            this.barItemCatalogAdmin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCatalogAdmin_ItemClick);
            //
            // barItemConnect
            //
            resources.ApplyResources(this.barItemConnect, "barItemConnect");
            this.barItemConnect.Id = 58;
            this.barItemConnect.Name = "barItemConnect";
            this.barItemConnect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ConnectMenuItem_ItemClick);
            //
            // barStatusBar
            //
            this.barStatusBar.BarName = "Colibri® Status Bar";
            this.barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatusBar.DockCol = 0;
            this.barStatusBar.DockRow = 0;
            this.barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonDatabaseCaption),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.barStaticItemDBConnection, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemUserIDCaption),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.barStaticItemUserID, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDefaultGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemUserGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemTestVersionCaption),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemTestversion),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSpectrometer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemSpectrometer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemMemory),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemVersion)});
            this.barStatusBar.OptionsBar.AllowQuickCustomization = false;
            this.barStatusBar.OptionsBar.DisableClose = true;
            this.barStatusBar.OptionsBar.DisableCustomization = true;
            this.barStatusBar.OptionsBar.DrawDragBorder = false;
            this.barStatusBar.OptionsBar.DrawSizeGrip = true;
            this.barStatusBar.OptionsBar.UseWholeRow = true;
            this.barStatusBar.Tag = "NoStateRestauration";
            resources.ApplyResources(this.barStatusBar, "barStatusBar");
            //
            // barButtonDatabaseCaption
            //
            resources.ApplyResources(this.barButtonDatabaseCaption, "barButtonDatabaseCaption");
            this.barButtonDatabaseCaption.DropDownEnabled = false;
            this.barButtonDatabaseCaption.Id = 96;
            this.barButtonDatabaseCaption.Name = "barButtonDatabaseCaption";
            //
            // barStaticItemDBConnection
            //
            resources.ApplyResources(this.barStaticItemDBConnection, "barStaticItemDBConnection");
            this.barStaticItemDBConnection.Id = 81;
            this.barStaticItemDBConnection.Name = "barStaticItemDBConnection";
            this.barStaticItemDBConnection.RightIndent = 5;
            //
            // barButtonItemUserIDCaption
            //
            resources.ApplyResources(this.barButtonItemUserIDCaption, "barButtonItemUserIDCaption");
            this.barButtonItemUserIDCaption.DropDownEnabled = false;
            this.barButtonItemUserIDCaption.Id = 97;
            this.barButtonItemUserIDCaption.Name = "barButtonItemUserIDCaption";
            //
            // barStaticItemUserID
            //
            resources.ApplyResources(this.barStaticItemUserID, "barStaticItemUserID");
            this.barStaticItemUserID.Id = 82;
            this.barStaticItemUserID.Name = "barStaticItemUserID";
            this.barStaticItemUserID.RightIndent = 5;
            //
            // barButtonItemDefaultGroup
            //
            resources.ApplyResources(this.barButtonItemDefaultGroup, "barButtonItemDefaultGroup");
            this.barButtonItemDefaultGroup.DropDownEnabled = false;
            this.barButtonItemDefaultGroup.Id = 127;
            this.barButtonItemDefaultGroup.Name = "barButtonItemDefaultGroup";
            this.barButtonItemDefaultGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemChangeDefaultGroup_ItemClick);
            //
            // barStaticItemUserGroup
            //
            resources.ApplyResources(this.barStaticItemUserGroup, "barStaticItemUserGroup");
            this.barStaticItemUserGroup.Id = 128;
            this.barStaticItemUserGroup.Name = "barStaticItemUserGroup";
            this.barStaticItemUserGroup.RightIndent = 5;
            this.barStaticItemUserGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItemChangeDefaultGroup_ItemClick);
            //
            // barButtonItemTestVersionCaption
            //
            resources.ApplyResources(this.barButtonItemTestVersionCaption, "barButtonItemTestVersionCaption");
            this.barButtonItemTestVersionCaption.DropDownEnabled = false;
            this.barButtonItemTestVersionCaption.Id = 99;
            this.barButtonItemTestVersionCaption.Name = "barButtonItemTestVersionCaption";
            //
            // barStaticItemTestversion
            //
            resources.ApplyResources(this.barStaticItemTestversion, "barStaticItemTestversion");
            this.barStaticItemTestversion.Id = 86;
            this.barStaticItemTestversion.Name = "barStaticItemTestversion";
            this.barStaticItemTestversion.RightIndent = 5;
            this.barStaticItemTestversion.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItemTestVersion_ItemClick);
            //
            // barButtonItemSpectrometer
            //
            resources.ApplyResources(this.barButtonItemSpectrometer, "barButtonItemSpectrometer");
            this.barButtonItemSpectrometer.DropDownEnabled = false;
            this.barButtonItemSpectrometer.Id = 185;
            this.barButtonItemSpectrometer.Name = "barButtonItemSpectrometer";
            this.barButtonItemSpectrometer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSpectrometer_ItemClick);
            //
            // barStaticItemSpectrometer
            //
            resources.ApplyResources(this.barStaticItemSpectrometer, "barStaticItemSpectrometer");
            this.barStaticItemSpectrometer.Id = 184;
            this.barStaticItemSpectrometer.Name = "barStaticItemSpectrometer";
            this.barStaticItemSpectrometer.RightIndent = 5;
            this.barStaticItemSpectrometer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSpectrometer_ItemClick);
            //
            // barStaticItemMemory
            // 
            this.barStaticItemMemory.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            resources.ApplyResources(this.barStaticItemMemory, "barStaticItemMemory");
            this.barStaticItemMemory.Id = 321;
            this.barStaticItemMemory.Name = "barStaticItemMemory";
            this.barStaticItemMemory.RightIndent = 5;
            this.barStaticItemMemory.TextAlignment = System.Drawing.StringAlignment.Far;
            this.barStaticItemMemory.Width = 150;
            this.barStaticItemMemory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItemMemory_ItemClick);
            //
            // barStaticItemVersion
            // 
            this.barStaticItemVersion.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            resources.ApplyResources(this.barStaticItemVersion, "barStaticItemVersion");
            this.barStaticItemVersion.Id = 147;
            this.barStaticItemVersion.Name = "barStaticItemVersion";
            this.barStaticItemVersion.TextAlignment = System.Drawing.StringAlignment.Far;
            this.barStaticItemVersion.Width = 32;
            //
            // barAndDockingControllerMain
            // 
            this.barAndDockingControllerMain.AppearancesBar.ItemsFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // barAndDockingControllerMain.AppearancesDocking
            // 
            this.barAndDockingControllerMain.AppearancesDocking.FloatFormCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.barAndDockingControllerMain.AppearancesDocking.FloatFormCaption.Options.UseForeColor = true;
            this.barAndDockingControllerMain.PaintStyleName = "Skin";
            this.barAndDockingControllerMain.PropertiesBar.AllowLinkLighting = false;
            this.barAndDockingControllerMain.PropertiesBar.MenuAnimationType = DevExpress.XtraBars.AnimationType.System;
            this.barAndDockingControllerMain.PropertiesBar.MostRecentItemsPercent = 0;
            this.barAndDockingControllerMain.PropertiesBar.SubmenuHasShadow = false;
            //
            // mainMenubarDockControl
            //
            this.mainMenubarDockControl.CausesValidation = false;
            resources.ApplyResources(this.mainMenubarDockControl, "mainMenubarDockControl");
            this.mainMenubarDockControl.Manager = this.mainBarManager;
            //
            // mainToolbarDockControl
            //
            this.mainToolbarDockControl.CausesValidation = false;
            resources.ApplyResources(this.mainToolbarDockControl, "mainToolbarDockControl");
            this.mainToolbarDockControl.Manager = this.mainBarManager;
            //
            // mainStatusbarDockControl
            //
            this.mainStatusbarDockControl.CausesValidation = false;
            resources.ApplyResources(this.mainStatusbarDockControl, "mainStatusbarDockControl");
            this.mainStatusbarDockControl.Manager = this.mainBarManager;
            //
            // barDockControl4
            //
            this.barDockControl4.CausesValidation = false;
            resources.ApplyResources(this.barDockControl4, "barDockControl4");
            this.barDockControl4.Manager = this.mainBarManager;
            //
            // ColibriMainForm
            //
            resources.ApplyResources(this, "$this");
            this.Appearance.Options.UseBackColor = true;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Controls.Add(this.mainStatusbarDockControl);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.mainToolbarDockControl);
            this.Controls.Add(this.mainMenubarDockControl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ColibriMainForm.IconOptions.Icon")));
            this.IsMdiContainer = true;
            this.Name = "ColibriMainForm";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ColibriMainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ColibriMainForm_FormClosed);
            this.Load += new System.EventHandler(this.ColibriMainForm_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ColibriMainForm_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.mainBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingControllerMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleController1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
#pragma warning restore S2094 // Classes should not be empty
}
