/*
 * Keeps a thread-safe, oldest-first history of recent preview elements in a concurrent queue. Add
 * removes from the front while more than 20 are held, then enqueues, so up to 21 remain;
 * MeasurementHistory returns an array snapshot.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Main;

public class MeasurementHistoryKeeper : IMeasurementHistoryKeeper
{
    private readonly ConcurrentQueue<IPreviewElement> measurementHistoryModels = new ();
    private const int maxSize = 20;
    public IReadOnlyCollection<IPreviewElement> MeasurementHistory => measurementHistoryModels.ToArray();

    public void Add(IPreviewElement previewElement)
    {
        while (measurementHistoryModels.Count > maxSize)
        {
            measurementHistoryModels.TryDequeue(out var _);
        }
        
        measurementHistoryModels.Enqueue(previewElement);
    }
}
