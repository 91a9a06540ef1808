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
using Selratia.Biz.ColorQualityAggregate;
using Selratia.Biz.ColorQualityBizServices;
using Selratia.Biz.ColorQualityReportTemplateAggregate;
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
using Selratia.Biz.PriceCalculationBizServices;
using Selratia.Biz.ProductTemplateBizServices;
using Selratia.Biz.ResultBizServices;
using Selratia.Biz.SampleBizServices;
using Selratia.Biz.SearchBizServices;
using Selratia.Biz.SpectrumConditionBizServices;
using Selratia.Biz.StatusBizServices;
using Selratia.Biz.StatusBizServices.StateChangeHandlers;
using Selratia.Biz.ThicknessDefinitionBizServices;
using Selratia.Biz.UserBizServices;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Root;
using Selratia.Domain.Leftover;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz
{
    /// <summary>
    /// Supplies the business layer's bindings to the dependency injection container. Nearly every
    /// binding is a singleton, so one instance serves every consumer for the container's lifetime
    /// and any state it keeps is shared by all of them.
    /// </summary>
    public class BizBindings: ColibriDiBindings
    {
        /// <summary>
        /// Only maps service types to implementations; nothing is built here. An implementation
        /// whose dependencies are missing surfaces when it is first resolved, not when this method
        /// runs.
        /// </summary>
        public override void Register(IContainer diContainer)
        {
			//universal 1
			diContainer.Register(typeof(IEntityFactoryBase<>), 
				typeof(EntityFactoryBase<>),
				DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeSequenceFactory,
				RecipeSequenceFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IReportSettingsFactory,
				ReportSettingsFactory>(DiLifeStyles.Singleton);

			// Fully qualified type names fix the namespace each side comes from, so the same
			// simple name in another imported namespace cannot be picked by mistake.
			diContainer.Register<
				Domain.Interfaces.Factory.IReportSettingsRelationFactory,
				Factories.Settings.ReportSettingsRelationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				Domain.Interfaces.Factory.ICustomAttributeFactory,
				Factories.ColorQualityAggregate.CustomAttributeFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				Domain.Interfaces.Factory.IJobLimitExtensionFactory,
				Factories.ColorQualityAggregate.JobLimitExtensionFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColormatchTemplateDataFactory,
				ColormatchTemplateDataFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				INonCheckingResultFactory,
				NonCheckingResultFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertSystemParametersFactory,
                ExpertSystemParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombinatoricsParametersFactory,
                CombinatoricsParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IFormulationParametersFactory,
                FormulationParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamsLightFactory,
                CombiParamsLightFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICalculationParametersFactory,
                CalculationParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamAttachedIngredientFactory,
                CombiParamAttachedIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamConstraintFactory,
                CombiParamConstraintFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamLeftoverFactory,
                CombiParamLeftoverFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamLeftoverIngredientFactory,
                CombiParamLeftoverIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertApplicationFactory,
                ExpertApplicationFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertSystemParameterFactory,
                ExpertSystemParameterFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IFlagsFactory,
                FlagsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ILeftoverTemplateFactory,
                LeftoverTemplateFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIngredientCombiListDataFactory,
                IngredientCombiListDataFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISortWeightFactory,
                SortWeightFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISubTemplateFactory,
                SubTemplateFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISubstrateAbsorbencyParametersFactory,
                SubstrateAbsorbencyParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IInkCalibratedSubstrateParametersFactory,
                InkCalibratedSubstrateParametersFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISumLimitsFactory,
                SumLimitsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IColormatchTemplateFactory,
                ColormatchTemplateFactory>(DiLifeStyles.Singleton);

			// Transient, unlike the other factories: each resolution creates a new instance, so no
			// state is carried between consumers.
			diContainer.Register<
				ISpectrumConditionFactory,
				Factories.SampleAggregate.SpectrumConditionFactory>(DiLifeStyles.Transient);

			diContainer.Register<
				IPropertyTypeFactory,
				PropertyTypeFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPropertyFactory,
				PropertyFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPropertyEnumerationFactory,
				PropertyEnumerationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPropertyEnumerationUserGroupFactory,
				PropertyEnumerationUserGroupFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ITranslationFactory,
				TranslationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPropertyEnumerationTranslationFactory,
				PropertyEnumerationTranslationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IAniloxRollerFactory,
				AniloxRollerFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColorantSetFactory,
				ColorantSetFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertGroupFactory,
                ExpertGroupFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertOptionFactory,
                ExpertOptionFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertKeyFactory,
                ExpertKeyFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIngredientExpertKeyFactory,
                IngredientExpertKeyFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IBrandFactory,
				BrandFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IDeltaSpotColorToneValueBreakdownLevelLimitFactory,
                DeltaSpotColorToneValueBreakdownLevelLimitFactory>(DiLifeStyles.Singleton);

		    diContainer.Register<
                IToneSpreadBreakdownLevelLimitFactory,
                ToneSpreadBreakdownLevelLimitFactory>(DiLifeStyles.Singleton);

		    diContainer.Register<
                ISpotColorToneValueIncreaseBreakdownLevelLimitFactory,
                SpotColorToneValueIncreaseBreakdownLevelLimitFactory>(DiLifeStyles.Singleton);

		    // The dot-gain interface is served by the tone value increase class. Anything that
		    // resolves the dot-gain factory gets that implementation.
		    diContainer.Register<
                IDotGainBreakdownLevelLimitFactory,
                ToneValueIncreaseBreakdownLevelLimitFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IWhitebaseFactory,
				WhitebaseFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IStandardFactory,
				StandardFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDependentStandardFactory,
				DependentStandardFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IMasterStandardFactory,
				MasterStandardFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IIfrxImporterMeasurementFactory,
				IfrxImporterMeasurementFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				INewMeasurementFactory,
				NewMeasurementFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IMeasurementExtFactory,
				MeasurementExtFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IAbstractSpectrumFactory,
				AbstractSpectrumFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IOverwhiteSpectrumFactory,
				OverwhiteSpectrumFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IOverblackSpectrumFactory,
				OverblackSpectrumFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISlotFactory,
				SlotFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISampleFactory,
				SampleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IAbstractSampleFactory,
				AbstractSampleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ILimitBlobFactory,
				LimitBlobFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ILimitFactory,
				LimitFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IBreakdownFactory,
				BreakdownFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
				ISearchResultFactory,
				SearchResultFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISubstrateFactory,
                SubstrateFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISolidRecipeFactory,
                SolidRecipeFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IIngredientFactory,
				IngredientFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IViscosityFactory,
				ViscosityFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IOpticalDataFactory,
				OpticalDataFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISettingsFactory,
				SettingsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IGroupSettingsFactory,
                GroupSettingsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICxF3ExportSettingsFactory,
                CxF3ExportSettingsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISearchSettingsFactory,
                SearchSettingsFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamIngredientFactory,
                CombiParamIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICombiParamIngredientGroupFactory,
                CombiParamIngredientGroupFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IAttachedIngredientFactory,
                AttachedIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
				ICanDataFactory,
				CanDataFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICanDataBinderFactory,
                CanDataBinderFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriUserFactory,
				ColibriUserFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriUserGroupFactory,
				ColibriUserGroupFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPriceListFactory,
				PriceListFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ICanPriceFactory,
				CanPriceFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IIngredientPriceFactory,
				IngredientPriceFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IPriceGroupFactory,
				PriceGroupFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IDataByColorantSetFactory,
                DataByColorantSetFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDealerMarginFactory,
				DealerMarginFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ICollectionShadeLookupFactory,
                CollectionShadeLookupFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IPriceRangeLookupFactory,
                PriceRangeLookupFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRoleFactory,
				RoleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobMeasurementDataFactory,
				JobMeasurementDataFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobMeasurementFactory,
				JobMeasurementFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataSingleMultiFactory,
				JobSequenceMetaDataSingleMultiFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataIndustrialFactory,
				JobSequenceMetaDataIndustrialFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataPrintFactory,
				JobSequenceMetaDataPrintFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceMetaDataFactory,
				JobSequenceMetaDataFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceFactory,
				JobSequenceFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobTargetFactory,
				JobTargetFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSubstrateFactory,
				JobSubstrateFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColorStandardFactory,
				ColorStandardFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColorQualityFactory,
				ColorQualityFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColorQualityReportTemplateFactory,
				ColorQualityReportTemplateFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColorQualityReportTemplateLayoutPageFactory,
				ColorQualityReportTemplateLayoutPageFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSettingsFactory,
				JobSettingsFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobLayoutSettingsFactory,
				JobLayoutSettingsFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobAttributeConfigurationFactory,
				JobAttributeConfigurationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobMeasurementEvaluationFactory,
				JobMeasurementEvaluationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ITargetMeasurementJobLimitFactory,
				TargetMeasurementJobLimitFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobLimitFactory,
				JobLimitFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobSequenceEvaluationFactory,
				JobSequenceEvaluationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobConditionFactory,
				JobConditionFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobLimitValueFactory,
				JobLimitValueFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobLimitTemplateFactory,
				JobLimitTemplateFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobLimitValueTemplateFactory,
				JobLimitValueTemplateFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobEvaluationFactory,
				JobEvaluationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IJobMeasurementMetaDataFactory,
				JobMeasurementMetaDataFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IJobMeasurementMetaDataCmykPrintFactory,
                JobMeasurementMetaDataCmykPrintFactory>(DiLifeStyles.Singleton);

            // Passes no lifestyle, unlike its neighbours, so this factory gets the container's
            // default lifestyle. Whether that default is singleton is set by the container, not
            // here.
            diContainer.Register<
				IJobTargetImageFactory,
				JobTargetImageFactory>();

			diContainer.Register<
				IColorQualityDataContextFactory,
				ColorQualityDataContextFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IJobRecipeIngredientFactory,
                JobRecipeIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IJobMeasurementRecipeFactory,
                JobMeasurementRecipeFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IAbstractJobSequenceFactory,
                AbstractJobSequenceFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriUsageFactory,
				ColibriUsageFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IThicknessDefinitionFactory,
				ThicknessDefinitionFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriDbConnectionFactory,
				ColibriDbConnectionFactory>(DiLifeStyles.Singleton);

			// Qualified with the factories namespace to pin which class of this name is bound.
			diContainer.Register<
				ISpectralCurveFactory,
				Factories.SpectralCurveFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IAbsorbencyDefinitionFactory,
				AbsorbencyDefinitionFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriWarningFactory,
				ColibriWarningFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriCollectionItemFactory,
				ColibriCollectionItemFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalculationTaskFactory,
				RecipeCalculationTaskFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IIngredientCombiListFactory,
				IngredientCombiListFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IMeasurementFactory,
				MeasurementFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IFolderFactory,
				FolderFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IUserGroupFolderFactory,
				UserGroupFolderFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IResultFactory,
				ResultFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedFactory,
				RecipeCalcCompletedFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedInfoFactory,
				RecipeCalcCompletedInfoFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriCollectionFactory,
				ColibriCollectionFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IArtworkResultFactory,
				ArtworkResultFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IArtworkSampleFactory,
				ArtworkSampleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IArtworkFactory,
				ArtworkFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDesignFactory,
				DesignFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IImageFactory,
				ImageFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IBrandSampleFactory,
				BrandSampleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDesignJobFactory,
				DesignJobFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDesignResultFactory,
				DesignResultFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDesignSampleFactory,
				DesignSampleFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IImageRelationFactory,
				ImageRelationFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IMeasurementPointFactory,
				MeasurementPointFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IColorantSetExpertGroupFactory,
                ColorantSetExpertGroupFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IColorantSetIngredientFactory,
                ColorantSetIngredientFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertGroupExpertOptionFactory,
                ExpertGroupExpertOptionFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IExpertOptionExpertKeyFactory,
                ExpertOptionExpertKeyFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIndustrySubIndustryFactory,
                IndustrySubIndustryFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIngredientUserGroupPriceFactory,
                IngredientUserGroupPriceFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIngredientCalibrationFactory,
                IngredientCalibrationFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIngredientCompositionFactory,
                IngredientCompositionFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISubIndustryColorantSetFactory,
                SubIndustryColorantSetFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISubIndustryFactory,
                SubIndustryFactory>(DiLifeStyles.Singleton);

            diContainer.Register<
                IIndustryFactory,
                IndustryFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IProductTemplateFactory,
				ProductTemplateFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IProductTemplateDataFactory,
				ProductTemplateDataFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ILabRangeFactory,
				LabRangeFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IStatusFactory,
				StatusFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISequentialGroupFactory,
				SequentialGroupFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IAdGroupFactory,
				AdGroupFactory>(DiLifeStyles.Singleton);

			diContainer.Register<
				IUnitsFactory,
				UnitsFactory>(DiLifeStyles.Singleton);

            //universal 2
            diContainer.Register<
                IProductTemplateBizService,
                ProductTemplateBizService>(DiLifeStyles.Singleton);

            diContainer.Register<
                IProductTemplateService,
                ProductTemplateService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ILocalRecipeCalculationTaskLoadSaveService,
				LocalRecipeCalculationTaskLoadSaveService>(DiLifeStyles.Singleton);

            diContainer.Register<
                IRemoteRecipeCalculationTaskLoadSaveService,
                RemoteRecipeCalculationTaskLoadSaveService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriTaskEventService,
				ColibriTaskEventService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalcCompletedService,
				RecipeCalcCompletedService>(DiLifeStyles.Singleton);

			// Implementation is named with its full namespace, which is not among the imports.
			diContainer.Register<
				ICalculationParametersService,
				Selratia.Biz.CalculationParametersBizServices.CalculationParametersService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalcService,
				RecipeCalcService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeCalcBizService,
				Biz.CalcServices.RecipeCalcBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeBizService,
				RecipeBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriStatusPoco,
				ColibriStatusPoco>(DiLifeStyles.Singleton);

			diContainer.Register<
				IThicknessDefinitionService,
				ThicknessDefinitionService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDateTimeService,
				DateTimeService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ICustomPropertyBizService,
				CustomPropertyBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ICustomPropertyEnumBizService,
				CustomPropertyEnumBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IBatchRecipeCalcCreator,
				BatchRecipeCalcCreator>(DiLifeStyles.Singleton);

			diContainer.Register<
				ICombiRecipeCalcCreator,
				CombiRecipeCalcCreator>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipeSuggestionBizService,
				RecipeSuggestionBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IIngredientCombiListService,
				IngredientCombiListService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IDataBrowserBizService,
				DataBrowserBizService>(DiLifeStyles.Singleton);

			// Resolving either classic settings interface yields the empty binding classes
			// registered here.
			diContainer.Register<
				IClassicUserSettings,
				EmptyClassicUserSettingsForBinding>(DiLifeStyles.Singleton);

            diContainer.Register<
                IClassicBrowserSettings,
                EmptyClassicBrowserSettingsForBinding>(DiLifeStyles.Singleton);

			diContainer.Register<
				IExposedPredictionBizService,
				ExposedPredictionBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				IExposedPredictionService,
				ExposedPredictionService>(DiLifeStyles.Singleton);

            // This general interface resolves to the local implementation, not the remote one. It
            // repeats the concrete class already bound to the local interface above, so switching
            // this to the remote class changes only callers that ask for the general interface.
            diContainer.Register<
                IRecipeCalculationTaskLoadSaveService,
                LocalRecipeCalculationTaskLoadSaveService>(DiLifeStyles.Singleton);

            // The login state is one shared singleton, so every consumer sees the same login
            // state.
            diContainer.Register<
                ILoginState,
                LoginState>(DiLifeStyles.Singleton);

            // A singleton principal provider is shared by all consumers, so it must not keep
            // per-caller state in its fields.
            diContainer.Register<
                IHttpPrincipalProvider,
                HttpPrincipalProvider>(DiLifeStyles.Singleton);

            diContainer.Register<
                ILoginStateController,
                LoginStateController>(DiLifeStyles.Singleton);

            // Bound under the handler interface, and registered again by its own type just below,
            // so it resolves whether a consumer asks for the interface or the concrete sequence.
            diContainer.Register<
                IPreLoginHandler,
                PreLoginSequence>(DiLifeStyles.Singleton);

            // Concrete registration of the sequence. Whether it yields the same object as the
            // interface binding above depends on the container, so don't assume the two are
            // shared.
            diContainer.Register<PreLoginSequence>(DiLifeStyles.Singleton);

            // These handlers are registered by concrete type, so consumers must request the class
            // itself. Only the connection-check handler is also reachable through an interface.
            diContainer.Register<CommandLinePreLoginHandler>(DiLifeStyles.Singleton);
            diContainer.Register<DbConfigFilePreLoginHandler>(DiLifeStyles.Singleton);
            diContainer.Register<LicensePreLoginHandler>(DiLifeStyles.Singleton);
            diContainer.Register<SbConnectionPreLoginHandler>(DiLifeStyles.Singleton);
            diContainer.Register<SqlConnectionConfigFilePreLoginHandler>(DiLifeStyles.Singleton);
            // The only handler here bound to an interface. Code that asks for the concrete
            // connection-check class is not covered by this registration.
            diContainer.Register<IConnectionCheckPreLoginHandler, ConnectionCheckPreLoginHandler>(DiLifeStyles.Singleton);
            diContainer.Register<WebApiConnectionConfigFilePreLoginHandler>(DiLifeStyles.Singleton);

            // Registered through a factory delegate, so the container never constructs this
            // controller. Every resolution hands back the existing static instance, which is also
            // reachable by code that reads the static property directly.
            diContainer.Register<ICmdLineArgsController>(DiLifeStyles.Singleton, () => CmdLineArgsController.Instance);

            diContainer.Register<IDbConnectionController, DbConnectionController>(DiLifeStyles.Singleton);

            diContainer.Register<
                ILoginControllerFactory,
                LoginControllerFactory>(DiLifeStyles.Singleton);				

			diContainer.Register<
				ISearchService,
				SearchService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISpecificStandardAdvancedSearchBizService,
				SpecificStandardAdvancedSearchBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISpecificSubstrateAdvancedSearchBizService,
				SpecificSubstrateAdvancedSearchBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISpecificBrandAdvancedSearchBizService,
				SpecificBrandAdvancedSearchBizService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISpecificColorQualityAdvancedSearchBizService,
				SpecificColorQualityAdvancedSearchBizService>(DiLifeStyles.Singleton);

			// Registered only by concrete type, so it can be resolved by class but not through an
			// interface.
			diContainer.Register<
				SpecificCommonAdvancedSearchBizService> (DiLifeStyles.Singleton);

			diContainer.Register<
				ISearchBizService,
				SearchBizService>(DiLifeStyles.Singleton);

            diContainer.Register<
                ISearchPostProcessingService,
                ColibriSearchPostProcessingService>(DiLifeStyles.Singleton);

            // The keepers and runners below are registered by concrete type as singletons, so each
            // is built once and shared. Only the plain runner is also bound to the runner
            // interface.
            diContainer.Register<CalculationServerNodeRunnerKeeper>(
                DiLifeStyles.Singleton);

            // The interface resolves to the plain runner, not to the sub-process or in-process
            // runners registered after it.
            diContainer.Register
                <ICalculationServerNodeRunner,
                    CalculationServerNodeRunner>(DiLifeStyles.Singleton);

            diContainer.Register<SubProcessCalculationServerNodeRunnerKeeper>(
                DiLifeStyles.Singleton);

            diContainer.Register<SubProcessCalculationServerNodeRunner>(
                DiLifeStyles.Singleton);

            diContainer.Register<InProcessCalculationServerNodeRunnerKeeper>(
                DiLifeStyles.Singleton);

            diContainer.Register<InProcessCalculationServerNodeRunner>(
                DiLifeStyles.Singleton);

            diContainer.Register
                <ISampleService, SampleService>(DiLifeStyles.Singleton);

            diContainer.Register
                <IStandardService, StandardService>(DiLifeStyles.Singleton);

            diContainer.Register
                <ICalibrationSampleService,
                    CalibrationSampleService>(DiLifeStyles.Singleton);

			diContainer.Register<
				ISpectrumConditionHelper,
				SpectrumConditionHelper>(DiLifeStyles.Singleton);

			diContainer.Register<
				IRecipePathBuilderPoco,
				RecipePathBuilderPoco>(DiLifeStyles.Singleton);

			diContainer.Register<
				IBusinessLayerHelper,
				BusinessLayerHelper>(DiLifeStyles.Singleton);

			diContainer.Register<
				IColibriUsageRepositoryBizService,
				ColibriUsageRepositoryBizService>(DiLifeStyles.Singleton);

			// Shared singleton state for the spectro client, read by every consumer that resolves
			// it.
			diContainer.Register<
				IWebPlatformSpectroClientState,
				WebPlatformSpectroClientState>(DiLifeStyles.Singleton);

		    diContainer.Register<
		        IColorQualityLabRefresher,
		        ColorQualityLabRefresher>(DiLifeStyles.Singleton);

            // One session id provider serves the whole container, so all consumers read ids from
            // the same instance.
            diContainer.Register<
                IColibriSessionIdProvider,
                ColibriSessionIdProvider>(DiLifeStyles.Singleton);

            // Transient: every resolution builds a new keeper. The client state it relates to is
            // bound as a singleton above, so it is shared across keepers.
            diContainer.Register<
                WebPlatformSpectroClientStateKeeper>(DiLifeStyles.Transient);

		    diContainer.Register<
		        ILibraryRecipeColorInconstancyCalculator,
		        LibraryRecipeColorInconstancyCalculator>(DiLifeStyles.Singleton);
        }
    }
}
