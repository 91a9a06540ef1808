/*
 * Selects items in a data view from a read-only collection of Oids.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Ui.Interfaces;

public interface ISelectableDataView
{
    void SelectItems(IReadOnlyCollection<Guid> oidsToSelect);
}
