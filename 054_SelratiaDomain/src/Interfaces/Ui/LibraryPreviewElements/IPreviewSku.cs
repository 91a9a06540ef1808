/*
 * SKU preview giving both its direct parent brand oid and its root brand oid.
 */
using System;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewSku : IPreviewLibraryElement
{
    Guid DirectParentBrandOid { get; }
    Guid RootBrandOid { get; }
}
