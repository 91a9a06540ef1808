/*
 * Declares pushing recipes to a remote hub, selected either by a set of recipe Oids or by one
 * recipe folder Oid. The four mode-driven push calls take a HubRecipePushMode and an IProgress
 * sink. They return a tuple of a success flag, a message string and a response describing the
 * created hub recipes. The two simulate calls take no mode or progress and return a
 * SimulatePushRecipeOnlyResult in place of the response.
 */
using Selratia.CustomProperties.Abstractions;
using Selratia.Domain.Tuples.ColorManager;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

public interface ISendRecipeToColorHubDestinationService
{
    /// <summary>
    /// Unlike the other pushes, returns a collection of ColibriWarning instead of a success tuple.
    /// It also takes a product template, a target collection and a flag for using the physical item
    /// as the standard.
    /// </summary>
    Task<IReadOnlyCollection<ColibriWarning>> PushAndForwardRecipeAndShadeToColorHubAsync(IReadOnlyCollection<Guid> recipeOids, Guid productTemplateOid, Guid collectionOid, bool takePhysicalAsStandard, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    Task<System.Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto>> PushRecipesToColorHubAsync(IReadOnlyCollection<Guid> recipeOids, HubRecipePushMode mode, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    Task<System.Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto>> PushRecipeFolderToColorHubAsync(Guid recipeFolderOid, HubRecipePushMode mode, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    Task<System.Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto>> PushRecipeOnlyToColorHubAsync(IReadOnlyCollection<Guid> recipeOids, HubRecipePushMode mode, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    Task<System.Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto>> PushRecipeOnlyFolderToColorHubAsync(Guid recipeFolderOid, HubRecipePushMode mode, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    Task<System.Tuple<bool, string, SimulatePushRecipeOnlyResult>> SimulatePushRecipeOnlyToColorHubAsync(IReadOnlyCollection<Guid> recipeOids, CancellationToken ct = default);
    Task<System.Tuple<bool, string, SimulatePushRecipeOnlyResult>> SimulatePushRecipeOnlyFolderToColorHubAsync(Guid recipeFolderOid, CancellationToken ct = default);
    /// <summary>
    /// Takes a product template Oid in place of a push mode, yet returns the same tuple shape as
    /// the mode-driven pushes.
    /// </summary>
    Task<System.Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto>> PushRecipeAndDirectlyAssignToColorHubAsync(IReadOnlyCollection<Guid> recipeOids, Guid productTemplateOid, IProgress<ProgressInformation> progress, CancellationToken ct = default);
}
