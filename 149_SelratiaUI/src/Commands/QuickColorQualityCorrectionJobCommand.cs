/*
 * Context-menu command that builds a quick color-quality correction job from selected measurement
 * results and opens it. CanExecute screens the selection by preview type only. OnExecuteAsync
 * reads the quick-correction template Oid from the user state; GetParametersAsync loads each
 * selected element, keeps qualifying recipes and builds the job from them and the template; the
 * parameters then go to OpenColorQualityCommand. A missing template or an empty selection returns
 * an unsuccessful CommandResult with a localized message.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Integration.Mappers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class QuickColorQualityCorrectionJobCommand : BaseCommandAsyncWithBaseResult<OpenPreviewElementsCommandParameters>
        , IQuickColorQualityCorrectionJobCommand
    {
        private readonly IColorQualityFactory colorQualityFactory;
        private readonly ICustomPropertyBizService customPropertyBizService;
        private readonly OpenColorQualityCommand openColorQualityCommand;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IPropertyTypeService propertyTypeService;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IObjectFactory objectFactory;
        private readonly IJobPathBuilder jobPathBuilder;
        private readonly ISumLimitsFactory sumLimitsFactory;

        public QuickColorQualityCorrectionJobCommand(IColibriLoggerSingleton logger, IColorQualityFactory colorQualityFactory,
            OpenColorQualityCommand openColorQualityCommand, ICustomPropertyBizService customPropertyBizService,
            IColorQualityRepository colorQualityRepository, IPropertyTypeService propertyTypeService,
            IDataBrowserBizService dataBrowserBizService, IObjectFactory objectFactory,
            IJobPathBuilder jobPathBuilder, ISumLimitsFactory sumLimitsFactory)
            : base(logger, objectFactory)
        {
            this.colorQualityFactory = colorQualityFactory;
            this.sumLimitsFactory = sumLimitsFactory;
            this.openColorQualityCommand = openColorQualityCommand;
            this.customPropertyBizService = customPropertyBizService;
            this.colorQualityRepository = colorQualityRepository;
            this.propertyTypeService = propertyTypeService;
            this.dataBrowserBizService = dataBrowserBizService;
            this.objectFactory = objectFactory;
            this.jobPathBuilder = jobPathBuilder;
        }

        /// <summary>
        /// Returns true when at least one selected element qualifies, so a mixed selection is
        /// accepted; elements that do not fit are dropped later, in GetParametersAsync.
        /// </summary>
        public bool CanExecute(OpenPreviewElementsCommandParameters contextMenuParameters)
        {
            Check.ArgumentNullCheck(contextMenuParameters, nameof(contextMenuParameters), nameof(CanExecute));
            if (contextMenuParameters.Elements.Count == 0)
            {
                Logger.Debug("No element selected.");
                return false;
            }

            if (contextMenuParameters.MainViewModel is null)
            {
                Logger.Debug("No MainViewModel available.");
                return false;
            }

            // A result qualifies by its own type, and a recipe by the type of its last result; a
            // recipe without a last result yields null and does not match. Only Measurement and
            // RecipeMeasurement count.
            var isResultSelection = contextMenuParameters.Elements
                .Any(e => (e as IPreviewResult)?.GetResultType() is RESULT_TYPE.Measurement or RESULT_TYPE.RecipeMeasurement
                          || (e as IPreviewRecipe)?.GetLastResult()?.GetResultType() is RESULT_TYPE.Measurement or RESULT_TYPE.RecipeMeasurement);
            // Search hits qualify whenever their search data type is Result, with no measurement
            // check; they can still be dropped in GetParametersAsync if the loaded element is not
            // a matching recipe.
            var isSearchResultSelection = contextMenuParameters.Elements.Any(e => e is IPreviewSearchResult { SearchDataTypeSafe.TypeEnum: SearchDataTypeEnum.Result });

            return isResultSelection || isSearchResultSelection;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickColorQualityCorrectionJobColibriCommand;

        public IEnumerable<Permission> GetPermissions() => Permissions;

        protected override async Task<ICommandResultBase> OnExecuteAsync(OpenPreviewElementsCommandParameters parameters, CancellationToken cancellationToken)
        {
            var userState = objectFactory.Create<IUserState>();
            var templateOidUsedForQuickCorrection = userState.ColorQualitySettings.TemplateOidUsedForQuickCorrection;
            // An empty Guid means no quick-correction template is configured, so nothing is
            // loaded.
            if (templateOidUsedForQuickCorrection.Equals(Guid.Empty))
                return new CommandResult(false, LiteralsResx.PleaseDefineDefaultQuickCorrectionTemplate);

            (var openCommandParameters, var recipes) = await GetParametersAsync(parameters, templateOidUsedForQuickCorrection, cancellationToken).ConfigureAwait(false);
            // GetParametersAsync returns null parameters only together with an empty recipe list.
            // The user then sees the same template message as when no template is set.
            if (recipes.Count == 0 || openCommandParameters == null)
            {
                Logger.Debug("Quick correct: no recipe found in the selection.");
                return new CommandResult(false, LiteralsResx.PleaseDefineDefaultQuickCorrectionTemplate);
            }

            foreach (var recipe in recipes)
            {
                // Reads only the first entry of each recipe's Results, so every kept recipe needs
                // at least one result. This runs after the job has been built and has taken over
                // the custom properties.
                customPropertyBizService.TryResolveInvalidCustomPropertyValues(recipe.Results[0], openCommandParameters.Element);
            }

            // Substrates come from each recipe's last sequence result through its target sample; a
            // recipe missing any link in that chain is left out of the comparison.
            var differentSubstrates = recipes.Select(r => r.LastSequenceResult?.TargetSample?.Substrate).Where(s => s != null).ToList();
            // Mixed substrates only raise a warning toast; the job still opens.
            if (HaveDifferentSubstrates(differentSubstrates))
            {
                parameters.MainViewModel.ShowMessage(
                    LiteralsResx.QuickCorrectionRecipesDifferentSubstratesIgnored,
                    LiteralsResx.WARNING,
                    ToastrTypeEnum.Warning,
                    ToastrMessageTypeEnum.Undefined);
            }

            // The open command's result is returned directly, so its success flag and message
            // reach the caller.
            var result = await openColorQualityCommand.ExecuteAsync(openCommandParameters, cancellationToken).ConfigureAwait(false);
            Logger.DebugFormat("Quick correct: First command result: {0}.", result);

            return result;
        }

        /// <summary>
        /// Counts distinct substrate Oids after dropping nulls: A, A, B gives 2 and returns true;
        /// A, A gives 1 and an empty sequence gives 0, both false.
        /// </summary>
        public static bool HaveDifferentSubstrates(IEnumerable<Substrate> substrates) =>
            substrates.Where(s => s != null).Select(s => s.Oid).Distinct().Count() > 1;

        private async Task<ColorQuality> GetCorrectionTemplateAsync(Guid quickCorrectionTemplateOid, CancellationToken cancellationToken)
        {
            return await colorQualityRepository.GetSingleAsync(quickCorrectionTemplateOid, cancellationToken).ConfigureAwait(false);
        }

        private async Task<Tuple<ColorQualityOpenCommandParameters, IList<Recipe>>> GetParametersAsync(OpenPreviewElementsCommandParameters contextMenuParameters, Guid quickCorrectionTemplateOid, CancellationToken cancellationToken)
        {
            // Starts loading the template without awaiting it, so the repository call can run
            // while the selected elements are loaded one by one below.
            Task<ColorQuality> correctionTemplate = GetCorrectionTemplateAsync(quickCorrectionTemplateOid, cancellationToken);

            var recipes = new List<Recipe>();
            foreach (var preview in contextMenuParameters.Elements)
            {
                var resultOrRecipe = await dataBrowserBizService.LoadElementAsync(preview, cancellationToken).ConfigureAwait(false);
                // Only a loaded Recipe whose last sequence result is a Measurement or
                // RecipeMeasurement is kept; other loaded elements are skipped, even when
                // CanExecute accepted them.
                if (resultOrRecipe is Recipe recipe
                    && recipe.LastSequenceResult?.GetResultType() is RESULT_TYPE.Measurement or RESULT_TYPE.RecipeMeasurement)
                {
                    recipes.Add(recipe);
                }
            }

            // The template task is awaited before the empty check, so a failure while loading it
            // propagates even when no recipe qualified.
            var cqBaseSettings = await correctionTemplate.ConfigureAwait(false);
            if (recipes.Count == 0)
            {
                return new Tuple<ColorQualityOpenCommandParameters, IList<Recipe>>(null!, recipes);
            }

            // Each recipe is mapped to a CQ recipe using the sum limits factory, and the template
            // supplies the base settings of the new job.
            var colorQuality = colorQualityFactory.CreateNewCorrectionJobFromRecipes(recipes.Select(r => ResultMapper.ToCQRecipe(r, sumLimitsFactory)).ToList(), cqBaseSettings);

            // These three lookups take CancellationToken.None, so cancelling the command does not
            // stop them.
            var colorQualityCustomProperties = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityJob, CancellationToken.None).ConfigureAwait(false);
            var targetJobMeasurementCustomProperties
                = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityTarget, CancellationToken.None).ConfigureAwait(false);
            var colorQualityCustomPropertySample = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualitySample, CancellationToken.None).ConfigureAwait(false);

            // Adds the job, target and sample custom properties to the new job before each
            // recipe's first result hands its values over below.
            propertyTypeService.AddMissingCustomProperties(colorQuality, colorQualityCustomProperties, targetJobMeasurementCustomProperties, colorQualityCustomPropertySample);

            foreach (var recipe in recipes)
                propertyTypeService.TakeOverCustomProperties(recipe.Results[0], colorQuality);

            // Tries to derive the job name from the save path schema for the ColorQuality folder
            // type.
            await jobPathBuilder.TrySetNameFromSavePathSchemaAsync(colorQuality, FolderType.ColorQuality, cancellationToken);
            // The job is passed as already built, with newFromTemplate false, and the folder type
            // falls back to ColorQuality when the caller gave none.
            return new Tuple<ColorQualityOpenCommandParameters, IList<Recipe>>(new ColorQualityOpenCommandParameters(colorQuality,
                contextMenuParameters.MainViewModel, contextMenuParameters.OptionalFolderType ?? FolderType.ColorQuality, newFromTemplate: false), recipes);
        }
    }
}
