/*
 * Returns the user groups linked to a property type, wrapping each group id from the repository in
 * a DTO.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class PropertyTypeUserGroupSearchFacade
{
  private readonly IPropertyTypeUserGroupSearchRepository repository;

  public PropertyTypeUserGroupSearchFacade(IPropertyTypeUserGroupSearchRepository repository)
  {
    this.repository = repository;
  }

  public List<ColibriUserGroupDto> PropertyUserId(string propertyTypeOid)
  {
    // The oid string is handed over unparsed, and an empty repository result gives an empty list.
    var propertyUserGroups = repository.PropertyTypeUserGroups(propertyTypeOid);
    return propertyUserGroups.Select(Map).ToList();
  }

  private static ColibriUserGroupDto Map(Guid propertyUserGroupId)
  {
    return new ColibriUserGroupDto
    {
      UserGroupId = propertyUserGroupId
    };
  }
}
