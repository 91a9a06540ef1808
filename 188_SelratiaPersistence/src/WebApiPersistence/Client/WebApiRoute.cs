/*
 * Maps entity types to the route segment the web API uses for them. Each private static route
 * field is built by the private constructor, which adds the new route to a shared static
 * dictionary keyed by type. The fields are never read by name, so registering is their only
 * effect. The first call to GetByEntityType touches the dictionary, which runs the type's static
 * initialization and with it every field initializer, so the map is complete before any lookup. An
 * unregistered type raises KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Properties;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Search;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    /// <summary>
    /// Instances exist only as values in the route dictionary, and each holds a single route
    /// string.
    /// </summary>
    public class WebApiRoute
    {
        /// <summary>
        /// The constant controller name for the webapi controller.
        /// </summary>
        public const string ControllerName = "Controller";

        /// <summary>
        /// A dictionary containing all <see cref="WebApiRoute"/>s, keyed by the type
        /// the route represents.
        /// </summary>
        private static readonly Dictionary<Type, WebApiRoute> RouteDictionary = new Dictionary<Type, WebApiRoute>();

        /// <summary>
        /// Static field initializers run in the order they are written, so RouteDictionary,
        /// declared above the route fields, already exists when each constructor adds to it. Moved
        /// below them, it would still be null at that point. Registering the same type twice makes
        /// Add throw during static initialization, and every later access to the class then fails
        /// with a TypeInitializationException.
        /// </summary>
        private WebApiRoute(string route, Type type)
        {
            Route = route;

            // Add route to internal dictionary.
            RouteDictionary.Add(type, this);
        }

        /// <summary>
        /// The route text is private, so GetByEntityType is the only way to read it.
        /// </summary>
        private string Route { get; }

        /// <summary>
        /// Returns the route string registered for a type: typeof(Brand) yields "Brand",
        /// typeof(ColibriUser) yields "User" and typeof(SearchResult) yields "ExtendedSearch".
        /// </summary>
        public static string GetByEntityType(Type entity)
        {
            // TryGetValue compares Type objects exactly, so a type deriving from a registered
            // class, or implementing a registered interface, is not found through that entry.
            if (RouteDictionary.TryGetValue(entity, out var route))
            {
                return route.Route;
            }

            // An unknown type, such as typeof(string), ends here, and the message names the type
            // that was asked for.
            throw new KeyNotFoundException(string.Format("Could not find route for key '{0}'.", entity));
        }

        #region Route objects

        /// <summary>
        /// Each field below registers one type, and UsedImplicitly marks fields that nothing reads
        /// by name. The field name usually matches the route but not always, so the string argument
        /// is what a lookup returns. AbstractFolder is keyed by its own type, separately from
        /// Folder further down.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute AbstractFolder = new
            WebApiRoute("AbstractFolder", typeof(AbstractFolder));

        /// <summary>
        /// AbstractSample and Sample are separate keys, each with its own route.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute AbstractSample = new
            WebApiRoute("AbstractSample", typeof(AbstractSample));

        [UsedImplicitly]
        private static readonly WebApiRoute AniloxRoller = new
            WebApiRoute("AniloxRoller", typeof(AniloxRoller));

        [UsedImplicitly]
        private static readonly WebApiRoute Artwork = new
            WebApiRoute("Artwork", typeof(Artwork));

        [UsedImplicitly]
        private static readonly WebApiRoute Brand = new
            WebApiRoute("Brand", typeof(Brand));

        [UsedImplicitly]
        private static readonly WebApiRoute Breakdown = new
            WebApiRoute("Breakdown", typeof(Breakdown));

        [UsedImplicitly]
        private static readonly WebApiRoute CanData = new
            WebApiRoute("CanData", typeof(CanData));

        [UsedImplicitly]
        private static readonly WebApiRoute ColibriCollection = new
            WebApiRoute("ColibriCollection", typeof(ColibriCollection));

        [UsedImplicitly]
        private static readonly WebApiRoute ColibriUsage = new
            WebApiRoute("ColibriUsage", typeof(ColibriUsage));

        [UsedImplicitly]
        private static readonly WebApiRoute ColibriUserGroup = new
            WebApiRoute("ColibriUserGroup", typeof(ColibriUserGroup));

        [UsedImplicitly]
        private static readonly WebApiRoute ColibriUserGroupLabel = new
            WebApiRoute("ColibriUserGroupLabel", typeof(ColibriUserGroupLabel));

        [UsedImplicitly]
        private static readonly WebApiRoute ColorantSet = new
            WebApiRoute("ColorantSet", typeof(ColorantSet));

        /// <summary>
        /// The field is named Dependent, but both the route and the key are DependentStandard.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Dependent = new
            WebApiRoute("DependentStandard", typeof(DependentStandard));

        [UsedImplicitly]
        private static readonly WebApiRoute Design = new
            WebApiRoute("Design", typeof(Design));

        [UsedImplicitly]
        private static readonly WebApiRoute IngredientCombiList = new
            WebApiRoute("IngredientCombiList", typeof(IngredientCombiList));

        /// <summary>
        /// The key type has underscores while the route does not, so Ingredient_UserGroup_Price
        /// resolves to "IngredientUserGroupPrice".
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute IngredientUserGroupPrice = new
            WebApiRoute("IngredientUserGroupPrice", typeof(Ingredient_UserGroup_Price));

        /// <summary>
        /// The key is JobBase, so only a lookup with typeof(JobBase) itself returns "Job".
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Job = new
            WebApiRoute("Job", typeof(JobBase));

        [UsedImplicitly]
        private static readonly WebApiRoute JobSequence = new
            WebApiRoute("JobSequence", typeof(JobSequence));

        [UsedImplicitly]
        private static readonly WebApiRoute JobSubstrate = new
            WebApiRoute("JobSubstrate", typeof(JobSubstrate));

        [UsedImplicitly]
        private static readonly WebApiRoute JobTarget = new
            WebApiRoute("JobTarget", typeof(JobTarget));

        [UsedImplicitly]
        private static readonly WebApiRoute LdapConfig = new
            WebApiRoute("LdapConfig", typeof(LdapConfig));

        /// <summary>
        /// As with Dependent, the field is named Master while the route and key are MasterStandard.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Master = new
            WebApiRoute("MasterStandard", typeof(MasterStandard));

        /// <summary>
        /// Folder has its own route, independent of the AbstractFolder entry.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Folder = new
            WebApiRoute("Folder", typeof(Folder));

        [UsedImplicitly]
        private static readonly WebApiRoute ProductTemplate = new
            WebApiRoute("ProductTemplate", typeof(ProductTemplate));

        [UsedImplicitly]
        private static readonly WebApiRoute Property = new
            WebApiRoute("Property", typeof(Property));

        [UsedImplicitly]
        private static readonly WebApiRoute PropertyType = new
            WebApiRoute("PropertyType", typeof(PropertyType));

        [UsedImplicitly]
        private static readonly WebApiRoute Translation = new
            WebApiRoute("Translation", typeof(Translation));

        [UsedImplicitly]
        private static readonly WebApiRoute PropertyEnumerationTranslation = new
            WebApiRoute("PropertyEnumerationTranslation", typeof(PropertyEnumerationTranslation));

        [UsedImplicitly]
        private static readonly WebApiRoute PatchesChart = new
            WebApiRoute("PatchesChart", typeof(PatchesChart));

        [UsedImplicitly]
        private static readonly WebApiRoute JobSettings = new
            WebApiRoute("JobSettings", typeof(JobSettings));

        [UsedImplicitly]
        private static readonly WebApiRoute JobCondition = new
            WebApiRoute("JobCondition", typeof(JobCondition));

        [UsedImplicitly]
        private static readonly WebApiRoute TargetMeasurementJobLimit = new
            WebApiRoute("TargetMeasurementJobLimit", typeof(TargetMeasurementJobLimit));

        [UsedImplicitly]
        private static readonly WebApiRoute ColorQuality = new
            WebApiRoute("ColorQuality", typeof(ColorQuality));

        [UsedImplicitly]
        private static readonly WebApiRoute ColorQualityReportTemplate = new
            WebApiRoute("ColorQualityReportTemplate", typeof(ColorQualityReportTemplate));

        [UsedImplicitly]
        private static readonly WebApiRoute Recipe = new
            WebApiRoute("Recipe", typeof(Recipe));

        [UsedImplicitly]
        private static readonly WebApiRoute RecipeCalculationTask = new
            WebApiRoute("RecipeCalculationTask", typeof(RecipeCalculationTask));

        [UsedImplicitly]
        private static readonly WebApiRoute Result = new
            WebApiRoute("Result", typeof(Result));

        [UsedImplicitly]
        private static readonly WebApiRoute Role = new
            WebApiRoute("Role", typeof(Role));

        [UsedImplicitly]
        private static readonly WebApiRoute Sample = new
            WebApiRoute("Sample", typeof(Sample));

        /// <summary>
        /// The route differs from the key here: SearchResult resolves to "ExtendedSearch".
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute SearchResult = new
            WebApiRoute("ExtendedSearch", typeof(SearchResult));

        [UsedImplicitly]
        private static readonly WebApiRoute SharedBlob = new
            WebApiRoute("SharedBlob", typeof(SharedBlob));

        [UsedImplicitly]
        private static readonly WebApiRoute RecipeCalcCompleted = new
            WebApiRoute("RecipeCalcCompleted", typeof(RecipeCalcCompleted));

        [UsedImplicitly]
        private static readonly WebApiRoute Slot = new
            WebApiRoute("Slot", typeof(Slot));

        [UsedImplicitly]
        private static readonly WebApiRoute SpectrumCondition = new
            WebApiRoute("SpectrumCondition", typeof(SpectrumCondition));

        [UsedImplicitly]
        private static readonly WebApiRoute Standard = new
            WebApiRoute("Standard", typeof(Standard));

        /// <summary>
        /// The key is the Status type of the SystemManagement namespace, written with its full
        /// name, and a lookup must pass that exact type to get "Status".
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Status = new
            WebApiRoute("Status", typeof(Selratia.Domain.DbEntities.SystemManagement.Status));

        [UsedImplicitly]
        private static readonly WebApiRoute Substrate = new
            WebApiRoute("Substrate", typeof(Substrate));

        /// <summary>
        /// The field and key are ColibriUser, but the route segment is just "User".
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute ColibriUser = new
            WebApiRoute("User", typeof(ColibriUser));

        [UsedImplicitly]
        private static readonly WebApiRoute Whitebase = new
            WebApiRoute("Whitebase", typeof(Whitebase));

        [UsedImplicitly]
        private static readonly WebApiRoute ProductionData = new
            WebApiRoute("ProductionData", typeof(ProductionData));

        [UsedImplicitly]
        private static readonly WebApiRoute ReportSettings = new
            WebApiRoute("ReportSettings", typeof(ReportSettings));

        [UsedImplicitly]
        private static readonly WebApiRoute ReportSettingsRelation = new
            WebApiRoute("ReportSettingsRelation", typeof(ReportSettingsRelation));

        /// <summary>
        /// The key is the ITrackable interface, so only typeof(ITrackable) itself finds
        /// "Trackable", and a class implementing it gets no route from this entry.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute Trackable = new
            WebApiRoute("Trackable", typeof(ITrackable));

        [UsedImplicitly]
        private static readonly WebApiRoute Settings = new
            WebApiRoute("Settings", typeof(Settings));

        [UsedImplicitly]
        private static readonly WebApiRoute ThicknessDefinition = new
            WebApiRoute("ThicknessDefinition", typeof(ThicknessDefinition));

        [UsedImplicitly]
        private static readonly WebApiRoute JobMeasurementData = new
            WebApiRoute("JobMeasurementData", typeof(JobMeasurementData));

        [UsedImplicitly]
        private static readonly WebApiRoute JobMeasurementRecipe = new
            WebApiRoute("JobMeasurementRecipe", typeof(JobMeasurementRecipe));

        [UsedImplicitly]
        private static readonly WebApiRoute JobMeasurement = new
            WebApiRoute("JobMeasurement", typeof(JobMeasurement));

        [UsedImplicitly]
        private static readonly WebApiRoute JobMeasurementMetaData = new
            WebApiRoute("JobMeasurementMetaData", typeof(JobMeasurementMetaData));

        /// <summary>
        /// ColorStandard is a key distinct from Standard, MasterStandard and DependentStandard, and
        /// each has its own route.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute ColorStandard = new
            WebApiRoute("ColorStandard", typeof(ColorStandard));

        [UsedImplicitly]
        private static readonly WebApiRoute JobEvaluation = new
            WebApiRoute("JobEvaluation", typeof(JobEvaluation));

        [UsedImplicitly]
        private static readonly WebApiRoute License = new
            WebApiRoute("License", typeof(License));

        [UsedImplicitly]
        private static readonly WebApiRoute PriceList = new
            WebApiRoute("PriceList", typeof(PriceList));

        [UsedImplicitly]
        private static readonly WebApiRoute DealerMargin = new
            WebApiRoute("DealerMargin", typeof(DealerMargin));

        [UsedImplicitly]
        private static readonly WebApiRoute AbsorbencyDefinition = new
            WebApiRoute("AbsorbencyDefinition", typeof(AbsorbencyDefinition));

        [UsedImplicitly]
        private static readonly WebApiRoute PropertyEnumerationUserGroup = new
            WebApiRoute("PropertyEnumerationUserGroup", typeof(PropertyEnumerationUserGroup));

        /// <summary>
        /// A new entity needs a field like these with a type not yet registered, or static
        /// initialization fails for the whole class.
        /// </summary>
        [UsedImplicitly]
        private static readonly WebApiRoute PropertyTypeUserGroup = new
            WebApiRoute("PropertyTypeUserGroup", typeof(PropertyTypeUserGroup));

        #endregion
    }
}
