/*
 * Routes menu and explorer requests to commands that open editors, wizards, imports and settings
 * dialogs. Most commands sit in the shared UIProcess State under fixed string keys and are reached
 * through read-only properties. Others are static fields tracked in a lazily built dictionary that
 * maps each command to bar items. A typical To* method logs, then calls UpdatePrincipal to store
 * the user's claims and rewire the main form's StateChanged handler. It then builds a
 * TaskArgumentsHolder, sets a mode or DataObject on its container, and executes the command. OID
 * overloads marshal onto the UI dispatcher, load the object and forward to the typed overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Claims;
using System.Security.Principal;
using System.Windows.Forms;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Domain.AppState;
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Constants;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Framework;
using ArchName = Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using GUI = System.Windows.Forms;
using Selratia.Images;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Selratia.Client.MenuCommands;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Search.ExtendedSearch;
using Selratia.DataBrowser;
using Selratia.BusinessLayer;
using Selratia.Client.UI;
using Selratia.ColorHub.Abstractions;
using Selratia.EditSample;
using Selratia.Ui.Message.Windows;
using Selratia.Licensing.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions;
using Selratia.Data.ColorantSet;
using ColorantSetEditorMode = Selratia.Domain.Constants.COLORANTSET_EDITOR_MODE;
using SelratiaInstanceFactory = Selratia.Factory.SelratiaInstanceFactory;
using Selratia.Database;
using Selratia.Data.DataBrowser;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.ColibriApp;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.WinForms.Services;
using Selratia.RecipeCalculation;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using static Microsoft.ApplicationBlocks.UIProcess.State;
using Selratia.Ui.Validators;
using Selratia.Dispenser.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer;
using Selratia.Search;

namespace Selratia.Client;

/// <summary>
/// One object serves three controller interfaces, so callers holding any of them share the same
/// State, ParentForm and principal handling. ParentForm and Principal tolerate a null State. Every
/// other State-backed member indexes State directly and needs it to be set.
/// </summary>
public class MainController : ControllerBase, IMainController, IMainControllerPoco, IToNewProductTemplateController
{
    /// <summary>
    /// Resolved once during type initialization through the null-conditional factory call. If
    /// ObjectFactory is not ready at that moment, Log stays null for the rest of the process, which
    /// is why every logging call below uses Log?.
    /// </summary>
    public static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

    #region Command Constants
    /// <summary>
    /// These command instances are created once and shared by every MainController. The To* methods
    /// for them execute these fields directly instead of looking commands up in State. Most of them
    /// are also keys of the bar-item dictionary, so ReinitCommandList runs their Init again.
    /// </summary>
    public static readonly CanNewCommand CanNewCommand = new CanNewCommand();
    public static readonly CanEditCommand CanEditCommand = new CanEditCommand();
    public static readonly CanDefaultsCommand CanDefaultsCommand = new CanDefaultsCommand();
    public static readonly SetPriceUserGroupCommand SetPriceUserGroupCommand = new SetPriceUserGroupCommand();
    public static readonly ExportToolsCommand ExportToolsCommand = new ExportToolsCommand();
    public static readonly InstrumentDataTransferToolsCommand InstrumentDataTransferToolsCommand = new InstrumentDataTransferToolsCommand();
    public static readonly MelvatiaExportCommand MelvatiaExportCommand = new MelvatiaExportCommand();
    public static readonly NewProductTemplateCommand NewProductTemplateCommand = new NewProductTemplateCommand();
    public static readonly BatchCalculationMonitorCommand BatchCalculationMonitorCommand = new BatchCalculationMonitorCommand();
    public static readonly ProductTemplateCalculationCommand ProductTemplateCalculationCommand = new ProductTemplateCalculationCommand();
    public static readonly EditProductTemplateCommand EditProductTemplateCommand = new EditProductTemplateCommand();
    public static readonly EditIngredientCombiExcludeListCommand EditIngredientCombiExcludeListCommand = new EditIngredientCombiExcludeListCommand();
    /// <summary>
    /// The field name differs from its type name. Both ToEditAniloxRollers and the bar-item
    /// dictionary refer to this instance through the field name.
    /// </summary>
    public static readonly ClassicEditAniloxRollerCommand EditAniloxRollersCommand = new ClassicEditAniloxRollerCommand();
    public static readonly EditThicknessDefinitionCommand EditThicknessDefinitionCommand = new EditThicknessDefinitionCommand();
    /// <summary>
    /// This static instance is not a key of the bar-item dictionary, so ReinitCommandList does not
    /// re-init it. ToEditIngredientVisibility runs it, while ToEditVisibility runs the separate
    /// State-held EditIngredientVisibilityCmd.
    /// </summary>
    public static readonly EditVisibilityCommand EditVisibilityCommand = new EditVisibilityCommand();
    public static readonly ImportExportCommand ImportExportCommand = new ImportExportCommand();
    public static readonly DispenserLabelConfigCommand DispenserLabelConfigCommand = new DispenserLabelConfigCommand();
    public static readonly ConnectionSettingsCommand ConnectionSettingsCommand = new ConnectionSettingsCommand();
    public static readonly EditCustomPropertiesCommand EditCustomPropertiesCommand = new EditCustomPropertiesCommand();
    #endregion

    /// <summary>
    /// Holds the single command-to-bar-item dictionary for all instances. volatile makes a
    /// reference assigned under the lock visible to the unlocked first check in GetCmdListInstance
    /// on other threads.
    /// </summary>
    private static volatile IDictionary<AbstractCommand, IList<BarItem>> cmdListInstance;
    /// <summary>
    /// Used only to serialize the first creation of cmdListInstance.
    /// </summary>
    private static readonly object LockForSingleton = new object();

    /// <summary>
    /// Touching the dictionary here guarantees it exists before any instance method enumerates its
    /// keys. Later instances reuse the same dictionary rather than building their own.
    /// </summary>
    public MainController(Navigator nav) : base(nav) { GetCmdListInstance(); }

    #region security handling

    /// <summary>
    /// This methode is responsible for the rights handling over all existing commands.
    /// It checks the permissions for every command. If a command is not allowed than it will be deactivated 
    /// and all corresponding controls will be switch off too.
    /// </summary>
    public void InitCommandsWithPermissions()
    {
        // Reset puts the enumerator before the first entry, so MoveNext must run before Value is
        // read. Only values that are AbstractCommand instances get Init. Other State entries, such
        // as the parent form, role string or principals, are skipped by the as cast.
        IDictionaryEnumerator myEnumerator = State.GetEnumerator();
        myEnumerator.Reset();
        while (myEnumerator.MoveNext())
        {
            AbstractCommand command = myEnumerator.Value as AbstractCommand;
            if (command != null)
                command.Init();
        }

        // The static commands live outside State, so the loop above never reaches them. This
        // second pass re-inits them and then pushes their visibility to the main form.
        InitNonUipCmdsWithPermissions();
    }

    /// <summary>
    /// Builds the dictionary keyed by the static command instances, 18 in all. Each key starts with
    /// an empty BarItem list, and nothing in this class adds to those lists.
    /// </summary>
    private static IDictionary<AbstractCommand, IList<BarItem>> CreateCommandListSingleton()
    {

        // An initial capacity of 10 is below the 18 entries added, so the dictionary resizes while
        // filling. Capacity only affects allocation, not contents. Add throws on a duplicate key,
        // so listing a command twice here would fail at first use.
        IDictionary<AbstractCommand, IList<BarItem>> cmds = new Dictionary<AbstractCommand, IList<BarItem>>(10);
        cmds.Add(CanNewCommand, new List<BarItem>());
        

        cmds.Add(CanEditCommand, new List<BarItem>());
        cmds.Add(CanDefaultsCommand, new List<BarItem>());
        cmds.Add(SetPriceUserGroupCommand, new List<BarItem>());
        cmds.Add(ExportToolsCommand, new List<BarItem>());
        cmds.Add(InstrumentDataTransferToolsCommand, new List<BarItem>());
        cmds.Add(MelvatiaExportCommand, new List<BarItem>());
        cmds.Add(NewProductTemplateCommand, new List<BarItem>());
        cmds.Add(EditProductTemplateCommand, new List<BarItem>());
        cmds.Add(ProductTemplateCalculationCommand, new List<BarItem>());
        cmds.Add(BatchCalculationMonitorCommand, new List<BarItem>());
        cmds.Add(DispenserLabelConfigCommand, new List<BarItem>());
        cmds.Add(ConnectionSettingsCommand, new List<BarItem>());
        cmds.Add(EditCustomPropertiesCommand, new List<BarItem>());
        cmds.Add(EditIngredientCombiExcludeListCommand, new List<BarItem>());
        cmds.Add(EditAniloxRollersCommand, new List<BarItem>());
        cmds.Add(EditThicknessDefinitionCommand, new List<BarItem>());
        cmds.Add(ImportExportCommand, new List<BarItem>());
        return cmds;
    }

    /// <summary>
    /// Lazily creates the shared dictionary with double-checked locking and returns the same
    /// instance on every later call, from any thread.
    /// </summary>
    public static IDictionary<AbstractCommand, IList<BarItem>> GetCmdListInstance()
    {
        // The unlocked check lets every call after the first return without taking the lock.
        if (cmdListInstance == null)
        {
            lock (LockForSingleton)
            {
                // Rechecking inside the lock stops a thread that waited on the lock from building
                // a second dictionary after another thread already stored one.
                if (cmdListInstance == null)
                {
                    cmdListInstance = CreateCommandListSingleton();
                }
            }
        }
        return cmdListInstance;
    }

    /// <summary>
    /// Calls Init on every static command key of the shared dictionary. The as cast and null check
    /// never filter anything here, because the keys are already typed AbstractCommand and
    /// dictionary keys cannot be null.
    /// </summary>
    private void ReinitCommandList()
    {
        IEnumerator e = GetCmdListInstance().Keys.GetEnumerator();
        e.Reset();
        while (e.MoveNext())
        {
            AbstractCommand command = e.Current as AbstractCommand;
            if (command != null)
                command.Init();
        }
    }

    /// <summary>
    /// Pushes each static command to the main form's UpdateCmdVisibility. The form check sits
    /// inside the loop but returns on the first key when ParentForm is not a ColibriMainForm, so
    /// either every key is pushed or none is. An empty dictionary logs nothing.
    /// </summary>
    private void UpdateNonUipCmdsVisibility()
    {
        IEnumerator e = GetCmdListInstance().Keys.GetEnumerator();
        e.Reset();
        while (e.MoveNext())
        {
            if (e.Current is AbstractCommand)
            {
                ColibriMainForm mainform = this.ParentForm as ColibriMainForm;
                if (mainform == null)
                {
                    // Reaching this point means ParentForm is null or some other RootForm, and no
                    // command visibility is touched.
                    Log?.DebugFormat("ColibriMainForm is null. This means we are NOT running Colibri Classic.");
                    return;
                }

                AbstractCommand ac = e.Current as AbstractCommand;
                if (ac != null)
                    mainform.UpdateCmdVisibility(ac);
            }
        }
    }

    /// <summary>
    /// Init must run before the visibility push, so the main form reads each command's state after
    /// re-initialization.
    /// </summary>
    private void InitNonUipCmdsWithPermissions()
    {
        ReinitCommandList();
        UpdateNonUipCmdsVisibility();
    }

    #endregion

    /// <summary>
    /// The main window stored in State. The getter returns null when State is null or the stored
    /// entry is not a RootForm. The setter writes without that null guard.
    /// </summary>
    public Selratia.Controls.UI.RootForm ParentForm
    {
        get
        {
            if (State != null)
                return State["ParentFormKey"] as Selratia.Controls.UI.RootForm;
            else
                return null;
        }
        set
        {
            State["ParentFormKey"] = value;
        }
    }

    /// <summary>
    /// Each command property below reads one State entry by its fixed key and casts with as. A null
    /// or differently typed entry yields null, and the To* method that calls Execute on it then
    /// fails. A key here must match the key the command was stored under, so changing it on one
    /// side only breaks the lookup.
    /// </summary>
    public ConnectStartupCommand ConnectStartupCmd => State["{808614A8-25F4-4B90-8846-BCD13B28632E}"] as ConnectStartupCommand;

    public ConnectCommand ConnectCmd => State["{01A92579-504D-4d57-9179-1D0F1951C8CE}"] as ConnectCommand;

    public NewMasterStandardCommand NewMasterStandardCmd => State["{58CF50C3-1865-4497-B389-6D1E97AD629F}"] as NewMasterStandardCommand;

    public NewStandardFromTemplateCommand NewStandardFromTemplateCmd => State["{34ECE0D0-5C4E-4DCA-8BB5-9BE43036E4E9}"] as NewStandardFromTemplateCommand;

    public OldEditStandardCommand OldEditStandardCmd => State["{B66A3961-82D5-48af-B59C-E234A2BF46A5}"] as OldEditStandardCommand;

    public NewRecipeFromTemplateCommand NewRecipeFromTemplateCmd => State["{E85E6DC9-A24B-4309-BFDA-781A025F7AB1}"] as NewRecipeFromTemplateCommand;

    public NewRecipeFromDefaultCommand NewRecipeFromDefaultCmd => State["{F85E6DC9-A24B-5609-BFDA-781A025F7AC2}"] as NewRecipeFromDefaultCommand;

    public CorrectRecipeCommand CorrectRecipeCmd => State["{F66BB148-50A1-45af-9ABA-864E431B41CE}"] as CorrectRecipeCommand;

    public QCCommand QCCmd => State["{9F9572D5-39D5-44f1-8A28-F0CC1291F85D}"] as QCCommand;

    public QCLightCommand QCLightCmd => State["{BF6F9BEB-D214-40b5-AEF4-DC5E3344B1D7}"] as QCLightCommand;

    public NewQCTemplateCommand NewQCTemplateCmd => State["{04BE0A78-E0B5-4beb-A656-EAD53443BC0A}"] as NewQCTemplateCommand;

    public EditQCTemplateCommand EditQCTemplateCmd => State["{0C425E47-C1A3-4d70-BF95-41C50F2B0666}"] as EditQCTemplateCommand;

    public NewStandardTemplateCommand NewStandardTemplateCmd => State["{590A4CDA-B3F5-4245-A0E1-3EF3B2E68281}"] as NewStandardTemplateCommand;

    public EditStandardTemplateCommand EditStandardTemplateCmd => State["{6055366B-D974-45F8-80B5-03F51B14D572}"] as EditStandardTemplateCommand;

    public NewJobReportTemplateCommand NewJobReportTemplateCmd => State["{356B3975-E093-4EAC-8DB4-4C43BD0538E0}"] as NewJobReportTemplateCommand;

    public EditJobReportTemplateCommand EditJobReportTemplateCmd => State["{F03832F7-B0D7-49D9-9613-248EAC2B83E5}"] as EditJobReportTemplateCommand;

    public NewAdvancedJobReportTemplateCommand NewAdvancedJobReportTemplateCmd => State["{E96C4CAE-78DA-4894-97B5-CE25EE3A3C56}"] as NewAdvancedJobReportTemplateCommand;
    public EditAdvancedJobReportTemplateCommand EditAdvancedJobReportTemplateCmd => State["{EAEEBDA9-33DD-40E4-BFFF-B2AF901BEF3B}"] as EditAdvancedJobReportTemplateCommand;

    public NewStandardReportTemplateCommand NewStandardReportTemplateCmd => State["{B06A877F-6CEC-483F-80BB-9D483F0DC407}"] as NewStandardReportTemplateCommand;

    public EditStandardReportTemplateCommand EditStandardReportTemplateCmd => State["{C06E677E-83EA-42D0-98CB-167D610AA0B2}"] as EditStandardReportTemplateCommand;

    public NewAdvancedStandardReportTemplateCommand NewAdvancedStandardReportTemplateCmd => State["{8A4CD340-E30B-4EE4-96E7-41E5A0A6F7E9}"] as NewAdvancedStandardReportTemplateCommand;
    public EditAdvancedStandardReportTemplateCommand EditAdvancedStandardReportTemplateCmd => State["{FB2CE223-F513-4E4C-8107-9D82944DECBD}"] as EditAdvancedStandardReportTemplateCommand;

    public NewRecipeReportTemplateCommand NewRecipeReportTemplateCmd => State["{5B95E670-B666-4F2C-8812-22550C3AE24D}"] as NewRecipeReportTemplateCommand;

    public EditRecipeReportTemplateCommand EditRecipeReportTemplateCmd => State["{230C7AF4-4604-4354-87FA-C66C5F04620A}"] as EditRecipeReportTemplateCommand;

    public NewAdvancedRecipeReportTemplateCommand NewAdvancedRecipeReportTemplateCmd => State["{8B590799-6734-43D4-8A12-F9AD609039C7}"] as NewAdvancedRecipeReportTemplateCommand;
    public EditAdvancedRecipeReportTemplateCommand EditAdvancedRecipeReportTemplateCmd => State["{24E1FC9E-3545-4739-A88B-10FC15A550CF}"] as EditAdvancedRecipeReportTemplateCommand;

    public EditQCJobCommand EditQCJobCmd => State["{00230908-6E31-49d3-A229-ED119D768744}"] as EditQCJobCommand;

    public ExternalQCJobCommand ExternalQCJobCmd => State["{A3BBFC22-E190-47e0-857E-272EB06273BB}"] as ExternalQCJobCommand;

    public QCReportCommand QCReportCmd => State["{0BD97684-2789-4230-A8D0-4C54E144A1ED}"] as QCReportCommand;

    public CombineSamplesCommand CombineSamplesCmd => State["{332DFECC-3CED-4918-99A1-B71B4D716DBE}"] as CombineSamplesCommand;

    public ExportImportSettingsCommand ExportImportSettingsCmd => State["{BA5BC020-5AA0-4230-8DA0-96D3AF936364}"] as ExportImportSettingsCommand;

    public PrintOptionsCommand PrintOptionsCmd => State["{49BE54BE-F921-455c-90CA-31CB45DAFBCC}"] as PrintOptionsCommand;

    public DefaultStandardSettingsCommand DefaultStandardSettingsCmd => State["{950E39D5-AD79-4c69-A815-654BCE9192EC}"] as DefaultStandardSettingsCommand;

    public QcSettingsCommand QcSettingsCmd => State["{A7505510-3A97-424a-B680-21BCF0C9725D}"] as QcSettingsCommand;

    public ChangePasswordCommand ChangePwCmd => State["{43E70C75-B02A-4003-BAF3-81F8EE957B94}"] as ChangePasswordCommand;

    public EditCMTemplateCommand EditCMTemplateCmd => State["{25EA2B74-2B8E-41d9-AF5F-440BF2626A44}"] as EditCMTemplateCommand;

    public NewCMTemplateCommand NewCMTemplateCmd => State["{118CB8E5-135E-4715-B0F9-2486DC982BF7}"] as NewCMTemplateCommand;

    public ExitCommand ExitCmd => State["{7FC3D508-C5D4-4447-A758-93389F26DA11}"] as ExitCommand;

    public BrowseWorkingDBCommand BrowseWorkingDBCmd => State["{3F5A57E2-45EA-4e0e-860F-9BF69A6359A4}"] as BrowseWorkingDBCommand;

    public BatchRecipeCalculationCommand BatchRecipeCalculationCmd => State["{3956E265-9B78-4b2b-9D59-59B9CADFA5B2}"] as BatchRecipeCalculationCommand;

    public BatchRecipeUpdateCommand BatchRecipeUpdateCmd => State["{3956E365-9B78-4b3b-9D59-59B9CADFA5B3}"] as BatchRecipeUpdateCommand;

    public GamutViewerCommand GamutViewerCmd => State["{80D7CA61-5056-4B2A-8F98-D1068132CA2F}"] as GamutViewerCommand;

    public ObjectViewerCommand ObjectViewerCmd => State["{FFC0E8E4-745C-4F98-9EE2-C844A7DA6AD4}"] as ObjectViewerCommand;

    public ExtendedSearchCommand ExtendedSearchCmd => State["{2573178B-E646-4deb-8C42-25FF3998D917}"] as ExtendedSearchCommand;

    public TintingCommand TintingCommand => State["{489913BD-D48A-4730-BCFB-832969D19785}"] as TintingCommand;

    public ManualTintingCommand ManualTintingCommand => State["{AE2DDA3A-ED93-4C3B-813C-E15020C10310}"] as ManualTintingCommand;

    public DispenserMaintenanceCommand DispenserMaintenanceCommand => State["{48AA13BD-D49A-4730-BCFB-932969D29786}"] as DispenserMaintenanceCommand;

    public EditColorantSetCommand EditColorantSetCmd => State["{15D044A6-31A0-4e99-B55C-76C60B146B94}"] as EditColorantSetCommand;

    public EditCatalogCommand EditCatalogCmd => State["{22554CDD-CE1F-474b-A31D-65D7C81C2DCE}"] as EditCatalogCommand;

    public EditStandardCommand EditStandardCmd => State["{B55A3961-82D4-48af-B59C-E121A2BF46A5}"] as EditStandardCommand;

    public EditSubstrateCommand EditSubstrateCmd => State["{98E3D5CF-3527-4b9e-8E0B-88F8DC2ABBA4}"] as EditSubstrateCommand;

    public NewSubstrateCommand NewSubstrateCmd => State["{22A0B226-230C-4329-B786-4185C6A2CBAE}"] as NewSubstrateCommand;

    public EditCalibrationSubstrateCommand EditCalibrationSubstrateCmd => State["{1B2B6EAF-2568-4ada-B2B7-F1A32BC4D021}"] as EditCalibrationSubstrateCommand;

    public NewCalibrationSubstrateCommand NewCalibrationSubstrateCmd => State["{CED7E56A-EAD0-4d2a-AB78-B8A7685EB554}"] as NewCalibrationSubstrateCommand;

    public NewColorantSetCommand NewColorantSetCmd => State["{F5D78065-362A-4744-8E7B-2B06D165AA87}"] as NewColorantSetCommand;

    public DBAdminCommand DBAdminCmd => State["{24E97C50-76D2-4366-9618-7199E2A40054}"] as DBAdminCommand;

    public CreateDatabaseCommand CreateDatabaseCmd => State["{7B04FD82-EB38-4732-92D8-9F2A604B1E02}"] as CreateDatabaseCommand;

    public InstrumentConfigCommand InstrumentConfigCmd => State["{D34C94C8-AB45-4C5D-8D78-C7982059C706}"] as InstrumentConfigCommand;

    public BalanceConfigCommand BalanceConfigCmd => State["{F9AD6E3E-A792-4054-A4D2-DD57A661FA07}"] as BalanceConfigCommand;

    public DispenserCanConfigCommand DispenserCanConfigCmd => State["{27D4C1DF-FF9F-4CDE-A46A-93A3E71FB13D}"] as DispenserCanConfigCommand;

    public DispenserMachineConfigCommand DispenserMachineConfigCmd => State["{9013E0AD-AABA-46C9-BD55-D6CBF0F1B459}"] as DispenserMachineConfigCommand;

    public DispenserSiteConfigCommand DispenserSiteConfigCmd => State["{118AB8E5-136E-4715-B0F9-2476DC982BF7}"] as DispenserSiteConfigCommand;

    public RecipeSearchConfigurationCommand RecipeSearchConfigCmd => State["{713C8F80-C49A-4A6C-959B-517DB7D04CE3}"] as RecipeSearchConfigurationCommand;

    public EditDefaultCMTemplateCommand ColormatchSettingsCmd => State["{65CE8954-8060-45DE-9154-982934D144E0}"] as EditDefaultCMTemplateCommand;

    public SelveRaImportCommand SelveRaImportCmd => State["{57B0E284-1D9F-48CD-BC8F-EA7EAABE315C}"] as SelveRaImportCommand;

    public IfrxRecipeImportCommand IfrxRecipeImportCmd => State["{C7467255-1B68-4CE0-AEDE-8B5D6CCBC642}"] as IfrxRecipeImportCommand;

    public LargoRecipeImportCommand LargoRecipeImportCmd => State["{E81E3A1C-B44F-4afe-91B8-165F5FA966AE}"] as LargoRecipeImportCommand;

    public LargoStandardImportCommand LargoStandardImportCmd => State["{2F46ABC1-FF2A-4e8f-B749-189DC9610F43}"] as LargoStandardImportCommand;

    public QTXImportCommand QTXImportCmd => State["{1A772CF7-A192-4124-8D83-88C082C60204}"] as QTXImportCommand;

    public IMatchImportCommand IMatchImportCmd => State["{E9475CC7-CAC3-4AEB-A3A1-D47C7ABEB515}"] as IMatchImportCommand;

    public SpectraMagicNXImportCommand SpectraMagicNXImportCmd => State["{F4E76C94-31FD-4041-9AE8-ED74E1F5567E}"] as SpectraMagicNXImportCommand;

    public CxFImportCommand CxFImportCmd => State["{18135099-ACFF-400A-A476-49C2CFB18B71}"] as CxFImportCommand;
    
    public CxF3ImportCommand CxF3ImportCmd => State["{A01A79B9-C1A8-47AB-93A6-B62F4EEF98CA}"] as CxF3ImportCommand;

    public HelpCommand HelpCmd => State["{5E776220-8025-4c09-BBD7-B3DE77CF6BC8}"] as HelpCommand;

    public AboutBoxCommand AboutBoxCmd => State["{DB4EB38C-23EB-4ba6-ACA7-6046B8E6B1E2}"] as AboutBoxCommand;
    public RegistrationCommand RegistrationCmd => State["{3FE994AE-FF66-46c8-841D-C2959943B70D}"] as RegistrationCommand;

    public UserAdminCommand UserAdminCmd => State["{AA53CFF8-C3A8-4d32-931F-71CE778F727C}"] as UserAdminCommand;
    public GroupAdminCommand GroupAdminCmd => State["{8B3B7F0B-2459-45B2-8341-7503AC4E3680}"] as GroupAdminCommand;
    public RoleAdminCommand RoleAdminCmd => State["{05186D30-309B-4fDB-906B-BECBF2C24382}"] as RoleAdminCommand;

    public EditCostsCommand EditCostsCmd => State["{18CEE488-2942-4E15-AADF-35025CBA202E}"] as EditCostsCommand;
    public EditVisibilityCommand EditIngredientVisibilityCmd => State["{5618087B-F49D-4B53-916E-2E9A546A819E}"] as EditVisibilityCommand;
    public EditTintStrengthsCommand EditTintStrengthsCmd => State["{6C4DFD30-DABA-464F-97E2-9E1A8E138A9B}"] as EditTintStrengthsCommand;
    public ChangeDefaultGroupCommand ChangeDefaultGroupCmd => State["{B6ABB78E-50C3-4CC3-BCF9-DC25F082DF4D}"] as ChangeDefaultGroupCommand;

    public FileConversionCommand FileConversionCmd => State["{71B4C34F-520B-4b16-80F0-092A3FACC8E0}"] as FileConversionCommand;

    public EditShortcutsCommand EditShortcutsCmd => State["{BC718B47-02CF-4DB5-820D-EE638F224F4D}"] as EditShortcutsCommand;
    public ShortcutCommand ShortcutCmd => State["{00F65F27-2ED3-4f8b-BF99-3E3622A6FF82}"] as ShortcutCommand;

    public ExternalRecipeTalmeviaCommand ExternalRecipeTalmeviaCmd => State["{AA1FD06D-6D72-4356-8E93-903900981996}"] as ExternalRecipeTalmeviaCommand;

    public Selratia.Client.MenuCommands.ExternalRecipeTalmeviaConfigurationCommand ExternalRecipeConfigurationTalmeviaCmd => State["{05592AF3-A062-40E1-ADD6-3E8C10165046}"] as Selratia.Client.MenuCommands.ExternalRecipeTalmeviaConfigurationCommand;

    public Selratia.Client.UI.ExternalRecipeLanletixCommand ExternalRecipeLanletixCmd => State["{6A96E37E-4860-4EE9-A82B-FB0A57341F60}"] as Client.UI.ExternalRecipeLanletixCommand;
    public Selratia.Client.UI.ExternalRecipeLanletixConfigurationCommand ExternalRecipeLanletixConfigurationCmd => State["{2879CB65-C274-4791-9797-C5D84C9587DF}"] as ExternalRecipeLanletixConfigurationCommand;
    public ExternalQCTalmeviaCommand ExternalQCTalmeviaCmd => State["{D70773A2-28C4-46AE-8ABE-30AD680A3610}"] as ExternalQCTalmeviaCommand;
    public ExternalQCDravavoCommand ExternalQCDravavoCmd => State["{5730131F-1D6C-43D1-A379-27D9828940EF}"] as ExternalQCDravavoCommand;


    public Selratia.Client.MenuCommands.ExternalQCTalmeviaConfigurationCommand ExternalQCConfigurationTalmeviaCmd => State["{09E66407-5264-4200-A78A-668C52C4E86B}"] as Selratia.Client.MenuCommands.ExternalQCTalmeviaConfigurationCommand;

    public Selratia.Client.MenuCommands.ExternalQCDravavoConfigurationCommand ExternalQCConfigurationDravavoCmd => State["{88440516-40B7-4DF7-93EE-E9CA0FC449FE}"] as Selratia.Client.MenuCommands.ExternalQCDravavoConfigurationCommand;

    public Selratia.Client.MenuCommands.ExternalQcIxranoConfigurationCommand ExternalQCConfigurationIxranoCmd => State["{0F2E4E63-649B-4828-A8FF-FDAFBA2B26E0}"] as Selratia.Client.MenuCommands.ExternalQcIxranoConfigurationCommand;
    /// <summary>
    /// Uses the same keyed-lookup pattern as the commands, but the stored entry is a Form.
    /// </summary>
    public GUI.Form HelpWindow => State["{D596CD75-19DE-454c-B0F6-5E12C70CCD57}"] as GUI.Form;

    /// <summary>
    /// Role, RemoteConnectionString and RemotePrincipal round-trip through State. Set stores the
    /// value as given, and get returns null when the stored value is null or of another type.
    /// </summary>
    public string Role
    {
        get { return State["{2A560F97-AF8F-489f-8DA2-E6951CDE5ED8}"] as string; }
        set { State["{2A560F97-AF8F-489f-8DA2-E6951CDE5ED8}"] = value; }
    }

    public string RemoteConnectionString
    {
        get { return State["{B9E3B258-F231-4442-91A0-ED0356C8FA51}"] as string; }
        set { State["{B9E3B258-F231-4442-91A0-ED0356C8FA51}"] = value; }
    }

    public GenericPrincipal RemotePrincipal
    {
        get { return State["{9E368BD3-2CDE-41b1-850D-753BB9D83F15}"] as GenericPrincipal; }
        set { State["{9E368BD3-2CDE-41b1-850D-753BB9D83F15}"] = value; }
    }

    /// <summary>
    /// The getter unboxes with a direct cast, so a null entry throws instead of reading false.
    /// UpdateTestPeriod writes this value only when a license is found, so it must have succeeded
    /// at least once before this is read.
    /// </summary>
    public bool IsLicenseTimeBased
    {
        get { return (bool)State["{EC857D70-EC6F-4f74-89AE-7F449F55F78B}"]; }
        set { State["{EC857D70-EC6F-4f74-89AE-7F449F55F78B}"] = value; }
    }

    /// <summary>
    /// Unboxed the same way as IsLicenseTimeBased, so it is only readable after UpdateTestPeriod
    /// has stored a license's value.
    /// </summary>
    public double RemainingTestPeriodPercent
    {
        get { return (double)State["{C8DF5E0C-0B69-494f-ACB7-579770F7165A}"]; }
        set { State["{C8DF5E0C-0B69-494f-ACB7-579770F7165A}"] = value; }
    }

    /// <summary>
    /// Prefers the user state's principal and falls back to the one stored in State earlier, then
    /// stores a new ClaimsPrincipal built from it. It throws when neither exists. Nearly every To*
    /// method calls this first, so the stored principal tracks the current user before a command
    /// runs.
    /// </summary>
    public void UpdatePrincipal()
    {
        ClaimsPrincipal principal = ObjectFactory.Create<IUserState>().Principal ?? Principal;
        if (principal == null)
        {
            throw new PrincipalNotOfTypeClaimsPrincipalException("Principal was not of type ClaimsPrincipal. This exception can occur, if a timer is started or an event is triggered, before the CompositionRoot is fully initialized. This is not allowed.");
        }
        this.Principal = principal;

        if (this.ParentForm != null)
        {
            // Removing before adding keeps repeated calls from stacking extra subscriptions of the
            // same form's handler. The cast requires a non-null ParentForm to be a
            // ColibriMainForm.
            State.StateChanged -= ((ColibriMainForm)ParentForm).State_StateChanged;
            State.StateChanged += ((ColibriMainForm)ParentForm).State_StateChanged;
        }
    }

    /// <summary>
    /// The private copy of the user's claims kept in State. The getter gives null without State.
    /// The setter does nothing without State and stores null as null. Otherwise it stores a new
    /// ClaimsPrincipal built from the value, not the instance passed in.
    /// </summary>
    private ClaimsPrincipal Principal { get => State?["{1529CF77-C130-471d-BD53-FCD0BC04425F}"] as ClaimsPrincipal; set { if (State == null) { return; } State["{1529CF77-C130-471d-BD53-FCD0BC04425F}"] = value != null ? new ClaimsPrincipal(value) : null; } }

    /// <summary>
    /// Startup connect and login share one order: refresh the principal, then execute the connect
    /// command with the controller and no arguments. Afterwards they re-read the license into
    /// State, which may show an expiry warning.
    /// </summary>
    public void ToStartupConnect()
    {
        Log?.Info("ToStartupConnect");
        UpdatePrincipal();
        this.ConnectStartupCmd.Execute(this, null);
        UpdateTestPeriod();
    }

    public void ToLogin()
    {
        Log?.Info("ToLogin");
        UpdatePrincipal();
        this.ConnectCmd.Execute(this, null);
        UpdateTestPeriod();
    }

    /// <summary>
    /// Unlike most methods, this one adds the readonly database connection's DisplayName to the
    /// task container. When no readonly connection exists, the container keeps whatever DisplayName
    /// it had.
    /// </summary>
    public void ToBrowseWorkingDB()
    {
        Log?.Info("ToBrowseWorkingDB");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        var dbConnection = ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection;
        if (dbConnection != null)
        {
            ((TaskArgumentContainer)argumentsHolder.TaskArguments).DisplayName = dbConnection.DisplayName;
        }
        this.BrowseWorkingDBCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// New and edit share the colorant-set editor argument shape and differ in
    /// ColorantSetEditorMode and the State command they run. This parameterless edit passes no
    /// DataObject.
    /// </summary>
    public void ToNewColorantSet()
    {
        Log?.Info("ToNewColorantSet");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).ColorantSetEditorMode = ColorantSetEditorMode.NEW_COLORANTSET;
        this.NewColorantSetCmd.Execute(argumentsHolder);
    }

    public void ToEditColorantSet()
    {
        Log?.Info("ToEditColorantSet");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).ColorantSetEditorMode = ColorantSetEditorMode.EDIT_COLORANTSET;
        this.EditColorantSetCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Loads the BO by OID inside CorrectDispatcher.Invoke and forwards it to the BO overload. That
    /// overload does the logging, UpdatePrincipal and command execution.
    /// </summary>
    public void ToEditColorantSet(Guid colorantSetOid)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            this.ToEditColorantSet(ColorantSets.GetColorantSetBo(colorantSetOid));
        });
    }

    /// <summary>
    /// Same as the parameterless edit, but with the BO as DataObject so the editor receives that
    /// specific colorant set.
    /// </summary>
    public void ToEditColorantSet(ColorantSetBO colorantSetBo)
    {
        Log?.Info("ToEditColorantSet");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).ColorantSetEditorMode = ColorantSetEditorMode.EDIT_COLORANTSET;
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = colorantSetBo;
        this.EditColorantSetCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Opens StandardDefForm directly on the dispatcher, bypassing State commands and task
    /// arguments. ParentForm is cast to Form to serve as the owner.
    /// </summary>
    public void ToEditSample(Guid sampleOid)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            Log?.Info("ToEditSample");
            UpdatePrincipal();
            new StandardDefForm().Edit(sampleOid, (GUI.Form)this.ParentForm);
        });
    }

    /// <summary>
    /// Returns the command's ShowAdvancedReport result unchanged. The recipe and standard overloads
    /// below do the same with their own State commands.
    /// </summary>
    public bool ToEditAdvancedJobReport(Guid reportSettingsOid)
    {
        Log?.Info("ToEditAdvancedJobReport");
        UpdatePrincipal();
        return this.EditAdvancedJobReportTemplateCmd.ShowAdvancedReport(reportSettingsOid);
    }

    public bool ToEditAdvancedRecipeReport(Guid reportSettingsOid)
    {
        Log?.Info("ToEditAdvancedJobReport");
        UpdatePrincipal();
        return this.EditAdvancedRecipeReportTemplateCmd.ShowAdvancedReport(reportSettingsOid);
    }

    public bool ToEditAdvancedStandardReport(Guid reportSettingsOid)
    {
        Log?.Info("ToEditAdvancedJobReport");
        UpdatePrincipal();
        return this.EditAdvancedStandardReportTemplateCmd.ShowAdvancedReport(reportSettingsOid);
    }

    /// <summary>
    /// Most plain To* methods follow this shape. showInTaskbar defaults to false and is forwarded
    /// to the command's two-argument Execute.
    /// </summary>
    public void ToEditCatalog(bool showInTaskbar = false)
    {
        Log?.Info("ToEditCatalog");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditCatalogCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditStandard(bool showInTaskbar = false)
    {
        Log?.Info("ToEditStandard");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditStandardCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToBatchRecipeCalculation(bool showInTaskbar = false)
    {
        Log?.Info("ToBatchRecipeCalculation");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.BatchRecipeCalculationCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToGamutViewer()
    {
        Log?.Info("ToGamutViewer");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.GamutViewerCmd.Execute(argumentsHolder);
    }

    public void ToObjectViewer3D()
    {
        Log?.Info("ToObjectViewer3D");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ObjectViewerCmd.Execute(argumentsHolder);
    }

    public void ToBatchRecipeUpdate(bool showInTaskbar = false)
    {
        Log?.Info("ToBatchRecipeUpdate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.BatchRecipeUpdateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// Builds a SearchTaskArgumentContainer by hand instead of calling BuildDefaultTaskArguments.
    /// This method sets only ParentState, ParentController and the action groups, with no
    /// ActualPrincipal.
    /// </summary>
    public void ToExtendedSearch(bool showInTaskbar = false)
    {
        Log?.Info("ToExtendedSearch");
        UpdatePrincipal();
        SearchTaskArgumentContainer container = new SearchTaskArgumentContainer();
        container.ParentState = this.State;
        container.ParentController = this;

        List<SearchActionGroup> searchActions = new List<SearchActionGroup>();
        // Action groups depend on the user's permissions at call time. TintingAllowed adds the
        // new-order and open-order actions, and EnterpriseExport adds export. With neither
        // permission, the search receives an empty group list.
        if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.TintingAllowed)) {
            SearchActionGroup tintingActionGroup = new SearchActionGroup("Tinting", "Tinting");
            tintingActionGroup.AddSearchAction(new SearchActionNewOrder(this));
            tintingActionGroup.AddSearchAction(new SearchActionOpenOrder(this));
            searchActions.Add(tintingActionGroup);
        }

        if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport)) {
            SearchActionGroup exportActionGroup = new SearchActionGroup("Export", "Export");
            exportActionGroup.AddSearchAction(new SearchActionExport(this));
            searchActions.Add(exportActionGroup);
        }

        container.SearchActionGroups = searchActions;

        // The holder carries an empty GUID and empty name, matching what BuildDefaultTaskArguments
        // produces for other commands.
        TaskArgumentsHolder argumentsHolder = new TaskArgumentsHolder(Guid.Empty, "", container);
        this.ExtendedSearchCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToDBAdmin(bool showInTaskbar = false)
    {
        Log?.Info("ToDBAdmin");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DBAdminCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToUserAdmin(bool showInTaskbar = false)
    {
        Log?.Info("ToUserAdmin");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.UserAdminCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToGroupAdmin(bool showInTaskbar = false)
    {
        Log?.Info("ToGroupAdmin");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.GroupAdminCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToRoleAdmin(bool showInTaskbar = false)
    {
        Log?.Info("ToRoleAdmin");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.RoleAdminCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToCreateDatabase()
    {
        Log?.Info("ToCreateDatabase");
        UpdatePrincipal();

        var argumentsHolder = this.BuildDefaultTaskArguments();
        // Executes with the controller as the first argument and a default holder, unlike most
        // State commands, which take just the holder.
        this.CreateDatabaseCmd.Execute(this, argumentsHolder);
    }

    /// <summary>
    /// Skips UpdatePrincipal and the command layer. It shows a topmost modal CreateDatabaseForm
    /// that also appears in the taskbar, then returns whatever connection the form reports as last
    /// created.
    /// </summary>
    public IReadonlyColibriDbConnection ToCreateDatabaseSlim()
    {
        Log?.Info("ToCreateDatabaseSlim");

        // using var disposes the form when the method returns, after the connection has already
        // been read from it.
        using var createDatabaseForm = new Selratia.Client.UI.CreateDatabaseForm
        {
            TopMost = true,
            ShowInTaskbar = true
        };

        createDatabaseForm.ShowDialog();

        var dbConnection = createDatabaseForm.GetLastCreateDbConnection();
        return dbConnection;
    }

    public bool ToUpgradeDatabase()
    {
        Log?.Info("ToUpgradeDatabase");
        UpdatePrincipal();

        var rights = new HashSet<string>();
        rights.Add(Permission.AdminDbAllowed.Id);

        // Passes a rights set holding only the AdminDbAllowed permission Id and returns the
        // signature check's result unchanged.
        return Upgrade.CheckDatabaseSignature(rights);
    }

    /// <summary>
    /// This method and ToNewRecipeCalculationFromDefault both set NEW_RECIPE mode. They differ only
    /// in which State command runs.
    /// </summary>
    public void ToNewRecipeCalculation()
    {
        Log?.Info("ToNewRecipeCalculation");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.NEW_RECIPE;
        this.NewRecipeFromTemplateCmd.Execute(argumentsHolder);
    }

    public void ToNewRecipeCalculation(Guid templateOid)
    {
        // The permission check runs before logging and UpdatePrincipal, so a user without
        // RecipeCalculationFromDefaultAllowed gets a silent no-op.
        if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeCalculationFromDefaultAllowed))
        {
            return;
        }

        Log?.Info("ToNewRecipeCalculation with template ID: " + templateOid.ToString());
        UpdatePrincipal();
        var argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = templateOid;

        try
        {
            // Starts the named UIProcess task directly, with a new sequential GUID as task id,
            // instead of going through a State command. The template OID travels as DataObject.
            UIPManager.StartUserControlsTask("ColibriRecipeCalculationTask", SequentialGuidCreator.NewGuid(), argumentsHolder);
        }
        catch (Exception ex)
        {
            // Any failure to start the task is shown through FatalError and not rethrown, so
            // callers never see it.
            MessageBoxHelper.Instance.FatalError(ex);
        }
    }
    public void ToNewRecipeCalculationFromDefault()
    {
        Log?.Info("ToNewRecipeCalculationFromDefault");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.NEW_RECIPE;
        this.NewRecipeFromDefaultCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// The combination-template methods use COMBI_NEW for a new template and COMBI_EDIT for
    /// editing, each with its own State command.
    /// </summary>
    public void ToNewCMTemplate()
    {
        Log?.Info("ToNewCMTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.COMBI_NEW;
        this.NewCMTemplateCmd.Execute(argumentsHolder);
    }

    public void ToEditCMTemplate()
    {
        Log?.Info("ToEditCMTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.COMBI_EDIT;
        this.EditCMTemplateCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Uses COMBI_EDIT like ToEditCMTemplate but runs the EditDefaultCMTemplateCommand stored
    /// behind ColormatchSettingsCmd.
    /// </summary>
    public void ToEditDefaultCMTemplate()
    {
        Log?.Info("ToEditDefaultCMTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.COMBI_EDIT;
        this.ColormatchSettingsCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// The dispatcher-marshalled edit passes the given result OID as DataObject, so the editor
    /// opens that template instead of starting empty.
    /// </summary>
    public void ToEditCMTemplate(Guid resultOID)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            Log?.Info("ToEditCMTemplate");
            UpdatePrincipal();
            TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
            ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.COMBI_EDIT;
            ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = resultOID;
            this.EditCMTemplateCmd.Execute(argumentsHolder);
        });
    }


    /// <summary>
    /// A one-argument call ToCorrectRecipeWithLoading(oid) binds here rather than to the overload
    /// with an optional adapter. C# prefers the candidate that needs no default arguments. A null
    /// ResultDS opens nothing.
    /// </summary>
    public void ToCorrectRecipeWithLoading(Guid resultOid)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {

            try
            {
                var resultDs = Results.GetResult(resultOid);
                if (resultDs != null)
                {
                    this.ToCorrectRecipe(resultDs);
                }
            }
            catch (Exception ex)
            {
                Log?.Error("ToCorrectRecipeWithLoading error:", ex);
                // Errors are logged and rethrown with throw;, which keeps the original stack
                // trace. This includes the ink-match exception from ToCorrectRecipe.
                throw;
            }
        });
    }

    /// <summary>
    /// Loads through SelratiaPersistenceManager instead of Results and does not go through the
    /// dispatcher. An adapter passed here reaches the correction wizard unchanged.
    /// </summary>
    public void ToCorrectRecipeWithLoading(Guid resultOid, IPhysicalSampleEditorSolidRecipeAdapter adapter = null)
    {
        try
        {
            var resultDs = SelratiaPersistenceManager.Instance.GetResultDS(resultOid);
            if (resultDs != null)
            {
                this.ToCorrectRecipe(resultDs, adapter);
            }
        }
        catch (Exception ex)
        {
            Log?.Error("ToCorrectRecipeWithLoading error:", ex);
            throw;
        }
    }

    /// <summary>
    /// Reloads the result by its first row's Result_OID and corrects the loaded copy, not the
    /// ResultDS passed in. The input needs at least one Result row, otherwise the indexer throws,
    /// which is logged and rethrown.
    /// </summary>
    public void ToCorrectRecipeWithLoading(ResultDS resultToCorrect, IPhysicalSampleEditorSolidRecipeAdapter adapter = null)
    {
        try
        {
            var ds = Results.GetResult(resultToCorrect.Result[0].Result_OID);
            this.ToCorrectRecipe(ds, adapter);
        }
        catch (Exception ex)
        {
            Log?.Error("ToCorrectRecipeWithLoading error:", ex);
            throw;
        }
    }

    /// <summary>
    /// Gates opening by recipe type before starting the correction wizard in CORRECT_RECIPE mode.
    /// The result goes in as DataObject and the adapter as UserData.
    /// </summary>
    public void ToCorrectRecipe(ResultDS resultToCorrect = null, IPhysicalSampleEditorSolidRecipeAdapter adapter = null)
    {
        // Every gate reads the last Result row. A null or empty ResultDS, or a last row with a
        // null RecipeType, skips all gates, including the ink-match check. Example: with two rows,
        // the last marked DEVELOPMENT, and no RecipeOpenDevelopmentAllowed, the second branch
        // shows the no-permission message and returns.
        if (resultToCorrect != null && resultToCorrect.Result.Count > 0 && !resultToCorrect.Result[resultToCorrect.Result.Count - 1].IsRecipeTypeNull()
            && resultToCorrect.Result[resultToCorrect.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.MASTER
            && !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenMasterAllowed))
        {
            // Without Master permission, user cannot open Master recipes
            Log?.Info("opening MASTER recipe without the PERMISSION.RECIPE_OPEN_MASTER_ALLOWED " + resultToCorrect.Result[0].Result_OID.ToString());
            // A MASTER recipe without permission is refused silently, with only a log entry and no
            // message box, unlike the recipe types below.
            return;
        }

        else if (resultToCorrect != null && resultToCorrect.Result.Count > 0 && !resultToCorrect.Result[resultToCorrect.Result.Count - 1].IsRecipeTypeNull()
            && resultToCorrect.Result[resultToCorrect.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.DEVELOPMENT
            && !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenDevelopmentAllowed))
        {
            // Without Development permission, user cannot open Development recipes
            Log?.Info("opening DEVELOPMENT recipe without the Permission.RecipeOpenDevelopmentAllowed " + resultToCorrect.Result[0].Result_OID.ToString());
            MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
        }

        else if (resultToCorrect != null && resultToCorrect.Result.Count > 0 && !resultToCorrect.Result[resultToCorrect.Result.Count - 1].IsRecipeTypeNull()
            && resultToCorrect.Result[resultToCorrect.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.INPRODUCTION
            && !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenInProductionAllowed))
        {
            // Without InProduction permission, user cannot open InProduction recipes
            Log?.Info("opening INPRODUCTION recipe without the Permission.RecipeOpenInProductionAllowed " + resultToCorrect.Result[0].Result_OID.ToString());
            MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
        }

        else if (resultToCorrect != null && resultToCorrect.Result.Count > 0 && !resultToCorrect.Result[resultToCorrect.Result.Count - 1].IsRecipeTypeNull()
            && resultToCorrect.Result[resultToCorrect.Result.Count - 1].RecipeType == (int)RECIPE_TYPE.PRODUCED
            && !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeOpenProducedAllowed))
        {
            // Without Produced permission, user cannot open Produced recipes
            Log?.Info("opening PRODUCED recipe without the Permission.RecipeOpenProducedAllowed " + resultToCorrect.Result[0].Result_OID.ToString());
            MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
            return;
        }

        else if (resultToCorrect != null && resultToCorrect.Result.Count > 0 && !resultToCorrect.Result[resultToCorrect.Result.Count - 1].IsRecipeTypeNull()
            && resultToCorrect.Result[resultToCorrect.Result.Count - 1].ResultType == (int)RESULT_TYPE.INKMATCH)
        {
            // Ink-match results are rejected with an exception carrying the localized text rather
            // than a quiet return. UpdatePrincipal has not run at this point.
            throw new Exception(LiteralsResx.CANT_OPEN_INK_RECIPE);
        }

        Log?.Info("ToCorrectRecipe");
        UpdatePrincipal();

        // Callers may omit the adapter. The wizard then receives a
        // DefaultPhysicalSampleEditorSolidRecipeAdapter in UserData.
        if (adapter == null)
        {
            adapter = new DefaultPhysicalSampleEditorSolidRecipeAdapter();
        }

        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.CORRECT_RECIPE;
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = resultToCorrect;
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).UserData = adapter;
        this.CorrectRecipeCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// A call with no arguments binds here rather than to the overload with two optional
    /// parameters. None of the recipe-type gates run, and the wizard starts with a null DataObject
    /// and a default adapter.
    /// </summary>
    public void ToCorrectRecipe()
    {
        Log?.Info("ToCorrectRecipe");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).RecipeWizardMode = RECIPE_WIZARD_MODE.CORRECT_RECIPE;
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = null;
        IPhysicalSampleEditorSolidRecipeAdapter adapter = new DefaultPhysicalSampleEditorSolidRecipeAdapter();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).UserData = adapter;
        this.CorrectRecipeCmd.Execute(argumentsHolder);
    }

    public void ToInstrumentConfiguration()
    {
        Log?.Info("ToInstrumentConfiguration");
        UpdatePrincipal();

        // Passes null instead of a TaskArgumentsHolder.
        this.InstrumentConfigCmd.Execute(null);
        // Re-runs InitCommandsWithPermissions after the configuration command returns, so every
        // command's Init and the main form's visibility are recomputed.
        this.InitCommandsWithPermissions();
    }

    public void ToBalanceConfiguration()
    {
        Log?.Info("ToBalanceConfiguration");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.BalanceConfigCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Both tinting commands take the controller as their first Execute argument. The ToTinting
    /// variants below differ only in DataObject: a production-data row, a result row, a whole
    /// ResultDS, or null.
    /// </summary>
    public void ToManualTinting(bool showInTaskbar = false)
    {
        Log?.Info("ToManualTinting");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ManualTintingCommand.Execute(this, argumentsHolder, showInTaskbar);
    }
    public void ToTintingWithProdData(TintingDS.ProductionDataRow prodDataRow)
    {
        Log?.Info("ToTinting");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = prodDataRow;
        this.TintingCommand.Execute(this, argumentsHolder, false);
    }

    public void ToTinting(ResultDS.ResultRow resultRow)
    {
        Log?.Info("ToTinting");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = resultRow;
        this.TintingCommand.Execute(this, argumentsHolder, false);
    }

    /// <summary>
    /// Passing null here behaves like ToTinting(), except the taskbar flag is always false.
    /// </summary>
    public void ToTinting(ResultDS resultToTint = null)
    {
        Log?.Info("ToTinting");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = resultToTint;
        this.TintingCommand.Execute(this, argumentsHolder, false);
    }
    /// <summary>
    /// Parameterless calls bind here rather than to ToTinting(ResultDS = null) or ToTinting(bool =
    /// false), because a candidate without default substitution wins overload resolution.
    /// </summary>
    public void ToTinting()
    {
        this.ToTinting(false);
    }
    public void ToTinting(bool showInTaskbar = false)
    {
        Log?.Info("ToTinting");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = null;
        this.TintingCommand.Execute(this, argumentsHolder, showInTaskbar);
    }

    public void ToDispenserMaintenance(bool showInTaskbar = false)
    {
        Log?.Info("ToDispenserMaintenance");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserMaintenanceCommand.Execute(this, argumentsHolder, showInTaskbar);
    }

    public void ToDispenserCanConfig()
    {
        Log?.Info("ToDispenserCanConfig");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserCanConfigCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Called when user wants to manage the access rights linked 
    /// with the specified folder object.
    /// </summary>
    /// <param name="folderOid">The OID of the folder of the selected node in the explorer</param>
    public void ToEditGroupAccess(Guid folderOid)
    {
        // An empty folder OID returns before logging or UpdatePrincipal.
        if (folderOid == System.Guid.Empty)
        {
            return;
        }
        Log?.Info("FolderAccessForm/GroupAccess");
        UpdatePrincipal();

        // Loads only the selected folder, to learn its type. If the returned FolderBO has no rows,
        // nothing further happens.
        FolderBO folderBO = Selratia.Data.DataBrowser.Folders.GetFolder(folderOid);

        if (folderBO.Folder.Count > 0)
        {
            FolderDS.FolderRow folder = folderBO.Folder[0];

            FolderType folderType = FolderType.GetFolderType(folder.FolderType);

            // ChangeFolderAccess is always required. On top of it, the user needs the folder
            // type's read/write permission, unless the type is QcJob or QcTemplate, which skip
            // that second check.
            if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeFolderAccess))
            {
                if (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(folderType.FolderReadWritePermission)
                    || folderType == FolderType.QcJob || folderType == FolderType.QcTemplate)
                {
                    // Reloads every folder of this type and takes the row from that set. The
                    // dialog then edits rows belonging to the same FolderBO that SaveFolders
                    // writes or RejectChanges reverts.
                    FolderBO folders = Selratia.Data.DataBrowser.Folders.GetFolders(folderType, false);
                    folder = folders.Folder.FindByFolder_OID(folderOid);
                    // Every user group is loaded so the access dialog can offer all of them for
                    // the folder.
                    UserGroupDS userGroups = new UserGroupDS();
                    UserGroupDO userGroupsDo = new UserGroupDO();

                    userGroupsDo.GetUserGroups(userGroups);

                    FolderAccessForm dataBrowserForm = new FolderAccessForm(folders, userGroups, folder);
                    // Only OK commits. The form writes its edits into the folder set, the edited
                    // row's ModificationDate is stamped in UTC, and the whole set is saved.
                    if (GUI.DialogResult.OK == dataBrowserForm.ShowDialog())
                    {
                        dataBrowserForm.Save();
                        folder.ModificationDate = DateTime.UtcNow;
                        Selratia.Data.DataBrowser.Folders.SaveFolders(folders);

                        // For a QC template folder, each QcTemplate entry under it re-derives its
                        // access from this folder and the collection is saved. Template access
                        // then follows the folder just edited.
                        if (folderType == FolderType.QcTemplateFolder)
                        {
                            FolderCollectionImpl jobTemplates = new FolderCollectionImpl(FolderType.QcTemplate, folderOid);
                            IEnumerator<IFolder> jobTemplateEnumerator = jobTemplates.GetFolderEnum();

                            while (jobTemplateEnumerator.MoveNext())
                            {
                                IFolder childFolder = jobTemplateEnumerator.Current;
                                if (childFolder != null)
                                {
                                    childFolder.AddFolderAccessFromParentFolder();
                                }
                            }
                            jobTemplates.Save();
                        }
                    }
                    else
                    {
                        // Cancel discards whatever the dialog changed in the loaded folder set, so
                        // nothing stale stays in memory.
                        folders.RejectChanges();
                    }
                    // The form is disposed on both the OK and cancel paths once it is no longer
                    // needed.
                    dataBrowserForm.Dispose();
                }
            }
        }
    }

    public void ToCanNew()
    {
        Log?.Info("ToCanNew");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        // Builds a fresh CanNewCommand with null arguments instead of executing the static
        // CanNewCommand field. Only the static instance takes part in ReinitCommandList.
        CanNewCommand canNewCmd = new CanNewCommand(null, null);
        canNewCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// The folder row passed here, or the template can in ToCanNewFromTemplate, becomes DataObject
    /// for the new-can command.
    /// </summary>
    public void ToCanNew(FolderDS.FolderRow canFolderRow)
    {
        Log?.Info("ToCanNew");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = canFolderRow;
        CanNewCommand canNewCmd = new CanNewCommand(null, null);
        canNewCmd.Execute(argumentsHolder);
    }

    public void ToCanNewFromTemplate(TintingDS.CanDataRow can)
    {
        Log?.Info("ToCanNew");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = can;
        CanNewCommand canNewCmd = new CanNewCommand(null, null);
        canNewCmd.Execute(argumentsHolder);
    }

    public void ToCanDefaults()
    {
        Log?.Info("ToCanDefaults");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        // Like the can commands, this builds a new command instance with null arguments. The
        // static field of the same type is used only by the permission pass.
        CanDefaultsCommand canDefaultsCommand = new CanDefaultsCommand(null, null);
        canDefaultsCommand.Execute(argumentsHolder);
    }

    public void ToSetPriceUserGroup(bool showInTaskbar = false)
    {
        Log?.Info("ToSetPriceUserGroup");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        SetPriceUserGroupCommand setPriceUserGroupCommand = new SetPriceUserGroupCommand(null, null);
        setPriceUserGroupCommand.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToCanEdit(bool showInTaskbar = false)
    {
        Log?.Info("ToCanEdit");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        CanEditCommand canEditCmd = new CanEditCommand(null, null);
        canEditCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// Looks the can up by OID on the dispatcher and opens it only when exactly one CanData row
    /// comes back. Zero or several rows open nothing.
    /// </summary>
    public void ToCanEdit(Guid canOid)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            TintingDO tintingDO = new TintingDO();
            var ds = new TintingDS();
            tintingDO.GetCanDataByOid(ds, canOid);
            if (ds.CanData != null && ds.CanData.Count == 1)
            {
                this.ToCanEdit(ds.CanData[0]);
            }
        });
    }

    /// <summary>
    /// Passes the can's CanData_OID as DataObject, not the row itself, and uses the single-argument
    /// Execute without a taskbar flag.
    /// </summary>
    public void ToCanEdit(TintingDS.CanDataRow can)
    {
        Log?.Info("ToCanEdit");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = can.CanData_OID;
        CanEditCommand canEditCmd = new CanEditCommand(null, null);
        canEditCmd.Execute(argumentsHolder);
    }


    public void ToDispenserMachineConfig(bool showInTaskbar = false)
    {
        Log?.Info("ToDispenserMachineConfig");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserMachineConfigCmd.Execute(argumentsHolder, showInTaskbar);
    }


    public void ToDispenserLocalSettings(bool showInTaskbar = false)
    {
        Log?.Info("ToDispenserLocalSettings");
        UpdatePrincipal();
        // The static focus setting is assigned before Execute. ToDispenserSaveSettings assigns
        // TabSaveSetting the same way.
        Selratia.Dispenser.UI.SiteConfig.ElementForFocusOnNextOpen = SiteConfig.FocusElementOnOpen.TabLocalDispenser;
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserSiteConfigCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToDispenserSaveSettings(bool showInTaskbar = false)
    {
        Log?.Info("ToDispenserSaveSettings");
        UpdatePrincipal();
        Selratia.Dispenser.UI.SiteConfig.ElementForFocusOnNextOpen = SiteConfig.FocusElementOnOpen.TabSaveSetting;
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserSiteConfigCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToDispenserSiteConfig()
    {
        Log?.Info("ToDispenserSiteConfig");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DispenserSiteConfigCmd.Execute(argumentsHolder);
        // This method assigns the setting after Execute, so a following call sees
        // TabLocalDispenser unless another method sets it first.
        Selratia.Dispenser.UI.SiteConfig.ElementForFocusOnNextOpen = SiteConfig.FocusElementOnOpen.TabLocalDispenser;
    }

    public void ToDispenserLabelConfig()
    {
        Log?.Info("ToDispenserLabelConfig");
        UpdatePrincipal();
        DispenserLabelConfigCommand.Execute();
    }

    public void ToRecipeSearchConfiguration(bool showInTaskbar = false)
    {
        Log?.Info("ToRecipeSearchConfiguration");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.RecipeSearchConfigCmd.Execute(argumentsHolder, showInTaskbar);
    }
    
    public void ToNewMasterStandard(bool showInTaskbar = false)
    {
        Log?.Info("ToNewMasterStandard");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewMasterStandardCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToNewStandardFromTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewStandardFromTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewStandardFromTemplateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// Runs the command stored behind OldEditStandardCmd, which is separate from the
    /// EditStandardCmd used by ToEditStandard.
    /// </summary>
    public void ToNewMeasurement(bool showInTaskbar = false)
    {
        Log?.Info("ToNewMeasurement");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.OldEditStandardCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToSelveRaImport()
    {
        Log?.Info("ToSelveRaImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.SelveRaImportCmd.Execute(argumentsHolder);
    }

    public void ToImportCxF()
    {
        Log?.Info("ToImportCxF");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.CxFImportCmd.Execute(argumentsHolder);
    }

    public void ToImportCxF3()
    {
        Log?.Info("ToImportCxF3");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.CxF3ImportCmd.Execute(argumentsHolder);
    }

    public void ToIFRXImport()
    {
        Log?.Info("ToIFRXImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.IfrxRecipeImportCmd.Execute(argumentsHolder);
    }

    public void ToLargoMatchImport()
    {
        Log?.Info("ToLargoMatchImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.LargoRecipeImportCmd.Execute(argumentsHolder);
    }

    public void ToLargoRFLImport()
    {
        Log?.Info("ToLargoRFLImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.LargoStandardImportCmd.Execute(argumentsHolder);
    }

    public void ToQTXImport(bool showInTaskbar = false)
    {
        Log?.Info("ToQTXImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.QTXImportCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToIMatchImport()
    {
        Log?.Info("ToIMatchImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.IMatchImportCmd.Execute(argumentsHolder);
    }

    public void ToSpectraMagicImport()
    {
        Log?.Info("ToSpectraMagicImport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        // This import command takes the controller as its second Execute argument, unlike the
        // other imports, which receive only the holder.
        this.SpectraMagicNXImportCmd.Execute(argumentsHolder, this);
    }

    public void ToResetUI()
    {
        Log?.Info("ToResetUI");
        UpdatePrincipal();
        // ResetUIForm is shown modeless, so the method returns right away.
        Selratia.Client.UI.ResetUIForm frm = new ResetUIForm();
        frm.Show();
    }

    public void ToNewQCJobFromTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewQCJobFromTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.QCCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToQCLight(bool showInTaskbar = false)
    {
        Log?.Info("ToQCLight");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.QCLightCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToNewQCTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewQCTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewQCTemplateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditQCTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToEditQCTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditQCTemplateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// Shows a modal explorer limited to job-template folders. It returns the selection only when
    /// the dialog ends with OK and the selected item is an IJob. Cancel or any other selection
    /// returns null.
    /// </summary>
    public IJob SelectQCTemplate()
    {
        FolderExplorerForm ee = new FolderExplorerForm();
        ee.ExplorerNodes = new ExplorerNode[] { new JobTemplateFolderNode() };
        ee.Icon = ImageLoader.Instance.GetQualityControlIcon();
        ee.Text = Literals.Instance.GetLiteral("SELECT_METHOD");
        if (ee.ShowDialog() == GUI.DialogResult.OK)
        {
            object selectedItemObject = ee.SelectedItem;
            if (!(selectedItemObject is IJob))
            {
                ee.Dispose();
                return null;
            }
            else
            {
                return selectedItemObject as IJob;
            }
        }
        ee.Dispose();
        return null;
    }

    public void ToNewStandardTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewStandardTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewStandardTemplateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditStandardTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewStandardTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditStandardTemplateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditQCJob()
    {
        Log?.Info("ToEditQCJob");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditQCJobCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Fetches the job with GetJobIfExists on the dispatcher and forwards whatever comes back to
    /// ToEditQCJob(IJob).
    /// </summary>
    public void ToEditQcJob(Guid jobOid)
    {
        ArchName.SelratiaThreading.CorrectDispatcher.Invoke(() =>
        {
            this.ToEditQCJob(ColibriBusinessObjectFactory.GetJobIfExists(jobOid));
        });
    }

    /// <summary>
    /// Skips logging and UpdatePrincipal, unlike most To* methods. It opens the QC main form from
    /// the factory with the job as its BO.
    /// </summary>
    public void ToEditQCJob(IJob job)
    {
        IBOEditor boEditor = SelratiaInstanceFactory.CreateInstanceQCMainForm();
        boEditor.BO = job;
        boEditor.MyShow();
    }
    /// <summary>
    /// Lets the user pick a job folder and a name. Success depends on the selected node being a
    /// FolderNode, not on the dialog result. On success, the job is renamed, placed under the
    /// chosen folder and given that folder's access entries, and the method returns true. Otherwise
    /// the job is untouched and it returns false.
    /// </summary>
    public bool ChooseJobFolderPath(IJob job)
    {
        FolderExplorerForm folderChoose = new FolderExplorerForm();
        folderChoose.NameEditValue = job.Name;
        folderChoose.ExplorerNodes = new ExplorerNode[] { new JobFolderNode() };
        folderChoose.SetForceSelectNode();
        folderChoose.ShowNameEdit = true;
        folderChoose.Text = Literals.Instance.GetLiteral("SELECT_FOLDER");
        folderChoose.EnableDetails = true;
        folderChoose.IgnorePreviousFormLocation = false;
        folderChoose.ShowDialog();
        if (folderChoose.SelectedNode is FolderNode)
        {
            job.Name = folderChoose.NameEditValue;
            job.ParentFolder_OID = (folderChoose.SelectedNode as FolderNode).Folder.OID;
            // Must follow the ParentFolder_OID assignment, since access is copied from the folder
            // the job now points to.
            job.AddFolderAccessFromParentFolder();
            return true;
        }
        return false;
    }

    public void ToExternalQcJob()
    {
        Log?.Info("ToExternalQcJob");
        UpdatePrincipal();

        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ExternalQCJobCommand.Execute(argumentsHolder);
    }

    public void ToQCReport()
    {
        Log?.Info("ToQCReport");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.QCReportCmd.Execute(argumentsHolder);
    }

    public void ToCombineSamples()
    {
        Log?.Info("ToCombineSamples");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.CombineSamplesCmd.Execute(argumentsHolder);
    }

    public void ToExportImportSettings(bool showInTaskbar = false)
    {
        Log?.Info("ToExportImportSettings");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ExportImportSettingsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToPrintOptions(bool showInTaskbar = false)
    {
        Log?.Info("ToPrintOptions");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.PrintOptionsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToDefaultStandardSettings(bool showInTaskbar = false)
    {
        Log?.Info("ToDefaultStandardSettings");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.DefaultStandardSettingsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// Builds the argument bag most commands receive. It is a TaskArgumentContainer carrying the
    /// current ClaimsPrincipal, this controller's State as ParentState, and the controller itself,
    /// wrapped with an empty GUID and empty name. Callers can safely cast TaskArguments back to
    /// TaskArgumentContainer because this container is what was placed in the holder.
    /// </summary>
    private TaskArgumentsHolder BuildDefaultTaskArguments()
    {
        TaskArgumentContainer container = new TaskArgumentContainer();
        // Reads IUserState directly, not the copy UpdatePrincipal stored in State. A null
        // user-state principal gives the task a null ActualPrincipal even when UpdatePrincipal
        // fell back to the stored one.
        container.ActualPrincipal = ObjectFactory.Create<IUserState>().Principal;
        container.ParentState = this.State;
        container.ParentController = this;
        TaskArgumentsHolder argumentsHolder = new TaskArgumentsHolder(Guid.Empty, "", container);
        return argumentsHolder;
    }

    public void ToQcSettings(bool showInTaskbar = false)
    {
        Log?.Info("ToQcSettings");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.QcSettingsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// The user id becomes DataObject, so the password dialog targets that user.
    /// </summary>
    public void ToChangePassword(string userId, bool showInTaskbar = false)
    {
        Log?.Info("ToChangePassword");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = userId;
        this.ChangePwCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToExternalRecipeTalmevia()
    {
        Log?.Info("ToExternalRecipeTalmevia");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ExternalRecipeTalmeviaCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// The external configuration and QC commands run with no arguments at all. Only
    /// UpdatePrincipal precedes them.
    /// </summary>
    public void ToExternalRecipeConfigurationTalmevia()
    {
        Log?.Info("ToExternalRecipeConfigurationTalmevia");
        UpdatePrincipal();
        this.ExternalRecipeConfigurationTalmeviaCmd.Execute();
    }

    public void ToExternalQCTalmevia()
    {
        Log?.Info("ToExternalQCTalmevia");
        UpdatePrincipal();
        this.ExternalQCTalmeviaCmd.Execute();
    }

    public void ToExternalQCConfigurationTalmevia()
    {
        Log?.Info("ToExternalQCConfigurationTalmevia");
        UpdatePrincipal();
        this.ExternalQCConfigurationTalmeviaCmd.Execute();
    }

    public void ToExternalRecipeLanletix()
    {
        Log?.Info("ToExternalRecipeLanletix");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ExternalRecipeLanletixCmd.Execute(argumentsHolder);
    }

    public void ToExternalRecipeConfigurationLanletix()
    {
        Log?.Info("ToExternalRecipeConfigurationLanletix");
        UpdatePrincipal();
        this.ExternalRecipeLanletixConfigurationCmd.Execute();
    }

    public void ToExternalQCDravavo()
    {
        Log?.Info("ToExternalQCDravavo");
        UpdatePrincipal();
        this.ExternalQCDravavoCmd.Execute();
    }

    public void ToExternalQcConfigurationIxrano()
    {
        Log?.Info("ToExternalQcConfigurationIxrano");
        UpdatePrincipal();
        this.ExternalQCConfigurationIxranoCmd.Execute();
    }

    public void ToExternalQCConfigurationDravavo()
    {
        Log?.Info("ToExternalQCConfigurationDravavo");
        UpdatePrincipal();
        this.ExternalQCConfigurationDravavoCmd.Execute();
    }

    public void ToHelp()
    {
        Log?.Info("ToHelp");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.HelpCmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Checks for a newer deployed version and offers to update. messageOnNoUpdate controls whether
    /// an up-to-date result is announced or stays silent.
    /// </summary>
    public void CheckForUpdate(bool messageOnNoUpdate)
    {
        // The no-cache request runs only for network-deployed installs that know their update
        // location. It runs before the check and outside the try block.
        if (ColibriApplication.IsNetworkDeployed && ColibriApplication.DeploymentUpdateLocation != null)
        {
            var httpClient = new ColibriClickOnceHandler();
            httpClient.SendNoCacheRequest();
        }

        Log?.Info("CheckForUpdate");
        UpdatePrincipal();
        try
        {
            ColibriUpdateCheckInfo info = ColibriApplication.CheckForDetailedUpdate();
            Version updatedVersion = ColibriApplication.UpdatedVersion;
            Version currentVersion = ColibriApplication.CurrentVersion;
            // latestVersion starts as the current version and is replaced only when an update is
            // reported. When none is available, the comparison below compares a version with
            // itself and is false.
            Version latestVersion = currentVersion;
            if (info.UpdateAvailable)
            {
                latestVersion = info.AvailableVersion;
            }
            Log?.Info("Current Version = " + currentVersion?.ToString());
            Log?.Info("Available Version = " + latestVersion?.ToString());
            Log?.Info("Updated Version = " + updatedVersion?.ToString());
            // Holding Shift forces the prompt even when the versions are equal. The dialog gets
            // current, latest and updated versions as format arguments, and the updated version
            // may be null.
            if (GUI.Control.ModifierKeys.HasFlag(Keys.Shift) || currentVersion < latestVersion)
            {
                if (MessageBoxHelper.Instance.YesNoQuestion("UPDATE_AVAILABLE", new object[] { currentVersion.ToString(), latestVersion.ToString(), updatedVersion?.ToString() }) == GUI.DialogResult.Yes)
                {
                    // Yes opens the update form as an MDI child of ParentForm, shown modeless.
                    new ClickOnceUpdateForm
                    {
                        MdiParent = ParentForm
                    }.Show();
                }
            }
            else if (messageOnNoUpdate)
            {
                MessageBoxHelper.Instance.Information("NO_UPDATE_AVAILABLE");
            }

        }
        catch (Exception e)
        {
            // Any failure during the check is logged at Info level and reported with
            // UPDATE_CHECK_FAILED. It is not rethrown.
            Log?.Info("Check for update failed. Reason: " + e.Message);
            MessageBoxHelper.Instance.Information("UPDATE_CHECK_FAILED");
        }
    }

    public void ToHelpIndex()
    {
        Log?.Info("ToHelpIndex");
        this.UpdatePrincipal();
        // Takes the two-letter language of the principal's culture, or en when there is none. A
        // German culture selects ColibriHelp_de.chm under DocPath. If that file is missing, the
        // English file is tried, and if both are missing nothing is shown.
        var lang = ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName ?? "en";
        string path = ColibriPaths.Instance.DocPath + "\\ColibriHelp_" + lang + ".chm";
        if (File.Exists(path))
        {
            GUI.Help.ShowHelpIndex(this.ParentForm, path);
        }
        else
        {
            path = ColibriPaths.Instance.DocPath + "\\ColibriHelp_en.chm";
            if (File.Exists(path))
            {
                GUI.Help.ShowHelpIndex(this.ParentForm, path);
            }
        }
    }

    public void ToAboutBox(bool showInTaskbar = false)
    {
        Log?.Info("ToAboutBox");
        this.UpdatePrincipal();
        // Like login, the about box is followed by a license refresh into State and a possible
        // expiry warning.
        this.AboutBoxCmd.Execute(this, null, showInTaskbar);
        this.UpdateTestPeriod();
    }

    /// <summary>
    /// Copies the license's time-based flag and remaining percentage into State and checks for the
    /// expiry warning. When TryGetLicense fails, both State values keep whatever they held before.
    /// </summary>
    private void UpdateTestPeriod()
    {
        if(ObjectFactory.Create<ILicenseManager>().TryGetLicense(out ISelratiaDeviceLicense license))
        {
            IsLicenseTimeBased = license.IsTimeBased;
            RemainingTestPeriodPercent = license.RemainingTestPeriodPercent;
            CheckLicenseRemainingDaysAndDisplayWarningIfNeeded(license);
        }
    }

    /// <summary>
    /// Decides whether the expiry warning is due. It is skipped in classic and hybrid modes and for
    /// licenses that are not time-based. It is shown when fewer than 30 whole days remain.
    /// </summary>
    private static void CheckLicenseRemainingDaysAndDisplayWarningIfNeeded(ISelratiaDeviceLicense license)
    {
        ArgumentNullException.ThrowIfNull(license);

        var colibriClassicUi = ObjectFactory.Create<IColibriClassicUi>();
        if (colibriClassicUi.UseClassicMode() || colibriClassicUi.UseClassicHybridMode())
        {
            return;
        }

        if (!license.IsTimeBased)
        {
            return;
        }

        // Days is the whole-day part of the TimeSpan, truncated. A remaining period of 29 days 23
        // hours gives 29 and warns. A period of 30 days 2 hours gives 30 and does not.
        if (license.RemainingTestPeriod.Days < 30)
        {
            DisplayLicenseExpirationWarningMessage(license);
        }
    }

    /// <summary>
    /// Returns true when no expiration date was ever confirmed, or when the license now expires
    /// more than 24 hours after the confirmed date.
    /// </summary>
    private static bool LicenseExpirationMustBeReconfirmed(DateTime licenseExpiration)
    {
        var confirmLicenseExpirationDate = UserSettings.Instance.ConfirmLicenseExpirationDate;
        if (confirmLicenseExpirationDate == null)
        {
            return true;
        }

        // Example: a confirmed date of E and a renewed expiration of E plus 30 days differ by more
        // than 24 hours, so this returns true. An expiration of E plus 12 hours, or one earlier
        // than E, returns false.
        return licenseExpiration - confirmLicenseExpirationDate.Value > new TimeSpan(24, 0, 0);
    }

    /// <summary>
    /// Public entry to the warning dialog. It also persists the user's choice to stop seeing it for
    /// the current expiration date.
    /// </summary>
    public static void DisplayLicenseExpirationWarningMessage(ISelratiaDeviceLicense license)
    {
        var licenseExpiration = license.ExpirationDate;
        // The dialog is skipped only when the user has opted out and the expiration has not moved
        // more than a day past the confirmed date. Either condition failing shows it.
        if (!UserSettings.Instance.ConfirmLicenseExpiration && !LicenseExpirationMustBeReconfirmed(licenseExpiration))
        {
            return;
        }

        // A remaining period of zero or fewer whole days picks the expired text. Otherwise the day
        // count, for example 12, is formatted into the will-expire text.
        string licenseExpirationMessage = 0 >= license.RemainingTestPeriod.Days
            ? LiteralsResx.YourLicenseHasExpiredPleaseConsiderRenewing
            : string.Format(LiteralsResx.YourLicenseWillExpireIn0DaysPleaseConsiderRenewing, license.RemainingTestPeriod.Days);

        // When the user asks not to be shown the message again, ConfirmLicenseExpiration is
        // cleared and this expiration is recorded. Later calls stay quiet until the expiration
        // moves by more than 24 hours.
        var result = MessageBoxHelper.Instance.InformationShowAgain(licenseExpirationMessage);
        if (!result.SaveAnswer)
        {
            return;
        }

        UserSettings.Instance.ConfirmLicenseExpiration = false;
        UserSettings.Instance.ConfirmLicenseExpirationDate = licenseExpiration;
    }

    public void ToExit()
    {
        Log?.Info("ToExit");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ExitCmd.Execute(argumentsHolder);
    }

    public void ToRegistration(bool showInTaskbar = false)
    {
        Log?.Info("ToRegistration");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.RegistrationCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditCosts(bool showInTaskbar = false)
    {
        Log?.Info("ToEditCosts");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditCostsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditVisibility()
    {
        Log?.Info("ToEditVisibility");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditIngredientVisibilityCmd.Execute(argumentsHolder);
    }

    public void ToEditTintStrengths(bool showInTaskbar = false)
    {
        Log?.Info("ToEditTintStrengths");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditTintStrengthsCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToChangeDefaultGroup(bool showInTaskbar = false)
    {
        Log?.Info("ToChangeDefaultGroup");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.ChangeDefaultGroupCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToFileConversion()
    {
        Log?.Info("ToFileConversion");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.FileConversionCmd.Execute(argumentsHolder);
    }

    public void ToEditMenuShortcuts()
    {
        Log?.Info("ToEditMenuShortcuts");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditShortcutsCmd.Execute(argumentsHolder);
    }

    public void ToMenuShortcut(MenuShortcut menuShortcut)
    {
        Log?.Info("ToMenuShortcut");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = menuShortcut;
        this.ShortcutCmd.Execute(argumentsHolder);
    }

    public void ToNewSubstrate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewSubstrate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewSubstrateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditSubstrate(bool showInTaskbar = false)
    {
        Log?.Info("ToEditSubstrate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditSubstrateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToNewCalibrationSubstrate(bool showInTaskbar = false)
    {
        Log?.Info("ToNewCalibrationSubstrate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.NewCalibrationSubstrateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    public void ToEditCalibrationSubstrate(bool showInTaskbar = false)
    {
        Log?.Info("ToEditCalibrationSubstrate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        this.EditCalibrationSubstrateCmd.Execute(argumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// The report-template methods from here on call UpdatePrincipal without logging. The New*
    /// advanced variants take no showInTaskbar flag.
    /// </summary>
    public void ToNewJobReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewJobReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToEditJobReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditJobReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToNewAdvancedJobReportTemplate()
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewAdvancedJobReportTemplateCmd.Execute(taskArgumentsHolder);
    }

    public void ToEditAdvancedJobReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditAdvancedJobReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToNewStandardReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewStandardReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToEditStandardReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditStandardReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToNewAdvancedStandardReportTemplate()
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewAdvancedStandardReportTemplateCmd.Execute(taskArgumentsHolder);
    }

    public void ToEditAdvancedStandardReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditAdvancedStandardReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToNewRecipeReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewRecipeReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToEditRecipeReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditRecipeReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    public void ToNewAdvancedRecipeReportTemplate()
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.NewAdvancedRecipeReportTemplateCmd.Execute(taskArgumentsHolder);
    }

    public void ToEditAdvancedRecipeReportTemplate(bool showInTaskbar = false)
    {
        UpdatePrincipal();

        TaskArgumentsHolder taskArgumentsHolder = this.BuildDefaultTaskArguments();
        this.EditAdvancedRecipeReportTemplateCmd.Execute(taskArgumentsHolder, showInTaskbar);
    }

    /// <summary>
    /// The static command fields run directly without a TaskArgumentsHolder. UpdatePrincipal still
    /// runs first.
    /// </summary>
    public void ToExportTools()
    {
        Log?.Info("ToExportTools");
        UpdatePrincipal();
        ExportToolsCommand.Execute();
    }

    public void ToInstrumentDataTransferTools()
    {
        Log?.Info("ToInstrumentDataTransferTools");
        UpdatePrincipal();
        InstrumentDataTransferToolsCommand.Execute(this, null);
    }

    public void ToMelvatiaExport()
    {
        Log?.Info("ToMelvatiaExport");
        UpdatePrincipal();
        MelvatiaExportCommand.Execute();
    }

    public void ToConnectionSettings()
    {
        Log?.Info("ToConnectionSettings");
        UpdatePrincipal();
        ConnectionSettingsCommand.Execute();
    }

    public void ToEditCustomProperties()
    {
        Log?.Info("ToEditCustomProperties");
        UpdatePrincipal();
        EditCustomPropertiesCommand.Execute();
    }

    /// <summary>
    /// Exposes ParentForm typed as Form. It is null when State holds no RootForm.
    /// </summary>
    public GUI.Form MdiParent => ParentForm;

    /// <summary>
    /// Passes null to the static command. The overload below passes the given ProductTemplate to
    /// the same command.
    /// </summary>
    public void ToNewProductTemplate()
    {
        Log?.Info("ToNewProductTemplate");
        UpdatePrincipal();
        NewProductTemplateCommand.Execute(null);
    }

    public void ToNewProductTemplate(ProductTemplate productTemplate)
    {
        Log?.Info("ToNewProductTemplate");
        UpdatePrincipal();
        NewProductTemplateCommand.Execute(productTemplate);
    }

    public void ToBatchCalculationMonitor()
    {
        Log?.Info("ToNewProductTemplate");
        UpdatePrincipal();
        BatchCalculationMonitorCommand.Execute();
    }

    public void ToProductTemplateCalculation(bool showInTaskbar = false)
    {
        Log?.Info("ToProductTemplateCalculation");
        UpdatePrincipal();
        // The static product-template commands receive only the taskbar flag, with no task
        // arguments.
        ProductTemplateCalculationCommand.Execute(showInTaskbar);
    }

    public void ToEditProductTemplate(bool showInTaskbar = false)
    {
        Log?.Info("ToEditProductTemplate");
        UpdatePrincipal();
        EditProductTemplateCommand.Execute(showInTaskbar);
    }

    public void ToEditIngredientCombiExcludeList()
    {
        Log?.Info("ToEditIngredientCombiExcludeList");
        UpdatePrincipal();
        EditIngredientCombiExcludeListCommand.Execute();
    }

    public void ToEditAniloxRollers()
    {
        Log?.Info("ToEditAniloxRollers");
        UpdatePrincipal();
        EditAniloxRollersCommand.Execute();
    }

    public void ToEditThicknessDefinitions()
    {
        Log?.Info("ToEditThicknessDefinitions");
        UpdatePrincipal();
        EditThicknessDefinitionCommand.Execute();
    }

    /// <summary>
    /// Runs the static EditVisibilityCommand with the controller and null. ToEditVisibility instead
    /// runs the State-held command with a full TaskArgumentsHolder.
    /// </summary>
    public void ToEditIngredientVisibility()
    {
        Log?.Info("ToEditIngredientVisibility");
        UpdatePrincipal();
        EditVisibilityCommand.Execute(this, null);
    }

    /// <summary>
    /// Each call builds a new OpenStandardReportTemplateCommand and passes the template OID as
    /// DataObject. The recipe and QC variants below follow the same pattern with their own command
    /// types.
    /// </summary>
    public void ToOpenStandardReportTemplate(Guid oid)
    {
        Log?.Info("ToOpenStandardReportTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = oid;
        OpenStandardReportTemplateCommand cmd = new OpenStandardReportTemplateCommand();
        cmd.Execute(argumentsHolder);
    }

    public void ToOpenRecipeReportTemplate(Guid oid)
    {
        Log?.Info("ToOpenRecipeReportTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = oid;
        OpenRecipeReportTemplateCommand cmd = new OpenRecipeReportTemplateCommand();
        cmd.Execute(argumentsHolder);
    }

    public void ToOpenQcReportTemplate(Guid oid)
    {
        Log?.Info("ToOpenQcReportTemplate");
        UpdatePrincipal();
        TaskArgumentsHolder argumentsHolder = this.BuildDefaultTaskArguments();
        ((TaskArgumentContainer)argumentsHolder.TaskArguments).DataObject = oid;
        OpenQcReportTemplateCommand cmd = new OpenQcReportTemplateCommand();
        cmd.Execute(argumentsHolder);
    }

    /// <summary>
    /// Hands only the taskbar flag to the static ImportExportCommand.
    /// </summary>
    public void ToImportExport(bool showInTaskbar = false)
    {
        Log?.Info("ToToImportExport");
        UpdatePrincipal();
        ImportExportCommand.Execute(showInTaskbar);
    }
}
