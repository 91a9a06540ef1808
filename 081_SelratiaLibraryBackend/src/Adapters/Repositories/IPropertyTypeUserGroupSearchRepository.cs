/*
 * Maps property type ids to their user group ids, singly or in bulk.
 */
namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IPropertyTypeUserGroupSearchRepository
{
    List<Guid> PropertyTypeUserGroups(string propertyTypeId);
    Dictionary<string, Guid[]> PropertyTypeUserGroups(string[] propertyTypeIds);
}
