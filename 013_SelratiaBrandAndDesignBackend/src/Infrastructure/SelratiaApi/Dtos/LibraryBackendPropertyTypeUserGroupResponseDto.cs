/*
 * Response mapping each property type id string to an array of group Guids.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class LibraryBackendPropertyTypeUserGroupResponseDto
{
    public Dictionary<string, Guid[]> GroupsPerType { get; set; }
}
