// Stand-in for ParallelExtensionsExtras' BlockingCollection extensions: a partitioner whose
// partitions all take items from the collection until it is marked complete and empty.
using System.Collections.Generic;

namespace System.Collections.Concurrent
{
    public static class BlockingCollectionExtensions
    {
        /// <summary>
        /// A partitioner for Parallel.ForEach that consumes the collection: each item is handed to
        /// exactly one partition, and the loop ends once CompleteAdding was called and all items
        /// were taken.
        /// </summary>
        public static Partitioner<T> GetConsumingPartitioner<T>(this BlockingCollection<T> collection)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));
            return new BlockingCollectionPartitioner<T>(collection);
        }

        private sealed class BlockingCollectionPartitioner<T> : Partitioner<T>
        {
            private readonly BlockingCollection<T> collection;

            public BlockingCollectionPartitioner(BlockingCollection<T> collection)
            {
                this.collection = collection;
            }

            public override bool SupportsDynamicPartitions => true;

            public override IList<IEnumerator<T>> GetPartitions(int partitionCount)
            {
                if (partitionCount < 1) throw new ArgumentOutOfRangeException(nameof(partitionCount));
                var partitions = new List<IEnumerator<T>>(partitionCount);
                for (var i = 0; i < partitionCount; i++)
                {
                    partitions.Add(collection.GetConsumingEnumerable().GetEnumerator());
                }
                return partitions;
            }

            public override IEnumerable<T> GetDynamicPartitions()
            {
                return collection.GetConsumingEnumerable();
            }
        }
    }
}
