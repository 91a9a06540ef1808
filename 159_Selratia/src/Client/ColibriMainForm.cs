/*
 * Builds and sets up the application's main MDI window. The constructor reads the classic-UI mode,
 * registers the form as the shared instance and as the message-box owner, runs designer setup and
 * restores the saved layout. It then fills the language submenu, hides menu entries that do not
 * apply to this deployment or license, links commands to bar items and assigns menu and toolbar
 * images. On Load, the form subscribes to controller state and connection-string changes and
 * starts the scheduler. It then styles the MDI background from configuration and hands itself to
 * the MainController for permission setup and the startup connection, before closing the splash
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C5.Windows;
using C5.Windows.Utils;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Framework.DependencyInjection;
using Selratia.Images;
using Selratia.Services;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.Win32;
using Selratia.Scheduler;
using Selratia.Services.ApplicationUtils;
using Selratia.DataLayer;
using DevExpress.XtraBars.Controls;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Framework.Interfaces;
using Microsoft.Data.SqlClient;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Tuples;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Licensing.Abstractions;

namespace Selratia.Client
{
  /// <summary>
  /// Summary description for MainForm.
  /// </summary>
  public partial class ColibriMainForm : RootForm
  {
    /// <summary>
    /// Owns the form's menu, toolbar and status bar items; after InitializeComponent fills it, the
    /// constructor walks its Items collection to translate category names.
    /// </summary>
    private BarManager mainBarManager;
    private BarDockControl mainMenubarDockControl;
    private BarDockControl mainToolbarDockControl;
    private BarDockControl mainStatusbarDockControl;
    private BarDockControl barDockControl4;
    private Bar barMainMenu;
    private BarSubItem btnFile;
    private BarSubItem barSubItemHelp;
    private Bar barMainToolbar;
    private BarAndDockingController barAndDockingControllerMain;
    private BarSubItem barSubItemsettings;
    private BarSubItem barSubItemAdministration;
    private BarSubItem barSubItemWindow;
    private BarSubItem barSubItemTools;
    private BarButtonItem menuItemConnect;
    private BarButtonItem menuItemNewRecipeFromTemplate;
    private BarButtonItem menuItemCorrectRecipe;
    private BarButtonItem menuItemNewQCJobFromTemplate;
    private BarButtonItem menuItemNewStandardFromTemplate;
    private BarButtonItem menuItemExit;
    private BarButtonItem menuItemBrowseWorkingDB;
    private BarButtonItem menuItemBatchRecipeCalculation;
    private BarButtonItem menuItemBatchRecipeUpdate;
    private BarButtonItem menuItemNewColormatchTemplate;
    private BarButtonItem menuItemEditColormatchTemplate;
    private BarButtonItem menuItemDBAdmin;
    private BarButtonItem menuItemUserAdmin;
    private BarButtonItem menuItemSpectrometerSettings;
    private BarButtonItem menuItemCascade;
    private BarButtonItem menuItemTileHorizontally;
    private BarButtonItem menuItemTileVertically;
    private BarButtonItem menuItemHelp;
    private BarButtonItem menuItemAbout;
    private BarButtonItem barItemNewRecipe;
    private BarButtonItem menuItemCatalogAdmin;
    private BarButtonItem barItemCorrectRecipe;
    private BarButtonItem barItemQC;
    private BarButtonItem barItemEditQC;
    private BarButtonItem barItemCatalogAdmin;
    private BarButtonItem barItemConnect;
    private BarButtonItem barItemBrowseWorkingDB;
    private BarButtonItem menuItemNewColorantSet;
    private BarButtonItem menuItemEditColorantSet;
    private BarButtonItem barItemEditColorantSet;
    private BarButtonItem menuItemCreateDatabase;
    private BarButtonItem menuItemEditStandards;
    private BarButtonItem barItemStandardAdmin;
    private Bar barStatusBar;
    private BarStaticItem barStaticItemDBConnection;
    private BarStaticItem barStaticItemUserID;
    private BarStaticItem barStaticItemTestversion;
    private BarStaticItem barStaticItemSpectrometer;
    private BarStaticItem barStaticItemVersion;
    private BarButtonItem barButtonDatabaseCaption;
    private BarButtonItem barButtonItemUserIDCaption;
    private BarButtonItem barButtonItemTestVersionCaption;
    private BarButtonItem menuItemSearchRecipe;
    private BarButtonItem barItemSearchRecipe;
    private BarButtonItem barItemTinting;
    private BarButtonItem menuItemTinting;
    private BarButtonItem menuItemRecipeSearchConfig;
    private BarButtonItem menuItemGroupAdmin;
    private BarButtonItem menuItemRegistration;
    private BarSubItem menuSubItemImportDatabase;
    private BarButtonItem menuItemAccuShade;
    private BarButtonItem menuItemRoleAdmin;
    private BarButtonItem barItemChangePassword;
    private BarSubItem menuSubItemPermissions;
    private BarSubItem barSubItemLanguage;
    private BarButtonItem menuItemIsomatch;
    private BarButtonItem menuItemEditCosts;
    private BarButtonItem menuItemEditTintStrength;
    private BarButtonItem barButtonItemDefaultGroup;
    private BarStaticItem barStaticItemUserGroup;
    private BarButtonItem barItemChangeDefaultGroup;
    private BarButtonItem buttonNewMasterStandard;
    private BarButtonItem menuItemNewQCTemplate;
    private BarButtonItem menuItemEditQCTemplate;
    private BarButtonItem menuItemNewStandardTemplate;
    private BarButtonItem menuItemEditStandardTemplate;
    private BarButtonItem menuItemNewJobReportTemplate;
    private BarButtonItem menuItemEditJobReportTemplate;
    private BarButtonItem menuItemNewAdvancedJobReportTemplate;
    private BarButtonItem menuItemEditAdvancedJobReportTemplate;
    private BarButtonItem menuItemNewStandardReportTemplate;
    private BarButtonItem menuItemEditStandardReportTemplate;
    private BarButtonItem menuItemNewRecipeReportTemplate;
    private BarButtonItem menuItemEditRecipeReportTemplate;
    private BarButtonItem menuItemEditQCJob;
    private BarButtonItem menuItemLargoMatch;
    private BarButtonItem menuItemLargoRFL;
    private BarButtonItem menuItemQTX;
    private BarButtonItem menuItemUpdateCheck;
    private BarButtonItem menuItemCxF;
    private BarButtonItem menuItemCxF3;
    private BarButtonItem barItemResetUI;
    private BarButtonItem barButtonItemTestNewQc;
    private BarButtonItem buttonNewMeasurement;
    private BarButtonItem barButtonItemOpenExternalQCJob;
    private BarStaticItem barStaticItemMemory;
    private System.Windows.Forms.Timer timerMemoryUpdate;
    private BarButtonItem menuItemImportExportSettings;
    private BarButtonItem menuItemQCReport;
    private DevExpress.Utils.ToolTipController toolTipController;
    private BarButtonItem menuItemFileConversion;
    private BarButtonItem menuItemLspImport;
    private BarButtonItem menuItemPropaletteImport;
    private BarButtonItem menuItemPrintOptions;
    private BarButtonItem menuItemQcSettings;
    private BarButtonItem menuItemColorMatchSettings;
    private BarButtonItem menuItemDefaultStandardSettings;
    private BarButtonItem menuItemNewRecipeFromDefault;
    private System.ComponentModel.IContainer components;
    private BarSubItem barSubitemShortcut;
    private BarButtonItem barButtonItemMenuShortcuts;
    private BarButtonItem menuItemNewQCJob;
    private BarButtonItem menuItemNewSubstrate;
    private BarButtonItem menuItemEditSubstrate;
    private BarButtonItem menuItemNewCalibrationSubstrate;
    private BarButtonItem menuItemEditCalibrationSubstrate;
    private BarButtonItem menuItemDispenserMachine;
    private StyleController styleController1;
    private BarButtonItem menuItemSelveRa;
    private BarSubItem barSubItemSkin;
    private BarButtonItem barButtonItemSpectrometer;
    private BarButtonItem menuItemManualDispense;
    private BarSubItem barSubItemStandard;
    private BarSubItem barSubItemRecipe;
    private BarSubItem barSubItemQC;
    private BarSubItem barSubItemSubstrate;
    private BarButtonItem menuItemDB;
    private BarButtonItem menuItemOBRANORecipeImport;
    private BarButtonItem menuItemPlasticolorImport;
    private BarButtonItem menuItemCibaTextileImport;
    private BarButtonItem menuItemIfrxRecipeImport;
    private BarButtonItem menuItemBalanceSettings;
    private BarSubItem barSubItemDistributedRecipeCalculation;
    /// <summary>
    /// Paired with the Disabled item below; Load sets both from the same user setting, so exactly
    /// one of the two starts checked.
    /// </summary>
    private BarCheckItem barCheckItemDistributedRecipeCalculationEnabled;
    private BarCheckItem barCheckItemDistributedRecipeCalculationDisabled;
    private BarButtonItem menuItemBtrieveImport;
    private BarButtonItem menuItemSAMImport;
    private BarButtonItem menuItemExternalRecipeTalmevia;
    private BarButtonItem menuItemExternalRecipeConfigurationTalmevia;
    private BarButtonItem menuItemExternalQCTalmevia;
    private BarButtonItem menuItemExternalQCConfigurationTalmevia;
    private BarSubItem barSubItemTinting;
    private BarButtonItem menuItemDispenserMaintenance;
    private BarButtonItem menuItemNewCan;
    private BarButtonItem menuItemEditCan;
    private BarButtonItem menuItemTintLabelPrinter;
    private BarButtonItem menuItemSelectDispenser;
    private BarButtonItem menuItemDispenserDisplaySettings;
    private BarButtonItem menuItemTintUserGroupForPriceCalc;
    private BarButtonItem menuItemTintProdRecipeSaveOptions;
    private BarButtonItem menuItemGamutViewer;
    private BarButtonItem menuItemExternalQCDravavo;
    private BarButtonItem menuItemExternalQCConfigurationDravavo;
    private BarButtonItem menuItemObjectViewer;
    /// <summary>
    /// Passed to ClickOnceHandler.GetOptionalLanuages together with OnAvailableLanguageChanged,
    /// which rebuilds the built-in language list when that handler raises it.
    /// </summary>
    private BarSubItem barSubItemLanguagePacks;
    private BarButtonItem barButtonItemCustomizeToolbars;
    private BarButtonItem menuItemIMatchImport;
    private BarMdiChildrenListItem barMdiChildrenListItem;
    private BarButtonItem menuItemNewAdvancedStandardReportTemplate;
    private BarButtonItem menuItemEditAdvancedStandardReportTemplate;
    private BarButtonItem menuItemNewAdvancedRecipeReportTemplate;
    private BarButtonItem menuItemEditAdvancedRecipeReportTemplate;
    private BarButtonItem menuItemExternalRecipeLanletix;
    private BarButtonItem menuItemExternalRecipeConfigurationLanletix;
    private BarButtonItem menuItemSpectraMagicNXImport;
    private BarButtonItem menuItemExternalQCConfigurationIxrano;
    private RepositoryItemPictureEdit repositoryItemPictureEdit1;
    private BarButtonItem barButtonItemExportTools;
    private BarButtonItem barButtonItemNewProductTemplate;
    private BarButtonItem barButtonItemConnection;
    private BarButtonItem menuItemBatchCalculationMonitor;
    private BarButtonItem menuItemEditCustomProperties;
    private BarButtonItem menuItemCxF21;
    private BarButtonItem menuItemDalvoLinConverter;
    private BarButtonItem menuItemProductTemplateCalculation;
    private BarButtonItem menuItemEditProductTemplate;
    private BarButtonItem barButtonEditIngredientCombiExcludeList;
    /// <summary>
    /// Its visibility is decided in the constructor from the Windows user name, and
    /// barButtonItemTestNewQc copies that visibility.
    /// </summary>
    private BarSubItem barSubItemTest;
    private BarButtonItem barButtonItemEditThicknessDefinition;
    private BarButtonItem barButtonItemImportExport;
    private BarButtonItem barButtonItemEditAniloxRoller;
    private BarButtonItem barButtonItemMelvatiaExport;
    private BarButtonItem barButtonItemEditIngredientVisibility;
    private BarSubItem barSubItem1;

    /// <summary>
    /// Static, so the value is shared by every instance and is overwritten each time a
    /// ColibriMainForm is constructed.
    /// </summary>
    private static bool ClassicMode { get; set; }

    public ColibriMainForm()
    {
      // Each null-conditional chain yields null when the factory or the service is missing, and
      // comparing with true turns that into false, so the default is non-classic. Classic and
      // hybrid mode both count, and a separate service instance is created for each check.
      ClassicMode= ServiceLocator.ObjectFactory?.Create<IColibriClassicUi>()?.UseClassicMode() == true
                   || ServiceLocator.ObjectFactory?.Create<IColibriClassicUi>()?.UseClassicHybridMode()==true;
      // Published as the shared instance before InitializeComponent runs.
      Instance = this;
      var imageLoader = ImageLoader.Instance;

      Icon = imageLoader.GetColibriMainWindowIcon();
      IconOptions.ShowIcon = false;

      // Makes this form the main form that MessageBoxHelper works with.
      MessageBoxHelper.Instance.ApplicationMainForm = this;
      CheckForIllegalCrossThreadCalls = false;

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Runs after InitializeComponent because the saved state is applied to controls that must
      // already exist; LOAD selects the restore phase used here.
      UIFormsBO.DefaultInstance.FormKeeperSet.Restore(this,Selratia.BusinessObject.RESTORE_PHASE.LOAD);

      // A global DevExpress setting, not one for this form only: editors that use delayed firing
      // raise EditValueChanged 800 ms after the last change.
      RepositoryItem.EditValueChangedFiringDelay = 800;

      // Must follow InitializeComponent, since it fills barSubItemLanguage and
      // barSubItemLanguagePacks.
      AddLanguages();

      // The skin submenu is both disabled and hidden, so it can be reached neither by clicking nor
      // by its link.
      barSubItemSkin.Enabled = false;
      barSubItemSkin.Visibility = BarItemVisibility.Never;

      // ClickOnce version check is only available/usefull for ClickOnce Application.
      // Otherwise the Version and etc are from AssemblyInfo.cs and normally not available
      var deploymentTypeProvider = ServiceLocator.ObjectFactory?.Create<IDeploymentTypeProvider>();
      // Both a missing provider and a non-ClickOnce deployment hide the update-check entry.
      if (deploymentTypeProvider == null || !deploymentTypeProvider.IsClickOnce)
      {
        menuItemUpdateCheck.Enabled = false;
        menuItemUpdateCheck.Visibility = BarItemVisibility.Never;
      }

      var versionProvider = ServiceLocator.ObjectFactory?.Create<IColibriVersionProvider>();
      var licenseManager = ServiceLocator.ObjectFactory?.Create<ILicenseManager>();
      var sessionTypeProvider = ServiceLocator.ObjectFactory?.Create<ISessionTypeProvider>();
      // Registration is hidden only when all four conditions hold: a license manager exists, it
      // returns a license, the deployment is ClickOnce and the path checker confirms the matching
      // paths. Because && short-circuits, the checker is created only after the first three
      // conditions pass. The property pattern also treats a null provider as not ClickOnce.
      if (licenseManager != null && licenseManager.TryGetLicense(out var deviceLicense) && deploymentTypeProvider is { IsClickOnce: true } && ServiceLocator.ObjectFactory.Create<ISelratiaDeviceLicensePathChecker>().AreClickOnceApplicationAndLicensePathsTheSame(deviceLicense, versionProvider, deploymentTypeProvider, sessionTypeProvider))
      {
        menuItemRegistration.Enabled = false;
        menuItemRegistration.Visibility = BarItemVisibility.Never;
      }



      // Runs after the visibility changes above and before the glyphs below are assigned.
      this.JoinCmdsWithUiItems();

      // Menu entries get the menu-sized image and their toolbar twins get the toolbar-sized image
      // from the same loader.
      menuItemConnect.Glyph = imageLoader.GetConnectMenuImage();
      barItemConnect.Glyph = imageLoader.GetConnectToolbarImage();

      menuItemNewRecipeFromTemplate.Glyph = imageLoader.GetNewRecipeMenuImage();
      barItemNewRecipe.Glyph = imageLoader.GetNewRecipeToolbarImage();
      menuItemNewRecipeFromDefault.Glyph = imageLoader.GetNewRecipeMenuImage();

      menuItemSearchRecipe.Glyph = imageLoader.GetSearchRecipeMenuImage();
      barItemSearchRecipe.Glyph = imageLoader.GetSearchRecipeToolbarImage();

      menuItemTinting.Glyph = imageLoader.GetTintingMenuImage();
      barItemTinting.Glyph = imageLoader.GetTintingToolbarImage();
      // Manual dispense has no image of its own and reuses the tinting menu image.
      menuItemManualDispense.Glyph = imageLoader.GetTintingMenuImage();

      menuItemCorrectRecipe.Glyph = imageLoader.GetCorrectMenuImage();
      barItemCorrectRecipe.Glyph = imageLoader.GetCorrectToolbarImage();

      menuItemEditQCJob.Glyph = imageLoader.GetQcOpenMenuImage();
      barItemEditQC.Glyph = imageLoader.GetQcOpenToolbarImage();

      // The external QC job entry shares the QC-open image with menuItemEditQCJob, as does
      // menuItemQCReport further down.
      barButtonItemOpenExternalQCJob.Glyph = imageLoader.GetQcOpenMenuImage();


      menuItemNewQCJobFromTemplate.Glyph = imageLoader.GetQcMenuImage();
      barItemQC.Glyph = imageLoader.GetQcToolbarImage();
      menuItemQCReport.Glyph = imageLoader.GetQcOpenMenuImage();

      menuItemBrowseWorkingDB.Glyph = imageLoader.GetBrowseWorkingDbMenuImage();
      barItemBrowseWorkingDB.Glyph = imageLoader.GetBrowseWorkingDbToolbarImage();

      menuItemEditColorantSet.Glyph = imageLoader.GetColorantSetEditorMenuImage();
      barItemEditColorantSet.Glyph = imageLoader.GetColorantSetEditorToolbarImage();

      menuItemCatalogAdmin.Glyph = imageLoader.GetCatalogAdminMenuImage();
      barItemCatalogAdmin.Glyph = imageLoader.GetCatalogAdminToolbarImage();

      menuItemEditStandards.Glyph = imageLoader.GetStandardAdminMenuImage();
      barItemStandardAdmin.Glyph = imageLoader.GetStandardAdminToolbarImage();

      // Four entries share the batch-calculation image: recipe calculation, recipe update, the
      // calculation monitor and product template calculation.
      menuItemBatchRecipeCalculation.Glyph = imageLoader.GetBatchCalculationMenuImage();
      menuItemBatchRecipeUpdate.Glyph = imageLoader.GetBatchCalculationMenuImage();

      menuItemBatchCalculationMonitor.Glyph = imageLoader.GetBatchCalculationMenuImage();

      menuItemProductTemplateCalculation.Glyph = imageLoader.GetBatchCalculationMenuImage();

      // All user, group, role, database, permissions and create-database entries share the
      // administration image.
      menuItemUserAdmin.Glyph = imageLoader.GetAdministrationMenuImage();

      menuItemGroupAdmin.Glyph = imageLoader.GetAdministrationMenuImage();

      menuItemRoleAdmin.Glyph = imageLoader.GetAdministrationMenuImage();

      menuItemDBAdmin.Glyph = imageLoader.GetAdministrationMenuImage();
      menuSubItemPermissions.Glyph = imageLoader.GetAdministrationMenuImage();
      menuItemCreateDatabase.Glyph = imageLoader.GetAdministrationMenuImage();
      barButtonItemExportTools.Glyph = imageLoader.GetExportMenuImage();

      menuItemEditCustomProperties.Glyph = imageLoader.GetCustomPropertiesMenuImage();

      // Shown only when the current Windows user name equals one of two fixed names, compared
      // case-insensitively with current-culture rules; every other user gets Never.
      barSubItemTest.Visibility = Environment.UserName.Equals("devuserone", StringComparison.CurrentCultureIgnoreCase) ||
                                  Environment.UserName.Equals("devusertwo", StringComparison.CurrentCultureIgnoreCase) ? BarItemVisibility.Always : BarItemVisibility.Never;

      // AddTestMenu runs before the mirror below, and the single test button then takes the
      // submenu's visibility.
      AddTestMenu();
      barButtonItemTestNewQc.Visibility = barSubItemTest.Visibility;

      // Translate all bar item category names from English keys to the active language.
      foreach (BarItem barItem in this.mainBarManager.Items)
      {
        // Items without a category have nothing to translate and are skipped.
        if (barItem.Category == null)
        {
          continue;
        }

        // GetLiteral can throw for an unknown key; the catch leaves that category with its English
        // key as the name and moves on to the next item.
        try
        {
          barItem.Category.Name = Literals.Instance.GetLiteral(barItem.Category.Name);
        }
        catch (Exception)
        {
          // Ignore unknown literals/keys.
        }
      }
    }

    private readonly IList<BarButtonItem> shortcutMenuEntries = new List<BarButtonItem>();

    /// <summary>
    /// Builds the language submenu. 
    /// </summary>
    private void AddLanguages()
    {
      // Built-in languages are added first. Optional packs are then requested with a callback that
      // rebuilds the built-in list when they change.
      AddAvailableLanguages();
      ClickOnceHandler.GetOptionalLanuages(barSubItemLanguagePacks, this, OnAvailableLanguageChanged);
    }

    private void AddAvailableLanguages()
    {

      // Only the factory is null-checked. A missing culture falls through to an empty code, which
      // FromCodeOrDefault maps to its default language.
      var currentCulture = ServiceLocator.ObjectFactory?.Create<ICultureInfoProvider>().CultureInfo;
      var currentLanguages = ColibriLanguage.FromCodeOrDefault(currentCulture?.TwoLetterISOLanguageName ?? "");
      var availableLanguages = ColibriLanguage.AllLanguages();

      // Clearing first keeps repeated calls from OnAvailableLanguageChanged from stacking
      // duplicate entries. A null list then leaves the submenu empty.
      barSubItemLanguage.ItemLinks.Clear();
      if (availableLanguages == null)
      {
        return;
      }
      
      foreach (var colibriLanguage in availableLanguages)
      {
        var displayName= colibriLanguage.DisplayName;
        var barItemLang = new BarCheckItem();
        barItemLang.Caption = displayName;
        // The language code is kept on the item itself, so the shared click handler can tell the
        // entries apart.
        barItemLang.Tag = colibriLanguage.LanguageCode;
        // The static Equals handles a null on either side and otherwise uses the language type's
        // own Equals. For example, a culture whose two-letter name is "de" checks only the entry
        // FromCodeOrDefault returns for "de".
        if (Equals(colibriLanguage, currentLanguages))
        {
          barItemLang.Checked = true;
        }
        else
        {
          barItemLang.Checked = false;
        }
        barSubItemLanguage.AddItem(barItemLang);
        // Every entry is wired to the same handler, menuItemLanguage_ItemClick.
        barItemLang.ItemClick += this.menuItemLanguage_ItemClick;
      }
      // An empty but non-null list hides the language submenu.
      if (availableLanguages.Count == 0)
      {
        barSubItemLanguage.Visibility = BarItemVisibility.Never;
      }
    }

    /// <summary>
    /// Raised through ClickOnceHandler when optional language packs change; it rebuilds only the
    /// built-in language entries.
    /// </summary>
    private void OnAvailableLanguageChanged(object sender, EventArgs e)
    {
      AddAvailableLanguages();
    }

    /// <summary>
    /// A direct cast, so it throws InvalidCastException if Controller is anything other than a
    /// MainController.
    /// </summary>
    private MainController TheMainController
    {
      get
      {
        return (MainController)this.Controller;
      }
    }

    /// <summary>
    /// Handle some initialization stuff on the main windows here. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ColibriMainForm_Load(object sender, EventArgs e)
    {
      // Subscribe to the State Changed event
      this.TheMainController.State.StateChanged += State_StateChanged;
      // Connection-string changes reach OnConnectionStringChanged from here on.
      DataLayer.ConnectionString.Instance.OnValueChanged += OnConnectionStringChanged;
      // The scheduler is started once the form loads, before the startup connection is made below.
      ColibriScheduler.Instance.Start();

      VersionHelper versionHelper = new VersionHelper();
      barStaticItemVersion.Caption = versionHelper.VersionAndReleaseTimeUtcCaption();

      // Set background image.
      var tybackgrd = ImageLoader.Instance.GetColibriBackgroundImage();
      BackgroundImage = tybackgrd;
      // None is the fallback. Enum.TryParse ignores case, so "stretch" gives Stretch, while
      // unparsable text resets the out value to 0, which is None.
      ImageLayout imgLayout = ImageLayout.None;
      var s = ConfigManager.GetSetting("BackgroundImageLayout");
      if (!string.IsNullOrEmpty(s))
      {
        Enum.TryParse(s, true, out imgLayout);
      }
      BackgroundImageLayout = imgLayout;
      // By default the MDI area takes the color of the image's bottom-left pixel; for a
      // 600-pixel-high image that is the pixel at (0, 599).
      Color color = tybackgrd.GetPixel(0, BackgroundImage.Height - 1);
      // An HTML color such as "#336699" or a named color overrides the sampled pixel; if FromHtml
      // throws, the error is logged at debug level and the sampled color stays.
      s = ConfigManager.GetSetting("BackgroundColor");
      if (!string.IsNullOrEmpty(s))
      {
        try
        {
          color = ColorTranslator.FromHtml(s);
        }
        catch (Exception ex)
        {
          Log?.Debug("Could not translate color "+s, ex);
        }
      }

      // The MdiClient hosts the child windows and covers the form's client area, so the color is
      // applied to it rather than to the form.
      foreach (var control in Controls)
      {
        if (control is MdiClient)
        {
          ((MdiClient)control).BackColor = color;
        }
      }

      // The controller receives the form before its permission setup and the startup connection
      // run, in that order.
      TheMainController.ParentForm = this;
      TheMainController.InitCommandsWithPermissions();
      TheMainController.ToStartupConnect();


      // Close the splash screen.
      SplashScreen.CloseForm(this);

      // The icon is applied again after the startup connection, repeating the constructor's
      // settings.
      var imageProvider = ImageLoader.Instance;
      Icon = imageProvider.GetColibriMainWindowIcon();
      IconOptions.ShowIcon = false;

      // Both check items read the same user setting, so they always start out as opposites.
      barCheckItemDistributedRecipeCalculationEnabled.Checked = UserSettings.Instance.DistributedRecipeCalculationEnabled;
      barCheckItemDistributedRecipeCalculationDisabled.Checked = !UserSettings.Instance.DistributedRecipeCalculationEnabled;
      // Reads the toolbar's non-public BarControl property through reflection; if the property is
      // missing or is not a CustomBarControl, the pattern fails and no double-click handler is
      // attached.
      if(barMainToolbar.GetType().GetProperty("BarControl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(barMainToolbar, null) is CustomBarControl barControl)
      {
        barControl.DoubleClick += new System.EventHandler(barControl_DoubleClick);
      }
    }
  }
}
