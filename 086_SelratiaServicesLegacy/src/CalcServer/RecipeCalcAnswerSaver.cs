/*
 * Persists the recipes contained in a recipe calculation answer. For each intermediate result,
 * SaveResultAsync first stores the standard if it is newly added, giving it fresh Guids. It then
 * builds the recipe path and name from a naming schema and resolves the target folder Oid through
 * the folder path cache. Finally it saves the result with its name, folder and user set, and for
 * sequence 1 it also stores custom properties. The only text passed back is the warning produced
 * when no naming schema was given.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;

namespace Selratia.Services.Legacy.CalcServer
{
    public class RecipeCalcAnswerSaver : IRecipeCalcAnswerSaver
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IRecipeFolderPathCache recipeFolderPathCache;
        private readonly IRecipePathBuilderPoco recipePathBuilderPoco;
        private readonly IPathBuilderService pathBuilderService;
        private readonly IFolderRepository folderRepository;
        private readonly IResultRepository resultRepository;
        private readonly IPropertyRepository propertyRepository;
        private readonly IStandardRepository standardRepository;
        private readonly IPropertyTypeService propertyTypeService;

        public RecipeCalcAnswerSaver(IColibriLoggerSingleton logger,
                                     IPathBuilderService pathBuilderService,
                                     IRecipeFolderPathCache recipeFolderPathCache,
                                     IRecipePathBuilderPoco recipePathBuilderPoco,
                                     IFolderRepository folderRepository,
                                     IResultRepository resultRepository,
                                     IPropertyRepository propertyRepository,
                                     IStandardRepository standardRepository,
                                     IPropertyTypeService propertyTypeService)
        {
            this.logger = logger;
            this.pathBuilderService = pathBuilderService;
            this.recipePathBuilderPoco = recipePathBuilderPoco;
            this.recipeFolderPathCache = recipeFolderPathCache;
            this.folderRepository = folderRepository;
            this.resultRepository = resultRepository;
            this.propertyRepository = propertyRepository;
            this.standardRepository = standardRepository;
            this.propertyTypeService = propertyTypeService;
        }

        /// <summary>
        /// A blank or whitespace schema falls back to "&lt;Standard&gt;", and the returned tuple
        /// carries a warning saying so. Otherwise the warning is empty.
        /// </summary>
        public async Task<RecipeFolderPathTuple> GetRecipeSavePathAsync(Result result, Standard standard, string userName, string userGroupName, string recipeSavePathSchema, CancellationToken cancellationToken)
        {
            string possibleWarning = "";
            if (string.IsNullOrWhiteSpace(recipeSavePathSchema))
            {
                recipeSavePathSchema = "<Standard>";
                possibleWarning = "Could not find a naming schema for the recipe name/path! Added schema '" + recipeSavePathSchema + "'";
                logger.Debug(possibleWarning);
            }

            // The builder returns path and name as one string, which SplitPathAndName separates
            // into the folder path and the recipe name.
            string pathAndNameFromSchema = await recipePathBuilderPoco.GetRecipePathAndNameAsync(recipeSavePathSchema, standard, result, userName, userGroupName, cancellationToken).ConfigureAwait(false);
            pathBuilderService.SplitPathAndName(pathAndNameFromSchema, out string localSavePath, out string recipeName);
            RecipeFolderPathTuple recipeFolderPathTuple = new RecipeFolderPathTuple(recipeName, localSavePath, possibleWarning);

            return recipeFolderPathTuple;
        }

        /// <summary>
        /// Results are saved one after another in list order, and an exception stops the remaining
        /// ones. The return value is the warning of the last result saved, or an empty string when
        /// there are no intermediate results.
        /// </summary>
        public async Task<string> SaveAnswerAsync(RecipeCalcAnswer recipeCalcAnswer, CancellationToken cancellationToken)
        {
            string savePathWarning = "";

            if (recipeCalcAnswer == null)
            {
                throw new Exception("recipeCalcAnswer was null in 'SaveAnswerAsync'.");
            }

            string userName = recipeCalcAnswer.Issuer;
            string userGroupName = recipeCalcAnswer.UserGroup;
            // Each result's standard is read from its Recipe here, before SaveResultInternalAsync
            // clears StandardSample on that result.
            foreach (IntermediateResult intermediateResult in recipeCalcAnswer.IntermediateResults)
            {
                savePathWarning = await SaveResultAsync(
                        userName,
                        userGroupName,
                        recipeCalcAnswer.ProductTemplateData.DestinationFolderPath,
                        recipeCalcAnswer.ProductTemplateData.RecipeSavePathSchema,
                        intermediateResult.Recipe,
                        intermediateResult.Recipe.StandardSample,
                        intermediateResult.ParallelTemplateOid,
                        cancellationToken)
                    .ConfigureAwait(false);
            }

            return savePathWarning;
        }

        public async Task<string> SaveResultAsync(
            string userName,
            string userGroupName,
            string destinationFolderPath,
            string recipeSavePathSchema,
            Result result,
            Standard standard,
            Guid parallelTemplateOid,
            CancellationToken cancellationToken)
        {
            // The standard is handled first, so that when it is new, the result's
            // StandardSampleOid already holds the standard's new Oid before the result is saved.
            await InternalSaveStandardOnlyIfRequiredAsync(result, standard, cancellationToken).ConfigureAwait(false);

            RecipeFolderPathTuple recipeFolderPathTuple = await GetRecipeSavePathAsync(result, standard, userName, userGroupName, recipeSavePathSchema, cancellationToken).ConfigureAwait(false);


            string recipeName = recipeFolderPathTuple.Name;
            string recipePath = recipeFolderPathTuple.Path;
            string recipeSavePathWarning = recipeFolderPathTuple.Warning;

            // The schema-derived path is placed under the answer's destination folder, and the
            // cache then maps the combined path to a folder Oid.
            string completeFolderPath = folderRepository.ConcatenatePaths(destinationFolderPath, recipePath);
            Guid resultFolderOid = await recipeFolderPathCache.GetFolderOidAsync(completeFolderPath, cancellationToken).ConfigureAwait(false);
            await SaveResultInternalAsync(result,
                                          userName,
                                          recipeName,
                                          resultFolderOid,
                                          cancellationToken)
                .ConfigureAwait(false);

            // Custom properties are stored only for the result with Sequence 1. A failure there is
            // logged and does not stop the save or change the returned warning.
            if (result.Sequence == 1)
            {
                if (!await propertyRepository.TrySaveResultCustomPropertiesAsync(propertyTypeService, result.Oid, parallelTemplateOid, cancellationToken).ConfigureAwait(false))
                {
                    logger.Error("Could not save custom properties of recipe!");
                }
            }

            logger.DebugFormat("Successfully saved result '{0}' ({1}) with path '{2}'.", result.Name, result.Oid, completeFolderPath);

            return recipeSavePathWarning;
        }

        /// <summary>
        /// Modifies the passed result in place before saving it: it sets the name, folder and user,
        /// and clears StandardSample so that only StandardSampleOid links the standard.
        /// </summary>
        public async Task SaveResultInternalAsync(Result result,
                                                  string userName,
                                                  string recipeName,
                                                  Guid resultFolderOid,
                                                  CancellationToken cancellationToken)
        {
            result.Name = recipeName;
            result.FolderOid = resultFolderOid;
            result.ColibriUser = userName;
            result.StandardSample = null;

            await resultRepository.SaveAsync(result, cancellationToken).ConfigureAwait(false);
        }

        private async Task InternalSaveStandardOnlyIfRequiredAsync(Result result, Standard standard, CancellationToken cancellationToken)
        {
            Check.ArgumentNullCheck(standard, nameof(standard), nameof(InternalSaveStandardOnlyIfRequiredAsync));
            Check.ArgumentNullCheck(result, nameof(result), nameof(InternalSaveStandardOnlyIfRequiredAsync));

            // Only standards in the Added tracking state are stored. For any other state, nothing
            // is saved, and the result's StandardSampleOid is left as it was.
            if (standard.TrackingState == Domain.Abstractions.Tracking.TrackingState.Added)
            {
                // For a master standard, the grouping sample link, dependents and design samples
                // are cleared before saving.
                if (standard is MasterStandard ms)
                {
                    ms.GroupingSample = null;
                    ms.GroupingSampleOid = null;
                    ms.Dependents.ClearIKnowWhatIAmDoing();
                    ms.DesignSample.ClearIKnowWhatIAmDoing();
                }

                // Folder sample links are cleared for every newly added standard, master or not.
                standard.FolderSamples.ClearIKnowWhatIAmDoing();

                // To avoid collisions because in this calculation the master template was used many times - all with the same Guid. However, the standards itself can only be used once in the DB. Therefore, we change the Guid of the sample.
                standard.CreateNewGuids(true);

                // The link is set after the Guids are regenerated, so the result points to the
                // standard's new Oid rather than the shared template one.
                result.StandardSample = null;
                result.StandardSampleOid = standard.Oid;

                await standardRepository.SaveAsync(standard, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
