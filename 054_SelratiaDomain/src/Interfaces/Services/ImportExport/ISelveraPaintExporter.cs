using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Converts recipe objects to an Access 2007 (.accdb) file database and writes it to the output path.
    /// </summary>
    public interface ISelveraPaintExporter
    {
        /// <summary>
        /// Dictionary with a tuple containing product and subproduct name
        /// </summary>
        Dictionary<Guid, Tuple<string,string>> RecipeProductSubProductDictionary { get; set; }

        /// <summary>
        /// Dictionary with a string containing the system name and guid containing the recipeOid
        /// </summary>
        Dictionary<Guid, string> RecipeOidSystemNameDict { get; set; }

        /// <summary>
        /// If true the export will be merged with an existing export. 
        /// If one of the fields in one of the ACCESS datbases is unformatted, errors will occur. Thus applying this string configuration is preferred.
        /// </summary>
        bool AppendToExistingRecipeDbFile { get; set; }

        /// <summary>
        /// If true the colorants will be merged with an existing colorant file if possible. 
        /// </summary>
        bool AppendToExistingColorantDbFile { get; set; }

        /// <summary>
        /// Optional palette file to copy. Can be a directory or a palette file name.
        /// </summary>
        string? PaletteFile { get; set; }

        /// <summary>
        /// To avoid file access violation for MS Access files
        /// </summary>
        bool DisableTempFile { get; set; }

        /// <summary>
        /// Dictionary of recipe folder oid and can folder oid mappings
        /// </summary>
        Dictionary<Guid, Guid> RecipeFolderOidCanFolderOidDict { get; set; }

        /// <summary>
        /// Amount of recipes
        /// </summary>
        int CompleteRecipeAmount { get; set; }

        /// <summary>
        /// Amount of collections
        /// </summary>
        int CompleteCollectionAmount { get; set; }

        /// <summary>
        /// Amount of products
        /// </summary>
        int CompleteProductAmount { get; set; }

        /// <summary>
        /// Progress tracker for recipe transformation
        /// </summary>
        string CurrentTransformItem { get; }

        /// <summary>
        /// Progress tracker for write to Access file
        /// </summary>
        string CurrentWriteItem { get; }

        /// <summary>
        /// Pre text for progress
        /// </summary>
        string PreText { get; }

        /// <summary>
        /// CancellationTokenSource in case of an error
        /// </summary>
        CancellationTokenSource? CancellationTokenSource { get; set; }

        /// <summary>
        /// Converts recipes to Access files and writes them as a zip file into the output stream.
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="cans">Can colorants</param>
        /// <param name="path">Path to write the converted recipes and colorants to.</param>
        /// <param name="enableProductCodeUpdate">If enabled the format ## ####-### will be interpreted as {productId}-{code}</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error</param>
        Task WriteRecipesToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path, bool enableProductCodeUpdate, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null);

        /// <summary>
        /// Converts colorants to Access file and writes it as a zip file into the output stream.
        /// </summary>
        /// <param name="recipes">Recipes</param>
        /// <param name="cans">Can colorants</param>
        /// <param name="path">Path to write the converted colorants to.</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="cancellationTokenSource">ProgressViewModel CancellationTokenSource in case of an error</param>
        Task WriteColorantsToAccessFileAsync(BlockingCollection<Result> recipes, ICollection<CanData> cans, string path, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default, CancellationTokenSource? cancellationTokenSource = null);
    }
}
