/*
 * Maps each property type id to its array of user group ids.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class LibraryBackendPropertyTypeUserGroupResponseDto
{
    public Dictionary<string, Guid[]>? GroupsPerType { get; set; }
}
