namespace Selratia.Domain.Constants;

/// <summary>
/// Kinds of data the generic (quick) search looks in; GenericSearchType holds the display name and
/// permissions of each. All searches every kind, Undefined none.
/// </summary>
public enum GenericSearchTypeEnum
{
    Undefined = 0,
    All = 1,
    Substrates = 2,
    Standards = 3,
    Catalogs = 4,
    Brands = 5,
    ColorQualityJobs = 6,
    BrandItems = 7,
    Recipes = 8,
    Materials = 9,
    Substrate = 10,
    Designs = 11,
    QcJobs = 12,
    ProductTemplates = 13
}
