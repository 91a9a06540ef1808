namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Root entity whose deletions are collected in an accessor until a save succeeds.
/// </summary>
public interface IDeletableRootEntity
{
    /// <summary>
    ///     Add this entity to the deleted list in the respective Accessor.
    /// </summary>
    void AddDeletedItems();

    /// <summary>
    ///     Clear the deleted items list in the accessor.
    /// </summary>
    void ClearAllDeletedItemsAfterSuccessfulSave();
}
