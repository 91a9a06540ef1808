/*
 * Builds a SearchResult from a flat set of values. It takes a fresh instance from the base
 * factory's Create, copies each argument onto the matching property, then writes every entry of
 * the properties dictionary through the result's indexer.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Search;

namespace Selratia.Biz.Factories.Search
{
  public class SearchResultFactory : EntityFactoryBase<SearchResult>, ISearchResultFactory
  {
    public SearchResult Create(Guid itemOid, string name, string colorPreview, SearchDataTypeEnum searchDataTypeEnum,
      SearchContainerTypeEnum searchContainerTypeEnum, string path, Guid? folderOid, string folderName, Guid? containerOid,
      string containerName, DateTime? creationDate, DateTime? modificationDate, Dictionary<string, object> properties)
    {
      var item = Create();
      item.Name = name;
      item.ItemOid = itemOid;
      item.ColorPreview = colorPreview;
      item.SearchDataTypeEnum = searchDataTypeEnum;
      item.SearchContainerTypeEnum = searchContainerTypeEnum;

      item.Path = path;
      item.FolderOid = folderOid;
      item.FolderName = folderName;
      item.ContainerOid = containerOid;
      item.ContainerName = containerName;

      item.CreationDate = creationDate;
      item.ModificationDate = modificationDate;

      // A null properties dictionary is treated as empty, so no extra keys are written and no
      // exception is raised.
      foreach (var keyValuePair in properties ?? new Dictionary<string, object>())
      {
        item[keyValuePair.Key] = keyValuePair.Value;
      }

      return item;
    }
  }
}
