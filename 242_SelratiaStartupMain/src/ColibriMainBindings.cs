/*
 * Populates the dependency-injection container for the Colibri rich client by mapping service
 * interfaces to concrete types, each with a Transient or Singleton lifestyle. Registration happens
 * in three phases: core application, user, connection and UI command bindings; then an external
 * plugin binder is invoked mid-way; then `AllowOverrides` is switched on and logging,
 * authentication, spectrometer and backup services are registered. The order of these phases
 * decides which binding wins when the same service is registered twice. Two private nested classes
 * give the container-facing implementations for the database connection string and the UI culture.
 * Both read live user state on each call rather than caching it.
 */
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Windows.Adapters.Facades;
using Selratia.Biz.AppState;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Biz.AppState.Login;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Computation.Matching.Calculation;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework;
using Selratia.Framework.ConnectionSettings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.Windows.WindowsServices;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.ImportExportTools.Infrastructure.FluidDosingSystem;
using Selratia.ImportExportTools.Infrastructure.InkMaker;
using Selratia.ImportExportTools.Infrastructure.UniversalBatchingSystem;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Ui;
using Selratia.LocalApp;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.ScientificEngine.Implementations;
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Auth;
using Selratia.Services.Configuration;
using Selratia.Services.Legacy.Auth;
using Selratia.Services.Logger;
using Selratia.Services.SettingsServer;
using Selratia.Services.Legacy.Windows.Filesystem;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Startup.Common;
using Selratia.Startup.Common.Abstractions;
using Selratia.Startup.Main.MeasurementApi;
using Selratia.Startup.Main.Spectrometer;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Measurements.ViewModels;
using Microsoft.Extensions.Logging;

namespace Selratia.Startup.Main
{
    /// <summary>
    /// Colibri-specific DI bindings for the rich client.
    /// </summary>
    public class ColibriMainBindings : ColibriDiBindings
    {
        /// <inheritdoc />
        public override void Register(IContainer container)
        {
            // The factory returns `AppType.Colibri` on every resolve. A transient lifestyle only
            // means the lambda runs again each time; the value handed out stays the same.
            container.Register<IAppType>(LifeStyle.Transient, () => AppType.Colibri);

            // The Keeper types are registered as concrete transients, so consumers ask for the
            // class itself rather than an interface.
            container.Register<ApplicationBaseKeeper>(LifeStyle.Transient);
            // Four interfaces (`IApplication`, `IApplicationRichClient`, `IApplicationLiveEdit`,
            // `IApplicationCustomBranding`) are mapped to the same `ApplicationRichClient` type,
            // each as a singleton. Whether they share one object or get one per interface depends
            // on how the container handles separate singleton registrations of one concrete type.
            container.Register<IApplication, ApplicationRichClient>(LifeStyle.Singleton);
            container.Register<ApplicationRichClientKeeper>(LifeStyle.Transient);
            container.Register<IApplicationRichClient, ApplicationRichClient>(LifeStyle.Singleton);
            container.Register<IApplicationLiveEdit, ApplicationRichClient>(LifeStyle.Singleton);
            container.Register<IApplicationCustomBranding, ApplicationRichClient>(LifeStyle.Singleton);

            // The connection controller, secure random source and local configuration manager are
            // transient, so every resolve builds a fresh object.
            container.Register<IDbConnectionController, DbConnectionController>(LifeStyle.Transient);
            container.Register<ISecureRandom, SecureRandom>(LifeStyle.Transient);
            container.Register<IConfigurationManager, LocalConfigurationManager>(LifeStyle.Transient);

            container.Register<UserStateKeeper>(LifeStyle.Transient);
            // `IUserState` is a singleton backed by `UserStateLocale`, while its `UserStateKeeper`
            // is transient. User state therefore lives in the singleton, not in the short-lived
            // keeper.
            container.Register<IUserState, UserStateLocale>(LifeStyle.Singleton);

            container.Register<UserDbConnectionKeeper>(LifeStyle.Transient);
            container.Register<UserDbConnectionRichClientKeeper>(LifeStyle.Transient);
            // `IUserDbConnection` is a singleton. `RichClientDbConnectionProvider` below resolves
            // it on each call, so it reads this same registration every time.
            container.Register<IUserDbConnection, UserDbConnectionRichClient>(LifeStyle.Singleton);

            container.Register<ISettingsServiceClientService, RichClientSettingsServiceClientService>(LifeStyle.Singleton);
            // The lambda returns the static `UserSettings.Instance` on every resolve. Despite the
            // transient lifestyle, all consumers of `IClassicUserSettings` share the same settings
            // object that `RichClientCultureInfoProvider` reads directly.
            container.Register<IClassicUserSettings>(LifeStyle.Transient, () => UserSettings.Instance);

            // The UI command bindings are registered without a LifeStyle argument, so they take
            // whatever lifestyle this overload applies by default.
            container.Register<ITryLogoutCommand, LogoutLocalCommand>();
            container.Register<IDispenserMachineConfigCommand, DispenserMachineConfigCommand>();
            container.Register<IOpenBalanceCommand, OpenBalanceCommand>();
            container.Register<IResetUserInterfaceCommand, ResetUserInterfaceCommand>();
            container.Register<IOpenUserAdminCommand, OpenUserAdminCommand>();
            container.Register<IOpenGroupAdminCommand, OpenGroupAdminCommand>();
            container.Register<IOpenRoleAdminCommand, OpenRoleAdminCommand>();
            container.Register<IOpenDbAdminCommand, OpenDbAdminCommand>();
            container.Register<IEditCostsCommand, EditCostsCommand>();
            container.Register<IEditIngredientVisibilityCommand, EditIngredientVisibilityCommand>();
            container.Register<IEditTintStrengthsCommand, EditTintStrengthsCommand>();
            container.Register<IOpenImportExportSettingsCommand, OpenImportExportSettingsCommand>();
            container.Register<IInstrumentDataTransferToolsCommand, InstrumentDataTransferToolsCommand>();
            container.Register<IOpenRecipeSearchConfigurationCommand, OpenRecipeSearchConfigurationCommand>();
            container.Register<IOpenPrintOptionsCommand, OpenPrintOptionsCommand>();
            container.Register<IOpenDefaultQcSettingsCommand, OpenDefaultQcSettingsCommand>();
            container.Register<IOpenDefaultColorMatchSettingsCommand, OpenDefaultColorMatchSettingsCommand>();
            container.Register<IOpenDefaultStandardSettingsCommand, OpenDefaultStandardSettingsCommand>();
            container.Register<IOpenExternalRecipeConfigurationTalmeviaCommand, OpenExternalRecipeConfigurationTalmeviaCommand>();
            container.Register<IOpenExternalQcConfigurationTalmeviaCommand, OpenExternalQcConfigurationTalmeviaCommand>();
            container.Register<IOpenExternalQcConfigurationDravavoCommand, OpenExternalQcConfigurationDravavoCommand>();
            container.Register<IOpenExternalRecipeConfigurationLanletixCommand, OpenExternalRecipeConfigurationLanletixCommand>();
            container.Register<IOpenExternalQcConfigurationIxranoCommand, OpenExternalQcConfigurationIxranoCommand>();
            container.Register<IOpenHelpCommand, OpenHelpCommand>();
            container.Register<IOpenFilePathCommand, OpenFilePathCommand>();
            container.Register<IOpenRegistrationCommand, OpenRegistrationCommand>();
            container.Register<IOpenAboutColibriCommand, OpenAboutColibriCommand>();
            container.Register<INewRecipeFromDefaultCommand, NewRecipeFromDefaultCommand>();
            container.Register<INewRecipeFromTemplateCommand, NewRecipeFromTemplateCommand>();
            container.Register<INewRecipeFromTemplateWithSelectionCommand, NewRecipeFromTemplateWithSelectionCommand>();
            container.Register<IOpenExtendedSearchCommand, OpenExtendedSearchCommand>();
            container.Register<IOpenCorrectRecipeCommand, OpenCorrectRecipeCommand>();
            container.Register<INewColorantSetCommand, NewColorantSetCommand>();
            container.Register<IEditColorantSetCommand, EditColorantSetCommand>();
            container.Register<INewCalibrationSubstrateCommand, NewCalibrationSubstrateCommand>();
            container.Register<IEditCalibrationSubstrateCommand, EditCalibrationSubstrateCommand>();
            container.Register<IOpenExternalRecipeTalmeviaCommand, OpenExternalRecipeTalmeviaCommand>();
            container.Register<IOpenExternalRecipeLanletixCommand, OpenExternalRecipeLanletixCommand>();
            container.Register<INewColorMatchTemplateCommand, NewColorMatchTemplateCommand>();
            container.Register<IEditColorMatchTemplateCommand, EditColorMatchTemplateCommand>();
            container.Register<INewRecipeReportTemplateCommand, NewRecipeReportTemplateCommand>();
            container.Register<IEditRecipeReportTemplateCommand, EditRecipeReportTemplateCommand>();
            container.Register<INewAdvancedRecipeReportTemplateCommand, NewAdvancedRecipeReportTemplateCommand>();
            container.Register<IEditAdvancedRecipeReportTemplateCommand, EditAdvancedRecipeReportTemplateCommand>();
            container.Register<IOpenBatchRecipeCalculationCommand, OpenBatchRecipeCalculationCommand>();
            container.Register<IOpenBatchRecipeUpdateCommand, OpenBatchRecipeUpdateCommand>();
            container.Register<IOpenBatchCalculationMonitorCommand, OpenBatchCalculationMonitorCommand>();
            container.Register<INewStandardCommand, NewStandardCommand>();
            container.Register<INewStandardFromTemplateCommand, NewStandardFromTemplateCommand>();
            container.Register<INewMeasurementCommand, NewMeasurementCommand>();
            container.Register<IEditStandardCommand, EditStandardCommand>();
            container.Register<INewStandardTemplateCommand, NewStandardTemplateCommand>();
            container.Register<IEditStandardTemplateCommand, EditStandardTemplateCommand>();
            container.Register<INewStandardReportTemplateCommand, NewStandardReportTemplateCommand>();
            container.Register<IEditStandardReportTemplateCommand, EditStandardReportTemplateCommand>();
            container.Register<INewAdvancedStandardReportTemplateCommand, NewAdvancedStandardReportTemplateCommand>();
            container.Register<IEditAdvancedStandardReportTemplateCommand, EditAdvancedStandardReportTemplateCommand>();
            container.Register<IEditCatalogCommand, EditCatalogCommand>();
            container.Register<INewSubstrateCommand, NewSubstrateCommand>();
            container.Register<IEditSubstrateCommand, EditSubstrateCommand>();
            container.Register<IOpenTintingCommand, OpenTintingCommand>();
            container.Register<IOpenManualTintingCommand, OpenManualTintingCommand>();
            container.Register<INewCanCommand, NewCanCommand>();
            container.Register<IOpenDispenserLabelConfigCommand, OpenDispenserLabelConfigCommand>();
            container.Register<IOpenDispenserLocalSettingsCommand, OpenDispenserLocalSettingsCommand>();
            container.Register<IOpenCanDefaultsCommand, OpenCanDefaultsCommand>();
            container.Register<IOpenPriceUserGroupCommand, OpenPriceUserGroupCommand>();
            container.Register<IOpenDispenserSaveSettingsCommand, OpenDispenserSaveSettingsCommand>();
            container.Register<IOpenQcLightCommand, OpenQcLightCommand>();
            container.Register<INewQcJobFromTemplateCommand, NewQcJobFromTemplateCommand>();
            container.Register<IEditQcJobCommand, EditQcJobCommand>();
            container.Register<IOpenExternalQcJobCommand, OpenExternalQcJobCommand>();
            container.Register<INewQcTemplateCommand, NewQcTemplateCommand>();
            container.Register<IEditQcTemplateCommand, EditQcTemplateCommand>();
            container.Register<IOpenExternalQcTalmeviaCommand, OpenExternalQcTalmeviaCommand>();
            container.Register<IOpenExternalQcDravavoCommand, OpenExternalQcDravavoCommand>();
            container.Register<INewJobReportTemplateCommand, NewJobReportTemplateCommand>();
            container.Register<IEditJobReportTemplateCommand, EditJobReportTemplateCommand>();
            container.Register<INewAdvancedJobReportTemplateCommand, NewAdvancedJobReportTemplateCommand>();
            container.Register<IEditAdvancedJobReportTemplateCommand, EditAdvancedJobReportTemplateCommand>();
            container.Register<IOpenClassicDataBrowserCommand, OpenClassicDataBrowserCommand>();
            container.Register<IOpenGamutViewerCommand, OpenGamutViewerCommand>();
            container.Register<IOpenObjectViewerCommand, OpenObjectViewerCommand>();
            container.Register<IOpenSelveRaImportCommand, OpenSelveRaImportCommand>();
            container.Register<IOpenLargoMatchImportCommand, OpenLargoMatchImportCommand>();
            container.Register<IOpenLargoRflImportCommand, OpenLargoRflImportCommand>();
            container.Register<IOpenQtxImportCommand, OpenQtxImportCommand>();
            container.Register<IOpenImportCxFCommand, OpenImportCxFCommand>();
            container.Register<IOpenImportCxF3Command, OpenImportCxF3Command>();
            container.Register<IOpenImatchImportCommand, OpenImatchImportCommand>();
            container.Register<IOpenSpectraMagicImportCommand, OpenSpectraMagicImportCommand>();
            container.Register<IOpenFileConversionCommand, OpenFileConversionCommand>();
            container.Register<IOpenExportToolsCommand, OpenExportToolsCommand>();
            container.Register<IOpenDispenserMaintenanceCommand, OpenDispenserMaintenanceCommand>();
            container.Register<IEditCanCommand, EditCanCommand>();
            container.Register<IEditGroupAccessCommand, EditGroupAccessCommand>();
            container.Register<IOpenMelvatiaExportToolCommand, OpenMelvatiaExportToolCommand>();
            container.Register<IOpenRecipeCommand, OpenRecipeCommand>();
            container.Register<IOpenColormatchTemplateCommand, OpenColormatchTemplateCommand>();
            container.Register<IOpenSampleCommand, OpenSampleCommand>();
            container.Register<IOpenColorantSetCommand, OpenColorantSetCommand>();
            container.Register<IOpenQcJobCommand, OpenQcJobCommand>();
            container.Register<IOpenCanDataCommand, OpenCanDataCommand>();
            container.Register<IOpenRecipeReportTemplateCommand, OpenRecipeReportTemplateCommand>();
            container.Register<IOpenStandardReportTemplateCommand, OpenStandardReportTemplateCommand>();
            container.Register<IOpenAdvancedStandardReportTemplateCommand, OpenAdvancedStandardReportTemplateCommand>();
            container.Register<IOpenAdvancedJobReportTemplateCommand, OpenAdvancedJobReportTemplateCommand>();
            container.Register<IOpenAdvancedRecipeReportTemplateCommand, OpenAdvancedRecipeReportTemplateCommand>();
            container.Register<IOpenQcReportTemplateCommand, OpenQcReportTemplateCommand>();
            container.Register<IOpenProductionAssessmentOldCommand, OpenProductionAssessmentOldCommand>();
            container.Register<IOpenProductionAssessmentCommand, OpenProductionAssessmentCommand>();
            container.Register<IOpenProductionRecipeCommand, OpenProductionRecipeCommand>();

            // The connection-management view model uses the same lifestyle-less overload as the
            // command bindings above.
            container.Register<IManageConnectionsViewModel, ManageConnectionsViewModel>();

            // Measurements resolve to the local implementations. Both the measurement API and its
            // state keeper are transient, so each resolve creates new instances.
            container.Register<IMeasurementsViewModel, LocalMeasurementsViewModel>();
            container.Register<LocalMeasurementApiV1StateKeeper>(LifeStyle.Transient);
            container.Register<IMeasurementApiV1, LocalMeasurementApiV1>(LifeStyle.Transient);

            // Colibri.Domain.SpectroAbstraction.Interfaces.V2.IUploadDownloadDataService
            container.Register<Selratia.Domain.SpectroAbstraction.Interfaces.V2.IUploadDownloadDataService, LocalDataTransferApi>(LifeStyle.Transient);

            // The licence UI manager is a singleton, so licence dialogs and their state come from
            // one registration for the whole client.
            container.Register<ILicenseUiManager, LicenseUiManager>(LifeStyle.Singleton);

            // JWT options and the LDAP window service are registered as singletons before the
            // plugin binder runs, so the plugin's own registrations follow these.
            container.Register<IJwtOptionsProvider, SelratiaJwtOptionsProvider>(LifeStyle.Singleton);
            container.Register<ILdapWindowService, LdapWindowsService>(LifeStyle.Singleton);

            // The plugin binder runs after the core registrations and before overrides are
            // allowed. The DORRORO project bindings can add services but cannot replace anything
            // registered earlier in this method. Anything registered after overrides are enabled
            // further down takes precedence over what the plugin binds.
            Selratia.Root.Plugins.PluginBinderFactory
                .CreatePluginBinder("Colibri.DORRORO", "Selratia.DORRORO.Colibri.Root.B01ColibriProjectPluginBinder")
                .ExtendBinding(container);

            // These two registrations come after the plugin binder but still before
            // `AllowOverrides` is set to true in this method. They are added under the same rules
            // that applied while the plugin was binding.
            container.Register<IDbConnectionProvider, RichClientDbConnectionProvider>(LifeStyle.Singleton);
            // `IColibriRichClientJwtService` and, further down, `IColibriJwtService` and the
            // concrete `SelratiaJwtService` all map to the same implementation type as singletons.
            container.Register<IColibriRichClientJwtService, SelratiaJwtService>(LifeStyle.Singleton);

            // The flag is never reset afterwards, so it stays true for every registration that
            // follows, including anything registered after `Register` returns.
            container.AllowOverrides = true;
            // The untyped `ILogger` and the typed loggers for `NewRecipeCalculator` and `Calc` use
            // `DotNetCoreLogger`. Each generic one is closed over its own category type.
            container.Register<ILogger, DotNetCoreLogger>(LifeStyle.Singleton);
            container.Register<ILogger<NewRecipeCalculator>, DotNetCoreLogger<NewRecipeCalculator>>(LifeStyle.Singleton);
            container.Register<ILogger<Calc>, DotNetCoreLogger<Calc>>(LifeStyle.Singleton);
            // One class, `ColibriRichClientClaimsPrincipalProvider`, backs three interfaces:
            // claims principal, principal, and licence-type switching. Each is registered as a
            // singleton.
            container.Register<IColibriClaimsPrincipalProvider, ColibriRichClientClaimsPrincipalProvider>(LifeStyle.Singleton);
            container.Register<IColibriPrincipalProvider, ColibriRichClientClaimsPrincipalProvider>(LifeStyle.Singleton);
            container.Register<IColibriRichClientLicenseTypeSwitcher, ColibriRichClientClaimsPrincipalProvider>(LifeStyle.Singleton);
            // The CxF3 reader and the three batching/dosing/ink exporters all get the non-generic
            // `ColibriDotNetLogger` as their typed logger. This differs from the generic
            // `DotNetCoreLogger<T>` used for most other categories.
            container.Register<ILogger<CxF3Reader>, ColibriDotNetLogger>(LifeStyle.Singleton);
            container.Register<ILogger<UniversalBatchingSystemExporter>, ColibriDotNetLogger>(LifeStyle.Singleton);
            container.Register<ILogger<FluidDosingSystemExporter>, ColibriDotNetLogger>(LifeStyle.Singleton);
            container.Register<ILogger<InkMakerExporter>, ColibriDotNetLogger>(LifeStyle.Singleton);
            // The settings file accessor is transient, so each consumer gets a new accessor.
            container.Register<ISettingsFileAccessor, SettingsFileAccessor>(LifeStyle.Transient);
            // Platform and session-id providers are singletons, so one session id provider serves
            // the whole client.
            container.Register<IColibriPlatformProvider, RichClientColibriPlatformProvider>(LifeStyle.Singleton);
            container.Register<IColibriSessionIdProvider, RichClientColibriSessionIdProvider>(LifeStyle.Singleton);
            container.Register<IColibriJwtService, SelratiaJwtService>(LifeStyle.Singleton);
            // The concrete registration lets SelratiaJwtServiceKeeper or other code depend on
            // ColibriJwtService directly rather than through an interface.
            container.Register<SelratiaJwtService>(LifeStyle.Singleton);
            // The JWT service keeper is a singleton, unlike the transient Keeper types registered
            // at the top of the method.
            container.Register<SelratiaJwtServiceKeeper>(LifeStyle.Singleton);
            // `ILoginState` is transient, so every resolve yields a new `LoginState` rather than a
            // shared one.
            container.Register<ILoginState, LoginState>(LifeStyle.Transient);
            container.Register<ICultureInfoProvider, RichClientCultureInfoProvider>(LifeStyle.Singleton);
            // This singleton is the extra action run by the spectro driver helper when a driver
            // closes. The type name ties it to closing the current live view.
            container.Register<ISpectroDriverHelperClassAdditionalActionOnDriverClose, SpectroDriverHelperClassCloseCurrentLiveViewOnDriverClose>(LifeStyle.Singleton);
            container.Register<IAutoTriggerConfiguration, AutoTriggerConfiguration>(LifeStyle.Singleton);
            // The driver loader and the licence-checking dictionary provider are transient, and so
            // is the provider's typed logger, so each is created fresh when resolved.
            container.Register<ISpectroDriverLoader, SpectroDriverLoader>(LifeStyle.Transient);
            container.Register<SpectroDriverDictionaryProviderWithLicenseCheck>(LifeStyle.Transient);
            container.Register<ILogger<SpectroDriverDictionaryProviderWithLicenseCheck>, DotNetCoreLogger<SpectroDriverDictionaryProviderWithLicenseCheck>>(LifeStyle.Transient);
            // Spectrometer logging goes through the singleton `ColibriSpectrometerLogger`. The
            // following lines add typed loggers for the live-view form, STA thread service and
            // clipboard service.
            container.Register<ISpectrometerLogger, ColibriSpectrometerLogger>(LifeStyle.Singleton);
            container.Register<ILogger<Selratia.Emeas.Ui.Forms.LiveViewForm>, DotNetCoreLogger<Selratia.Emeas.Ui.Forms.LiveViewForm>>(LifeStyle.Singleton);
            // The message box helper is bound by its fully qualified type name from the
            // `Selratia.Spectrometer.Windows.OnTheWayOut` namespace.
            container.Register<ISpectroMessageBoxHelper, Selratia.Spectrometer.Windows.OnTheWayOut.SpectroMessageBoxHelper>(LifeStyle.Singleton);
            container.Register<ILogger<StaThreadService>, DotNetCoreLogger<StaThreadService>>(LifeStyle.Singleton);
            container.Register<ILogger<Selratia.Framework.Windows.WindowsServices.WindowsSelratiaClipboardService>, DotNetCoreLogger<Selratia.Framework.Windows.WindowsServices.WindowsSelratiaClipboardService>>(LifeStyle.Singleton);
            // The connection-settings logger is transient, unlike the singleton typed loggers
            // around it.
            container.Register<ILogger<ConnectionSettingsService>, DotNetCoreLogger<ConnectionSettingsService>>(LifeStyle.Transient);
            // The Rijndael file-content encryptor is registered only as a concrete transient type,
            // so consumers take the class itself, with no interface in between.
            container.Register<FileContentRijndaelKeyEncryptorDecryptor>(LifeStyle.Transient);
            // Restore, backup, migration and maintenance services for all concerns are singletons,
            // so each is shared by every consumer.
            container.Register<IAllConcernsRestoreService, AllConcernsRestoreService>(LifeStyle.Singleton);
            container.Register<IAllConcernsBackupService, AllConcernsBackupService>(LifeStyle.Singleton);
            container.Register<IAllConcernsMigrationService, AllConcernsMigrationService>(LifeStyle.Singleton);
            container.Register<IAllConcernsMaintenanceService, AllConcernsMaintenanceService>(LifeStyle.Singleton);
            // The claims identity factory is a singleton, while the type provider on the next line
            // is transient.
            container.Register<IClaimsIdentityFactory, ClaimsIdentityFactory>(LifeStyle.Singleton);
            container.Register<IColibriTypeProvider, ColibriTypeProvider>(LifeStyle.Transient);
            // The JWT token reader's typed logger is the same `ColibriDotNetLogger` used for the
            // import/export loggers above.
            container.Register<ILogger<JwtTokenReader>, ColibriDotNetLogger>(LifeStyle.Singleton);
        }

        /// <summary>
        /// Supplies a database connection string on request by resolving `IUserDbConnection` from
        /// the object factory at call time. It returns the connection string of that object's
        /// read-only Colibri connection. Because the lookup happens inside each call, a change to
        /// the user's connection shows up on the next request without rebuilding this provider.
        /// </summary>
        private class RichClientDbConnectionProvider : IDbConnectionProvider
        {
            /// <summary>
            /// The factory is held instead of an `IUserDbConnection` instance so that the
            /// connection is resolved on every call, not once at construction.
            /// </summary>
            private readonly IObjectFactory objectFactory;

            public RichClientDbConnectionProvider(IObjectFactory objectFactory)
            {
                this.objectFactory = objectFactory;
            }

            public System.Threading.Tasks.Task<string> GetConnectionStringAsync(System.Threading.CancellationToken ct = default)
            {
                // With the singleton registration of `IUserDbConnection`, this resolve returns the
                // registered singleton rather than a new connection object.
                var userDbConnection = objectFactory.Create<IUserDbConnection>();
                // The value is read synchronously and wrapped with `Task.FromResult`, so the
                // returned task has already completed when the caller receives it.
                return System.Threading.Tasks.Task.FromResult<string>(userDbConnection.ReadonlyColibriDbConnection.ConnectionString);
            }
        }

        /// <summary>
        /// Reports the UI culture by reading the Colibri language from the shared
        /// `UserSettings.Instance` each time the property is read. It converts that language with
        /// `GetCultureInfo`. Nothing is cached, so the singleton registration still reflects a
        /// language change on the next read.
        /// </summary>
        private class RichClientCultureInfoProvider : ICultureInfoProvider
        {
            public System.Globalization.CultureInfo CultureInfo
            {
                get
                {
                    // The language is fetched on every get rather than stored in a field, which is
                    // what keeps the singleton current when settings change.
                    var colibriLanguage = UserSettings.Instance.GetColibriLanguage();
                    return colibriLanguage.GetCultureInfo();
                }
            }
        }
    }
}
