/*
 * Builds reusable EF Core query steps for colorant sets, each rewriting the caller's IQueryable
 * through a ref parameter so several steps can be chained before anything runs. The group-access
 * step queries folders at once and embeds the resulting id list into the colorant set filter. The
 * include steps only add eager loading.
 */
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Framework.Architecture;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

public static class ColorantSetQueries
{
    public static void SearchByGroupAccess(DbSearchContext dbSearchContext, ref IQueryable<ColorantSet> colorantSets, ISet<Guid> selratiaUserGroupOids)
    {
        Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(SearchByGroupAccess));

        // ToList runs the folder lookup right away, so this is a separate database round trip.
        // Only rows whose discriminator is "Folder" and that are linked to one of the caller's
        // groups count.
        var allowedFoldersOids = dbSearchContext
            .Folder
            .Where(
                folder =>
                    folder.Discriminator == "Folder" &&
                    folder.UserGroupFolder.Any(
                        ugf => selratiaUserGroupOids.Contains(ugf.ColibriUserGroupOid)))
            .Select(f => f.FolderOid)
            .ToList();

        // Sets with no folder stay visible to everyone. Example: groups {g1} granting folder F1
        // keep sets in F1 and unfoldered sets, and drop sets in F2. An empty group set keeps only
        // unfoldered sets.
        colorantSets = colorantSets.Where(cs => cs.FolderOid == null || allowedFoldersOids.Contains((Guid)cs.FolderOid));
    }
    public static void IncludeIngredients(ref IQueryable<ColorantSet> colorantSets)
    {
        colorantSets = colorantSets
            .Include(c => c.ColorantSetIngredients)
            .ThenInclude(csi => csi.Ingredient);
    }
    
    /// <summary>
    /// Same as IncludeIngredients, but it also loads each ingredient's optical data and its
    /// spectrum conditions.
    /// </summary>
    public static void IncludeIngredientsWithSpectrumConditions(ref IQueryable<ColorantSet> colorantSets)
    {
        colorantSets = colorantSets
            .Include(c => c.ColorantSetIngredients)
            .ThenInclude(csi => csi.Ingredient)
            .ThenInclude(i => i.OpticalData)
            .ThenInclude(od => od.SpectrumConditions);
    }
}
