/*
 * Asks for the user groups tied to a set of property type ids.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class LibraryBackendPropertyTypeUserGroupRequestDto
{
    public string[]? PropertyTypeIds { get; set; }
}
