/*
 * Lazily splits a sequence into consecutive lists of at most batchSize items.
 */
namespace Selratia.ColorHub.Utils
{
    public class BatchUtility
    {
        public static IEnumerable<IEnumerable<T>> Batch<T>(IEnumerable<T> source, int batchSize)
        {
            var batch = new List<T>(batchSize);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == batchSize)
                {
                    yield return batch;
                    // A fresh list per batch keeps yielded batches intact; 7 items with size 3
                    // give batches of 3, 3 and 1.
                    batch = new List<T>(batchSize);
                }
            }

            if (batch.Any())
            {
                yield return batch;
            }
        }
    }
}
