/*
 * Maps six folder types to the search category that lists their items, for example Backing to
 * Substrates and Result to Recipes. Every other folder type, such as Can or Template, yields
 * GenericSearchType.Undefined.
 */
namespace Selratia.Domain.Constants;

public static class FolderTypeToGenericSearchTypeMap
{
    public static GenericSearchType Get(FolderType folderType)
    {
        return folderType == FolderType.Standard
            ? GenericSearchType.Standards
            : folderType == FolderType.Catalog
                ? GenericSearchType.Catalogs
                : folderType == FolderType.Backing
                    ? GenericSearchType.Substrates
                    : folderType == FolderType.Brand
                        ? GenericSearchType.Brands
                        : folderType == FolderType.Result
                            ? GenericSearchType.Recipes
                            : folderType == FolderType.ColorQuality
                                ? GenericSearchType.ColorQualityJobs
                                : GenericSearchType.Undefined;
    }
}
