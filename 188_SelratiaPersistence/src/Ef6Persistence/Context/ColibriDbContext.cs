using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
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
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Persistence.Ef6Persistence.Configuration;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using Selratia.Persistence.Ef6Persistence.Interfaces;
using Selratia.Persistence.Ef6Persistence.Mapping;
using Selratia.Persistence.Ef6Persistence.Mapping.Folder;
using Selratia.Persistence.Ef6Persistence.Mapping.License;
using Selratia.Persistence.Ef6Persistence.Mapping.PriceCalculation;
using Selratia.Persistence.Ef6Persistence.Mapping.Sample;
using Selratia.Persistence.Ef6Persistence.Mapping.Settings;

namespace Selratia.Persistence.Ef6Persistence.Context
{
    /// <summary>
    /// The EF configuration type is bound to this context through the attribute, so it applies
    /// whenever the context is created.
    /// </summary>
    [DbConfigurationType(typeof(ColibriDbConfiguration))]
    public class ColibriDbContext : EntitiesContext, IEf6DbContext, IColibriDbContext
    {
        /// <summary>
        /// The privileged flag goes only to the base context; the single-argument constructor
        /// always passes false.
        /// </summary>
        public ColibriDbContext(IReadonlyColibriDbConnection conn, bool privileged)
            : base(conn, privileged)
        {
            // The connection is stored before ConfigureDb runs and before any model is built,
            // because OnModelCreating reads the schema from it.
            ColibriDbConnection = conn;
            ConfigureDb();
        }

        public ColibriDbContext(IReadonlyColibriDbConnection conn)
            : this(conn, false) { }


        public IReadonlyColibriDbConnection ColibriDbConnection { get; }

        void ConfigureDb()
        {
            // Lazy loading and proxies are off, so navigation properties stay empty unless a query
            // includes them explicitly, and entities come back as plain instances.
            Configuration.LazyLoadingEnabled = false;
            Configuration.ProxyCreationEnabled = false;
            // With automatic change detection off, modified tracked entities are not picked up by
            // SaveChanges unless DetectChanges is called or their state is set through Entry;
            // ConfigurationAutoDetectChangesEnabled lets callers switch it back on.
            Configuration.AutoDetectChangesEnabled = false;
            // Entity validation is skipped on save, so invalid values only fail when the database
            // itself rejects them.
            Configuration.ValidateOnSaveEnabled = false;
            // Commands may run for up to 600 seconds, which is ten minutes, before timing out.
            Database.CommandTimeout = 600;
        }

        /// <summary>
        /// Every table mapped below lives in this schema, so two contexts with different schemas
        /// address different table sets.
        /// </summary>
        public string DbSchema => ColibriDbConnection.Schema;

        /// <summary>
        /// The returned set is an IQueryable, so callers can compose queries but cannot add or
        /// remove entities through it.
        /// </summary>
        public IQueryable<TEntity> GetSet<TEntity>() where TEntity : class
        {
            return Set<TEntity>();
        }

        public async Task<DboSchemaVersionInfo> GetSchemaVersionInfoAsync(CancellationToken ct = default)
        {
            // Database.Exists() runs synchronously and outside the try block below, so a
            // connection failure here throws to the caller instead of returning Undefined.
            if (!Database.Exists())
            {
                return DboSchemaVersionInfo.Undefined;
            }

            try
            {
                // Only these three status keys are fetched; adding a version key means adding it
                // both here and to the lookups below.
                var oids = new[]
                {
                    STATUS.SchemaVersion,
                    STATUS.StoredProceduresVersion,
                    StatusKey.DboSchemaVersionStatus
                };

                // retrieve only the three required statuses
                var statuses = await Status
                    .AsNoTracking()
                    .Where(s => oids.Contains(s.Oid))
                    .ToListAsync(ct);

                // find record by Oid
                var sv = statuses.FirstOrDefault(i => i.Oid == STATUS.SchemaVersion);
                // FirstOrDefault keeps the first match if a key appears more than once; the order
                // of duplicates is not fixed because the query has no OrderBy.
                var sp = statuses.FirstOrDefault(s => s.Oid == STATUS.StoredProceduresVersion);
                var dbv = statuses.FirstOrDefault(s => s.Oid == StatusKey.DboSchemaVersionStatus);
                
                // try to parse the StatusValue as an integer
                int? dboSchemaVersion = int.TryParse(sv?.StatusValue, out var n) ? n : null;
                int? procVersion = int.TryParse(sp?.StatusValue, out var l) ? l : null;
                // A missing row gives a null StatusValue, and int.TryParse fails on null or
                // non-numeric text, so each version becomes null rather than zero. For example, a
                // StatusValue of "42" yields 42, while "v42" or an absent row yields null.
                int? scriptVersionNumDb = int.TryParse(dbv?.StatusValue ?? "", out var m) ? m : null;

                
                // The three values are passed on even when some are null; the status table holding
                // only the schema version gives Create(n, null, null).
                return DboSchemaVersionInfo.Create(dboSchemaVersion, procVersion, scriptVersionNumDb);
            }
            catch (Exception ex)
            {
                // Any failure during the query or parsing, including cancellation through ct, is
                // swallowed and reported as Undefined, so callers cannot tell an unreachable table
                // from an unversioned database.
                return DboSchemaVersionInfo.Undefined;
            }
        }

        #region Boilerplate

        public bool ConfigurationAutoDetectChangesEnabled
        {
            get => Configuration.AutoDetectChangesEnabled;
            set => Configuration.AutoDetectChangesEnabled = value;
        }

        /// <summary>
        /// Samples stored in the database.
        /// </summary>
        public DbSet<Breakdown> Samples { get; set; } // Samples

        /// <summary>
        /// Dependent standards stored in the database.
        /// </summary>
        public DbSet<DependentStandard> DependentStandards { get; set; } // Dependent standards

        /// <summary>
        /// Master standards stored in the database.
        /// </summary>
        public DbSet<MasterStandard> MasterStandards { get; set; } // Master standards

        /// <summary>
        /// Standards stored in the database.
        /// </summary>
        public DbSet<Standard> Standards { get; set; } // Standards

        /// <summary>
        /// Substrates stored in the database.
        /// </summary>
        public DbSet<Substrate> Substrates { get; set; } // Substrates

        /// <summary>
        /// Whitebases stored in the database.
        /// </summary>
        public DbSet<Whitebase> Whitebases { get; set; } // Whitebases

        /// <summary>
        /// Limits stored in the database.
        /// </summary>
        public DbSet<Limit> Limits { get; set; } // Sample_Limits

        /// <summary>
        /// Measurements stored in the database.
        /// </summary>
        public DbSet<Measurement> Measurements { get; set; } // Sample_Spectrum

        /// <summary>
        /// SolidRecipes stored in the database.
        /// </summary>
        public DbSet<SolidRecipe> SolidRecipes { get; set; } // SolidRecipes

        /// <summary>
        /// MeasurementExts stored in the database.
        /// </summary>
        public DbSet<MeasurementExt> MeasurementExts { get; set; } // Sample_Spectrum_Ext

        /// <summary>
        /// Spectra stored in the database.
        /// </summary>
        public DbSet<Spectrum> Spectrum { get; set; } // Spectrum

        /// <summary>
        /// Spectrum conditions stored in the database.
        /// </summary>
        public DbSet<SpectrumCondition> SpectrumConditions { get; set; } // SpectrumConditions

        /// <summary>
        /// Ingredient calibrations stored in the database.
        /// </summary>
        public DbSet<IngredientCalibration> IngredientCalibration { get; set; } // IngredientCalibration

        /// <summary>
        /// Properties stored in the database.
        /// </summary>
        public DbSet<Property> Property { get; set; } // Property

        /// <summary>
        /// Properties enumeration values stored in the database.
        /// </summary>
        public DbSet<PropertyEnumeration> PropertyEnumeration { get; set; } // PropertyEnumeration

        /// <summary>
        /// Property types stored in the database.
        /// </summary>
        public DbSet<PropertyType> PropertyType { get; set; } // PropertyType
        
        /// <summary>
        /// Relation between property enumeration options and user groups are stored in the database.
        /// </summary>
        public DbSet<PropertyEnumerationUserGroup> PropertyEnumerationUserGroup { get; set; } // PropertyEnumerationUserGroup
        
        /// <summary>
        /// Brand_Samples stored in the database.
        /// </summary>
        public DbSet<Brand_Sample> Brand_Sample { get; set; } // Brand_Sample

        /// <summary>
        /// Brands stored in the database.
        /// </summary>
        public DbSet<Brand> Brands { get; set; } // Brand

        /// <summary>
        /// Artworks stored in the database.
        /// </summary>
        public DbSet<Artwork> Artworks { get; set; } // Artworks

        /// <summary>
        /// Artwork_Results stored in the database.
        /// </summary>
        public DbSet<Artwork_Result> Artwork_Result { get; set; } // Artwork_Result

        /// <summary>
        /// Artwork_Samples stored in the database.
        /// </summary>
        public DbSet<Artwork_Sample> Artwork_Sample { get; set; } // Artwork_Sample

        /// <summary>
        /// CanDatas stored in the database.
        /// </summary>
        public DbSet<CanData> CanDatas { get; set; } // CanData

        /// <summary>
        /// CanData_Binders stored in the database.
        /// </summary>
        public DbSet<CanData_Binder> CanData_Binder { get; set; } // CanData_Binder

        /// <summary>
        /// ChangeLogs stored in the database.
        /// </summary>
        public DbSet<ChangeLog> ChangeLogs { get; set; } // ChangeLog

        /// <summary>
        /// CNWSessions stored in the database.
        /// </summary>
        public DbSet<CNWSession> CNWSessions { get; set; } // CNWSession

        /// <summary>
        /// ColibriUsages stored in the database.
        /// </summary>
        public DbSet<ColibriUsage> ColibriUsages { get; set; } // ColibriUsage

        /// <summary>
        /// ColibriUsers stored in the database.
        /// </summary>
        public DbSet<ColibriUser> ColibriUsers { get; set; } // ColibriUser

        /// <summary>
        /// ColibriUserGroups stored in the database.
        /// </summary>
        public DbSet<ColibriUserGroup> ColibriUserGroups { get; set; } // ColibriUserGroup

        /// <summary>
        /// ColibriUserGroup_Roles stored in the database.
        /// </summary>
        public DbSet<ColibriUserGroup_Role> ColibriUserGroup_Role { get; set; } // ColibriUserGroup_Role

        /// <summary>
        /// ColibriUserGroup_Users stored in the database.
        /// </summary>
        public DbSet<ColibriUserGroup_User> ColibriUserGroup_User { get; set; } // ColibriUserGroup_User

        /// <summary>
        /// ColorantSets stored in the database.
        /// </summary>
        public DbSet<ColorantSet> ColorantSets { get; set; } // ColorantSet

        /// <summary>
        /// ColorantSet_ExpertGroups stored in the database.
        /// </summary>
        public DbSet<ColorantSet_ExpertGroup> ColorantSet_ExpertGroup { get; set; } // ColorantSet_ExpertGroup
        
        /// <summary>
        /// ColorantSet_Ingredients stored in the database.
        /// </summary>
        public DbSet<ColorantSet_Ingredient> ColorantSet_Ingredient { get; set; } // ColorantSet_Ingredient

        /// <summary>
        /// CounterIDs stored in the database.
        /// </summary>
        public DbSet<CounterID> CounterIDs { get; set; } // CounterID

        /// <summary>
        /// Designs stored in the database.
        /// </summary>
        public DbSet<Design> Designs { get; set; } // Design

        /// <summary>
        /// Design_Jobs stored in the database.
        /// </summary>
        public DbSet<Design_Job> Design_Job { get; set; } // Design_Job

        /// <summary>
        /// Design_Results stored in the database.
        /// </summary>
        public DbSet<Design_Result> Design_Result { get; set; } // Design_Result

        /// <summary>
        /// Design_Samples stored in the database.
        /// </summary>
        public DbSet<Design_Sample> Design_Sample { get; set; } // Design_Sample

        /// <summary>
        /// Dispensers stored in the database.
        /// </summary>
        public DbSet<Dispenser> Dispensers { get; set; } // Dispenser

        /// <summary>
        /// Dispenser_ColorantSets stored in the database.
        /// </summary>
        public DbSet<Dispenser_ColorantSet> Dispenser_ColorantSet { get; set; } // Dispenser_ColorantSet

        /// <summary>
        /// Dispenser_Ingredients stored in the database.
        /// </summary>
        public DbSet<Dispenser_Ingredient> Dispenser_Ingredient { get; set; } // Dispenser_Ingredient

        /// <summary>
        /// ExpertGroups stored in the database.
        /// </summary>
        public DbSet<ExpertGroup> ExpertGroups { get; set; } // ExpertGroup

        /// <summary>
        /// ExpertGroup_ExpertOptions stored in the database.
        /// </summary>
        public DbSet<ExpertGroup_ExpertOption> ExpertGroup_ExpertOption { get; set; } // ExpertGroup_ExpertOption

        /// <summary>
        /// ExpertKeys stored in the database.
        /// </summary>
        public DbSet<ExpertKey> ExpertKeys { get; set; } // ExpertKey

        /// <summary>
        /// ExpertOptions stored in the database.
        /// </summary>
        public DbSet<ExpertOption> ExpertOptions { get; set; } // ExpertOption

        /// <summary>
        /// ExpertOption_ExpertKeys stored in the database.
        /// </summary>
        public DbSet<ExpertOption_ExpertKey> ExpertOption_ExpertKey { get; set; } // ExpertOption_ExpertKey

        /// <summary>
        /// Feasibilities stored in the database.
        /// </summary>
        public DbSet<Feasibility> Feasibilities { get; set; } // Feasibility

        /// <summary>
        /// Folders stored in the database.
        /// </summary>
        public DbSet<Folder> Folders { get; set; }   // Folders

        /// <summary>
        /// Jobs stored in the database.
        /// </summary>
        public DbSet<JobBase> Jobs { get; set; }

        /// <summary>
        /// Abstract folders stored in the database.
        /// </summary>
        public DbSet<AbstractFolder> AbstractFolders { get; set; } // AbstractFolders

        /// <summary>
        /// Folder_CanDatas stored in the database.
        /// </summary>
        public DbSet<Folder_CanData> Folder_CanData { get; set; } // Folder_CanData

        /// <summary>
        /// FolderSamples stored in the database.
        /// </summary>
        public DbSet<FolderSample> FolderSample { get; set; } // Folder_Sample

        /// <summary>
        /// Folder_ReportSettings stored in the database.
        /// </summary>
        public DbSet<Folder_ReportSettings> Folder_ReportSettings { get; set; } // Folder_ReportSettings

        /// <summary>
        /// Images stored in the database.
        /// </summary>
        public DbSet<Image> Images { get; set; } // Image

        /// <summary>
        /// ImageRelations stored in the database.
        /// </summary>
        public DbSet<ImageRelation> ImageRelations { get; set; } // ImageRelation

        /// <summary>
        /// Industries stored in the database.
        /// </summary>
        public DbSet<Industry> Industries { get; set; } // Industry

        /// <summary>
        /// Industry_SubIndustries stored in the database.
        /// </summary>
        public DbSet<Industry_SubIndustry> Industry_SubIndustry { get; set; } // Industry_SubIndustry

        /// <summary>
        /// Ingredients stored in the database.
        /// </summary>
        public DbSet<Ingredient> Ingredients { get; set; } // Ingredient

        /// <summary>
        /// Ingredient_ExpertKeys stored in the database.
        /// </summary>
        public DbSet<Ingredient_ExpertKey> Ingredient_ExpertKey { get; set; } // Ingredient_ExpertKey

        /// <summary>
        /// Ingredient_UserGroup_Prices stored in the database.
        /// </summary>
        public DbSet<Ingredient_UserGroup_Price> Ingredient_UserGroup_Price { get; set; } // Ingredient_UserGroup_Price

        /// <summary>
        /// IngredientCompositions stored in the database.
        /// </summary>
        public DbSet<IngredientComposition> IngredientCompositions { get; set; } // IngredientComposition

        /// <summary>
        /// LDAPConfigs stored in the database.
        /// </summary>
        public DbSet<LdapConfig> LDAPConfigs { get; set; } // LDAPConfig

        /// <summary>
        /// MeasurementPoints stored in the database.
        /// </summary>
        public DbSet<Measurement_Point> Measurement_Point { get; set; } // Measurement_Point

        /// <summary>
        /// OpticalDatas stored in the database.
        /// </summary>
        public DbSet<OpticalData> OpticalDatas { get; set; } // OpticalData

        /// <summary>
        /// ProductionDatas stored in the database.
        /// </summary>
        public DbSet<ProductionData> ProductionDatas { get; set; } // ProductionData

        /// <summary>
        /// ReportSettings stored in the database.
        /// </summary>
        public DbSet<ReportSettings> ReportSettings { get; set; } // ReportSettings

        /// <summary>
        /// ReportSettingsRelations stored in the database.
        /// </summary>
        public DbSet<ReportSettingsRelation> ReportSettingsRelations { get; set; } // ReportSettingsRelation

        /// <summary>
        /// Results stored in the database.
        /// </summary>
        public DbSet<Result> Results { get; set; } // Result

        /// <summary>
        /// Roles stored in the database.
        /// </summary>
        public DbSet<Role> Roles { get; set; } // Role

        /// <summary>
        /// Role_Permissions stored in the database.
        /// </summary>
        public DbSet<Role_Permission> Role_Permission { get; set; } // Role_Permission

        /// <summary>
        /// SharedBlobs stored in the database.
        /// </summary>
        public DbSet<SharedBlob> SharedBlobs { get; set; } // SharedBlob

        /// <summary>
        /// Slots stored in the database.
        /// </summary>
        public DbSet<Slot> Slots { get; set; } // Slot

        /// <summary>
        /// Status stored in the database.
        /// </summary>
        public DbSet<Status> Status { get; set; } // Status

        /// <summary>
        /// SubIndustries stored in the database.
        /// </summary>
        public DbSet<SubIndustry> SubIndustries { get; set; } // SubIndustry

        /// <summary>
        /// SubIndustry_ColorantSets stored in the database.
        /// </summary>
        public DbSet<SubIndustry_ColorantSet> SubIndustry_ColorantSet { get; set; } // SubIndustry_ColorantSet

        /// <summary>
        /// Suppliers stored in the database.
        /// </summary>
        public DbSet<Supplier> Suppliers { get; set; } // Supplier

        /// <summary>
        /// Translations stored in the database.
        /// </summary>
        public DbSet<Translation> Translations { get; set; } // Translation
        
        /// <summary>
        /// PropertyEnumerationTranslations stored in the database.
        /// </summary>
        public DbSet<PropertyEnumerationTranslation> PropertyEnumerationTranslations { get; set; } // PropertyEnumerationTranslation

        /// <summary>
        /// UserGroup_Folders stored in the database.
        /// </summary>
        public DbSet<UserGroup_Folder> UserGroup_Folder { get; set; } // UserGroup_Folder

        /// <summary>
        /// Viscosities stored in the database.
        /// </summary>
        public DbSet<Viscosity> Viscosities { get; set; } // Viscosity
        
        /// <summary>
        /// AbstractSamples stored in the database.
        /// </summary>
        public DbSet<AbstractSample> AbstractSamples { get; set; } // Sample
        
        /// <summary>
        /// OverblackSpectra stored in the database.
        /// </summary>
        public DbSet<OverblackSpectrum> OverblackSpectra { get; set; } // OverblackSpectrum
        
        /// <summary>
        /// OverwhiteSpectra stored in the database.
        /// </summary>
        public DbSet<OverwhiteSpectrum> OverwhiteSpectra { get; set; } // OverwhiteSpectrum
        
        /// <summary>
        /// ProductTemplates stored in the database.
        /// </summary>
        public DbSet<ProductTemplate> ProductTemplates { get; set; } // ProductTemplates
        
        /// <summary>
        /// SequentialGroups stored in the database.
        /// </summary>
        public DbSet<SequentialGroup> SequentialGroups { get; set; } // SequentialGroups
        
        /// <summary>
        /// ColibriTasks stored in the database.
        /// </summary>
        public DbSet<ColibriTask> ColibriTasks { get; set; } // ColibriTask
        
        /// <summary>
        /// IngredientCombiLists stored in the database.
        /// </summary>
        public DbSet<IngredientCombiList> IngredientCombiLists { get; set; } // IngredientCombiList

        /// <summary>
        /// AniloxRollers come
        /// </summary>
        public DbSet<AniloxRoller> AniloxRollers { get; set; }

        /// <summary>
        /// ThickNessDefinition
        /// </summary>
        public DbSet<ThicknessDefinition> ThicknessDefinitions { get; set; }
        
        /// <summary>
        /// JobMeasurements follow
        /// </summary>
        public DbSet<JobMeasurement> JobMeasurements { get; set; }
        
        /// <summary>
        /// JobMeasurementDatas follow
        /// </summary>
        public DbSet<JobMeasurementData> JobMeasurementDatas { get; set; }
        
        /// <summary>
        /// JobMeasurementMetaDatas follow
        /// </summary>
        public DbSet<JobMeasurementMetaData> JobMeasurementMetaDatas { get; set; }
        /// <summary>
        /// ColorStandards follow
        /// </summary>
        public DbSet<ColorStandard> ColorStandards { get; set; }
        /// <summary>
        /// JobSequences follow
        /// </summary>
        public DbSet<AbstractJobSequence> JobSequences { get; set; }
        /// <summary>
        /// JobSequenceMetaData follow
        /// </summary>
        public DbSet<JobSequenceMetaData> JobSequenceMetaData { get; set; }
        /// <summary>
        /// JobTargetImages follow
        /// </summary>
        public DbSet<JobTargetImage> JobTargetImages { get; set; }

        /// <summary>
        /// Dbset MeasurementColors
        /// </summary>
        public DbSet<JobMeasurementEvaluation> MeasurementColors { get; set; }
        
        /// <summary>
        /// Dbset CustomAttributes
        /// </summary>
        public DbSet<CustomAttribute> CustomAttributes { get; set; }
        
        /// <summary>
        /// Dbset ColorQualities
        /// </summary>
        public DbSet<ColorQuality> ColorQuality { get; set; }

        /// <summary>
        /// Dbset ColorQualityReportTemplates
        /// </summary>
        public DbSet<ColorQualityReportTemplate> ColorQualityReportTemplates { get; set; }

        /// <summary>
        /// Dbset JobMeasurementRecipe.
        /// </summary>
        public DbSet<JobMeasurementRecipe> JobMeasurementRecipe { get; set; }
        
        /// <summary>
        /// Dbset JobRecipeIngredient.
        /// </summary>
        public DbSet<JobRecipeIngredient> JobRecipeIngredient { get; set; }
        #endregion

        /// <summary>
        /// Dbset CanSizeIngredientPrice.
        /// </summary>
        public DbSet<IngredientPrice> CanSizeIngredientPrices { get; set; } // CanSizeIngredientPrice.

        /// <summary>
        /// Dbset CanSize.
        /// </summary>
        public DbSet<CanPrice> CanSizes { get; set; } // CanSize.

        /// <summary>
        /// Dbset CollectionShadeLookup.
        /// </summary>
        public DbSet<CollectionShadeLookup> CollectionShadeLookups { get; set; } // CollectionShadeLookup.

        /// <summary>
        /// Dbset PriceRangeLookup.
        /// </summary>
        public DbSet<PriceRangeLookup> PriceRangeLookups { get; set; } // PriceRangeLookup.

        /// <summary>
        /// Dbset DealerMargin.
        /// </summary>
        public DbSet<DealerMargin> DealerMargins { get; set; } // DealerMargin.
        
        /// <summary>
        /// Dbset PriceGroup.
        /// </summary>
        public DbSet<PriceGroup> PriceGroups { get; set; } // PriceGroup.

        /// <summary>
        /// Dbset DataByColorantSet.
        /// </summary>
        public DbSet<DataByColorantSet> PricesByColorantSet { get; set; } // DataByColorantSet.

        /// <summary>
        /// Dbset PriceList.
        /// </summary>
        public DbSet<PriceList> PriceLists { get; set; } // PriceList.
        
        #region modelBuilder

        /// <summary>
        /// This returns a fresh builder with no schema or mappings applied; it is not the builder
        /// passed to OnModelCreating.
        /// </summary>
        public static DbModelBuilder GetBuilder()
        {
            return new DbModelBuilder();
        }
        
        /// <summary>
        /// Configure entity properties and its relations.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            #region Database Schema
            // The default schema and each ToTable call take the schema from the connection, so the
            // same model can serve any configured schema.
            modelBuilder.HasDefaultSchema(ColibriDbConnection.Schema);
            // With pluralising switched off, tables without an explicit ToTable take the entity
            // class name unchanged.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
            #endregion
            #region entitiesMap
            // These types are kept out of the model, so EF does not map them to tables even where
            // entities reference them.
            modelBuilder.Ignore<BlobSample>();
            modelBuilder.Ignore<Visibility>();
            modelBuilder.Ignore<FormulationParameters>();
            #endregion entitiesMap

            #region Configurations

            // Each mapping class receives the connection's schema for its ToTable call.
            modelBuilder.Configurations.Add(new BreakdownMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new MasterStandardMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DependentStandardMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new LimitMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new MeasurementMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SolidRecipeMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new MeasurementExtMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SpectrumMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SpectrumConditionsMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new IngredientCalibrationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyEnumerationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyEnumerationTranslationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyTypeMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyEnumerationUserGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PropertyTypeUserGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ArtworkMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Artwork_ResultMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Artwork_SampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new BrandMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Brand_SampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CanDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CanData_BinderMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ChangeLogMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CNWSessionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUsageMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUserMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUserGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUserGroup_RoleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUserGroup_UserMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriUserGroupLabelMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorantSetMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorantSet_ExpertGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorantSet_IngredientMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CounterIDMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DesignMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Design_JobMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Design_ResultMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Design_SampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DispenserMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Dispenser_ColorantSetMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Dispenser_IngredientMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ExpertGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ExpertGroup_ExpertOptionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ExpertKeyMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ExpertOptionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ExpertOption_ExpertKeyMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new FeasibilityMap(ColibriDbConnection.Schema));
            // The explicit type argument registers this map as the configuration for
            // AbstractFolder itself.
            modelBuilder.Configurations.Add<AbstractFolder>(new AbstractFolderMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new FolderMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new FolderSampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Folder_CanDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Folder_ReportSettingsMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ImageMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ImageRelationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new IndustryMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Industry_SubIndustryMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new IngredientMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Ingredient_ExpertKeyMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Ingredient_UserGroup_PriceMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new IngredientCompositionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new LDAPConfigMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Measurement_PointMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new OpticalDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ProductionDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ReportSettingsMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ReportSettingsRelationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ResultMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new RoleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Role_PermissionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SharedBlobMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SlotMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new StatusMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SubIndustryMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SubIndustry_ColorantSetMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new SupplierMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new TranslationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new UserGroup_FolderMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ViscosityMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new AbstractSampleMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new StandardMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new OverblackSpectrumMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new OverwhiteSpectrumMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobBaseMap(ColibriDbConnection.Schema));
            // These maps are named through the Mapping namespace, as written, instead of by their
            // bare names.
            modelBuilder.Configurations.Add(new Mapping.ProductTemplateMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Mapping.SequentialGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Mapping.ColibriCollectionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Mapping.ColibriCollectionProductTemplateMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Mapping.ColibriCollectionItemMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriTaskMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new RecipeCalculationTaskMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColibriTaskEventMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new RecipeCalcCompletedMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorQualityMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorQualityReportTemplateMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new AbstractJobLimitMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobLimitMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new TargetMeasurementJobLimitMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobConditionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobSettingsMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobEvaluationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new AbstractJobSequenceMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobSequenceMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobTargetMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobSequenceEvaluationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobSequenceMetaDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ColorStandardMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobSubstrateMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobMeasurementMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobMeasurementDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobMeasurementMetaDataMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobMeasurementRecipeMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobRecipeIngredientMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobTargetImageMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new JobMeasurementEvaluationMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CustomAttributeMap(ColibriDbConnection.Schema));
            
            modelBuilder.Configurations.Add(new PatchesChartMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PatchMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new IngredientCombiListMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new Mapping.Settings.SettingsMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new AniloxRollerMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new ThicknessDefinitionMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new LicenseMap(ColibriDbConnection.Schema));
            
            #region Price Calculation
            modelBuilder.Configurations.Add(new IngredientPriceMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CanPriceMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new CollectionShadeLookupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PriceRangeLookupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DealerMarginMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DealerMarginColibriUserGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PriceGroupMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new DataByColorantSetMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PriceListMap(ColibriDbConnection.Schema));
            modelBuilder.Configurations.Add(new PriceListColibriUserGroupMap(ColibriDbConnection.Schema));
            #endregion Price Calculation
            
            modelBuilder.Configurations.Add(new AbsorbencyDefinitionMap(ColibriDbConnection.Schema));
            #endregion Configurations
        }
        #endregion modelBuilder
    }
}
