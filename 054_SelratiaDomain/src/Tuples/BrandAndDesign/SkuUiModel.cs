/*
 * UI preview model of an SKU, built from its identity, lifecycle status, creation date, custom
 * properties and the oids of its direct parent brand and root brand. Editable fields write through
 * SetValue from the base class, while both brand oids are get-only and fixed at construction. An
 * SKU has no folder: FolderOid always reads null and rejects any assignment. Like a brand, it has
 * no color preview, and its type name comes from the localized resources.
 */
using System;
using System.Collections.Generic;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Tuples.BrandAndDesign
{
    /// <summary>
    /// Preview for SKU, it contains the oids of its direct parent brand and of its root brand.
    /// </summary>
    public class SkuUiModel : ModelBaseCustomProperties, IPreviewSku
    {
        private string id;
        private string name;
        private string description;
        private BrandLifeCycleStatus status;
        private DateTime creationDate;

        /// <summary>
        /// Fields go through the property setters, and the domain custom property dictionary is
        /// handed to the base class's CustomProperties as given.
        /// </summary>
        public SkuUiModel(
            Guid oid, 
            string id, 
            string name,
            string description,
            BrandLifeCycleStatus status,
            DateTime creationDate, 
            Guid directParentBrandOid,
            Guid rootBrandOid,
            Dictionary<string, DomainCustomProperty> properties)

        {
            Oid = oid;
            Id = id;
            Name = name;
            Description = description;
            Status = status;
            CreationDate = creationDate;
            DirectParentBrandOid = directParentBrandOid;
            RootBrandOid = rootBrandOid;
            CustomProperties = properties;
        }

        /// <summary>
        /// Any assignment throws InvalidOperationException, even assigning null.
        /// </summary>
        public Guid? FolderOid { get => null; set => throw new InvalidOperationException(); }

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

        /// <summary>
        /// No color swatch for SKUs, so this is an empty string.
        /// </summary>
        public string GetColorPreview()
        {
            return "";
        }

        public string GetTypeDisplayName()
        {
            return LiteralsResx.Sku;
        }

        /// <summary>
        /// The brand oids have no setters, so they keep the values passed to the constructor.
        /// </summary>
        public Guid DirectParentBrandOid { get; }
        public Guid RootBrandOid { get; }
    }
}
