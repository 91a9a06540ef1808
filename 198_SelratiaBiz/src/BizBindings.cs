/*
 * Wires the business layer into the dependency-injection container: Register maps domain
 * interfaces, and a few concrete classes, to the implementations the container builds when they
 * are requested. The bindings come in two blocks. The first holds entity factories, starting with
 * an open generic base factory. The second holds business services, login and pre-login state,
 * search services and calculation-server runners. Almost every entry passes LifeStyle.Singleton,
 * so consumers share one instance; the exceptions are the transient spectrum condition factory and
 * spectro client state keeper, and the job target image factory, which passes no lifestyle.
 * Constructor dependencies between the bound classes are left for the container to satisfy when
 * they are resolved.
 */
using Selratia.Biz.AppState;
using Selratia.Biz.AppState.CmdLine;
using Selratia.Biz.AppState.Connection;
using Selratia.Biz.AppState.Login;
using Selratia.Biz.AppState.PreLogin.Handlers;
using Selratia.Biz.AppState.PreLogin.Sequences;
using Selratia.Biz.AppState.SpectroServer;
using Selratia.Biz.CalcServices;
using Selratia.Biz.ColibriTaskBizServices;
using Selratia.Biz.ColibriTaskEventBizServices;
using Selratia.Biz.ColorQualityBizServices;
using Selratia.Biz.Colorimetry;
using Selratia.Biz.CustomPropertyBizServices;
using Selratia.Biz.DataBrowserBizServices;
using Selratia.Biz.DateAndTime;
using Selratia.Biz.Factories;
using Selratia.Biz.Factories.ColorantSetAggregate;
using Selratia.Biz.Factories.ColorQualityAggregate;
using Selratia.Biz.Factories.ColorQualityReportTemplateAggregate;
using Selratia.Biz.Factories.JobAggregate;
using Selratia.Biz.Factories.Persistence;
using Selratia.Biz.Factories.PriceCalculationAggregate;
using Selratia.Biz.Factories.Search;
using Selratia.Biz.Factories.SampleAggregate;
using Selratia.Biz.Factories.Settings;
using Selratia.Biz.Factories.SystemManagement;
using Selratia.Biz.Factories.TintingAggregate;
using Selratia.Biz.Factories.UserAggregate;
using Selratia.Biz.IngredientCombiListBizServices;
using Selratia.Biz.ProductTemplateBizServices;
using Selratia.Biz.ResultBizServices;
using Selratia.Biz.SampleBizServices;
using Selratia.Biz.SearchBizServices;
using Selratia.Biz.SpectrumConditionBizServices;
using Selratia.Biz.StatusBizServices;
using Selratia.Biz.ThicknessDefinitionBizServices;
using Selratia.Biz.UserBizServices;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Root;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz
{
    /// <summary>
    /// Binding module built on ColibriDiBindings. Its only behaviour is the overridden Register,
    /// and it holds no fields, so all of its effect lands in the container handed to that method.
    /// </summary>
    public class BizBindings: ColibriDiBindings
    {
        /// <summary>
        /// Adds every binding in one pass over diContainer. The first call binds the open generic
        /// IEntityFactoryBase&lt;&gt; to EntityFactoryBase&lt;&gt;, so a request for
        /// IEntityFactoryBase&lt;T&gt; with any type argument T is answered by
        /// EntityFactoryBase&lt;T&gt;, and no per-type entry is needed. The named factory
        /// interfaces after it are each bound to a specific class. Avoid adding a second binding
        /// for an interface already listed here, since the outcome of a duplicate depends on the
        /// container rather than on this method.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
			//universal 1
			diContainer.Register(typeof(IEntityFactoryBase<>), 
				typeof(EntityFactoryBase<>),
				LifeStyle.Singleton);

			// From here each entity factory is a singleton, so one instance serves every consumer
			// for the container's lifetime. A factory class therefore must keep no per-creation
			// data in its fields, or values from one creation would carry over into the next
			// caller's objects.
			diContainer.Register<
				IRecipeSequenceFactory,
				RecipeSequenceFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IReportSettingsFactory,
				ReportSettingsFactory>(LifeStyle.Singleton);

			// This registration and the two after it name their types with namespace prefixes
			// (Domain.Interfaces.Factory, Factories.Settings, Factories.ColorQualityAggregate).
			// The prefix pins the exact types among the many namespaces imported above, so
			// shortening the names could resolve to, or clash with, a same-named type from another
			// import.
			diContainer.Register<
				Domain.Interfaces.Factory.IReportSettingsRelationFactory,
				Factories.Settings.ReportSettingsRelationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				Domain.Interfaces.Factory.ICustomAttributeFactory,
				Factories.ColorQualityAggregate.CustomAttributeFactory>(LifeStyle.Singleton);

			diContainer.Register<
				Domain.Interfaces.Factory.IJobLimitExtensionFactory,
				Factories.ColorQualityAggregate.JobLimitExtensionFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColormatchTemplateDataFactory,
				ColormatchTemplateDataFactory>(LifeStyle.Singleton);

			diContainer.Register<
				INonCheckingResultFactory,
				NonCheckingResultFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertSystemParametersFactory,
                ExpertSystemParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombinatoricsParametersFactory,
                CombinatoricsParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IFormulationParametersFactory,
                FormulationParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamsLightFactory,
                CombiParamsLightFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICalculationParametersFactory,
                CalculationParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamAttachedIngredientFactory,
                CombiParamAttachedIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamConstraintFactory,
                CombiParamConstraintFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamLeftoverFactory,
                CombiParamLeftoverFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamLeftoverIngredientFactory,
                CombiParamLeftoverIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertApplicationFactory,
                ExpertApplicationFactory>(LifeStyle.Singleton);

            // IExpertSystemParameterFactory is a separate interface from the plural
            // IExpertSystemParametersFactory bound earlier. Each resolves only to its own class,
            // so a consumer of one never receives the other.
            diContainer.Register<
                IExpertSystemParameterFactory,
                ExpertSystemParameterFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IFlagsFactory,
                FlagsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ILeftoverTemplateFactory,
                LeftoverTemplateFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIngredientCombiListDataFactory,
                IngredientCombiListDataFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISortWeightFactory,
                SortWeightFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISubTemplateFactory,
                SubTemplateFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISubstrateAbsorbencyParametersFactory,
                SubstrateAbsorbencyParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IInkCalibratedSubstrateParametersFactory,
                InkCalibratedSubstrateParametersFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISumLimitsFactory,
                SumLimitsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IColormatchTemplateFactory,
                ColormatchTemplateFactory>(LifeStyle.Singleton);

			// This is the only factory in the block registered as Transient. The container builds
			// a fresh SpectrumConditionFactory for each resolution instead of sharing one, so data
			// in its fields stays with the consumer that received it. The
			// Factories.SampleAggregate prefix selects that namespace's class explicitly.
			diContainer.Register<
				ISpectrumConditionFactory,
				Factories.SampleAggregate.SpectrumConditionFactory>(LifeStyle.Transient);

			diContainer.Register<
				IPropertyTypeFactory,
				PropertyTypeFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPropertyFactory,
				PropertyFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPropertyEnumerationFactory,
				PropertyEnumerationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPropertyEnumerationUserGroupFactory,
				PropertyEnumerationUserGroupFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ITranslationFactory,
				TranslationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPropertyEnumerationTranslationFactory,
				PropertyEnumerationTranslationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IAniloxRollerFactory,
				AniloxRollerFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColorantSetFactory,
				ColorantSetFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertGroupFactory,
                ExpertGroupFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertOptionFactory,
                ExpertOptionFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertKeyFactory,
                ExpertKeyFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIngredientExpertKeyFactory,
                IngredientExpertKeyFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IBrandFactory,
				BrandFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IDeltaSpotColorToneValueBreakdownLevelLimitFactory,
                DeltaSpotColorToneValueBreakdownLevelLimitFactory>(LifeStyle.Singleton);

		    diContainer.Register<
                IToneSpreadBreakdownLevelLimitFactory,
                ToneSpreadBreakdownLevelLimitFactory>(LifeStyle.Singleton);

		    diContainer.Register<
                ISpotColorToneValueIncreaseBreakdownLevelLimitFactory,
                SpotColorToneValueIncreaseBreakdownLevelLimitFactory>(LifeStyle.Singleton);

		    // IDotGainBreakdownLevelLimitFactory is bound to
		    // ToneValueIncreaseBreakdownLevelLimitFactory, whose name differs from the
		    // interface's. Code asking for the dot gain factory gets an instance of that class, so
		    // changes to ToneValueIncreaseBreakdownLevelLimitFactory reach every consumer of this
		    // interface.
		    diContainer.Register<
                IDotGainBreakdownLevelLimitFactory,
                ToneValueIncreaseBreakdownLevelLimitFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IWhitebaseFactory,
				WhitebaseFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IStandardFactory,
				StandardFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDependentStandardFactory,
				DependentStandardFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IMasterStandardFactory,
				MasterStandardFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IIfrxImporterMeasurementFactory,
				IfrxImporterMeasurementFactory>(LifeStyle.Singleton);

			diContainer.Register<
				INewMeasurementFactory,
				NewMeasurementFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IMeasurementExtFactory,
				MeasurementExtFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IAbstractSpectrumFactory,
				AbstractSpectrumFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IOverwhiteSpectrumFactory,
				OverwhiteSpectrumFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IOverblackSpectrumFactory,
				OverblackSpectrumFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ISlotFactory,
				SlotFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ISampleFactory,
				SampleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IAbstractSampleFactory,
				AbstractSampleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ILimitBlobFactory,
				LimitBlobFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ILimitFactory,
				LimitFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IBreakdownFactory,
				BreakdownFactory>(LifeStyle.Singleton);

            diContainer.Register<
				ISearchResultFactory,
				SearchResultFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISubstrateFactory,
                SubstrateFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISolidRecipeFactory,
                SolidRecipeFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IIngredientFactory,
				IngredientFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IViscosityFactory,
				ViscosityFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IOpticalDataFactory,
				OpticalDataFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ISettingsFactory,
				SettingsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IGroupSettingsFactory,
                GroupSettingsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICxF3ExportSettingsFactory,
                CxF3ExportSettingsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISearchSettingsFactory,
                SearchSettingsFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamIngredientFactory,
                CombiParamIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICombiParamIngredientGroupFactory,
                CombiParamIngredientGroupFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IAttachedIngredientFactory,
                AttachedIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
				ICanDataFactory,
				CanDataFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICanDataBinderFactory,
                CanDataBinderFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriUserFactory,
				ColibriUserFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriUserGroupFactory,
				ColibriUserGroupFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPriceListFactory,
				PriceListFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ICanPriceFactory,
				CanPriceFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IIngredientPriceFactory,
				IngredientPriceFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IPriceGroupFactory,
				PriceGroupFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IDataByColorantSetFactory,
                DataByColorantSetFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDealerMarginFactory,
				DealerMarginFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ICollectionShadeLookupFactory,
                CollectionShadeLookupFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IPriceRangeLookupFactory,
                PriceRangeLookupFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IRoleFactory,
				RoleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobMeasurementDataFactory,
				JobMeasurementDataFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobMeasurementFactory,
				JobMeasurementFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataSingleMultiFactory,
				JobSequenceMetaDataSingleMultiFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataIndustrialFactory,
				JobSequenceMetaDataIndustrialFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataPrintFactory,
				JobSequenceMetaDataPrintFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataFactory,
				JobSequenceMetaDataFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceFactory,
				JobSequenceFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobTargetFactory,
				JobTargetFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSubstrateFactory,
				JobSubstrateFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColorStandardFactory,
				ColorStandardFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColorQualityFactory,
				ColorQualityFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColorQualityReportTemplateFactory,
				ColorQualityReportTemplateFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColorQualityReportTemplateLayoutPageFactory,
				ColorQualityReportTemplateLayoutPageFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSettingsFactory,
				JobSettingsFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobLayoutSettingsFactory,
				JobLayoutSettingsFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobAttributeConfigurationFactory,
				JobAttributeConfigurationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobMeasurementEvaluationFactory,
				JobMeasurementEvaluationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ITargetMeasurementJobLimitFactory,
				TargetMeasurementJobLimitFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobLimitFactory,
				JobLimitFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobSequenceEvaluationFactory,
				JobSequenceEvaluationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobConditionFactory,
				JobConditionFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobLimitValueFactory,
				JobLimitValueFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobLimitTemplateFactory,
				JobLimitTemplateFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobLimitValueTemplateFactory,
				JobLimitValueTemplateFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobEvaluationFactory,
				JobEvaluationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IJobMeasurementMetaDataFactory,
				JobMeasurementMetaDataFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IJobMeasurementMetaDataCmykPrintFactory,
                JobMeasurementMetaDataCmykPrintFactory>(LifeStyle.Singleton);

            // Unlike its neighbours, this call passes no LifeStyle, so JobTargetImageFactory takes
            // whatever default this overload applies. Adding LifeStyle.Singleton or
            // LifeStyle.Transient here would change whether consumers share one instance.
            diContainer.Register<
				IJobTargetImageFactory,
				JobTargetImageFactory>();

			diContainer.Register<
				IColorQualityDataContextFactory,
				ColorQualityDataContextFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IJobRecipeIngredientFactory,
                JobRecipeIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IJobMeasurementRecipeFactory,
                JobMeasurementRecipeFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IAbstractJobSequenceFactory,
                AbstractJobSequenceFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriUsageFactory,
				ColibriUsageFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IThicknessDefinitionFactory,
				ThicknessDefinitionFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriDbConnectionFactory,
				ColibriDbConnectionFactory>(LifeStyle.Singleton);

			// SpectralCurveFactory is named through its Factories prefix. This ties the binding to
			// the class in Selratia.Biz.Factories even if another imported namespace holds a type
			// of the same name.
			diContainer.Register<
				ISpectralCurveFactory,
				Factories.SpectralCurveFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IAbsorbencyDefinitionFactory,
				AbsorbencyDefinitionFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriWarningFactory,
				ColibriWarningFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriCollectionItemFactory,
				ColibriCollectionItemFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeCalculationTaskFactory,
				RecipeCalculationTaskFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IIngredientCombiListFactory,
				IngredientCombiListFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IMeasurementFactory,
				MeasurementFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IFolderFactory,
				FolderFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IUserGroupFolderFactory,
				UserGroupFolderFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IResultFactory,
				ResultFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedFactory,
				RecipeCalcCompletedFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedInfoFactory,
				RecipeCalcCompletedInfoFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriCollectionFactory,
				ColibriCollectionFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IArtworkResultFactory,
				ArtworkResultFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IArtworkSampleFactory,
				ArtworkSampleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IArtworkFactory,
				ArtworkFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDesignFactory,
				DesignFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IImageFactory,
				ImageFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IBrandSampleFactory,
				BrandSampleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDesignJobFactory,
				DesignJobFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDesignResultFactory,
				DesignResultFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IDesignSampleFactory,
				DesignSampleFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IImageRelationFactory,
				ImageRelationFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IMeasurementPointFactory,
				MeasurementPointFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IColorantSetExpertGroupFactory,
                ColorantSetExpertGroupFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IColorantSetIngredientFactory,
                ColorantSetIngredientFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertGroupExpertOptionFactory,
                ExpertGroupExpertOptionFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IExpertOptionExpertKeyFactory,
                ExpertOptionExpertKeyFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIndustrySubIndustryFactory,
                IndustrySubIndustryFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIngredientUserGroupPriceFactory,
                IngredientUserGroupPriceFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIngredientCalibrationFactory,
                IngredientCalibrationFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIngredientCompositionFactory,
                IngredientCompositionFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISubIndustryColorantSetFactory,
                SubIndustryColorantSetFactory>(LifeStyle.Singleton);

            diContainer.Register<
                ISubIndustryFactory,
                SubIndustryFactory>(LifeStyle.Singleton);

            diContainer.Register<
                IIndustryFactory,
                IndustryFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IProductTemplateFactory,
				ProductTemplateFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IProductTemplateDataFactory,
				ProductTemplateDataFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ILabRangeFactory,
				LabRangeFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IStatusFactory,
				StatusFactory>(LifeStyle.Singleton);

			diContainer.Register<
				ISequentialGroupFactory,
				SequentialGroupFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IAdGroupFactory,
				AdGroupFactory>(LifeStyle.Singleton);

			diContainer.Register<
				IUnitsFactory,
				UnitsFactory>(LifeStyle.Singleton);

            //universal 2
            diContainer.Register<
                IProductTemplateBizService,
                ProductTemplateBizService>(LifeStyle.Singleton);

            // The service block begins here. ProductTemplateBizService and ProductTemplateService
            // sit behind different interfaces, and both are singletons, so any state either keeps
            // is shared by all callers for the container's life.
            diContainer.Register<
                IProductTemplateService,
                ProductTemplateService>(LifeStyle.Singleton);

			// LocalRecipeCalculationTaskLoadSaveService is bound here under its own interface and
			// again under IRecipeCalculationTaskLoadSaveService further down. Whether the two
			// interfaces share one object depends on how the container handles one class
			// registered as a singleton twice.
			diContainer.Register<
				ILocalRecipeCalculationTaskLoadSaveService,
				LocalRecipeCalculationTaskLoadSaveService>(LifeStyle.Singleton);

            // The remote load/save variant is bound only to its own interface, so only code that
            // asks for IRemoteRecipeCalculationTaskLoadSaveService receives it.
            diContainer.Register<
                IRemoteRecipeCalculationTaskLoadSaveService,
                RemoteRecipeCalculationTaskLoadSaveService>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriTaskEventService,
				ColibriTaskEventService>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedService,
				RecipeCalcCompletedService>(LifeStyle.Singleton);

			// CalculationParametersService is named with its full namespace,
			// Selratia.Biz.CalculationParametersBizServices, which has no using directive above.
			// The prefix is what makes the type reachable here.
			diContainer.Register<
				ICalculationParametersService,
				Selratia.Biz.CalculationParametersBizServices.CalculationParametersService>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeCalcService,
				RecipeCalcService>(LifeStyle.Singleton);

			// RecipeCalcBizService is reached through the Biz.RecipeCalc prefix, another namespace
			// with no using directive above, and IRecipeCalcBizService resolves to that class.
			diContainer.Register<
				IRecipeCalcBizService,
				Biz.RecipeCalc.RecipeCalcBizService>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeBizService,
				RecipeBizService>(LifeStyle.Singleton);

			// IColibriStatusPoco is bound as a singleton like the services around it, so all
			// consumers receive the same instance.
			diContainer.Register<
				IColibriStatusPoco,
				ColibriStatusPoco>(LifeStyle.Singleton);

			diContainer.Register<
				IThicknessDefinitionService,
				ThicknessDefinitionService>(LifeStyle.Singleton);

			// Time is obtained through IDateTimeService rather than DateTimeService directly. A
			// different implementation can be bound on this line without touching any consumer.
			diContainer.Register<
				IDateTimeService,
				DateTimeService>(LifeStyle.Singleton);

			diContainer.Register<
				ICustomPropertyBizService,
				CustomPropertyBizService>(LifeStyle.Singleton);

			diContainer.Register<
				ICustomPropertyEnumBizService,
				CustomPropertyEnumBizService>(LifeStyle.Singleton);

			diContainer.Register<
				IBatchRecipeCalcCreator,
				BatchRecipeCalcCreator>(LifeStyle.Singleton);

			diContainer.Register<
				ICombiRecipeCalcCreator,
				CombiRecipeCalcCreator>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipeSuggestionBizService,
				RecipeSuggestionBizService>(LifeStyle.Singleton);

			diContainer.Register<
				IIngredientCombiListService,
				IngredientCombiListService>(LifeStyle.Singleton);

			diContainer.Register<
				IDataBrowserBizService,
				DataBrowserBizService>(LifeStyle.Singleton);

			// IClassicUserSettings and IClassicBrowserSettings resolve to the
			// EmptyClassic…ForBinding classes named here. Any consumer resolving either interface
			// from this container gets those classes.
			diContainer.Register<
				IClassicUserSettings,
				EmptyClassicUserSettingsForBinding>(LifeStyle.Singleton);

            diContainer.Register<
                IClassicBrowserSettings,
                EmptyClassicBrowserSettingsForBinding>(LifeStyle.Singleton);

			diContainer.Register<
				IExposedPredictionBizService,
				ExposedPredictionBizService>(LifeStyle.Singleton);

			diContainer.Register<
				IExposedPredictionService,
				ExposedPredictionService>(LifeStyle.Singleton);

            // The general load/save interface resolves to the local implementation, not
            // RemoteRecipeCalculationTaskLoadSaveService. Callers that depend on
            // IRecipeCalculationTaskLoadSaveService get local behaviour unless this mapping
            // changes.
            diContainer.Register<
                IRecipeCalculationTaskLoadSaveService,
                LocalRecipeCalculationTaskLoadSaveService>(LifeStyle.Singleton);

            // Login state, the HTTP principal provider and the login state controller are all
            // singletons. Every consumer of ILoginState therefore sees the same state object for
            // the container's life.
            diContainer.Register<
                ILoginState,
                LoginState>(LifeStyle.Singleton);

            diContainer.Register<
                IHttpPrincipalProvider,
                HttpPrincipalProvider>(LifeStyle.Singleton);

            diContainer.Register<
                ILoginStateController,
                LoginStateController>(LifeStyle.Singleton);

            // PreLoginSequence is registered twice: as the IPreLoginHandler implementation and, on
            // the next registration, under its own type. This lets it be requested either way.
            // Whether both requests return the same object depends on how the container treats a
            // singleton class bound under two service types.
            diContainer.Register<
                IPreLoginHandler,
                PreLoginSequence>(LifeStyle.Singleton);

            diContainer.Register<PreLoginSequence>(LifeStyle.Singleton);

            // Here the pre-login handlers are registered only by their concrete types, so a
            // consumer must ask for the class itself. The exception among them is
            // ConnectionCheckPreLoginHandler, which is reachable only through
            // IConnectionCheckPreLoginHandler.
            diContainer.Register<CommandLinePreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<DbConfigFilePreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<LicensePreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<SbConnectionPreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<SqlConnectionConfigFilePreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<IConnectionCheckPreLoginHandler, ConnectionCheckPreLoginHandler>(LifeStyle.Singleton);
            diContainer.Register<WebApiConnectionConfigFilePreLoginHandler>(LifeStyle.Singleton);

            // The container does not construct this controller. The delegate hands back whatever
            // the static CmdLineArgsController.Instance returns, so ICmdLineArgsController
            // consumers get that object rather than one the container builds.
            diContainer.Register<ICmdLineArgsController>(LifeStyle.Singleton, () => CmdLineArgsController.Instance);

            diContainer.Register<IDbConnectionController, DbConnectionController>(LifeStyle.Singleton);

            diContainer.Register<
                ILoginControllerFactory,
                LoginControllerFactory>(LifeStyle.Singleton);				

			diContainer.Register<
				ISearchService,
				SearchService>(LifeStyle.Singleton);

			diContainer.Register<
				ISpecificStandardAdvancedSearchBizService,
				SpecificStandardAdvancedSearchBizService>(LifeStyle.Singleton);

			diContainer.Register<
				ISpecificSubstrateAdvancedSearchBizService,
				SpecificSubstrateAdvancedSearchBizService>(LifeStyle.Singleton);

			diContainer.Register<
				ISpecificBrandAdvancedSearchBizService,
				SpecificBrandAdvancedSearchBizService>(LifeStyle.Singleton);

			diContainer.Register<
				ISpecificColorQualityAdvancedSearchBizService,
				SpecificColorQualityAdvancedSearchBizService>(LifeStyle.Singleton);

			// SpecificCommonAdvancedSearchBizService has no interface binding and is registered by
			// its own type. Unlike the specific search services around it, it is resolved by
			// asking for the class directly.
			diContainer.Register<
				SpecificCommonAdvancedSearchBizService> (LifeStyle.Singleton);

			diContainer.Register<
				ISearchBizService,
				SearchBizService>(LifeStyle.Singleton);

            // Code that asks for ISearchPostProcessingService receives
            // SelratiaSearchPostProcessingService, shared as a singleton.
            diContainer.Register<
                ISearchPostProcessingService,
                SelratiaSearchPostProcessingService>(LifeStyle.Singleton);

            // Among the calculation server classes, only CalculationServerNodeRunner is bound to
            // an interface, ICalculationServerNodeRunner. The keepers and the sub-process and
            // in-process runner variants are registered by concrete type alone, so code needing a
            // specific variant must request that class.
            diContainer.Register<CalculationServerNodeRunnerKeeper>(
                LifeStyle.Singleton);

            diContainer.Register
                <ICalculationServerNodeRunner,
                    CalculationServerNodeRunner>(LifeStyle.Singleton);

            // The sub-process and in-process variants each come as a keeper and runner pair. All
            // of them are singletons, so each of these classes is shared by everything that
            // resolves it.
            diContainer.Register<SubProcessCalculationServerNodeRunnerKeeper>(
                LifeStyle.Singleton);

            diContainer.Register<SubProcessCalculationServerNodeRunner>(
                LifeStyle.Singleton);

            diContainer.Register<InProcessCalculationServerNodeRunnerKeeper>(
                LifeStyle.Singleton);

            diContainer.Register<InProcessCalculationServerNodeRunner>(
                LifeStyle.Singleton);

            // Sample, standard and calibration sample services are bound to separate interfaces
            // and classes, each shared as a singleton.
            diContainer.Register
                <ISampleService, SampleService>(LifeStyle.Singleton);

            diContainer.Register
                <IStandardService, StandardService>(LifeStyle.Singleton);

            diContainer.Register
                <ICalibrationSampleService,
                    CalibrationSampleService>(LifeStyle.Singleton);

			// The helper is a singleton, while the spectrum condition factory above is transient.
			// If the helper takes that factory through its constructor, it holds the one factory
			// it received for its whole lifetime.
			diContainer.Register<
				ISpectrumConditionHelper,
				SpectrumConditionHelper>(LifeStyle.Singleton);

			diContainer.Register<
				IRecipePathBuilderPoco,
				RecipePathBuilderPoco>(LifeStyle.Singleton);

			diContainer.Register<
				IBusinessLayerHelper,
				BusinessLayerHelper>(LifeStyle.Singleton);

			diContainer.Register<
				IColibriUsageRepositoryBizService,
				ColibriUsageRepositoryBizService>(LifeStyle.Singleton);

			diContainer.Register<
				IWebPlatformSpectroClientState,
				WebPlatformSpectroClientState>(LifeStyle.Singleton);

		    diContainer.Register<
		        IColorQualityLabRefresher,
		        ColorQualityLabRefresher>(LifeStyle.Singleton);

            // Session ids come from SelratiaSessionIdProvider behind IColibriSessionIdProvider. As
            // a singleton, it is the same provider for every consumer.
            diContainer.Register<
                IColibriSessionIdProvider,
                SelratiaSessionIdProvider>(LifeStyle.Singleton);

            // The keeper is transient and registered by concrete type, while
            // IWebPlatformSpectroClientState above is a singleton. Each resolution therefore
            // yields a new keeper, but any keeper that receives the client state from the
            // container gets the shared one.
            diContainer.Register<
                WebPlatformSpectroClientStateKeeper>(LifeStyle.Transient);

		    // The last binding is a singleton like most others, so one calculator serves every
		    // caller. Its class must keep no per-calculation data between calls, or results would
		    // depend on earlier requests.
		    diContainer.Register<
		        ILibraryRecipeColorInconstancyCalculator,
		        LibraryRecipeColorInconstancyCalculator>(LifeStyle.Singleton);
        }
    }
}
