/*
 * Search hit combining a preview element with a color preview. It exposes the item oid, an
 * optional container oid, the data type, and an object-valued string indexer.
 */
using System;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Search;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewSearchResult : IPreviewElement, IEntityWithColorPreview
{
    string Name { get; }
    Guid ItemOid { get; }
    Guid? ContainerOid { get; }
    SearchDataType SearchDataTypeSafe { get; }
    object this[string propertyName] { get; set; }
}
