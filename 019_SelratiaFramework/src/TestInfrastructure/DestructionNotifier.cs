/*
 * Lets tests check whether a registered object has been garbage collected. Register keeps only a
 * weak reference under a new id, so the notifier itself does not keep the object alive.
 * IsDestroyed reports true once that reference is dead. DoGarbageCollectorDance forces collection
 * and finalisation before such a check.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Interfaces;

namespace Selratia.Framework.TestInfrastructure
{
    public class DestructionNotifier : IDestructionNotifier
    {
        public bool IsDestroyed(Guid id)
        {
            // Returns false for unknown ids and for objects that are still alive.
            return destroyedObjects.TryGetValue(id, out var weakReference) && !weakReference.IsAlive;
        }

        public Guid Register(INotifyDestruction viewModel)
        {
            var weakReference = new WeakReference(viewModel);
            var viewModelId = Guid.NewGuid();

            destroyedObjects.Add(viewModelId, weakReference);

            return viewModelId;
        }

        public static void DoGarbageCollectorDance()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.WaitForFullGCComplete();
            // The second collection reclaims objects whose finalizers ran after the first.
            GC.Collect();
        }

        private readonly IDictionary<Guid, WeakReference> destroyedObjects = new Dictionary<Guid, WeakReference>();
    }
}
