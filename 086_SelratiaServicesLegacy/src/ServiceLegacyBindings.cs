/*
 * Binds the legacy service interfaces to their implementations, all with singleton lifestyle,
 * after turning on overrides. Most lines map an interface to a class, two register a class under
 * itself, and several classes stand behind more than one interface, such as the local status
 * services and SamlService.
 */
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Legacy.ApplicationUtils;
using Selratia.Services.Legacy.Auth;
using Selratia.Services.Legacy.CalcCommons;
using Selratia.Services.Legacy.CalcNode;
using Selratia.Services.Legacy.CalcServer;
using Selratia.Services.Legacy.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro;
using Selratia.Services.Legacy.Configuration;
using Selratia.Services.Legacy.CultureUtils;
using Selratia.Services.Legacy.Database;
using Selratia.Services.Legacy.HealthCheck;
using Selratia.Services.Legacy.ImportExport.Selvera;
using Selratia.Services.Legacy.ImportExport.Italtinto;
using Selratia.Services.Legacy.ImportExport.PrismaPro;
using Selratia.Services.Legacy.Login;
using Selratia.Services.Legacy.ServiceBus;
using Selratia.Services.Legacy.StringUtils;

namespace Selratia.Services.Legacy
{
	public class ServiceLegacyBindings : ColibriDiBindings
	{
		public override void Register(IContainer diContainer)
		{
			// Set before any registration, so every Register call below runs with overriding
			// allowed, including the second IDeadLetterCleaner mapping further down.
			diContainer.AllowOverrides = true;
			diContainer.Register<IDeadLetterCleaner, DeadLetterCleaner>(LifeStyle.Singleton);
			diContainer.Register<ICalcNodeSettingsProvider, ColibriCalcNodeSettingsProvider>(LifeStyle.Singleton);
			diContainer.Register<ICalcServerSettingsProvider, ColibriCalcServerSettingsProvider>(LifeStyle.Singleton);
			diContainer.Register<IApplicationLifetimeIdProvider, ApplicationLifetimeIdProvider>(LifeStyle.Singleton);
			diContainer.Register<IConfigReader, DummyConfigReader>(LifeStyle.Singleton);
			diContainer.Register<ILegacyLoginService, DummyLegacyLoginService>(LifeStyle.Singleton);
			// Only the RecipeCalcRequest form of IMessageCreator is bound here; asking the
			// container for another type argument is not covered by these lines.
			diContainer.Register<IMessageCreator<RecipeCalcRequest>, RecipeMessageCreator>(LifeStyle.Singleton);
			diContainer.Register<IRecipeCalcAnswerSaver, RecipeCalcAnswerSaver>(LifeStyle.Singleton);
			diContainer.Register<IMessageSaver, RecipeMessageSaver>(LifeStyle.Singleton);
			diContainer.Register<IColibriTaskEventWriter, ColibriTaskEventWriter>(LifeStyle.Singleton);
			// The calculation server and its group updater and keeper are each singletons, so
			// every consumer of one of these interfaces gets the same instance from the container.
			diContainer.Register<ICalculationServer, CalculationServer>(LifeStyle.Singleton);
			diContainer.Register<ICalcServerGroupUpdater, CalcServerGroupUpdater>(LifeStyle.Singleton);
			diContainer.Register<ICalcServerGroupKeeper, CalcServerGroupKeeper>(LifeStyle.Singleton);
			// Registered under its own class, so consumers must depend on the concrete
			// QueueStatusKeeper type to receive it.
			diContainer.Register<QueueStatusKeeper>(LifeStyle.Singleton);
			// LocalQueueStatusService stands behind both IQueueStatusService and
			// ILocalQueueStatusService, while the remote variant has only its own interface; the
			// server status lines below follow the same pattern.
			diContainer.Register<IQueueStatusService, LocalQueueStatusService>(LifeStyle.Singleton);
			diContainer.Register<ILocalQueueStatusService, LocalQueueStatusService>(LifeStyle.Singleton);
			diContainer.Register<IRemoteQueueStatusService, RemoteQueueStatusService>(LifeStyle.Singleton);
			diContainer.Register<IServerStatusService, LocalServerStatusService>(LifeStyle.Singleton);
			diContainer.Register<ILocalServerStatusService, LocalServerStatusService>(LifeStyle.Singleton);
			diContainer.Register<IRemoteServerStatusService, RemoteServerStatusService>(LifeStyle.Singleton);
			diContainer.Register<INodeTaskSurveillance, NodeTaskSurveillance>(LifeStyle.Singleton);
			diContainer.Register<ICalculationNode, CalculationNode>(LifeStyle.Singleton);
			// Queue helper, service, officer and worker are each bound to their Colibri class;
			// ColibriQueueClient is not among them, and its constructor is internal.
			diContainer.Register<IQueueHelper, ColibriQueueHelper>(LifeStyle.Singleton);
			diContainer.Register<IQueueService, ColibriQueueService>(LifeStyle.Singleton);
			diContainer.Register<IQueueOfficer, ColibriQueueOfficer>(LifeStyle.Singleton);
			diContainer.Register<IQueueWorker, ColibriQueueWorker>(LifeStyle.Singleton);
			// Maps IDeadLetterCleaner again to the same DeadLetterCleaner class it received at the
			// top of this method.
			diContainer.Register<IDeadLetterCleaner, DeadLetterCleaner>(LifeStyle.Singleton);
			// The Selvera, Italtinto and PrismaPro recipe writer interfaces and the Colibri
			// clipboard service are bound to the classes named Dummy as they stand.
			diContainer.Register<ISelveraPaintExporter, DummySelveraRecipeWriter>(LifeStyle.Singleton);
			diContainer.Register<IItaltintoExporter, DummyItaltintoRecipeWriter>(LifeStyle.Singleton);
			diContainer.Register<IPrismaProRecipeWriter, DummyPrismaProRecipeWriter>(LifeStyle.Singleton);
			diContainer.Register<IClipboardHelper, ClipboardHelper>(LifeStyle.Singleton);
			diContainer.Register<IColibriClipboardService, DummyWindowsFormsClipboard>(LifeStyle.Singleton);
			diContainer.Register<ILanguageService19, LanguageService19>(LifeStyle.Singleton);
			diContainer.Register<IEntityStringifier, EntityStringifier>(LifeStyle.Singleton);
			diContainer.Register<INamingService, NamingService>(LifeStyle.Singleton);
			diContainer.Register<IAdsService, DummyAdsServices>(LifeStyle.Singleton);
			diContainer.Register<IAdsConfigurationService, AdsConfigurationService>(LifeStyle.Singleton);
			// SamlService serves both ISamlService and IColibriSamlService.
			diContainer.Register<IAuthenticationService, AuthenticationService>(LifeStyle.Singleton);
			diContainer.Register<ISamlService, SamlService>(LifeStyle.Singleton);
			diContainer.Register<IColibriSamlService, SamlService>(LifeStyle.Singleton);
			diContainer.Register<IStartupChecker, StartupChecker>(LifeStyle.Singleton);
			diContainer.Register<IConfigurationService, DummyConfigurationService>(LifeStyle.Singleton);
			diContainer.Register<IPrismaProExporter, PrismaProExporter>(LifeStyle.Singleton);
			// ColibriRecipeLoader, like QueueStatusKeeper, is registered as its own concrete type.
			diContainer.Register<ColibriRecipeLoader>(LifeStyle.Singleton);
			diContainer.Register<INullPrincipalFactory, NullPrincipalFactory>(LifeStyle.Singleton);
		}
	}
}
