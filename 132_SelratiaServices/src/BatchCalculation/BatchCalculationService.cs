/*
 * Prepares recipe batch calculations from product templates and reports their results. A template
 * is loaded, given the requested standards, checked, and turned into a RecipeCalculationTask. The
 * task is saved through either the remote or the local load/save service, and the local path first
 * starts the calculation server runner. Results are read back by task ID from
 * completed-calculation records, and their recipe IDs are resolved through the recipe repository.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Enum;

namespace Selratia.Services.BatchCalculation
{
    public class BatchCalculationService : IBatchCalculationService
    {
        private readonly IColibriLoggerSingleton log;
        private readonly ICalculationServerNodeRunner calculationServerNodeRunner;
        private readonly IRemoteRecipeCalculationTaskLoadSaveService remoteRecipeCalculationTaskLoadSaveService;
        private readonly ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService;
        private readonly IProductTemplateService productTemplateService;
        private readonly IProductTemplateBizService productTemplateBizService;
        private readonly Domain.Interfaces.Persistence.Repositories.IRecipeRepository recipeRepository;
        private readonly Domain.Interfaces.Persistence.Repositories.IRecipeCalcCompletedRepository recipeCalcCompletedRepository;

        public BatchCalculationService(
            IProductTemplateService productTemplateService,
            IColibriLoggerSingleton log,
            ICalculationServerNodeRunner calculationServerNodeRunner,
            IRemoteRecipeCalculationTaskLoadSaveService remoteRecipeCalculationTaskLoadSaveService,
            ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService,
            IProductTemplateBizService productTemplateBizService,
            Domain.Interfaces.Persistence.Repositories.IRecipeRepository recipeRepository,
            Domain.Interfaces.Persistence.Repositories.IRecipeCalcCompletedRepository recipeCalcCompletedRepository)
        {
            this.productTemplateService = productTemplateService;
            this.log = log;
            this.calculationServerNodeRunner = calculationServerNodeRunner;
            this.remoteRecipeCalculationTaskLoadSaveService = remoteRecipeCalculationTaskLoadSaveService;
            this.localRecipeCalculationTaskLoadSaveService = localRecipeCalculationTaskLoadSaveService;
            this.productTemplateBizService = productTemplateBizService;
            this.recipeRepository = recipeRepository;
            this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
        }

        /// <summary>
        /// Converts the value tuple from the product template service into a reference Tuple.
        /// </summary>
        public Tuple<bool, string> CheckForErrors(Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate productTemplate)
        {
            var (success, errorReason) = this.productTemplateService.CheckForErrors(productTemplate);
            return new Tuple<bool, string>(success, errorReason);
        }

        public async Task<(bool, Guid?)> EnqueueBatchCalculationAsync(bool isRemoteInsteadOfLocal, Guid productTemplateOid, Guid[] standardOids, CancellationToken ct)
        {
            var productTemplate = await this.productTemplateBizService.LoadAsync(productTemplateOid, ct);
            // The standards are added before the check, so it covers them too.
            await this.productTemplateBizService.AddStandardsToCollectionByOidAsync(productTemplate, standardOids, ct);

            var (success, errorReason) = this.productTemplateService.CheckForErrors(productTemplate);
            // A failed check is logged and returns (false, null) without saving anything.
            if (!success)
            {
                this.log.Error(errorReason ?? "batchCalculationService.CheckErrors returned false but the reason was null.");
                return (false, null);
            }

            return await EnqueueBatchCalculationAsync(isRemoteInsteadOfLocal, productTemplate, ct);
        }

        /// <summary>
        /// Returns the save result paired with the task's Oid. The Oid is returned even when saving
        /// fails, so callers should read the flag first.
        /// </summary>
        public async Task<(bool, Guid?)> EnqueueBatchCalculationAsync(bool isRemoteInsteadOfLocal, Domain.DbEntities.JobAggregate.ColormatchTemplateV2.ProductTemplate productTemplate, CancellationToken ct)
        {
            RecipeCalculationTask recipeCalculationTask;
            bool success;
            Guid taskOid;
            if (isRemoteInsteadOfLocal)
            {
                this.log.Debug("Enqueue remote-task.");
                // load batchCalculation-task from productTemplate
                recipeCalculationTask = this.remoteRecipeCalculationTaskLoadSaveService.CreateTaskFromProductTemplate(productTemplate);
                success = await this.remoteRecipeCalculationTaskLoadSaveService.SaveAsync(recipeCalculationTask, ct).ConfigureAwait(false);
                taskOid = recipeCalculationTask.Oid;
            }
            else
            {
                // start calculation server
                this.calculationServerNodeRunner.StartRunner();

                // send the task to the local calculation server
                this.log.Debug("Enqueue local-task.");
                // load batchCalculation-task from productTemplate
                recipeCalculationTask = this.localRecipeCalculationTaskLoadSaveService.CreateTaskFromProductTemplate(productTemplate);

                success = await this.localRecipeCalculationTaskLoadSaveService.SaveAsync(recipeCalculationTask, ct).ConfigureAwait(false);
                taskOid = recipeCalculationTask.Oid;
            }

            return (success, taskOid);
        }

        /// <summary>
        /// The first element is true when any completed record has Error status. For example, three
        /// records with one in Error give true.
        /// </summary>
        public async Task<(bool, IList<Domain.DbEntities.JobAggregate.Recipe>, Domain.DbEntities.ColibriEvents.RecipeCalcDetailInfo)> GetDetailsByRequestIdAsync(Guid selratiaTaskOid)
        {
            var recipes = await this.recipeCalcCompletedRepository.LoadAllRecipeCalcCompletedAsync(selratiaTaskOid, CancellationToken.None);
            // When there are no records, the result is (true, null, null), with no recipes and no
            // detail info.
            if (recipes == null || recipes.IsNullOrEmpty())
            {
                return (true, null, null);
            }

            // RecipeOid.Value throws if any record has no recipe ID.
            var calculatedRecipes = await this.recipeRepository.GetByOidsAsync(recipes.Select(o => o.EventInfo.RecipeOid.Value).ToList());

            // Detail info comes only from the first entry of the first record, and is null when
            // that record has no entries.
            return (recipes.Any(o => o.RecipeCalcStatus == RecipeCalcStatus.Error), calculatedRecipes, recipes.First().EventInfo.DetailInfos.FirstOrDefault());
        }
    }
}
