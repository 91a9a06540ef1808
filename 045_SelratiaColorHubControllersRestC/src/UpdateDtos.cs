/*
 * Request bodies for assigning products, shades, shade property types and cans as collections of
 * item DTOs. Properties use null! to silence nullable warnings, so a JSON body that omits a field
 * leaves it null.
 */
namespace Selratia.ColorHub.Controllers.RestControllers;

public class ProductDto
{
    public string Id { get; set; } = null!;
}

public class ShadePropertyTypeDto
{
    public string Id { get; set; } = null!;
}

public class AssignShades
{
    public List<ShadeDto> Ids { get; set; } = null!;
}

public class AssignProducts
{
    public ProductDto[] Ids { get; set; } = null!;
}

public class AssignShadePropertyTypesDto
{
    public ShadePropertyTypeDto[] Ids { get; set; } = null!;
}

public class AssignCanDto
{
    public CanDto[] Cans { get; set; } = null!;
}

public class CanDto
{
    public string Id { get; set; } = null!;
}
