/*
 * Handlers for the main form's menu, ribbon and toolbar items, kept as one part of the partial
 * ColibriMainForm class. Most handlers only forward a click to a navigation method on
 * TheMainController. A few do their own work: opening a QC editor window as an MDI child, applying
 * localized resources down the control tree, keeping two distributed-calculation check items
 * opposite to each other, toggling the test-period display, replacing the background image during
 * layout, and releasing designer components on dispose. The handlers keep no state of their own;
 * the shared state they touch lives in TheMainController, SiteConfig, UserSettings and the bar
 * manager.
 */
using Selratia.Biz.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Controls.UI;
using Selratia.Dispenser.UI;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Framework;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.RecipeCalculation;
using Selratia.Services;
using Selratia.Specify.Infrastructure;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Validators;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Client
{
  public partial class ColibriMainForm : RootForm
  {
    #region Ui-Events

    /// <summary>
    /// Opens a new QC job editor inside the main window. The factory is resolved from
    /// ServiceLocator on every click, so each click builds a fresh editor. Guid.Empty is passed as
    /// the job id.
    /// </summary>
    private void barButtonItemTestNewQc_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Any exception thrown while creating, parenting or showing the editor is caught here and
      // reported through MessageBoxHelper.FatalError, so it does not escape the click event.
      try
      {
          Form? cefGlueForm = ServiceLocator.ObjectFactory.Create<IQcJobEditorFactory>().CreateCefGlueForm(Guid.Empty);
          // MdiParent is set before Show so that the editor opens as a child window of this form
          // rather than as a separate top-level window.
          cefGlueForm.MdiParent = this;
          // Keeps the editor from being resized below 1100 by 600 pixels.
          cefGlueForm.MinimumSize = new Size(1100, 600);
          cefGlueForm.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    /// <summary>
    /// This handler, like most in this file, only forwards the click to one TheMainController
    /// method; the form adds nothing before or after the call.
    /// </summary>
    private void barButtonItemOpenExternalQCJob_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalQcJob();

    }
    private void menuItemImportExportSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExportImportSettings();

    }
    private void menuItemQCReport_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToQCReport();

    }
    private void menuItemFileConversion_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToFileConversion();

    }
    private void menuItemPrintOptions_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToPrintOptions();

    }
    private void menuItemQcSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToQcSettings();

    }
    private void MenuItemColorMatchSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditDefaultCMTemplate();

    }
    private void menuItemDefaultStandardSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToDefaultStandardSettings();
    }
    #endregion

    /// <summary>
    /// A resource manager keyed on ColibriMainForm's type is built here, and the form together with
    /// its whole control tree is then updated from those resources.
    /// </summary>
    private void ApplyResourcesToEverything()
    {
      var resources = new ComponentResourceManager(typeof(ColibriMainForm));
      ApplyResources(this, resources);
    }

    /// <summary>
    /// Works depth-first: a control's resources are applied first, then each child's, then each
    /// grandchild's, and so on. Resources are looked up by each control's Name. Only objects
    /// reachable through the Controls collections are visited, so components that are not child
    /// controls are not updated by this walk.
    /// </summary>
    private static void ApplyResources(Control control, ComponentResourceManager resources)
    {
      resources.ApplyResources(control, control.Name);
      foreach (Control childControl in control.Controls)
      {
        ApplyResources(childControl, resources);
      }

    }

    private void barButtonItemShortcut_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The shortcut comes from the clicked item's Tag. Because 'as' is used, a Tag that is not a
      // MenuShortcut produces null, and that null is what gets passed on.
      var shortcut = e.Item.Tag as MenuShortcut;
      TheMainController.ToMenuShortcut(shortcut);
    }

    private void barButtonItemMenuShortcuts_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditMenuShortcuts();
    }

    private void menuItemNewSubstrate_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToNewSubstrate();
    }

    private void menuItemEditSubstrate_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditSubstrate();
    }

    private void menuItemNewCalibrationSubstrate_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToNewCalibrationSubstrate();

    }
    private void menuItemEditCalibrationSubstrate_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditCalibrationSubstrate();
    }
    private void menuItemCanNew_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToCanNew();
    }

    private void menuItemDispenserDisplaySettings_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToCanDefaults();
    }

    private void menuItemTintUserGroupForPriceCalc_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToSetPriceUserGroup();
    }

    private void menuItemCanEdit_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToCanEdit();
    }

    private void menuItemDispenserMachine_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToDispenserMachineConfig();
    }

    private void menuItemDispenserLocal_LabelPrint_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToDispenserLabelConfig();
    }

    private void menuItemDispenserLocal_SaveSetting_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Both dispenser site menu items open the same configuration screen. The only difference
      // between them is this focus value, which is set before the navigation call so it is already
      // in place when the screen opens on the requested tab.
      SiteConfig.ElementForFocusOnNextOpen = SiteConfig.FocusElementOnOpen.TabSaveSetting;
      TheMainController.ToDispenserSiteConfig();
    }

    private void menuItemDispenserLocal_LocalDispenser_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Same screen as the save-setting item, but it asks for the local-dispenser tab instead;
      // here too the value must be set before ToDispenserSiteConfig is called.
      SiteConfig.ElementForFocusOnNextOpen = SiteConfig.FocusElementOnOpen.TabLocalDispenser;
      TheMainController.ToDispenserSiteConfig();
    }

    private void barStaticItemTestVersion_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Each click flips the stored preference between its two states.
      UserSettings.Instance.ShowTestPeriodInDays = !UserSettings.Instance.ShowTestPeriodInDays;
      // The handler that normally reacts to changes in the remaining test time is called directly,
      // with null event args, so its display logic runs again under the setting just flipped.
      OnTestVersionRemainingChanged(this, null);
    }

    private void barButtonItemSpectrometer_ItemClick(object sender, ItemClickEventArgs e)
    {
        TheMainController.ToInstrumentConfiguration();
    }

    private void menuItemBalanceSettings_ItemClick(object sender, ItemClickEventArgs e)
    {
        TheMainController.ToBalanceConfiguration();
    }

    /// <summary>
    /// The enabled and disabled items are kept as opposites. For example, clicking Enabled so that
    /// it becomes checked sets Disabled to unchecked. If that assignment raises the sibling
    /// handler, it writes Enabled = !false = true, which Enabled already is, so the pair settles
    /// without flipping back and forth.
    /// </summary>
    private void barCheckItemDistributedRecipeCalculationEnabled_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      barCheckItemDistributedRecipeCalculationDisabled.Checked = !barCheckItemDistributedRecipeCalculationEnabled.Checked;
    }

    private void barCheckItemDistributedRecipeCalculationDisabled_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      // This mirrors the handler above: checking Disabled clears Enabled, and clearing Disabled
      // checks Enabled.
      barCheckItemDistributedRecipeCalculationEnabled.Checked = !barCheckItemDistributedRecipeCalculationDisabled.Checked;
    }

    private void menuItemExternalRecipeTalmevia_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalRecipeTalmevia();
    }

    private void menuItemExternalQCTalmevia_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalQCTalmevia();
    }

    private void menuItemExternalRecipeConfigurationTalmevia_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalRecipeConfigurationTalmevia();
    }

    private void menuItemExternalQCConfigurationTalmevia_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalQCConfigurationTalmevia();
    }

    private void menuItemGamutViewer_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToGamutViewer();
    }

    private void barButtonExternalQCDravavo_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalQCDravavo();
    }

    /// <summary>
    /// This handler for the Dravavo recipe configuration menu item calls the QC configuration
    /// screen for Dravavo.
    /// </summary>
    private void menuItemExternalRecipeConfigurationDravavo_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalQCConfigurationDravavo();
    }

    private void menuItemObjectViewer_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToObjectViewer3D();
    }

    /// <summary>
    /// Opens the bar manager's customization form for toolbars and menus.
    /// </summary>
    private void barButtonItemCustomizeToolbars_ItemClick(object sender, ItemClickEventArgs e)
    {
      mainBarManager.Customize();
    }

    private void mainBarManager_CreateCustomizationForm(object sender, CreateCustomizationFormEventArgs e)
    {
    }

    /// <summary>
    /// Double-clicking a bar control opens the same customization form as the Customize Toolbars
    /// button.
    /// </summary>
    private void barControl_DoubleClick(object sender, EventArgs e)
    {
      mainBarManager.Customize();
    }

    private void menuItemExternalRecipeLanletix_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalRecipeLanletix();
    }

    private void menuItemExternalRecipeConfigurationLanletix_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExternalRecipeConfigurationLanletix();
    }
    private void menuItemSpectraMagicNXImport_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToSpectraMagicImport();
    }

    private void menuItemExternalQCConfigurationIxrano_ItemClick(object sender, ItemClickEventArgs e)
    {
        TheMainController.ToExternalQcConfigurationIxrano();
    }

    /// <summary>
    /// Runs on every layout pass of the form. When a background image is shown with a layout other
    /// than None, the image is swapped for a copy of itself.
    /// </summary>
    private void ColibriMainForm_Layout(object? sender, LayoutEventArgs e)
    {
      if (BackgroundImageLayout != ImageLayout.None && BackgroundImage != null)
      {
        // The old reference is held until the clone has been assigned, so the form is never left
        // pointing at a disposed image. Disposing before cloning would make Clone fail. Each pass
        // that meets the condition allocates a new copy and frees the previous one.
        var previousImage = BackgroundImage;
        BackgroundImage = (Image)previousImage.Clone();
        previousImage.Dispose();
      }
    }

    private void barButtonItemExportTools_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToExportTools();
    }

    private void barButtonItemMelvatiaExport_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToMelvatiaExport();
    }

    private void barButtonItemNewProductTemplate_ItemClick(object? sender, ItemClickEventArgs e)
    {
      TheMainController.ToNewProductTemplate();
    }

    private void barButtonItemConnection_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToConnectionSettings();
    }

    private void menuItemBatchCalculationMonitor_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToBatchCalculationMonitor();
    }

    private void menuItemEditCustomProperties_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditCustomProperties();
    }

    private void menuItemProductTemplateCalculation_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToProductTemplateCalculation();
    }

    private void menuItemEditProductTemplate_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditProductTemplate();
    }

    private void barButtonEditIngredientCombiExcludeList_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditIngredientCombiExcludeList();
    }

    private void barButtonItemEditAniloxRoller_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditAniloxRollers();
    }

    private void barButtonItemEditThicknessDefinition_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditThicknessDefinitions();
    }

    private void barButtonItemImportExport_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToImportExport();
    }

    private void barButtonItemEditIngredientVisibility_ItemClick(object sender, ItemClickEventArgs e)
    {
      TheMainController.ToEditIngredientVisibility();
    }


    #region IDisposable Member

    /// <summary> 
    /// Bereinigung aller verwendeten Ressourcen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // This is the standard dispose pattern. The designer components are released only when
      // disposing is true, meaning on an explicit Dispose call and not during finalization, and
      // only if the container was created. base.Dispose always runs afterwards.
      if (disposing)
      {
        if (components != null) components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion
  }
}
