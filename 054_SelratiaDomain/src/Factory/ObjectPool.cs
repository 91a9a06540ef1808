using System.Collections.Concurrent;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Factory
{
    /// <summary>
    /// Threadsafe object pool to get new insatnces or reuse existing instances having a default state after calling <see cref="IPoolable.Reset"/>.
    /// </summary>
    /// <typeparam name="T">Poolable object type.</typeparam>
    public class ObjectPool<T>
        where T : IPoolable
    {
        private readonly Func<T> objectGenerator;

        /// <summary>
        /// The order of reuse is unspecified; a bag favours items put back by the same thread, and
        /// any pooled item may come back.
        /// </summary>
        private readonly ConcurrentBag<T> objects;

        public ObjectPool(Func<T> objectGenerator)
        {
            if (objectGenerator == null)
            {
                throw new ArgumentNullException(nameof(objectGenerator));
            }

            objects = new ConcurrentBag<T>();
            this.objectGenerator = objectGenerator;
        }

        /// <summary>
        /// Gets an object from this thread-safe pool or creates a new instance.
        /// </summary>
        /// <returns></returns>
        public T GetObject()
        {
            // Reset runs when an item is taken, not when it is returned, so pooled items may hold
            // stale state until they are handed out again.
            if (objects.TryTake(out T item))
            {
                item.Reset();
                return item;
            }
            else
            {
                // Freshly generated objects are returned without Reset, so the generator must
                // already yield the default state.
                return objectGenerator();
            }
        }

        /// <summary>
        /// Puts an item to this thread-safe pool.
        /// <para>
        /// All references to this object shuold be removed for GC. So an additional 'Clear()' (or 'Reset()')
        /// should be called.
        /// </para>
        /// </summary>
        /// <param name="item"></param>
        public void PutObject(T item)
        {
            // Nothing limits the pool size or checks for duplicates; putting the same item twice
            // lets two callers receive it at once.
            objects.Add(item);
        }
    }
}
