/*
 * Builds a SearchResult from an item's Oid, name, color preview, data and container types and
 * path. It also takes optional folder and container ids and names, optional dates, and a
 * dictionary of extra properties keyed by string.
 */
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISearchResultFactory : IEntityFactoryBase<SearchResult>
{
    SearchResult Create(
        Guid itemOid,
        string name,
        string colorPreview,
        SearchDataTypeEnum searchDataTypeEnum,
        SearchContainerTypeEnum searchContainerTypeEnum,
        string path,
        Guid? folderOid,
        string folderName,
        Guid? containerOid,
        string containerName,
        DateTime? creationDate,
        DateTime? modificationDate,
        Dictionary<string, object> properties);
}
