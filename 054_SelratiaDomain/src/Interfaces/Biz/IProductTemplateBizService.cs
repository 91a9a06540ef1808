using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Biz;

/// <summary>
/// Async counterparts of IProductTemplateService that also load referenced entities by oid before
/// changing the template.
/// </summary>
public interface IProductTemplateBizService
{
    /// <summary>Create New ProductTemplate from failed events</summary>
    Task<ProductTemplate> CreateFromFailedEventsAsync(ProductTemplate productTemplate, IEnumerable<RecipeCalcCompleted> recipeCalcCompletedEvents, CancellationToken cancellationToken);

    /// <summary> Loads an existing ProductTemplate with a given id.</summary>
    /// <param name="oid"> Id of the ProductTemplate to be loaded.</param>
    /// <returns> Loaded ProductTemplate.</returns>
    Task<ProductTemplate> LoadAsync(Guid oid, CancellationToken cancellationToken);

    /// <summary>Updates the database with the changes of the ProductTemplate.</summary>
    /// <param name="productTemplate"> This ProductTemplate.</param>
    Task<bool> SaveAsync(ProductTemplate productTemplate, CancellationToken cancellationToken);

    /// <summary>
    /// Checks if a ProductTemplate with the given Name already exists in the given Folder.
    /// </summary>
    /// <param name="name"> The Name to search for.</param>
    /// <param name="folderOid"> The Folder to search in.</param>
    /// <returns> True if a ProductTemplate with the given Name already exists in the given Folder, False otherwise.</returns>
    Task<bool> DoesProductTemplateWithThisNameAlreadyExistInFolderAsync(string name, Guid folderOid, CancellationToken cancellationToken);

    /// <summary> Attach a ColormatchTemplate to this SequentialGroup.</summary>
    /// <param name="productTemplate"> The bean to work on.</param>
    /// <param name="templateOid"> Oid of the resultRow of the template to add.</param>
    /// <param name="group"> The SequentialGroup to take over the Database-Id from.</param>
    Task AddColormatchTemplateAsync(ProductTemplate productTemplate, Guid templateOid, SequentialGroup @group, CancellationToken cancellationToken);

    /// <summary>
    /// Same as the overload above, but identifies the group by oid instead of by instance.
    /// </summary>
    Task AddColormatchTemplateAsync(ProductTemplate productTemplate, Guid templateOid, Guid sequentialGroupOid, CancellationToken cancellationToken);
    /// <summary> Sets the recipe save destination Folder of this ProductTemplate.</summary>
    /// <param name="productTemplate"> The ProductTemplate that is being modified.</param>
    /// <param name="recipeSaveDestinationFolder"> The Oid of the Folder that is being set.</param>
    /// <returns>Folder That Was set</returns>
    Task<Folder> SetRecipeSaveDestinationFolderAsync(ProductTemplate productTemplate, Guid recipeSaveDestinationFolder, CancellationToken cancellationToken);

    /// <summary> Adds standards to this ProductTemplates standard collection.</summary>
    /// <param name="productTemplate"> The bean to work on.</param>
    /// <param name="sampleOids"> the Standard samples to add.</param>
    Task AddStandardsToCollectionByOidAsync(ProductTemplate productTemplate, IList<Guid> sampleOids, CancellationToken cancellationToken);

    /// <summary>
    /// Adds folders to this ProductTemplates source folders.
    /// </summary>
    /// <param name="productTemplate"> The ProductTemplate to work on.</param>
    /// <param name="folderOids"> Collection of the Folders to add.</param>
    Task AddFoldersToCollectionByOidAsync(ProductTemplate productTemplate, IList<Guid> folderOids, CancellationToken cancellationToken);

    /// <summary>
    /// Adds the Folders to this ProductTemplates SourceFolders .
    /// </summary>
    /// <param name="productTemplate"> The ProductTemplate to work on.</param>
    /// <param name="folders"> Collection that contains the Folders.</param>
    Task AddFoldersToCollectionByListAsync(ProductTemplate productTemplate, IList<Folder> folders, CancellationToken cancellationToken);

    /// <summary> Creates a new Product Template with a standard and colormatch Template.</summary>
    /// <param name="colormatchTemplateOid"> Oid Of The Base ColormatchTemplate With Which The Product Template Is Being Created.</param>
    /// <param name="standardOid"> Oid Of The Standard Which Is Going To Be Added To The ProductTemplate.</param>
    Task<ProductTemplate> CreateProductTemplateFromColormatchTemplateAndStandardAsync(Guid colormatchTemplateOid, Guid standardOid, CancellationToken cancellationToken);

    /// <summary> Initializes the ProductTemplate with a given ColormatchTemplate.</summary>
    /// <param name="colormatchTemplateOid"> Id of the ColormatchTemplate.</param>
    /// <returns> Loaded ProductTemplate.</returns>
    Task<ProductTemplate> CreateProductTemplateFromColormatchTemplateAsync(Guid colormatchTemplateOid, CancellationToken cancellationToken);

    /// <summary> Checks if the ProductTemplate contains any warnings.</summary>
    /// <param name="productTemplate"> This ProductTemplate.</param>
    /// <returns> List holding the warnings which may be empty.</returns>
    Task<Tuple<IList<ColibriWarning>, IList<Result>, IList<Selratia.Domain.DbEntities.ColorantSetAggregate.ColorantSet>>> CheckForWarningsAsync(
        ProductTemplate productTemplate,
        CancellationToken cancellationToken);

    /// <summary>
    /// Async form of IProductTemplateService.SetValuesOfResultForSequentialGroup, taking the
    /// template's oid instead of the loaded result.
    /// </summary>
    Task SetValuesOfResultForSequentialGroupAsync(SequentialGroup sequentialGroup, Guid colormatchTemplateOid, CancellationToken cancellationToken);
}
