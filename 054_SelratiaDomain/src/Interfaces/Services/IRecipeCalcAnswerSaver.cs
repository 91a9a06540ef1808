/*
 * Declares the storage side of recipe calculation. It resolves a folder path tuple for a result
 * and standard from user, group and a path schema, and saves a single RecipeCalcAnswer. It also
 * saves a result under a destination folder and a parallel template. A separate internal save
 * takes an already resolved folder Oid and a recipe name instead of a path schema.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Threading.Tasks;
using System.Threading;
using Selratia.Domain.Tuples;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeCalcAnswerSaver
{
    Task<RecipeFolderPathTuple> GetRecipeSavePathAsync(Result result, Standard standard, string userName, string userGroupName, string recipeSavePathSchema, CancellationToken cancellationToken);
    Task<string> SaveAnswerAsync(RecipeCalcAnswer recipeCalcAnswer, CancellationToken cancellationToken);
    Task<string> SaveResultAsync(string userName, string userGroupName, string destinationFolderPath, string recipeSavePathSchema, Result result, Standard standard, Guid parallelTemplateOid, CancellationToken cancellationToken);
    Task SaveResultInternalAsync(Result result, string userName, string recipeName, Guid resultFolderOid, CancellationToken cancellationToken);
}
