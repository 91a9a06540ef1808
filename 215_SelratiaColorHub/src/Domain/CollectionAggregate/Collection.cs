/*
 * Defines two collection shapes behind ICollection. Collection is an entity that gathers shade ids
 * into a set. CollectionWithShadeIds receives its ids and dates up front. Both convert implicitly
 * to CollectionDto, which carries the id, name and the two dates but leaves out the shade ids.
 */
using Selratia.ColorHub.Domain.Interfaces;
using Selratia.ColorHub.Dtos;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.CollectionAggregate
{
    public class Collection : DomainObject, ICollection
    {
        public Collection(string name) : this(SequentialGuidCreatorStatic.NewGuid(), name)
        {
        }

        /// <summary>
        /// Starts with an empty shade set, so the add methods work right after construction.
        /// </summary>
        public Collection(Guid id, string name) : base(id)
        {
            Name = name;
            ShadeIds = new HashSet<Guid>();
        }

        public HashSet<Guid> ShadeIds { get; set; }
        public string Name { get; set; }

        public void AddShadeToCollection(Guid shadeId)
        {
            this.ShadeIds.Add(shadeId);
        }

        /// <summary>
        /// Adds only ids not already held; duplicates in the input are ignored.
        /// </summary>
        public void AddShadesToCollection(IEnumerable<Guid> shades)
        {
            this.ShadeIds.UnionWith(shades);
        }

        public static implicit operator CollectionDto(Collection col)
        {
            return new(col.Id, col.Name, col.CreationDate, col.ModificationDate);
        }
    }

    public class CollectionWithShadeIds : ICollection
    {
        public CollectionWithShadeIds(Guid id, string name, HashSet<Guid> shadeColorIds, DateTime creationDate, DateTime modificationDate)
        {
            Id = id;
            Name = name;
            ShadeColorIds = shadeColorIds;
            CreationDate = creationDate;
            ModificationDate = modificationDate;
        }

        public DateTime CreationDate { get; }
        public HashSet<Guid> ShadeColorIds { get; set; }
        /// <summary>
        /// Returns the same value as CreationDate.
        /// </summary>
        public DateTime InsertionDate => CreationDate;
        public DateTime ModificationDate { get; }
        public Guid Id { get; set; }
        public string Name { get; set; }

        public static implicit operator CollectionDto(CollectionWithShadeIds col)
        {
            return new(col.Id, col.Name, col.CreationDate, col.ModificationDate);
        }
    }
}
