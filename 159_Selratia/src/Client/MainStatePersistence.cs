/*
 * Supplies the starting State for a task run by the UIP application block. Load builds a new State
 * for the given task id, registers the menu commands under their GUID keys, adds three plain
 * values and a hidden parent Form, and returns it. Init and Remove do nothing. Save does not write
 * the State; it only makes sure the configuration directory exists, so Load never reads back
 * anything from an earlier session. The task name stored in the State depends on whether the
 * classic or classic hybrid UI mode is active.
 */
using Selratia.Client.MenuCommands;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Client.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Microsoft.ApplicationBlocks.UIProcess;
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Selratia.Client
{
  /// <summary>
  /// Implements the block's state-persistence contract, so the block calls Load when a task needs
  /// its State. It has no fields, so each call works only from its arguments and from services
  /// taken from ObjectFactory.
  /// </summary>
  public class MainStatePersistence : IStatePersistence
  {
    /// <summary>
    /// The configuration parameters are not read or kept. Nothing here depends on the order in
    /// which Init and Load are called.
    /// </summary>
    public void Init(NameValueCollection statePersistenceParameters)
    {
    }

    /// <summary>
    /// Nothing is stored per task id, so there is nothing to remove. A later Load for the same id
    /// still builds a complete new State.
    /// </summary>
    public void Remove(Guid taskId)
    {
    }

    /// <summary>
    /// Each call returns a new State with new command objects and a new Form, whatever taskId is
    /// passed. No State is shared between calls. The State is created before any command because
    /// every command constructor takes that State as its first argument. As a result, each command
    /// holds a reference to the same object that stores it. Commands are created here but their
    /// Init is not called, so visibility is decided later by whoever runs Init on them.
    /// </summary>
    public State Load(Guid taskId)
    {
      // The UI-mode service is taken from the factory on every Load rather than cached. A change
      // in its answers therefore affects the next Load.
      IColibriClassicUi colibriClassicUi = ObjectFactory.Create<IColibriClassicUi>();
      // Because || short-circuits, UseClassicHybridMode is called only when UseClassicMode returns
      // false. For example, classic false and hybrid true gives "ColibriMainTask". Both false
      // gives "ColibriStartupMainTask". Classic true gives "ColibriMainTask" without asking about
      // hybrid mode.
      string taskName = colibriClassicUi.UseClassicMode() || colibriClassicUi.UseClassicHybridMode() ? "ColibriMainTask" : "ColibriStartupMainTask";
      // Each command below is constructed with this state and with the same key it is stored
      // under. The two strings must match, because a command such as
      // ExternalRecipeLanletixConfigurationCommand compares its own Key against a literal in Init.
      // Changing a key in only one place leaves the entry registered but hides or breaks that
      // command. A duplicate key silently replaces the earlier entry, since the indexer assigns
      // rather than adds.
      State state1 = new State(taskId, taskName);

      { state1["{808614A8-25F4-4B90-8846-BCD13B28632E}"] = new ConnectStartupCommand(state1, "{808614A8-25F4-4B90-8846-BCD13B28632E}"); }
      { state1["{01A92579-504D-4d57-9179-1D0F1951C8CE}"] = new ConnectCommand(state1, "{01A92579-504D-4d57-9179-1D0F1951C8CE}"); }
      //Menu
      { state1["{E85E6DC9-A24B-4309-BFDA-781A025F7AB1}"] = new NewRecipeFromTemplateCommand(state1, "{E85E6DC9-A24B-4309-BFDA-781A025F7AB1}"); }
      { state1["{F85E6DC9-A24B-5609-BFDA-781A025F7AC2}"] = new NewRecipeFromDefaultCommand(state1, "{F85E6DC9-A24B-5609-BFDA-781A025F7AC2}"); }
      { state1["{F66BB148-50A1-45af-9ABA-864E431B41CE}"] = new CorrectRecipeCommand(state1, "{F66BB148-50A1-45af-9ABA-864E431B41CE}"); }
      { state1["{9F9572D5-39D5-44f1-8A28-F0CC1291F85D}"] = new QCCommand(state1, "{9F9572D5-39D5-44f1-8A28-F0CC1291F85D}"); }
      { state1["{BF6F9BEB-D214-40b5-AEF4-DC5E3344B1D7}"] = new QCLightCommand(state1, "{BF6F9BEB-D214-40b5-AEF4-DC5E3344B1D7}"); }
      { state1["{04BE0A78-E0B5-4beb-A656-EAD53443BC0A}"] = new NewQCTemplateCommand(state1, "{04BE0A78-E0B5-4beb-A656-EAD53443BC0A}"); }
      { state1["{0C425E47-C1A3-4d70-BF95-41C50F2B0666}"] = new EditQCTemplateCommand(state1, "{0C425E47-C1A3-4d70-BF95-41C50F2B0666}"); }
      { state1["{590A4CDA-B3F5-4245-A0E1-3EF3B2E68281}"] = new NewStandardTemplateCommand(state1, "{590A4CDA-B3F5-4245-A0E1-3EF3B2E68281}"); }
      { state1["{6055366B-D974-45F8-80B5-03F51B14D572}"] = new EditStandardTemplateCommand(state1, "{6055366B-D974-45F8-80B5-03F51B14D572}"); }
      { state1["{356B3975-E093-4EAC-8DB4-4C43BD0538E0}"] = new NewJobReportTemplateCommand(state1, "{356B3975-E093-4EAC-8DB4-4C43BD0538E0}"); }
      { state1["{F03832F7-B0D7-49D9-9613-248EAC2B83E5}"] = new EditJobReportTemplateCommand(state1, "{F03832F7-B0D7-49D9-9613-248EAC2B83E5}"); }
      { state1["{E96C4CAE-78DA-4894-97B5-CE25EE3A3C56}"] = new NewAdvancedJobReportTemplateCommand(state1, "{E96C4CAE-78DA-4894-97B5-CE25EE3A3C56}"); }
      { state1["{EAEEBDA9-33DD-40E4-BFFF-B2AF901BEF3B}"] = new EditAdvancedJobReportTemplateCommand(state1, "{EAEEBDA9-33DD-40E4-BFFF-B2AF901BEF3B}"); }
      { state1["{B06A877F-6CEC-483F-80BB-9D483F0DC407}"] = new NewStandardReportTemplateCommand(state1, "{B06A877F-6CEC-483F-80BB-9D483F0DC407}"); }
      { state1["{C06E677E-83EA-42D0-98CB-167D610AA0B2}"] = new EditStandardReportTemplateCommand(state1, "{C06E677E-83EA-42D0-98CB-167D610AA0B2}"); }
      { state1["{8A4CD340-E30B-4EE4-96E7-41E5A0A6F7E9}"] = new NewAdvancedStandardReportTemplateCommand(state1, "{8A4CD340-E30B-4EE4-96E7-41E5A0A6F7E9}"); }
      { state1["{FB2CE223-F513-4E4C-8107-9D82944DECBD}"] = new EditAdvancedStandardReportTemplateCommand(state1, "{FB2CE223-F513-4E4C-8107-9D82944DECBD}"); }
      { state1["{5B95E670-B666-4F2C-8812-22550C3AE24D}"] = new NewRecipeReportTemplateCommand(state1, "{5B95E670-B666-4F2C-8812-22550C3AE24D}"); }
      { state1["{230C7AF4-4604-4354-87FA-C66C5F04620A}"] = new EditRecipeReportTemplateCommand(state1, "{230C7AF4-4604-4354-87FA-C66C5F04620A}"); }
      { state1["{8B590799-6734-43D4-8A12-F9AD609039C7}"] = new NewAdvancedRecipeReportTemplateCommand(state1, "{8B590799-6734-43D4-8A12-F9AD609039C7}"); }
      { state1["{24E1FC9E-3545-4739-A88B-10FC15A550CF}"] = new EditAdvancedRecipeReportTemplateCommand(state1, "{24E1FC9E-3545-4739-A88B-10FC15A550CF}"); }

      //External
      { state1["{AA1FD06D-6D72-4356-8E93-903900981996}"] = new ExternalRecipeTalmeviaCommand(state1, "{AA1FD06D-6D72-4356-8E93-903900981996}"); }
      { state1["{05592AF3-A062-40E1-ADD6-3E8C10165046}"] = new ExternalRecipeTalmeviaConfigurationCommand(state1, "{05592AF3-A062-40E1-ADD6-3E8C10165046}"); }
      { state1["{D70773A2-28C4-46AE-8ABE-30AD680A3610}"] = new ExternalQCTalmeviaCommand(state1, "{D70773A2-28C4-46AE-8ABE-30AD680A3610}"); }
      { state1["{09E66407-5264-4200-A78A-668C52C4E86B}"] = new ExternalQCTalmeviaConfigurationCommand(state1, "{09E66407-5264-4200-A78A-668C52C4E86B}"); }
      { state1["{6A96E37E-4860-4EE9-A82B-FB0A57341F60}"] = new ExternalRecipeLanletixCommand(state1, "{6A96E37E-4860-4EE9-A82B-FB0A57341F60}"); }
      { state1["{2879CB65-C274-4791-9797-C5D84C9587DF}"] = new ExternalRecipeLanletixConfigurationCommand(state1, "{2879CB65-C274-4791-9797-C5D84C9587DF}"); }

      { state1["{5730131F-1D6C-43D1-A379-27D9828940EF}"] = new ExternalQCDravavoCommand(state1, "{5730131F-1D6C-43D1-A379-27D9828940EF}"); }
      { state1["{88440516-40B7-4DF7-93EE-E9CA0FC449FE}"] = new ExternalQCDravavoConfigurationCommand(state1, "{88440516-40B7-4DF7-93EE-E9CA0FC449FE}"); }
      { state1["{0F2E4E63-649B-4828-A8FF-FDAFBA2B26E0}"] = new ExternalQcIxranoConfigurationCommand(state1, "{0F2E4E63-649B-4828-A8FF-FDAFBA2B26E0}"); }

      //QCJob
      { state1["{00230908-6E31-49d3-A229-ED119D768744}"] = new EditQCJobCommand(state1, "{00230908-6E31-49d3-A229-ED119D768744}"); }
      { state1["{A3BBFC22-E190-47e0-857E-272EB06273BB}"] = new ExternalQCJobCommand(state1, "{A3BBFC22-E190-47e0-857E-272EB06273BB}"); }
      { state1["{0BD97684-2789-4230-A8D0-4C54E144A1ED}"] = new QCReportCommand(state1, "{0BD97684-2789-4230-A8D0-4C54E144A1ED}"); }
      { state1["{332DFECC-3CED-4918-99A1-B71B4D716DBE}"] = new CombineSamplesCommand(state1, "{332DFECC-3CED-4918-99A1-B71B4D716DBE}"); }

      //Settings
      { state1["{BA5BC020-5AA0-4230-8DA0-96D3AF936364}"] = new ExportImportSettingsCommand(state1, "{BA5BC020-5AA0-4230-8DA0-96D3AF936364}"); }
      { state1["{49BE54BE-F921-455c-90CA-31CB45DAFBCC}"] = new PrintOptionsCommand(state1, "{49BE54BE-F921-455c-90CA-31CB45DAFBCC}"); }
      { state1["{950E39D5-AD79-4c69-A815-654BCE9192EC}"] = new DefaultStandardSettingsCommand(state1, "{950E39D5-AD79-4c69-A815-654BCE9192EC}"); }
      { state1["{A7505510-3A97-424a-B680-21BCF0C9725D}"] = new QcSettingsCommand(state1, "{A7505510-3A97-424a-B680-21BCF0C9725D}"); }
      { state1["{7FC3D508-C5D4-4447-A758-93389F26DA11}"] = new ExitCommand(state1, "{7FC3D508-C5D4-4447-A758-93389F26DA11}"); }

      //Admin
      { state1["{3F5A57E2-45EA-4e0e-860F-9BF69A6359A4}"] = new BrowseWorkingDBCommand(state1, "{3F5A57E2-45EA-4e0e-860F-9BF69A6359A4}"); }
      { state1["{3956E265-9B78-4b2b-9D59-59B9CADFA5B2}"] = new BatchRecipeCalculationCommand(state1, "{3956E265-9B78-4b2b-9D59-59B9CADFA5B2}"); }
      { state1["{3956E365-9B78-4b3b-9D59-59B9CADFA5B3}"] = new BatchRecipeUpdateCommand(state1, "{3956E365-9B78-4b3b-9D59-59B9CADFA5B3}"); }
      { state1["{80D7CA61-5056-4B2A-8F98-D1068132CA2F}"] = new GamutViewerCommand(state1, "{80D7CA61-5056-4B2A-8F98-D1068132CA2F}"); }
      { state1["{FFC0E8E4-745C-4F98-9EE2-C844A7DA6AD4}"] = new ObjectViewerCommand(state1, "{FFC0E8E4-745C-4F98-9EE2-C844A7DA6AD4}"); }

      //Tools
      { state1["{2573178B-E646-4deb-8C42-25FF3998D917}"] = new ExtendedSearchCommand(state1, "{2573178B-E646-4deb-8C42-25FF3998D917}"); }
      { state1["{489913BD-D48A-4730-BCFB-832969D19785}"] = new TintingCommand(state1, "{489913BD-D48A-4730-BCFB-832969D19785}"); }
      { state1["{AE2DDA3A-ED93-4C3B-813C-E15020C10310}"] = new ManualTintingCommand(state1, "{AE2DDA3A-ED93-4C3B-813C-E15020C10310}"); }
      { state1["{48AA13BD-D49A-4730-BCFB-932969D29786}"] = new DispenserMaintenanceCommand(state1, "{48AA13BD-D49A-4730-BCFB-932969D29786}"); }

      //Catalog
      { state1["{22554CDD-CE1F-474b-A31D-65D7C81C2DCE}"] = new EditCatalogCommand(state1, "{22554CDD-CE1F-474b-A31D-65D7C81C2DCE}"); }
      { state1["{B55A3961-82D4-48af-B59C-E121A2BF46A5}"] = new EditStandardCommand(state1, "{B55A3961-82D4-48af-B59C-E121A2BF46A5}"); }
      { state1["{58CF50C3-1865-4497-B389-6D1E97AD629F}"] = new NewMasterStandardCommand(state1, "{58CF50C3-1865-4497-B389-6D1E97AD629F}"); }
      { state1["{34ECE0D0-5C4E-4DCA-8BB5-9BE43036E4E9}"] = new NewStandardFromTemplateCommand(state1, "{34ECE0D0-5C4E-4DCA-8BB5-9BE43036E4E9}"); }
      { state1["{B66A3961-82D5-48af-B59C-E234A2BF46A5}"] = new OldEditStandardCommand(state1, "{B66A3961-82D5-48af-B59C-E234A2BF46A5}"); }
      { state1["{98E3D5CF-3527-4b9e-8E0B-88F8DC2ABBA4}"] = new EditSubstrateCommand(state1, "{98E3D5CF-3527-4b9e-8E0B-88F8DC2ABBA4}"); }
      { state1["{22A0B226-230C-4329-B786-4185C6A2CBAE}"] = new NewSubstrateCommand(state1, "{22A0B226-230C-4329-B786-4185C6A2CBAE}"); }
      { state1["{1B2B6EAF-2568-4ada-B2B7-F1A32BC4D021}"] = new EditCalibrationSubstrateCommand(state1, "{1B2B6EAF-2568-4ada-B2B7-F1A32BC4D021}"); }
      { state1["{CED7E56A-EAD0-4d2a-AB78-B8A7685EB554}"] = new NewCalibrationSubstrateCommand(state1, "{CED7E56A-EAD0-4d2a-AB78-B8A7685EB554}"); }
      { state1["{F5D78065-362A-4744-8E7B-2B06D165AA87}"] = new NewColorantSetCommand(state1, "{F5D78065-362A-4744-8E7B-2B06D165AA87}"); }
      { state1["{15D044A6-31A0-4e99-B55C-76C60B146B94}"] = new EditColorantSetCommand(state1, "{15D044A6-31A0-4e99-B55C-76C60B146B94}"); }
      { state1["{25EA2B74-2B8E-41d9-AF5F-440BF2626A44}"] = new EditCMTemplateCommand(state1, "{25EA2B74-2B8E-41d9-AF5F-440BF2626A44}"); }
      { state1["{118CB8E5-135E-4715-B0F9-2486DC982BF7}"] = new NewCMTemplateCommand(state1, "{118CB8E5-135E-4715-B0F9-2486DC982BF7}"); }

      //System
      { state1["{24E97C50-76D2-4366-9618-7199E2A40054}"] = new DBAdminCommand(state1, "{24E97C50-76D2-4366-9618-7199E2A40054}"); }
      { state1["{AA53CFF8-C3A8-4d32-931F-71CE778F727C}"] = new UserAdminCommand(state1, "{AA53CFF8-C3A8-4d32-931F-71CE778F727C}"); }
      { state1["{8B3B7F0B-2459-45B2-8341-7503AC4E3680}"] = new GroupAdminCommand(state1, "{8B3B7F0B-2459-45B2-8341-7503AC4E3680}"); }
      { state1["{05186D30-309B-4fDB-906B-BECBF2C24382}"] = new RoleAdminCommand(state1, "{05186D30-309B-4fDB-906B-BECBF2C24382}"); }
      { state1["{7B04FD82-EB38-4732-92D8-9F2A604B1E02}"] = new CreateDatabaseCommand(state1, "{7B04FD82-EB38-4732-92D8-9F2A604B1E02}"); }
      { state1["{43E70C75-B02A-4003-BAF3-81F8EE957B94}"] = new ChangePasswordCommand(state1, "{43E70C75-B02A-4003-BAF3-81F8EE957B94}"); }
      { state1["{B6ABB78E-50C3-4CC3-BCF9-DC25F082DF4D}"] = new ChangeDefaultGroupCommand(state1, "{B6ABB78E-50C3-4CC3-BCF9-DC25F082DF4D}"); }

      //Configuration
      { state1["{D34C94C8-AB45-4C5D-8D78-C7982059C706}"] = new InstrumentConfigCommand(state1, "{D34C94C8-AB45-4C5D-8D78-C7982059C706}"); }
      { state1["{F9AD6E3E-A792-4054-A4D2-DD57A661FA07}"] = new BalanceConfigCommand(state1, "{F9AD6E3E-A792-4054-A4D2-DD57A661FA07}"); }
      { state1["{27D4C1DF-FF9F-4CDE-A46A-93A3E71FB13D}"] = new DispenserCanConfigCommand(state1, "{27D4C1DF-FF9F-4CDE-A46A-93A3E71FB13D}"); }
      { state1["{9013E0AD-AABA-46C9-BD55-D6CBF0F1B459}"] = new DispenserMachineConfigCommand(state1, "{9013E0AD-AABA-46C9-BD55-D6CBF0F1B459}"); }
      { state1["{118AB8E5-136E-4715-B0F9-2476DC982BF7}"] = new DispenserSiteConfigCommand(state1, "{118AB8E5-136E-4715-B0F9-2476DC982BF7}"); }
      { state1["{713C8F80-C49A-4A6C-959B-517DB7D04CE3}"] = new RecipeSearchConfigurationCommand(state1, "{713C8F80-C49A-4A6C-959B-517DB7D04CE3}"); }
      { state1["{65CE8954-8060-45DE-9154-982934D144E0}"] = new EditDefaultCMTemplateCommand(state1, "{65CE8954-8060-45DE-9154-982934D144E0}"); }

      //Help
      { state1["{5E776220-8025-4c09-BBD7-B3DE77CF6BC8}"] = new HelpCommand(state1, "{5E776220-8025-4c09-BBD7-B3DE77CF6BC8}"); }
      { state1["{DB4EB38C-23EB-4ba6-ACA7-6046B8E6B1E2}"] = new AboutBoxCommand(state1, "{DB4EB38C-23EB-4ba6-ACA7-6046B8E6B1E2}"); }
      { state1["{3FE994AE-FF66-46c8-841D-C2959943B70D}"] = new RegistrationCommand(state1, "{3FE994AE-FF66-46c8-841D-C2959943B70D}"); }

      //Import
      { state1["{57B0E284-1D9F-48CD-BC8F-EA7EAABE315C}"] = new SelveRaImportCommand(state1, "{57B0E284-1D9F-48CD-BC8F-EA7EAABE315C}"); }
      { state1["{C7467255-1B68-4CE0-AEDE-8B5D6CCBC642}"] = new IfrxRecipeImportCommand(state1, "{C7467255-1B68-4CE0-AEDE-8B5D6CCBC642}"); }
      { state1["{E81E3A1C-B44F-4afe-91B8-165F5FA966AE}"] = new LargoRecipeImportCommand(state1, "{E81E3A1C-B44F-4afe-91B8-165F5FA966AE}"); }
      { state1["{2F46ABC1-FF2A-4e8f-B749-189DC9610F43}"] = new LargoStandardImportCommand(state1, "{2F46ABC1-FF2A-4e8f-B749-189DC9610F43}"); }
      { state1["{1A772CF7-A192-4124-8D83-88C082C60204}"] = new QTXImportCommand(state1, "{1A772CF7-A192-4124-8D83-88C082C60204}"); }
      { state1["{E9475CC7-CAC3-4AEB-A3A1-D47C7ABEB515}"] = new IMatchImportCommand(state1, "{E9475CC7-CAC3-4AEB-A3A1-D47C7ABEB515}"); }
      { state1["{F4E76C94-31FD-4041-9AE8-ED74E1F5567E}"] = new SpectraMagicNXImportCommand(state1, "{F4E76C94-31FD-4041-9AE8-ED74E1F5567E}"); }
      { state1["{18135099-ACFF-400A-A476-49C2CFB18B71}"] = new CxFImportCommand(state1, "{18135099-ACFF-400A-A476-49C2CFB18B71}"); }
      { state1["{A01A79B9-C1A8-47AB-93A6-B62F4EEF98CA}"] = new CxF3ImportCommand(state1, "{A01A79B9-C1A8-47AB-93A6-B62F4EEF98CA}"); }
      { state1["{71B4C34F-520B-4b16-80F0-092A3FACC8E0}"] = new FileConversionCommand(state1, "{71B4C34F-520B-4b16-80F0-092A3FACC8E0}"); }

      { state1["{BC718B47-02CF-4DB5-820D-EE638F224F4D}"] = new EditShortcutsCommand(state1, "{BC718B47-02CF-4DB5-820D-EE638F224F4D}"); }
      { state1["{00F65F27-2ED3-4f8b-BF99-3E3622A6FF82}"] = new ShortcutCommand(state1, "{00F65F27-2ED3-4f8b-BF99-3E3622A6FF82}"); }
      { state1["{5618087B-F49D-4B53-916E-2E9A546A819E}"] = new EditVisibilityCommand(state1, "{5618087B-F49D-4B53-916E-2E9A546A819E}"); }
      { state1["{18CEE488-2942-4E15-AADF-35025CBA202E}"] = new EditCostsCommand(state1, "{18CEE488-2942-4E15-AADF-35025CBA202E}"); }
      { state1["{6C4DFD30-DABA-464F-97E2-9E1A8E138A9B}"] = new EditTintStrengthsCommand(state1, "{6C4DFD30-DABA-464F-97E2-9E1A8E138A9B}"); }

      { state1["{2A560F97-AF8F-489f-8DA2-E6951CDE5ED8}"] = ""; }
      { state1["{C8DF5E0C-0B69-494f-ACB7-579770F7165A}"] = 100.0; }
      { state1["{EC857D70-EC6F-4f74-89AE-7F449F55F78B}"] = false; }

      // The form is created but not shown here. It is stored in the State so that later code can
      // look it up by its key, which must match the literal used there.
      Form parentForm = new Form();
      { state1["{D596CD75-19DE-454c-B0F6-5E12C70CCD57}"] = parentForm; }
      // CreateControl is called after the form has been stored. The State and this local refer to
      // the same Form object, so the stored entry is the one acted on.
      parentForm.CreateControl();

      // The returned State is the same object that every command above was constructed with, so
      // changes made to it later are visible to all of them.
      return state1;
    }

    /// <summary>
    /// The given State is not written anywhere. After a save, the next Load still starts from the
    /// fixed set of entries built above.
    /// </summary>
    public void Save(State state)
    {
      // The directory path comes from the shared ColibriPaths instance, and the file service is
      // resolved from the factory on every save. Nothing here catches exceptions, so a failure to
      // create the directory propagates to the caller of Save.
      ObjectFactory.Create<IFileService>().CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.ConfigurationPath);
    }
  }
}
