using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

/// <summary>
/// Synchronous, in-memory operations on a ProductTemplate; loading and saving live in
/// IProductTemplateBizService.
/// </summary>
public interface IProductTemplateService
{
    /// <summary>
    /// Creates a new ProductTemplate.
    /// </summary>
    /// <returns> The created ProductTemplate.</returns>
    ProductTemplate Create();

    /// <summary>
    /// Kept apart from DeepCopy: the name marks it as the exact but slow copy, so choose it only
    /// when an exact copy is needed.
    /// </summary>
    ProductTemplate MakeExactCopySlow(ProductTemplate productTemplate);

    /// <summary> Creates a copy of an existing ProductTemplate.</summary>
    /// <param name="productTemplate"> The ProductTemplate to be copied.</param>
    /// <returns> A copy of the ProductTemplate.</returns>
    ProductTemplate DeepCopy(ProductTemplate productTemplate);

    /// <summary> Create a new empty sequential group.</summary>
    /// <param name="productTemplate"> The ProductTemplate that the sequential group is supposed to be added to.</param>
    /// <returns> The created empty sequential group.</returns>
    SequentialGroup AddNewSequentialGroup(ProductTemplate productTemplate, SequentialGroupType sequentialGroupType);

    /// <summary> Attach a ColormatchTemplate to one of this SequentialGroup elements.</summary>
    /// <param name="productTemplate"> The bean to work on.</param>
    /// <param name="template"> The resultRow of the template to add.</param>
    /// <param name="sequentialGroup"> The SequentialGroup to take over the Database-Id from.</param>
    void AddColormatchTemplate(ProductTemplate productTemplate, Result template, SequentialGroup sequentialGroup);

    /// <summary> Adds standards to this ProductTemplates standard collection.</summary>
    /// <param name="productTemplate"> The ProductTemplate to work on.</param>
    /// <param name="samples"> The standard Samples to add.</param>
    void AddStandardsToCollectionByList(ProductTemplate productTemplate, IList<Sample> samples);

    /// <summary> Removes all the standards from the ProductTemplate.</summary>
    /// <param name="productTemplate"> This ProductTemplate.</param>
    void RemoveAllStandards(ProductTemplate productTemplate);

    /// <summary> Removes a Standard from this ProductTemplates standard collection.</summary>
    /// <param name="productTemplate"> The ProductTemplate to work on.</param>
    /// <param name="itemOid"> The resultRow to remove.</param>
    /// <returns> True if the standard was removed.</returns>
    bool RemoveStandard(ProductTemplate productTemplate, Guid itemOid);

    /// <summary> Remove a SequentialGroup from this ProductTemplates SequentialGroupContainer collection.</summary>
    /// <param name="productTemplate"> The ProductTemplate to work on.</param>
    /// <param name="sequentialGroupOid"> The sequential group to remove.</param>
    /// <returns> True if the sequential group was removed.</returns>
    bool RemoveSequentialGroup(ProductTemplate productTemplate, Guid sequentialGroupOid);

    /// <summary>
    /// Both removals need the owning group's oid as well as the item's oid; they return false when
    /// nothing was removed.
    /// </summary>
    bool RemoveColormatchTemplate(ProductTemplate productTemplate, Guid sequentialGroupOid, Guid colormatchTemplateOid);
    bool RemoveFolder(ProductTemplate productTemplate, Guid sequentialGroupOid, Guid folderOid);

    /// <summary> Moves a Sequential Group in Direction up or down.</summary>
    /// <param name="productTemplate"> ProductTemplate.</param>
    /// <param name="fromIndex"> from index.</param>
    /// <param name="toIndex"> to index.</param>
    void MoveSequentialGroup(ProductTemplate productTemplate, int fromIndex, int toIndex);

    /// <summary> Moves a ColormatchTemplate or Folder.</summary>
    /// <param name="productTemplate"> ProductTemplate.</param>
    /// <param name="collectionItemOid">Oid of the CollectionItem which holds the ColormatchTemplate or Folder</param>
    /// <param name="colibriCollectionItemToMoveOid"> Oid of the ColormatchTemplate or Folder.</param>
    /// <param name="destinationColibriCollectionOid"> Oid of the Destination Colibri Collection (empty if end)</param>
    /// <param name="sourceSequentialGroupOid">Out parameter with the SourceSequentialGroupOid</param>
    /// <param name="destinationSequentialGroupOid">Out parameter with the DestinationSequentialGroupOid</param>
    void MoveParallelTemplate(
        ProductTemplate productTemplate,
        Guid collectionItemOid,
        Guid colibriCollectionItemToMoveOid,
        Guid destinationColibriCollectionOid,
        out Guid sourceSequentialGroupOid,
        out Guid destinationSequentialGroupOid);

    /// <summary> Creates new Guids for the productTemplate - not rekursive.</summary>
    /// <param name="productTemplate"> This ProductTemplate.</param>
    void CreateNewGuidsInPlace(ProductTemplate productTemplate);

    /// <summary>
    /// Drops entities flagged as deleted from the in-memory template.
    /// </summary>
    void RemoveDeletedEntities(ProductTemplate productTemplate);

    /// <summary>
    /// Initializes the ProductTemplate with a given ColormatchTemplate.
    /// </summary>
    /// <param name="colormatchTemplate"> The given ColormatchTemplate.</param>
    /// <returns> Initialized ProductTemplate.</returns>
    ProductTemplate CreateProductTemplateFromColormatchTemplate(Result colormatchTemplate);

    /// <summary>
    /// A null oid is accepted here; the Unselect methods below exist alongside these setters.
    /// </summary>
    void SetConcFactorGroup(ProductTemplate productTemplate, Guid? concFactorGroupOid);
    void SetIngredientPriceGroup(ProductTemplate productTemplate, Guid? ingredientPriceGroupOid);
    /// <summary>
    /// The parameter name says price group, but this sets the visibility group.
    /// </summary>
    void SetIngredientVisibilityGroup(ProductTemplate productTemplate, Guid? ingredientPriceGroupOid);
    void UnselectConcFactorGroup(ProductTemplate productTemplate);
    void UnselectIngredientPriceGroup(ProductTemplate productTemplate);

    /// <summary>
    /// Enumerates the result oids the template refers to.
    /// </summary>
    IEnumerable<Guid> GetResultOids(ProductTemplate productTemplate);

    /// <summary> Checks for errors and gets the result as string.</summary>
    /// <param name="productTemplate"> This ProductTemplate.</param>
    /// <returns> Returns a boolean.</returns>
    Tuple<bool, string> CheckForErrors(ProductTemplate productTemplate);

    /// <summary> In case that the ColormatchTemplate in SequentialGroup has to be excluded, set the ingredientlist here.</summary>
    /// <param name="sequentialGroup"> sequentialGroup</param>
    /// <param name="ingredientCombiList"> OID of the ingredientlist that contains the ingredients to exclude.</param>
    void SetExcludeList(SequentialGroup sequentialGroup, Guid ingredientCombiList);

    /// <summary> Checks whether the ProductTemplate has unsaved changes.</summary>
    /// <param name="productTemplate"> The productTemplate to check.</param>
    bool HasUnsavedChanges(ProductTemplate productTemplate);

    /// <summary> Updates the BatchRecipeScanType of the ProductTemplate to the given scan type.</summary>
    /// <param name="productTemplate"> The ProductTemplate that shall be modified.</param>
    /// <param name="batchRecipeScanType"> The new BatchRecipeScanType for the ProductTemplate.</param>
    void SetScanType(ProductTemplate productTemplate, BatchRecipeScanType batchRecipeScanType);

    /// <summary> Updates the last modification date.</summary>
    /// <param name="productTemplate"> This Product Template.</param>
    void UpdateModificationDate(ProductTemplate productTemplate);

    /// <summary>
    /// Builds a new group from defaults at the given order position; it does not add it to a
    /// template.
    /// </summary>
    SequentialGroup SequentialGroupDefaultValues(int groupOrder, SequentialGroupType sequentialGroupType, BatchRecipeScanType batchRecipeScanType);
    /// <summary>
    /// Copies values from the given colormatch template onto the group.
    /// </summary>
    void SetValuesOfResultForSequentialGroup(SequentialGroup sequentialGroup, Result colormatchTemplate);
    /// <summary>
    /// Copies values from the calculation parameters onto the group.
    /// </summary>
    void SetValuesOfCalculationParametersOnSequentialGroup(SequentialGroup sequentialGroup, CalculationParameters calculationParameters);
}
