/*
 * Gathers recipes and cans from a folder tree for a color hub export. LoadRecipesAsync collects
 * the selected folders and up to three levels of subfolders, then lists recipe keys per folder
 * while filling the cache's SystemProductMap with system, product and collection names, then loads
 * full results in chunks. Each result is validated: valid ones go into the cache's RecipeBuffer
 * for a consumer, and rejected ones are written as semicolon-separated lines to an optional
 * stream. SystemProductMap must be empty on entry, or the key scan throws. LoadAllCansAsync reuses
 * the same folder walk and pairs each can with its product and system folder names.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;

namespace Selratia.Services.Legacy.ColorHubExporters.ColibriReader;

public class ColibriRecipeLoader {
  private readonly IObjectFactory objectFactory;

  public ColibriRecipeLoader(IObjectFactory objectFactory) {
    this.objectFactory = objectFactory;
  }

  /// <summary>
  /// Runs in three phases that must stay in this order, because the chunked load reads the
  /// SystemProductMap entries written by the key scan. folderIgnorePrefix defaults to "x", so
  /// folders whose names start with x or X, and everything below them, are left out.
  /// </summary>
  public async Task LoadRecipesAsync(
      SelratiaDataCache colibriDataCache,
      IList<Guid> recipeFolderOids,
      IFolderRepository folderRepository,
      IResultRepository resultRepository,
      bool hasBelvatiaPermission,
      Stream? rejectedRecipesStream,
      IProgress<ProgressInformation>? progressInf,
      CancellationToken cancellationToken,
      string folderIgnorePrefix = "x") {
    // 1) Retrieve all child folders recursively.
    IEnumerable<Folder> recipeFolderCandidates =
        await this.GetAllChildFoldersRecursivelyAsync(recipeFolderOids, folderRepository, folderIgnorePrefix, cancellationToken).ConfigureAwait(false);

    // 2) Get recipe primary keys in child folders, fill SystemProductMap etc.
    IList<Guid> recipePkList = await this.GetRecipePrimaryKeysAsync(recipeFolderCandidates, folderRepository, resultRepository, colibriDataCache.SystemProductMap, cancellationToken).ConfigureAwait(false);

    // count numbers the results handled so far; maxRecipes, the key count from the scan, is the
    // progress total.
    int count = 0;
    int maxRecipes = recipePkList.Count;

    // 3) Load result data for recipe primary keys in chunks
    ResultFilterSet partialFilterSet = new ResultFilterSet {
        ExcludeSharedBlobs = !hasBelvatiaPermission,
        ExcludePhysical = true,
        ExcludeStandard = true,
        ExcludeTarget = true,
        ForNavigation = false,
        OnlyLastSequence = true,
    };
    // One filter object serves every chunk; its key list is created once here and cleared before
    // each chunk's keys are added.
    partialFilterSet.PrimaryKeys = [];

    // Chunking bounds how many keys go into a single result query.
    IEnumerable<IList<Guid>> pkListChunks = CreatePartitions(recipePkList, MelvatiaPaintExportSettings.RecipeLoaderChunkSize);
    foreach (IEnumerable<Guid> list in pkListChunks) {
      partialFilterSet.PrimaryKeys.Clear();
      partialFilterSet.AddPrimaryKeys(list);
      IList<Result> partialList = await resultRepository.GetByFilterAsync(partialFilterSet, cancellationToken).ConfigureAwait(false);
      foreach (Result r in partialList) {
        // Checked per result, so a large chunk can still be stopped between recipes.
        cancellationToken.ThrowIfCancellationRequested();
        count++;
        progressInf?.Report(new ProgressInformation($"{TextRes.IdentifyProductsAndSubproductsForRecipe}: {r.Name}", null, 0, count, maxRecipes));

        // An empty string means the recipe passed; any other text is the reason it is rejected.
        string rejectReason = this.ValidateRecipe(colibriDataCache, r, cancellationToken);

        // use the SystemProductMap to resolve System, Product, Collection
        SysProduct? sysProd = null;
        if (r.FolderOid.HasValue) {
          // The map holds only collection folders that had results during the key scan; for any
          // other folder the indexer throws KeyNotFoundException.
          sysProd = colibriDataCache.SystemProductMap[r.FolderOid.Value];
        }

        // The double negation means the reject reason is empty. ValidateRecipe already rejects a
        // missing colorant set or folder, so a valid recipe also passes the other two checks.
        if (!string.IsNullOrEmpty(rejectReason) == false && r.ColorantSetOid.HasValue && sysProd != null) {
          ColorHubRecipe cr = new ColorHubRecipe(colibriDataCache.GetColorantSet(r.ColorantSetOid.Value, cancellationToken),
                                                 r,
                                                 sysProd.System,
                                                 sysProd.Product,
                                                 sysProd.Collection);
          // Recipes added here are consumed from the buffer while loading continues.
          colibriDataCache.RecipeBuffer.Add(cr, cancellationToken);
        } else {
          if (sysProd != null) {
            await this.WriteToRejectedRecipeStreamAsync(rejectedRecipesStream, rejectReason, r.Name, sysProd.System, sysProd.Product, sysProd.Collection, cancellationToken);
          } else {
            // Without a resolved folder the rejection line still carries the recipe name and
            // reason, with the three name fields left empty.
            await this.WriteToRejectedRecipeStreamAsync(rejectedRecipesStream, rejectReason, r.Name, "", "", "", cancellationToken);
          }
        }
      }
    }

    // Set flag to prevent blocking in consumer task
    colibriDataCache.RecipeBuffer.CompleteAdding();
  }

  /// <summary>
  /// With no stream given this returns at once, and the rejection is not recorded anywhere.
  /// </summary>
  private async Task WriteToRejectedRecipeStreamAsync(Stream? rejectedRecipesStream, string rejectionReason, string recipeName, string system, string product, string collection, CancellationToken cancellationToken) {
    if (rejectedRecipesStream == null) {
      return;
    }

    // Fields are separated by semicolons and each rejection ends with a line terminator.
    string csvLine = $"{recipeName};{system};{product};{collection};{rejectionReason}\r\n";
    // Encoding.ASCII writes any non-ASCII character, for example an accented letter in a recipe
    // name, as '?'.
    byte[] encodedText = Encoding.ASCII.GetBytes(csvLine);
    await rejectedRecipesStream.WriteAsync(encodedText, 0, encodedText.Length, cancellationToken).ConfigureAwait(false);
  }

  /// <summary>
  /// Appends to the caller's canList. Each can's own folder is taken as the product folder and that
  /// folder's parent as the system folder. Cans without a folder, and cans whose folder has no
  /// parent, are skipped. Every can costs two folder reads.
  /// </summary>
  public async Task LoadAllCansAsync(
      IList<Guid> canFolderOids,
      IFolderRepository folderRepository,
      ICanDataRepository canDataRepository,
      IList<ColorHubCan> canList,
      CancellationToken cancellationToken,
      string folderIgnorePrefix = "x") {
    IEnumerable<Folder> canFolders = await this.GetAllChildFoldersRecursivelyAsync(canFolderOids, folderRepository, folderIgnorePrefix, cancellationToken).ConfigureAwait(false);
    foreach (Folder canFolder in canFolders) {
      IList<CanData> canDatas = await canDataRepository.GetByFolderAsync(canFolder.Oid, true, true, false, cancellationToken).ConfigureAwait(false);
      foreach (CanData canData in canDatas) {
        if (canData.FolderOid.HasValue == false)
        {
          continue;
        }

        Folder canProductFolder = await folderRepository.GetSingleAsync(canData.FolderOid.Value, cancellationToken).ConfigureAwait(false);
        if (canProductFolder.ParentFolderOid.HasValue == false)
        {
          continue;
        }

        Folder canSystemFolder = await folderRepository.GetSingleAsync(canProductFolder.ParentFolderOid.Value, cancellationToken).ConfigureAwait(false);
        canList.Add(new ColorHubCan(canSystemFolder.Name, canProductFolder.Name, canData));
      }
    }
  }

  /// <summary>
  /// Walks a fixed depth: each selected folder plus its children, grandchildren and
  /// great-grandchildren. Folders deeper than that are not returned. An ignored folder also hides
  /// its whole subtree, because only folders that were kept are expanded.
  /// </summary>
  private async Task<IList<Folder>> GetAllChildFoldersRecursivelyAsync(ICollection<Guid> folderOids, IFolderRepository folderRepository, string? ignorePrefix, CancellationToken cancellationToken) {
    IList<Folder> parentFolders = await folderRepository.TryGetByOidsAsync(this.objectFactory.Create<IUserState>(), folderOids, false, cancellationToken).ConfigureAwait(false);
    List<Folder> ret = new List<Folder>();

    foreach (Folder parentFolder in parentFolders) {
      if (this.IsFolderIgnored(parentFolder, ignorePrefix)) {
        continue;
      }

      ret.Add(parentFolder);
      IList<Folder> childFolders1 = await this.GetDirectChildFolders(parentFolder, folderRepository, ignorePrefix, cancellationToken).ConfigureAwait(false);
      ret.AddRange(childFolders1);
      foreach (Folder childFolder1 in childFolders1) {
        IList<Folder> childFolders2 = await this.GetDirectChildFolders(childFolder1, folderRepository, ignorePrefix, cancellationToken).ConfigureAwait(false);
        ret.AddRange(childFolders2);
        foreach (Folder childFolder2 in childFolders2) {
          IList<Folder> childFolders3 = await this.GetDirectChildFolders(childFolder2, folderRepository, ignorePrefix, cancellationToken).ConfigureAwait(false);
          ret.AddRange(childFolders3);
        }
      }
    }

    return ret;
  }

  /// <summary>
  /// Applies the same prefix rule at every level of the walk.
  /// </summary>
  private async Task<IList<Folder>> GetDirectChildFolders(Folder parentFolder, IFolderRepository folderRepository, string? ignorePrefix, CancellationToken cancellationToken) {
    return (await folderRepository.GetDirectChildFolders(this.objectFactory.Create<IUserState>(), parentFolder.Oid, true, true, this.objectFactory.Create<IColibriLoggerSingleton>(), cancellationToken).ConfigureAwait(false))
        .Where(f => this.IsFolderIgnored(f, ignorePrefix) == false).ToList();
  }

  /// <summary>
  /// Compares case-insensitively by lowering both sides. A null, empty or whitespace prefix ignores
  /// nothing. With prefix "x", "XOld" and "x-test" are ignored, but "Box" is not.
  /// </summary>
  private bool IsFolderIgnored(Folder folder, string? ignorePrefix) {
    return string.IsNullOrWhiteSpace(ignorePrefix) == false
        && folder.Name.ToLower().StartsWith(ignorePrefix.ToLower(), StringComparison.Ordinal);
  }

  /// <summary>
  /// The map is filled here and read during the chunked load, so it must start empty. For each
  /// candidate folder, a navigation-only query lists its recipes. Folders without results get no
  /// map entry. The folder is taken as the collection, its parent as the product and its
  /// grandparent as the system. If either lookup returns null, the error is logged and all of that
  /// folder's recipes are left out.
  /// </summary>
  private async Task<IList<Guid>> GetRecipePrimaryKeysAsync(
      IEnumerable<Folder> recipeFolderCandidates,
      IFolderRepository folderRepository,
      IResultRepository resultRepository,
      ConcurrentDictionary<Guid, SysProduct> collectionSystemProductMap,
      CancellationToken cancellationToken) {
    IColibriLoggerSingleton log = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

    if (collectionSystemProductMap.Count != 0) {
      throw new Exception("Collection must be empty at this point. Forgot to call Reset() on MelvatiaDataCache?");
    }

    IList<Guid> resultPk = [];

    foreach (Folder collectionFolder in recipeFolderCandidates) {
      ResultFilterSet partialFilterSet = new ResultFilterSet {
          ExcludeSharedBlobs = true,
          ExcludePhysical = true,
          ExcludeStandard = true,
          ExcludeTarget = true,
          ForNavigation = true,
          OnlyLastSequence = true,
          FolderPk = [collectionFolder.Oid]
      };

      // MelvatiaPaint XML format supports only one predicted sample. Take last sequence.
      IList<Result> results = await resultRepository.GetByFilterAsync(partialFilterSet, cancellationToken);
      if (results.Count > 0) {
        Folder? productFolder = await folderRepository.GetSingleAsync(collectionFolder.ParentFolder.Oid, cancellationToken);
        if (productFolder == null) {
          log.Error($"A product folder could not be found for collection folder with Guid='{collectionFolder.ParentFolder.Oid}' and name='{collectionFolder.ParentFolder.Name}' ");
          continue;
        }

        Folder? systemFolder = await folderRepository.GetSingleAsync(productFolder.ParentFolder.Oid, cancellationToken);
        if (systemFolder == null) {
          log.Error($"A system folder could not be found for procut folder with Guid='{productFolder.Oid}' and name='{productFolder.Name}' ");
          continue;
        }

        collectionSystemProductMap.TryAdd(collectionFolder.Oid, new SysProduct { System = systemFolder.Name, Product = productFolder.Name, Collection = collectionFolder.Name });
        foreach (Result r in results) {
          resultPk.Add(r.Oid);
        }
      }
    }

    return resultPk;
  }

  /// <summary>
  /// Returns the first problem found, checking in this order: colorant set missing, colorant set
  /// not in the cache, an ingredient not approved, folder missing. An empty string means the recipe
  /// is valid.
  /// </summary>
  [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
  private string ValidateRecipe(SelratiaDataCache colibriDataCache, Result result, CancellationToken cancellationToken) {
    Guid colorantSetOid;
    if (result.ColorantSetOid.HasValue) {
      colorantSetOid = result.ColorantSetOid.Value;
    } else {
      // Cannot proceed without a Colorant Set.
      return "Colorant Set not defined in Colibri recipe (result.ColorantSetOid == null)";
    }

    ColorantSet? colorantSet = colibriDataCache.GetColorantSet(colorantSetOid, cancellationToken);
    if (colorantSet == null) {
      return $"Colorant Set with Guid='{colorantSetOid}' not in Colibri database";
    }

    // only expecting one prediction (result.PredictedSample.SolidRecipes)
    foreach (SolidRecipe solidRecipe in result.PredictedSample.SolidRecipes) {
      // foreach ingredients in this recipe
      ColorantSet_Ingredient? csIngredient = colorantSet.ColorantSetIngredient.FirstOrDefault(ci => ci.IngredientOid == solidRecipe.IngredientOid);
      // An ingredient that is not in the colorant set is skipped without rejecting the recipe.
      if (csIngredient == null) {
        continue;
      }

      // Moves on unless Approved is exactly false, so only an explicit false rejects the recipe.
      if (!(csIngredient.Ingredient.Approved == false)) {
        continue;
      }

      return "Ingredient '" + csIngredient.Ingredient.Name + "' not approved in Colibri database";
    }

    if (result.FolderOid.HasValue == false) {
      return "Folder of recipe not set";
    }

    return "";
  }

  /// <summary>
  /// Yields chunks lazily, and each chunk runs Skip over the source again. The chunk count is Count
  /// / chunkSize rounded up: 7 keys with size 3 give chunks of 3, 3 and 1, and an empty source
  /// gives none.
  /// </summary>
  private IEnumerable<IList<Guid>> CreatePartitions(ICollection<Guid> source, int chunkSize) {
    for (int i = 0; i < Math.Ceiling(source.Count / (double)chunkSize); i++) {
      yield return new List<Guid>(source.Skip(chunkSize * i).Take(chunkSize));
    }
  }
}
