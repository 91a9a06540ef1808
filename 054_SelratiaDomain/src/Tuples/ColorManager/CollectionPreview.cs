/*
 * Immutable pairing of a collection's Guid identifier and its name, both fixed once at
 * construction.
 */
using System;

namespace Selratia.Domain.Tuples.ColorManager
{
    public class CollectionPreview
    {
        public CollectionPreview(Guid oid, string name)
        {
            this.Oid = oid;
            this.Name = name;
        }

        public Guid Oid { get; }

        public string Name { get; }
    }
}
