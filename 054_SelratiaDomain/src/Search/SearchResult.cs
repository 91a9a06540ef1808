/*
 * Holds one search hit as a change-tracked model: identity, name, colour preview, type enums,
 * path, folder and container references, dates and a free-form bag of extra properties. The
 * persisted values carry short aliases through ModelProperty. The display strings for data and
 * container type are marked Transient and are computed on read from the stored enums. All folder
 * setters funnel through a single Guid-and-name overload. The indexer reads and writes the
 * Properties dictionary and raises a change notification on every write.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Tracking;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Extensions;
using JetBrains.Annotations;

namespace Selratia.Domain.Search
{

    public class SearchResult : ModelBaseCustomProperties, IPreviewSearchResult, IEntityWithColorPreview
    {
        private Guid itemOid;
        /// <summary>
        /// name starts as an empty string, whereas colorPreview and path start null until they are
        /// assigned.
        /// </summary>
        private string name = string.Empty;
        private string colorPreview;
        private SearchDataTypeEnum searchDataTypeEnum;
        private SearchContainerTypeEnum searchContainerTypeEnum;
        private string path;

        [ModelProperty(PropertyAlias = "ItOi")]
        public Guid ItemOid
        {
            get => itemOid;
            set => SetValue(ref itemOid, value, nameof(ItemOid));
        }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get => name;
            set => SetValue(ref name, value, nameof(Name));
        }

        [ModelProperty(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get => colorPreview;
            set => SetValue(ref colorPreview, value, nameof(ColorPreview));
        }

        [ModelProperty(PropertyAlias = "SeDaTyEn")]
        public SearchDataTypeEnum SearchDataTypeEnum
        {
            get => searchDataTypeEnum;
            set => SetValue(ref searchDataTypeEnum, value, nameof(SearchDataTypeEnum));
        }

        /// <summary>
        /// FromEnumOrDefault turns the stored enum into a SearchDataType object, and SearchDataType
        /// below reads its DisplayName, so both follow SearchDataTypeEnum without storage of their
        /// own.
        /// </summary>
        [Transient(PropertyAlias = "SeDaTySa")]
        public SearchDataType SearchDataTypeSafe => global::Selratia.Domain.Search.SearchDataType.FromEnumOrDefault(this.SearchDataTypeEnum);

        [Transient(PropertyAlias = "SeDaTy")]
        public string SearchDataType => this.SearchDataTypeSafe.DisplayName;

        [ModelProperty(PropertyAlias = "SeCoTyEn")]
        public SearchContainerTypeEnum SearchContainerTypeEnum
        {
            get => searchContainerTypeEnum;
            set => SetValue(ref searchContainerTypeEnum, value, nameof(SearchContainerTypeEnum));
        }

        [Transient(PropertyAlias = "SeCoTy")]
        public string SearchContainerType => global::Selratia.Domain.Search.SearchContainerType.FromEnumOrDefault(this.SearchContainerTypeEnum).DisplayName;

        [ModelProperty(PropertyAlias = "Pa")]
        public string Path
        {
            get => path;
            set => SetValue(ref path, value, nameof(Path));
        }

        /// <summary>
        /// Unlike the properties above, these auto-properties do not go through SetValue when they
        /// are assigned.
        /// </summary>
        [ModelProperty(PropertyAlias = "FOid")]
        public Guid? FolderOid { get; set; }

        [ModelProperty(PropertyAlias = "FN")]
        public string? FolderName { get; set; }

        [ModelProperty(PropertyAlias = "COid")]
        public Guid? ContainerOid { get; set; }

        [ModelProperty(PropertyAlias = "CN")]
        public string? ContainerName { get; set; }

        [ModelProperty(PropertyAlias = "CrDa")]
        public DateTime? CreationDate { get; set; }

        [ModelProperty(PropertyAlias = "MoDa")]
        public DateTime? ModificationDate { get; set; }

        private readonly Dictionary<string, object> properties = [];
        public Dictionary<string, object> Properties => properties;

        /// <summary>
        /// Reading an absent key returns null rather than throwing, so a null result means either a
        /// missing key or a stored null.
        /// </summary>
        public object? this[string propertyName]
        {
            get
            {
                if (!properties.ContainsKey(propertyName))
                {
                    return null;
                }
                return properties[propertyName];
            }
            set
            {
                properties[propertyName] = value;
                // The notification name is built from "Properties" and the key, so each key is
                // announced separately; it is raised on every write, even when the same value is
                // written again.
                OnPropertyChanged(IndexerPropertyName.CreateIndexerPropertyName("Properties", propertyName));
            }
        }

        /// <summary>
        /// A null folder stores Guid.Empty and a null name, so FolderOid is non-null after any
        /// SetFolderOidAndName call.
        /// </summary>
        public void SetFolderOidAndName([CanBeNull] AbstractFolder newFolder)
        {
            SetFolderOidAndName(
                newFolder?.Oid ?? Guid.Empty,
                newFolder?.Name
            );
        }

        public void SetFolderOidAndName([CanBeNull] IPreviewFolder newFolder)
        {
            SetFolderOidAndName(
                newFolder?.Oid ?? Guid.Empty,
                newFolder?.Name
            );
        }

        public void SetFolderOidAndName(Guid newFolderOid, [CanBeNull] string newFolderName)
        {
            FolderOid = newFolderOid;
            FolderName = newFolderName;
        }

        /// <summary>
        /// This is an explicit implementation, so GetColorPreview is reachable only through an
        /// IEntityWithColorPreview reference; it returns ColorPreview unchanged.
        /// </summary>
        string IEntityWithColorPreview.GetColorPreview()
        {
            return ColorPreview;
        }
    }

}
