/*
 * Request carrying an array of property type ids.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public class LibraryBackendPropertyTypeUserGroupRequestDto
{
    public string[] PropertyTypeIds { get; set; }
}
