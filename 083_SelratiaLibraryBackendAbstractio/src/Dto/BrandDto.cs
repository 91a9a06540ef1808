namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// A brand as the library backend's GetBrands lists it.
/// </summary>
public class BrandDto
{
}
