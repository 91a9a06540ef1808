/*
 * Bindable UI model of a brand, used as its preview. Every editable property writes through
 * ModelBase's SetValue. The constructor assigns through those setters and leaves FolderOid and
 * Folder null. Custom properties arrive as read-only models keyed by string. The FolderOid setter
 * drops a cached Folder whose oid no longer matches, so the two don't disagree. Brands show no
 * color preview and report the localized brand literal as their type name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Localization;

namespace Selratia.Domain.Tuples.BrandAndDesign
{

    public class BrandUiModel : ModelBase, IPreviewBrand, IHasReadableOid<Guid>, IHasCustomPropertiesAsReadOnly
    {
        private Guid? folderOid;
        private string id;
        private string name;
        private string description;
        private BrandLifeCycleStatus status;
        private DateTime creationDate;
        private DateTime modificationDate;
        private Folder folder;

        /// <summary>
        /// Values go through the property setters rather than the fields.
        /// </summary>
        public BrandUiModel(
            Guid oid,
            string id,
            string name,
            string description,
            BrandLifeCycleStatus status,
            DateTime creationDate,
            DateTime modificationDate,
            Dictionary<string, CustomPropertyReadOnlyModel> properties)
        {
            Oid = oid;
            Id = id;
            Name = name;
            Description = description;
            Status = status;
            CreationDate = creationDate;
            ModificationDate = modificationDate;
            // Stores the caller's dictionary reference without copying it.
            CustomPropertiesAsReadOnly = properties;

        }

        public Dictionary<string, CustomPropertyReadOnlyModel> CustomPropertiesAsReadOnly { get; set; }

        public Guid? FolderOid
        {
            get => folderOid;
            set
            {
                // The oid is stored first, then Folder is checked. For example, setting it to the
                // oid of the current Folder keeps that Folder, while null or any other oid sets
                // Folder to null.
                SetValue(ref folderOid, value);

                if (value != null && value.Value == Folder?.Oid)
                {
                    return;

                }
                Folder = null;

            }
        }

        public string Id
        {
            get => id;
            set => SetValue(ref id, value);
        }

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        public string Description
        {
            get => description;
            set => SetValue(ref description, value);
        }

        public BrandLifeCycleStatus Status
        {
            get => status;
            set => SetValue(ref status, value);
        }

        public DateTime CreationDate
        {
            get => creationDate;
            set => SetValue(ref creationDate, value);
        }

        public DateTime ModificationDate
        {
            get => modificationDate;
            set => SetValue(ref modificationDate, value);
        }

        /// <summary>
        /// Setting Folder does not update FolderOid, so a caller that sets both should set
        /// FolderOid first.
        /// </summary>
        public virtual Folder Folder
        {
            get => folder;
            set => SetValue(ref folder, value);
        }

        /// <summary>
        /// Brands have no color swatch, so this is always an empty string.
        /// </summary>
        public string GetColorPreview()
        {
            return "";
        }

        public string GetTypeDisplayName()
        {
            return CustomizedLiterals.Brand;
        }
    }
}
