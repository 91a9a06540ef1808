/*
 * Keeps the main form's bar menus and status bar in step with the main controller's state.
 * State_StateChanged receives a change, posts it to the form's thread and routes it. A command
 * goes to UpdateCmdVisibility, and two fixed keys go to the user-id and test-period handlers.
 * Commands are matched to bar items through the shared dictionary from
 * MainController.GetCmdListInstance plus a fixed key-to-item switch. After every command update,
 * each top-level submenu is shown or hidden from its children. The file also rebuilds the shortcut
 * submenu from user settings and forwards menu clicks to TheMainController.
 */
#nullable enable

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Interfaces;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UI;
using ObjectViewer3D.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Extensions;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Localization.Abstractions;

namespace Selratia.Client
{
    public partial class ColibriMainForm
        : RootForm
    {
        /// <summary>
        /// Hides the base Instance with a typed property whose setter is private to this class. The
        /// static helpers below treat null as no main form being available.
        /// </summary>
        public static new ColibriMainForm Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Does nothing without a form. Otherwise it raises the form, activates it and then fires
        /// its Click through InvokeOnClick, so Click handlers run as if the user had clicked the
        /// form.
        /// </summary>
        public static void SetFocus()
        {
            if (Instance == null)
            {
                return;
            }
            Instance.BringToFront();
            Instance.Activate();
            Instance.InvokeOnClick(Instance, new EventArgs());
        }

        /// <summary>
        /// Callers never receive null. Without a form, a new MainController built with a null
        /// argument is created on every call. With a form, its own TheMainController is returned.
        /// </summary>
        public static MainController GetMainController()
        {
            if (Instance == null)
            {
                return new MainController(null);
            }

            //Discard the timer
            if (!ClassicMode)
            {
                Instance.timerMemoryUpdate.Enabled = false;
                Instance.timerMemoryUpdate.Tick -= new EventHandler(Instance.timerFreeMemUpdate_Tick);
            }

            return Instance.TheMainController;
        }

        /// <summary>
        /// Posts work with BeginInvoke, which queues it on the form's thread and returns without
        /// waiting. When the value stored under the changed key is an AbstractCommand, the argument
        /// array is replaced by that command alone. This matches the single parameter of
        /// CommandChangedEventHandler. Any other key that is not one of the two listed below is
        /// ignored.
        /// </summary>
        public void State_StateChanged(object sender, Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs e)
        {
            object[] parameter = new object[] { sender, e };

            // The value is looked up by key in the controller state, so the type of the stored
            // value, not the key, decides whether this is a command change.
            if (TheMainController.State[e.Key] is AbstractCommand)
            {
                parameter = new object[] { TheMainController.State[e.Key] as AbstractCommand };
                BeginInvoke(new CommandChangedEventHandler(OnCmdChanged), parameter);
            }
            else
            {
                switch (e.Key)
                {
                    // This key is always posted, even when already on the UI thread, so
                    // OnUserIdChanged runs later rather than inside this call.
                    case ("{1529CF77-C130-471d-BD53-FCD0BC04425F}"):
                        {
                            BeginInvoke(new EventHandler(OnUserIdChanged), parameter);
                        }
                        break;

                    case ("{C8DF5E0C-0B69-494f-ACB7-579770F7165A}"):
                        {
                            // The test-period key runs inline when already on the UI thread. In
                            // that case the captions are updated before this handler returns, and
                            // it is only posted when called from another thread.
                            if (InvokeRequired)
                            {
                                BeginInvoke(new EventHandler(OnTestVersionRemainingChanged), parameter);
                            }
                            else
                            {
                                OnTestVersionRemainingChanged(sender, e);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the two test-period items only for a time-based license and hides both otherwise.
        /// The remaining time is shown in days or in percent, and the caption turns red near
        /// expiry. At that point a warning is shown while showLicenseExpiration is still set.
        /// </summary>
        private void OnTestVersionRemainingChanged(object sender, EventArgs c)
        {
            if (TheMainController.IsLicenseTimeBased)
            {
                barStaticItemTestversion.Visibility = BarItemVisibility.Always;
                barButtonItemTestVersionCaption.Visibility = BarItemVisibility.Always;
                barButtonItemTestVersionCaption.Caption = $"{LiteralsResx.REMAINING_TEST_PERIOD}:";

                // The license is fetched on every call from a freshly created license manager.
                // TryGetLicense reports through its return value whether a license object is
                // available.
                var licenseManager = ServiceLocator.ObjectFactory.Create<ILicenseManager>();

                bool retrieved = licenseManager.TryGetLicense(out var license);

                bool showConversionOption = UserSettings.Instance.ShowTestPeriodInDays;

                // Days are shown only when the license was retrieved and the setting asks for
                // days. Otherwise the percent is used, even with the days setting on. The n0
                // format drops decimals, so 37.6 percent shows as "38%".
                if (retrieved && UserSettings.Instance.ShowTestPeriodInDays)
                {
                    barStaticItemTestversion.Caption = $"{license.RemainingTestPeriod.Days} {LiteralsResx.DAYS}";
                }
                else
                {
                    barStaticItemTestversion.Caption = $"{TheMainController.RemainingTestPeriodPercent:n0}%";
                }

                // Without a retrieved license the caption keeps its text but is neither recolored
                // nor followed by a warning.
                if (retrieved)
                {
                    // The threshold follows the same display mode as the caption: 10 percent or
                    // less in percent mode, 10 days or less in days mode. For example, with days
                    // shown, 12 days left returns here, while 10 days left turns the caption red.
                    bool exceedsThreshold = (!showConversionOption && TheMainController.RemainingTestPeriodPercent <= 10d) ||
                                            (showConversionOption && license.RemainingTestPeriod.Days <= 10);

                    if (!exceedsThreshold)
                    {
                        return;
                    }

                    barStaticItemTestversion.Appearance.ForeColor = Color.Red;

                    // The popup depends on the showLicenseExpiration field still being set.
                    // Clearing it afterwards means later calls below the threshold only recolor
                    // the caption.
                    if (!showLicenseExpiration)
                    {
                        return;
                    }

                    //Displaying a pop-up message to the user once per session
                    MainController.DisplayLicenseExpirationWarningMessage(license);
                    showLicenseExpiration = false;
                }
            }
            else
            {
                barStaticItemTestversion.Visibility = BarItemVisibility.Never;
                barButtonItemTestVersionCaption.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Sets the database label and shows the current connection string in the form returned by
        /// GetDisplayConnectionString, which is what the status bar displays.
        /// </summary>
        private void OnConnectionStringChanged(object sender, ConnectionStringChangedEventArgs e)
        {
            barButtonDatabaseCaption.Caption = $"{LiteralsResx.DATABASE}:";
            barStaticItemDBConnection.Caption = ConnectionString.Instance.GetDisplayConnectionString();
        }

        /// <summary>
        /// An empty or null connection string counts as not connected and shows the no-user and
        /// no-group literals. When connected, the user id comes from the claims principal. The
        /// group name comes from the user's default folder-access group oid, resolved through the
        /// group repository. AddLanguages runs in both cases.
        /// </summary>
        private void OnUserIdChanged(object sender, EventArgs e)
        {
            barButtonItemUserIDCaption.Caption = $"{LiteralsResx.USERID}:";

            if (!string.IsNullOrEmpty(ConnectionString.Instance.Value))
            {
                barStaticItemUserID.Caption = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserId();

                // GetSingle may find no group for the oid. The null-conditional access then leaves
                // the group caption null instead of throwing.
                var currentGroupOid = ServiceLocator.ObjectFactory.Create<IUserState>().GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                var userGroupName = ServiceLocator.ObjectFactory.Create<IColibriUserGroupRepository>()
                                                                .GetSingle(currentGroupOid, CancellationToken.None)?.Name;

                barStaticItemUserGroup.Caption = userGroupName;

                // The saved form layout is restored for the LOAD phase only when a connection
                // exists, after the user and group captions are set.
                UIFormsBO.DefaultInstance.FormKeeperSet.Restore(this, RESTORE_PHASE.LOAD);
            }
            else
            {
                barStaticItemUserID.Caption = LiteralsResx.NO_USERID;
                barStaticItemUserGroup.Caption = LiteralsResx.NO_GROUP;
            }

            AddLanguages();
        }

        /// <summary>
        /// Registers a bar item under a command in the shared dictionary returned by
        /// MainController.GetCmdListInstance. FindUiItemsOfCommand later reads that dictionary.
        /// </summary>
        private void AddUiItemToCmd(AbstractCommand cmd, BarItem uiItem)
        {
            //Ensure that the cmd ui list is not null
            if (!MainController.GetCmdListInstance().ContainsKey(cmd))
            {
                Log?.Error("AddUiItemToCmd cmd is missing! " + cmd.GetType().FullName);
                MainController.GetCmdListInstance().Add(cmd, new List<BarItem>(1));
            }

            //Add ui item to cmd ui list
            if (!MainController.GetCmdListInstance()[cmd].Contains(uiItem))
            {
                MainController.GetCmdListInstance()[cmd].Add(uiItem);
            }
        }

        /// <summary>
        /// Binds these commands to their items through the dictionary rather than the key switch in
        /// FindUiItemsOfCommand. They are found there through TryGetValue, and any of these
        /// commands that is missing from the dictionary is logged and added.
        /// </summary>
        private void JoinCmdsWithUiItems()
        {
            AddUiItemToCmd(MainController.CanEditCommand, this.menuItemEditCan);
            AddUiItemToCmd(MainController.CanNewCommand, this.menuItemNewCan);
            AddUiItemToCmd(MainController.CanDefaultsCommand, this.menuItemDispenserDisplaySettings);
            AddUiItemToCmd(MainController.SetPriceUserGroupCommand, this.menuItemTintUserGroupForPriceCalc);
            AddUiItemToCmd(MainController.ExportToolsCommand, this.barButtonItemExportTools);
            AddUiItemToCmd(MainController.MelvatiaExportCommand, this.barButtonItemMelvatiaExport);
            AddUiItemToCmd(MainController.NewProductTemplateCommand, this.barButtonItemNewProductTemplate);
            AddUiItemToCmd(MainController.DispenserLabelConfigCommand, this.menuItemTintLabelPrinter);
            AddUiItemToCmd(MainController.BatchCalculationMonitorCommand, this.menuItemBatchCalculationMonitor);
            AddUiItemToCmd(MainController.EditCustomPropertiesCommand, this.menuItemEditCustomProperties);
            AddUiItemToCmd(MainController.ProductTemplateCalculationCommand, this.menuItemProductTemplateCalculation);
            AddUiItemToCmd(MainController.EditProductTemplateCommand, this.menuItemEditProductTemplate);
            AddUiItemToCmd(MainController.EditIngredientCombiExcludeListCommand, this.barButtonEditIngredientCombiExcludeList);
            AddUiItemToCmd(MainController.EditAniloxRollersCommand, this.barButtonItemEditAniloxRoller);
            AddUiItemToCmd(MainController.EditThicknessDefinitionCommand, this.barButtonItemEditThicknessDefinition);
            AddUiItemToCmd(MainController.ImportExportCommand, this.barButtonItemImportExport);
        }

        /// <summary>
        /// Builds the list of bar items a command controls. Items registered in the dictionary come
        /// first. Then the switch on cmd.Key can add up to one plain item, one button and one
        /// submenu, appended in that order. A key with no case and no dictionary entry yields an
        /// empty list, so UpdateCmdVisibility then changes only the top-level submenus.
        /// </summary>
        private IEnumerable<BarItem> FindUiItemsOfCommand(AbstractCommand cmd)
        {
            List<BarItem> items = new List<BarItem>();

            if (MainController.GetCmdListInstance().TryGetValue(cmd, out var bindings))
            {
                items.AddRange(bindings);
            }

            // Three slots filled by the switch; a slot left null is skipped when the list is
            // assembled below.
            BarItem? uiItem = null;
            BarButtonItem? uiItem2 = null;
            BarSubItem? uiItem3 = null;

            // String switch cases compare exactly, including letter case, so a key differing only
            // in case matches no branch.
            switch (cmd.Key)
            {
                case "{15D044A6-31A0-4e99-B55C-76C60B146B94}":
                    uiItem = this.menuItemEditColorantSet;
                    uiItem2 = this.barItemEditColorantSet;
                    break;
                case "{B55A3961-82D4-48af-B59C-E121A2BF46A5}":
                    uiItem = this.menuItemEditStandards;
                    uiItem2 = this.barItemStandardAdmin;
                    break;
                case "{B66A3961-82D5-48af-B59C-E234A2BF46A5}":
                    uiItem = this.buttonNewMeasurement;
                    break;
                case "{34ECE0D0-5C4E-4DCA-8BB5-9BE43036E4E9}":
                    uiItem = this.menuItemNewStandardFromTemplate;
                    break;
                case "{58CF50C3-1865-4497-B389-6D1E97AD629F}":
                    uiItem = this.buttonNewMasterStandard;
                    break;
                case "{22554CDD-CE1F-474b-A31D-65D7C81C2DCE}":
                    uiItem = this.menuItemCatalogAdmin;
                    uiItem2 = this.barItemCatalogAdmin;
                    break;
                case "{F5D78065-362A-4744-8E7B-2B06D165AA87}":
                    uiItem = this.menuItemNewColorantSet;
                    break;
                case "{01A92579-504D-4d57-9179-1D0F1951C8CE}":
                    uiItem = this.menuItemConnect;
                    uiItem2 = this.barItemConnect;
                    break;
                case "{E85E6DC9-A24B-4309-BFDA-781A025F7AB1}":
                    uiItem = this.menuItemNewRecipeFromTemplate;
                    uiItem2 = this.barItemNewRecipe;
                    break;
                case "{F85E6DC9-A24B-5609-BFDA-781A025F7AC2}":
                    uiItem = this.menuItemNewRecipeFromDefault;
                    break;
                case "{2573178B-E646-4deb-8C42-25FF3998D917}":
                    uiItem = this.menuItemSearchRecipe;
                    uiItem2 = this.barItemSearchRecipe;
                    break;
                case "{489913BD-D48A-4730-BCFB-832969D19785}":
                    uiItem = this.menuItemTinting;
                    uiItem2 = this.barItemTinting;
                    break;
                case "{AE2DDA3A-ED93-4C3B-813C-E15020C10310}":
                    uiItem = this.menuItemManualDispense;
                    break;
                case "{48AA13BD-D49A-4730-BCFB-932969D29786}":
                    uiItem = this.menuItemDispenserMaintenance;
                    break;
                case "{F66BB148-50A1-45af-9ABA-864E431B41CE}":
                    uiItem = this.menuItemCorrectRecipe;
                    uiItem2 = this.barItemCorrectRecipe;
                    break;
                case "{9F9572D5-39D5-44f1-8A28-F0CC1291F85D}":
                    uiItem = this.menuItemNewQCJobFromTemplate;
                    uiItem2 = this.barItemQC;
                    break;
                case "{BF6F9BEB-D214-40b5-AEF4-DC5E3344B1D7}":
                    uiItem = this.menuItemNewQCJob;
                    break;
                case "{04BE0A78-E0B5-4beb-A656-EAD53443BC0A}":
                    uiItem = this.menuItemNewQCTemplate;
                    break;
                case "{0C425E47-C1A3-4d70-BF95-41C50F2B0666}":
                    uiItem = this.menuItemEditQCTemplate;
                    break;
                case "{590A4CDA-B3F5-4245-A0E1-3EF3B2E68281}":
                    uiItem = this.menuItemNewStandardTemplate;
                    break;
                case "{6055366B-D974-45F8-80B5-03F51B14D572}":
                    uiItem = this.menuItemEditStandardTemplate;
                    break;
                case "{356B3975-E093-4EAC-8DB4-4C43BD0538E0}":
                    uiItem = this.menuItemNewJobReportTemplate;
                    break;
                case "{F03832F7-B0D7-49D9-9613-248EAC2B83E5}":
                    uiItem = this.menuItemEditJobReportTemplate;
                    break;
                case "{E96C4CAE-78DA-4894-97B5-CE25EE3A3C56}":
                    uiItem = this.menuItemNewAdvancedJobReportTemplate;
                    break;
                case "{EAEEBDA9-33DD-40E4-BFFF-B2AF901BEF3B}":
                    uiItem = this.menuItemEditAdvancedJobReportTemplate;
                    break;
                case "{B06A877F-6CEC-483F-80BB-9D483F0DC407}":
                    uiItem = this.menuItemNewStandardReportTemplate;
                    break;
                case "{C06E677E-83EA-42D0-98CB-167D610AA0B2}":
                    uiItem = this.menuItemEditStandardReportTemplate;
                    break;
                case "{8A4CD340-E30B-4EE4-96E7-41E5A0A6F7E9}":
                    uiItem = this.menuItemNewAdvancedStandardReportTemplate;
                    break;
                case "{FB2CE223-F513-4E4C-8107-9D82944DECBD}":
                    uiItem = this.menuItemEditAdvancedStandardReportTemplate;
                    break;
                case "{5B95E670-B666-4F2C-8812-22550C3AE24D}":
                    uiItem = this.menuItemNewRecipeReportTemplate;
                    break;
                case "{230C7AF4-4604-4354-87FA-C66C5F04620A}":
                    uiItem = this.menuItemEditRecipeReportTemplate;
                    break;
                case "{8B590799-6734-43D4-8A12-F9AD609039C7}":
                    uiItem = this.menuItemNewAdvancedRecipeReportTemplate;
                    break;
                case "{24E1FC9E-3545-4739-A88B-10FC15A550CF}":
                    uiItem = this.menuItemEditAdvancedRecipeReportTemplate;
                    break;
                case "{00230908-6E31-49d3-A229-ED119D768744}":
                    uiItem = this.menuItemEditQCJob;
                    uiItem2 = this.barItemEditQC;
                    break;
                case "{7FC3D508-C5D4-4447-A758-93389F26DA11}":
                    uiItem = this.menuItemExit;
                    break;
                case "{3F5A57E2-45EA-4e0e-860F-9BF69A6359A4}":
                    uiItem = this.menuItemBrowseWorkingDB;
                    uiItem2 = this.barItemBrowseWorkingDB;
                    break;
                case "{3956E265-9B78-4b2b-9D59-59B9CADFA5B2}":
                    uiItem = this.menuItemBatchRecipeCalculation;
                    break;
                case "{3956E365-9B78-4b3b-9D59-59B9CADFA5B3}":
                    uiItem = this.menuItemBatchRecipeUpdate;
                    break;
                case "{80D7CA61-5056-4B2A-8F98-D1068132CA2F}":
                    uiItem = this.menuItemGamutViewer;
                    break;
                case "{FFC0E8E4-745C-4F98-9EE2-C844A7DA6AD4}":
                    uiItem = this.menuItemObjectViewer;
                    break;
                case "{25EA2B74-2B8E-41d9-AF5F-440BF2626A44}":
                    uiItem = this.menuItemEditColormatchTemplate;
                    break;
                case "{118CB8E5-135E-4715-B0F9-2486DC982BF7}":
                    uiItem = this.menuItemNewColormatchTemplate;
                    break;
                case "{24E97C50-76D2-4366-9618-7199E2A40054}":
                    uiItem = this.menuItemDBAdmin;
                    break;
                case "{7B04FD82-EB38-4732-92D8-9F2A604B1E02}":
                    uiItem = this.menuItemCreateDatabase;
                    break;
                // For the permission and import entries, the parent submenu is added too.
                // UpdateCmdVisibility sets a submenu from its children, and because the child item
                // is added before the submenu, the child's new visibility is already applied when
                // the submenu is checked.
                case "{AA53CFF8-C3A8-4d32-931F-71CE778F727C}":
                    uiItem = this.menuItemUserAdmin;
                    uiItem3 = this.menuSubItemPermissions;
                    break;
                case "{8B3B7F0B-2459-45B2-8341-7503AC4E3680}":
                    uiItem = this.menuItemGroupAdmin;
                    uiItem3 = this.menuSubItemPermissions;
                    break;
                case "{05186D30-309B-4fDB-906B-BECBF2C24382}":
                    uiItem3 = this.menuSubItemPermissions;
                    uiItem = this.menuItemRoleAdmin;
                    break;
                case "{D34C94C8-AB45-4C5D-8D78-C7982059C706}":
                    uiItem = this.menuItemSpectrometerSettings;
                    break;
                case "{F9AD6E3E-A792-4054-A4D2-DD57A661FA07}":
                    uiItem = this.menuItemBalanceSettings;
                    break;
                case "{9013E0AD-AABA-46C9-BD55-D6CBF0F1B459}":
                    uiItem = this.menuItemDispenserMachine;
                    break;
                // This key adds its two items straight to the list instead of using the slots.
                case "{118AB8E5-136E-4715-B0F9-2476DC982BF7}":
                    items.Add(this.menuItemSelectDispenser);
                    items.Add(this.menuItemTintProdRecipeSaveOptions);
                    break;
                case "{713C8F80-C49A-4A6C-959B-517DB7D04CE3}":
                    uiItem = this.menuItemRecipeSearchConfig;
                    break;
                case "{65CE8954-8060-45DE-9154-982934D144E0}":
                    uiItem = this.menuItemColorMatchSettings;
                    break;
                case "{A7505510-3A97-424a-B680-21BCF0C9725D}":
                    uiItem = this.menuItemQcSettings;
                    break;
                case "{950E39D5-AD79-4c69-A815-654BCE9192EC}":
                    uiItem = this.menuItemDefaultStandardSettings;
                    break;
                case "{57B0E284-1D9F-48CD-BC8F-EA7EAABE315C}":
                    uiItem = this.menuItemSelveRa;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{C7467255-1B68-4CE0-AEDE-8B5D6CCBC642}":
                    uiItem = this.menuItemIfrxRecipeImport;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{E81E3A1C-B44F-4afe-91B8-165F5FA966AE}":
                    uiItem = this.menuItemLargoMatch;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{2F46ABC1-FF2A-4e8f-B749-189DC9610F43}":
                    uiItem = this.menuItemLargoRFL;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{1A772CF7-A192-4124-8D83-88C082C60204}":
                    uiItem = this.menuItemQTX;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{E9475CC7-CAC3-4AEB-A3A1-D47C7ABEB515}":
                    uiItem = this.menuItemIMatchImport;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{F4E76C94-31FD-4041-9AE8-ED74E1F5567E}":
                    uiItem = this.menuItemSpectraMagicNXImport;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{18135099-ACFF-400A-A476-49C2CFB18B71}":
                    uiItem = this.menuItemCxF;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{A01A79B9-C1A8-47AB-93A6-B62F4EEF98CA}":
                    uiItem = this.menuItemCxF3;
                    uiItem3 = this.menuSubItemImportDatabase;
                    break;
                case "{5E776220-8025-4c09-BBD7-B3DE77CF6BC8}":
                    uiItem = this.menuItemHelp;
                    break;
                case "{DB4EB38C-23EB-4ba6-ACA7-6046B8E6B1E2}":
                    uiItem = this.menuItemAbout;
                    break;
                case "{43E70C75-B02A-4003-BAF3-81F8EE957B94}":
                    uiItem = this.barItemChangePassword;
                    break;
                case "{B6ABB78E-50C3-4CC3-BCF9-DC25F082DF4D}":
                    uiItem = this.barItemChangeDefaultGroup;
                    break;
                case "{18CEE488-2942-4E15-AADF-35025CBA202E}":
                    uiItem = this.menuItemEditCosts;
                    break;
                case "{6C4DFD30-DABA-464F-97E2-9E1A8E138A9B}":
                    uiItem = this.menuItemEditTintStrength;
                    break;
                case "{A3BBFC22-E190-47e0-857E-272EB06273BB}":
                    uiItem = this.barButtonItemOpenExternalQCJob;
                    break;
                case "{0BD97684-2789-4230-A8D0-4C54E144A1ED}":
                    uiItem = this.menuItemQCReport;
                    break;
                case "{BA5BC020-5AA0-4230-8DA0-96D3AF936364}":
                    uiItem = this.menuItemImportExportSettings;
                    break;

                case "{71B4C34F-520B-4b16-80F0-092A3FACC8E0}":
                    uiItem = this.menuItemFileConversion;
                    break;

                case "{BC718B47-02CF-4DB5-820D-EE638F224F4D}":
                    uiItem = this.barButtonItemMenuShortcuts;
                    break;
                // This key adds no items. Instead, each lookup for this command rebuilds the
                // shortcut submenu through InitShortcutMenu.
                case "{00F65F27-2ED3-4f8b-BF99-3E3622A6FF82}":
                    InitShortcutMenu();
                    break;
                case "{49BE54BE-F921-455c-90CA-31CB45DAFBCC}":
                    uiItem = this.menuItemPrintOptions;
                    break;
                case "{22A0B226-230C-4329-B786-4185C6A2CBAE}":
                    uiItem = this.menuItemNewSubstrate;
                    break;
                case "{98E3D5CF-3527-4b9e-8E0B-88F8DC2ABBA4}":
                    uiItem = this.menuItemEditSubstrate;
                    break;
                case "{CED7E56A-EAD0-4d2a-AB78-B8A7685EB554}":
                    uiItem = this.menuItemNewCalibrationSubstrate;
                    break;
                case "{1B2B6EAF-2568-4ada-B2B7-F1A32BC4D021}":
                    uiItem = this.menuItemEditCalibrationSubstrate;
                    break;
                case "{AA1FD06D-6D72-4356-8E93-903900981996}":
                    uiItem = this.menuItemExternalRecipeTalmevia;
                    break;
                case "{05592AF3-A062-40E1-ADD6-3E8C10165046}":
                    uiItem = this.menuItemExternalRecipeConfigurationTalmevia;
                    break;
                case "{6A96E37E-4860-4EE9-A82B-FB0A57341F60}":
                    uiItem = this.menuItemExternalRecipeLanletix;
                    break;
                case "{2879CB65-C274-4791-9797-C5D84C9587DF}":
                    uiItem = this.menuItemExternalRecipeConfigurationLanletix;
                    break;
                case "{D70773A2-28C4-46AE-8ABE-30AD680A3610}":
                    uiItem = this.menuItemExternalQCTalmevia;
                    break;
                case "{5730131F-1D6C-43D1-A379-27D9828940EF}":
                    uiItem = this.menuItemExternalQCDravavo;
                    break;
                case "{09E66407-5264-4200-A78A-668C52C4E86B}":
                    uiItem = this.menuItemExternalQCConfigurationTalmevia;
                    break;
                case "{88440516-40B7-4DF7-93EE-E9CA0FC449FE}":
                    uiItem = this.menuItemExternalQCConfigurationDravavo;
                    break;
                case "{0F2E4E63-649B-4828-A8FF-FDAFBA2B26E0}":
                    uiItem = this.menuItemExternalQCConfigurationIxrano;
                    break;
            }

            // Only non-null slots are appended, keeping the plain item, button and submenu order
            // that UpdateCmdVisibility relies on.
            if (uiItem != null)
            {
                items.Add(uiItem);
            }

            if (uiItem2 != null)
            {
                items.Add(uiItem2);
            }

            if (uiItem3 != null)
            {
                items.Add(uiItem3);
            }

            return items;
        }

        /// <summary>
        /// Applies a command's state to its items and then recomputes the top-level menus. Plain
        /// items copy IsEnabled and IsVisible. A submenu ignores the command and becomes visible
        /// only if some linked child is Always visible. All twelve top-level submenus are then
        /// rechecked the same way, whatever command changed. For example, if the only visible child
        /// of Tools becomes hidden, Tools itself becomes Never.
        /// </summary>
        public void UpdateCmdVisibility(AbstractCommand cmd)
        {
            foreach (var item in this.FindUiItemsOfCommand(cmd))
            {
                if (item is BarSubItem subitem)
                {
                    var visibleCms = false;

                    foreach (BarItemLink link in subitem.ItemLinks)
                    {
                        // Only the Always state counts as visible here. A child in any other
                        // visibility state leaves the submenu hidden unless another child is
                        // Always.
                        if (link.Item.Visibility == BarItemVisibility.Always)
                        {
                            visibleCms = true;
                        }
                    }
                    subitem.Visibility = visibleCms ? BarItemVisibility.Always : BarItemVisibility.Never;
                }
                else
                {
                    item.Enabled = cmd.IsEnabled;
                    item.Visibility = (cmd.IsVisible) ? BarItemVisibility.Always : BarItemVisibility.Never;
                }
            }

            // These parents are checked after the items above were updated, so they read the
            // children's new visibility. The listed order decides which parent is evaluated first.
            var parents = new BarSubItem[]{
                this.btnFile,
                this.barSubItemTools,
                this.barSubitemShortcut,
                this.barSubItemAdministration,
                this.barSubItemsettings,
                this.barSubItemWindow,
                this.barSubItemHelp,
                this.barSubItemStandard,
                this.barSubItemRecipe,
                this.barSubItemQC,
                this.barSubItemSubstrate,
                this.barSubItemTinting
                };
            foreach (BarSubItem parent in parents)
            {
                {
                    var visibleCms = false;

                    // The loop stops at the first visible child, because one is enough to show the
                    // parent.
                    foreach (BarItemLink link in parent.ItemLinks)
                    {
                        if (link.Item.Visibility == BarItemVisibility.Always)
                        {
                            visibleCms = true;
                            break;
                        }
                    }
                    parent.Visibility = visibleCms ? BarItemVisibility.Always : BarItemVisibility.Never;
                }
            }
        }

        /// <summary>
        /// Target of the BeginInvoke in State_StateChanged, so the visibility update runs on the
        /// form's thread.
        /// </summary>
        private void OnCmdChanged(AbstractCommand cmd)
        {
            UpdateCmdVisibility(cmd);
        }

        /// <summary>
        /// Rebuilds the shortcut submenu. Buttons created earlier are removed from the bar manager
        /// first and the submenu's links are cleared. The classic shortcuts are then added again,
        /// so the submenu only holds entries from the current settings.
        /// </summary>
        private void InitShortcutMenu()
        {
            // Remove all existing shortcuts before resetting
            foreach (var entry in shortcutMenuEntries)
            {
                this.mainBarManager.Items.Remove(entry);
            }

            // Reset all shortcut links to ensure a deassignment of the old links, and start with a empty list
            barSubitemShortcut.ClearLinks();

            // Init the classic shortcuts
            InitClassicShortcuts();
        }

        /// <summary>
        /// Adds shortcut buttons only in classic or classic-hybrid mode; otherwise the submenu
        /// stays empty after InitShortcutMenu cleared it. Shortcuts are read from user settings for
        /// the current connection string. Only active entries whose type the user has permission
        /// for get a button. Types other than COLORMATCH and QUALITY_CONTROL keep rights false and
        /// are skipped.
        /// </summary>
        private void InitClassicShortcuts()
        {
            if (!ColibriClassicUi.UseClassicMode() && !ColibriClassicUi.UseClassicHybridMode())
            {
                return;
            }

            var shortcuts = UserSettings.Instance.GetMenuShortcuts(ConnectionString.Instance.Value);

            foreach (var shortcut in shortcuts)
            {
                if (shortcut.Active)
                {
                    // The button is created before the permission check and is simply dropped when
                    // rights stay false, so it is never added to the bar manager.
                    var button = new BarButtonItem();

                    var rights = false;

                    //Set Icons and check for matching rights
                    if (shortcut.Type == (int)SHORTCUT_TYPE.COLORMATCH)
                    {
                        rights = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed);
                        button.Glyph = ImageLoader.Instance.GetNewRecipeMenuImage();
                    }
                    else if (shortcut.Type == (int)SHORTCUT_TYPE.QUALITY_CONTROL)
                    {
                        rights = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.HasColibriPermission(Permission.JobCreateFromTemplate);
                        button.Glyph = ImageLoader.Instance.GetQcOpenMenuImage();
                    }

                    if (rights)
                    {
                        //Add barbutton to listbar
                        mainBarManager.Items.Add(button);
                        barSubitemShortcut.ItemLinks.Add(button);

                        //Set barbutton properties
                        button.Id = shortcut.Number + 5200;
                        // Every shortcut button shares one click handler, and the Tag is the
                        // per-button link back to its settings entry.
                        button.Tag = shortcut;
                        // The stored integer key is cast directly to Keys, so it is read as a Keys
                        // value, modifiers included.
                        button.ItemShortcut = new BarShortcut((Keys)shortcut.Key);
                        button.Name = shortcut.Label;
                        button.Caption = shortcut.Label;
                        button.ItemClick += new ItemClickEventHandler(this.barButtonItemShortcut_ItemClick);

                        //Save references to shortcut button
                        shortcutMenuEntries.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// The three window items arrange the MDI child windows cascaded, tiled horizontally or
        /// tiled vertically.
        /// </summary>
        private void CascadeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void TileHorizontallyItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void TileVerticallyItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        /// <summary>
        /// Exit and the following menu handlers hold no logic of their own; each forwards to one
        /// TheMainController method.
        /// </summary>
        private void Exit_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToExit();
        }

        /// <summary>
        /// The template and default recipe items call separate controller methods:
        /// ToNewRecipeCalculation and ToNewRecipeCalculationFromDefault.
        /// </summary>
        private void NewRecipeFromTemplateBarItem_Click(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToNewRecipeCalculation();
        }

        private void NewRecipeBarItem_Click(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToNewRecipeCalculationFromDefault();
        }

        /// <summary>
        /// With a connection string set, the user must confirm the database change, and No aborts.
        /// A null connection string skips the question, but an empty one still asks. After that,
        /// the current database is disconnected through DbDisconnect with true.
        /// </summary>
        private void ConnectMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ConnectionString.Instance.Value != null &&
                DialogResult.No == MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.QUESTION_CHANGE_DATABASE))
            {
                return;
            }
            DbDisconnect(true);
        }

        private void NewColormatchTemplateMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToNewCMTemplate();
        }

        /// <summary>
        /// Both QC items pass false to their controller methods, ToNewQCJobFromTemplate and
        /// ToQCLight.
        /// </summary>
        private void QCMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToNewQCJobFromTemplate(false);
        }

        private void menuItemNewQCJob_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToQCLight(false);
        }

        private void CorrectRecipeMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToCorrectRecipe();
        }

        private void BrowseWorkingDBItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToBrowseWorkingDB();
        }

        /// <summary>
        /// The batch calculation item likewise passes false to ToBatchRecipeCalculation.
        /// </summary>
        private void BatchRecipeCalculation_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToBatchRecipeCalculation(false);
        }

        private void EditColormatchTemplateMenuItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToEditCMTemplate();
        }

        private void EditColorantSetItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TheMainController.ToEditColorantSet();
        }
    }
}
