/*
 * Pairs an entity type with a filter set type; Tuple supplies value equality and hashing, so keys
 * from the same two types match in dictionaries.
 */
using System;

namespace Selratia.Services.Database
{
    public sealed class DelegateKey : Tuple<Type, Type>
    {
        public static DelegateKey Get(Type entityType, Type filterSetType)
        {
            return new DelegateKey(entityType, filterSetType);
        }

        private DelegateKey(Type entityType, Type filterSetType) : base(entityType, filterSetType)
        {
        }

        public Type EntityType => Item1;

        public Type FilterSetType => Item2;
    }
}
