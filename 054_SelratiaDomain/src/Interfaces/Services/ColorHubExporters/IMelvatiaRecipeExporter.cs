using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ColorHubExporters
{
    /// <summary>
    /// Selects how an export writes into the target Access files.
    /// </summary>
    public enum WriteMode
    {
        /// <summary>Delete all recipes in Access and insert the exported recipes.</summary>
        DeleteAndInsert,

        /// <summary>Insert new recipes or update existing recipes based on the search product name.</summary>
        InsertOrUpdate,

        /// <summary>For testing purposes, rolls back any database changes.</summary>
        DryRun,
    }

    /// <summary>
    /// Exports recipes into MS Access files (mdbunv for recipes, mdbfdt for the palette) and can
    /// write rejected recipes as CSV.
    /// </summary>
    public interface IMelvatiaRecipeExporter
    {
        /// <summary>
        /// Exports recipes
        /// </summary>
        /// <param name="recipeFolderOids">Recipe folder oids</param>
        /// <param name="canFolderOids">Can folder oids</param>
        /// <param name="msAccessTargetFile">The file path to the mdbunv file inside of the zip (PURE)</param>
        /// <param name="paletteFile">The file path to the mdbfdt file inside of the zip (PURE)</param>
        /// <param name="rejectedRecipesStream">The memory stream containing the rejected recipes csv file (PURE + Belvatia)</param>
        /// <param name="writeMode">Will either remove all previously created recipes in mdbfdt and mdbunv files, update existing recipes or insert new ones into the files.</param>
        /// <param name="hasBelvatiaPermission">Permission flag</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="folderIgnorePrefix">Ignore recipes if a folder name of any result path string is prefixed with the given string.</param>
        /// <returns>The amount of successfully exported recipes and the amount of rejected recipes</returns>
        Task<Tuple<int, int>> ExportRecipesAsync(IList<Guid> recipeFolderOids, IList<Guid> canFolderOids, string msAccessTargetFile, string paletteFile, Stream? rejectedRecipesStream, WriteMode writeMode, bool hasBelvatiaPermission, IProgress<ProgressInformation>? progress, CancellationToken cancellationToken, string folderIgnorePrefix);

        /// <summary>
        /// Copies an empty MS Access file to use as mdbunv file for the given <paramref name="filePath"/>. So colorant fields can be configured.
        /// </summary>
        /// <param name="filePath">Target file path</param>
        void CopyMdbunvRecipesSchema(string filePath);

        /// <summary>
        /// Copies an empty MS Access file to use as mdbfdt file for the given <paramref name="filePath"/>. So colorant fields can be configured.
        /// </summary>
        /// <param name="filePath">Target file path</param>
        void CopyMdbfdtPaletteSchema(string filePath);
    }
}
