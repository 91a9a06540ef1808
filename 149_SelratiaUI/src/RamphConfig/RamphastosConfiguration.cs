/*
 * Configures the ObriLin UI framework at startup by writing to the static RamphastosConfig and
 * related static registries. Apply runs SetConfiguration and then RegisterAlias. Any exception is
 * logged and swallowed, so startup continues with whatever steps completed before the failure.
 * Within SetConfiguration, hard-coded values set after the config-file step override the file,
 * while the threshold set before it can be replaced by the file. SetEditFilesForCustomBranding is
 * separate and replaces the list of live-editable branding resources whenever it is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework.Interfaces;
using Selratia.Ui.CustomMessageBox;
using Selratia.Ui.Factory;
using Selratia.Ui.Login.App;
using Selratia.Ui.Main;
using ObriLin.Core;
using ObriLin.Core.Angular;
using ObriLin.Core.CacheProvider;
using ObriLin.Core.Configuration;
using ObriLin.Core.Files;
using ObriLin.Core.Localization;
using ObriLin.Core.Logging;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.RamphConfig
{
    public class RamphastosConfiguration
    {
        /// <summary>
        /// Created when the type is first touched, before Apply runs.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory.CreateLogger<RamphastosConfiguration>();
        /// <summary>
        /// Name passed to Assembly.Load when registering the optional external translation
        /// assembly.
        /// </summary>
        private const string TranslationAssembly = "Colibri.Ui.Translations";

        /// <summary>
        /// Never throws: failures are only logged. RegisterAlias is skipped entirely if
        /// SetConfiguration throws, and settings assigned before the failing step stay in effect.
        /// </summary>
        public static void Apply()
        {
            try
            {
                SetConfiguration();

                RegisterAlias();
            }
            catch (ReflectionTypeLoadException e)
            {
                Log.Error("ReflectionTypeLoadException occured while trying to set configuration for ObriLin. LoadedException will be given below");
                // A ReflectionTypeLoadException carries one entry per type that failed to load, so
                // each is logged separately rather than only the outer message.
                foreach (Exception exception in e.LoaderExceptions)
                {
                    Log.Error("Single LoaderException", exception);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception while trying to configure ObriLin during startup.", e);
            }
        }

        /// <summary>
        /// Maps domain attributes onto ObriLin's serialization attributes. DoNotSerializeToUi maps
        /// to the no-serialize attribute. The navigation and meta-info attributes map to the
        /// session-only attribute.
        /// </summary>
        private static void RegisterAlias()
        {
            AttributeAlias.Register<Domain.Abstractions.DoNotSerializeToUi, RamphastosNoSerializeAttribute>();
            AttributeAlias.Register<Domain.Abstractions.ReverseNavigationPropertyAttribute, RamphastosSerializeSessionOnlyAttribute>();
            AttributeAlias.Register<Domain.Abstractions.MetaInfoTrackingAttribute, RamphastosSerializeSessionOnlyAttribute>();
            AttributeAlias.Register<Domain.Abstractions.MetaInfoReferenceAttribute, RamphastosSerializeSessionOnlyAttribute>();
        }

        private static void SetConfiguration()
        {
            // Assigned before SetFromConfigFile, so this acts as a default that a
            // RamphastosConfig_DiffPatchDeltaThreshold entry can replace.
            ObriLin.Core.RamphastosConfig.DiffPatchDeltaThreshold = 5; // Allow up to five JSON properties to be changed instead of the whole JSON object

            // Registers the executing assembly as the locale provider, keyed by its own simple
            // name.
            AngularLocale.RegisterLocalProvider(Assembly.GetExecutingAssembly(), Assembly.GetExecutingAssembly().GetName().Name);

            // Config-file values take effect here. Every hard-coded assignment below this line
            // replaces any file value for the same property, which fixes the command-not-found
            // strategy, diff-patch cache, principal update, HTML5 mode and inline translation.
            RamphastosConfigManager.SetFromConfigFile();
            ObriLin.Core.RamphastosConfig.CommandNotFoundStrategy = CommandNotFoundStrategy.Nothing; //this avoids errors when we display a message box!
            ObriLin.Core.RamphastosConfig.UseDiffPatchCache = true;

            // Replaces any factory ObriLin had before with the application's RamphastosFactory.
            ObriLin.Core.RamphastosConfig.Factory = new RamphastosFactory();

            ObriLin.Core.RamphastosConfig.TryUpdateMainExecutionContextPrincipal = true;

            ObriLin.Core.RamphastosConfig.EnableHtml5Mode = true;

            ObriLin.Core.RamphastosConfig.MessageBoxFactory = new CustomMessageBoxFactory();
            // Must come after the assignment above, because it calls the factory just installed.
            RamphastosConfig.MessageBoxFactory.GetTemplate(); // Load the template on startup

            // Both window models are routed from this same assembly; the login and main windows
            // each get their own InitRouting call.
            Assembly assembly = Assembly.GetExecutingAssembly();
            RoutingHandler.InitRouting<MainWindowModel>(assembly);
            RoutingHandler.InitRouting<LoginWindowModel>(assembly);

            // Inline translation is combined with per-view localization on the next line.
            ObriLin.Core.RamphastosConfig.TranslationMode = TranslationMode.Inline;
            ObriLin.Core.RamphastosConfig.RamLocalizeOptions.PerView = true;

            // Resource lookups are cached in memory, while the translator is given a provider that
            // does not cache.
            RamphastosResourceGetter.ResourceCacheProvider = new ResourceCacheProviderInMemory();
            RamphastosResourceTranslator.ResourceCacheProvider = new ResourceCacheProviderNone();

            //allow external assembly-based language pack...
            try
            {
                // Assembly.Load throws when no assembly by this name can be found. That case lands
                // in the general catch below and is logged only as a warning, so running without
                // the language pack is allowed.
                Assembly assemblyTranslations = Assembly.Load(TranslationAssembly);
                // Registers the loaded assembly as an alternate translation source for the
                // executing assembly.
                ObriLin.Core.RamphastosConfig.RamLocalizeOptions.RegisterAlternateTranslationProvider(assembly, assemblyTranslations);
            }
            catch (ReflectionTypeLoadException e)
            {
                // A type-load failure inside an existing translation assembly is logged as an
                // error, unlike a missing assembly, and each loader exception follows.
                Log.Error($"ReflectionTypeLoadException while trying to register separate translation assembly assembly {TranslationAssembly}. LoadedExceptions will be shown below.", e);
                foreach (Exception exception in e.LoaderExceptions)
                {
                    Log.Error("Single LoaderException", exception);
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Exception while trying to register separate translation assembly assembly {TranslationAssembly}.", e);
            }

            // The culture provider is resolved inside the lambda, so it is looked up each time the
            // factory invokes it rather than once here.
            ObriLin.Core.RamphastosConfig.ThreadCultureFactory = new CultureFactory(() => ObjectFactory.Create<Domain.Interfaces.Biz.AppState.ICultureInfoProvider>().CultureInfo);
        }

        /// <summary>
        /// Assigns a new list on every call, replacing any LiveEditFiles set earlier. The entries
        /// are fixed static resources of the mosaic and login-animation modules.
        /// </summary>
        internal static void SetEditFilesForCustomBranding(IList<RamphastosResource> additionalResources = null)
        {
            // Grouped as the custom stylesheet, the login logo animation, platform and customer
            // logos, login and main backgrounds, and the product and library logos. These are
            // followed by navigation and status icons, the four font weights and the
            // additional-information HTML.
            ObriLin.Core.RamphastosConfig.LiveEditFiles = new List<RamphastosResource>() {
                MosaicModule.MosaicStyleCustomCssFile,

                Login.App.SelratiaLoginLogoAnimationModule.SelratiaLoginLogoAnimationTemplate,

                MosaicModule.CustomerPlatformLogo,
                MosaicModule.CustomerPlatformLogoPng,
                MosaicModule.CustomerPlatformLogoOverBlackPng,
                MosaicModule.CustomerPlatformLogoOverWhitePng,
                MosaicModule.CustomerPlatformLogoOverBlack,
                MosaicModule.CustomerPlatformLogoOverWhite,
                MosaicModule.CustomerLogo,
                MosaicModule.CustomerLogoPng,
                MosaicModule.CustomerLogoJpg,
                MosaicModule.CustomerLogoOverBlack,
                MosaicModule.CustomerLogoOverWhite,
                MosaicModule.CustomerLoginBackground,
                MosaicModule.CustomerLoginBackgroundS,
                MosaicModule.CustomerLoginBackgroundM,
                MosaicModule.CustomerLoginBackgroundL,

                MosaicModule.CustomerMainBackground,
                MosaicModule.CustomerMainBackgroundDarkMode,

                MosaicModule.SelratiaLogo32,

                MosaicModule.CustomerLibraryLogo,
                MosaicModule.CustomerLibraryColorSpecLogo,
                MosaicModule.CustomerLibraryColorQualityLogo,
                MosaicModule.CustomerLibraryColorMatchLogo,

                MosaicModule.CustomerColorTools,
                MosaicModule.CustomerColorToolsSmall,
                MosaicModule.CustomerColorSpec,
                MosaicModule.CustomerColorSpecSmall,
                MosaicModule.CustomerColorMatch,
                MosaicModule.CustomerColorMatchSmall,
                MosaicModule.CustomerAnalytics,
                MosaicModule.CustomerAnalyticsSmall,
                MosaicModule.CustomerHub,
                MosaicModule.CustomerHubSmall,
                MosaicModule.CustomerColorQualityAndCorrect,
                MosaicModule.CustomerColorQualityAndCorrectSmall,
                MosaicModule.CustomerColorQuality,
                MosaicModule.CustomerColorQualitySmall,
                MosaicModule.CustomerColorViz,
                MosaicModule.CustomerColorViz32,
                MosaicModule.CustomerColorTint,
                MosaicModule.CustomerColorTintSmall,
                MosaicModule.CustomerLibraryReportsLogo,

                MosaicModule.CustomerAdministration,
                MosaicModule.CustomerHelp,
                MosaicModule.CustomerAccount,
                MosaicModule.CustomerLoading,
                MosaicModule.CustomerLoadingGif,
                MosaicModule.OnlineCustomerIcon,
                MosaicModule.CustomerEmptyNotificationIcon,
                MosaicModule.CustomerNotificationIcon,

                MosaicModule.CustomerFontsLight,
                MosaicModule.CustomerFontsRegular,
                MosaicModule.CustomerFontsSemiBold,
                MosaicModule.CustomerFontsBold,

                MosaicModule.AdditionalInformationHtml
            };
        }
    }
}
