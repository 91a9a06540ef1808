/*
 * Holds a read-only view of measured preview elements and grows it through Add.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using System.Collections.Generic;

namespace Selratia.Ui.Interfaces;

public interface IMeasurementHistoryKeeper
{
    IReadOnlyCollection<IPreviewElement> MeasurementHistory { get; }
    void Add(IPreviewElement previewElement);
}
