/*
 * Base for persisted entities, carrying a key Id plus creation and modification timestamps. The
 * id-only constructor stamps both dates with the current UTC time. The parameterless one leaves
 * everything for later assignment.
 */
using Selratia.ColorHub.Domain.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain
{
    public class DomainObject 
    {
        protected DomainObject()
        {
            
        }

        protected DomainObject(Guid id, DateTime creationDate, DateTime modificationDate)
        {
            Id = id;
            CreationDate = creationDate;
            ModificationDate = modificationDate;
        }
        protected DomainObject(Guid id) : this(id, DateTime.UtcNow, DateTime.UtcNow)
        {
        }

        [Key]
        public Guid Id { get; set; }

        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Not mapped to storage; it only reads back CreationDate.
        /// </summary>
        [NotMapped]
        public DateTime InsertionDate { get { return CreationDate; } }
        public DateTime ModificationDate { get; set; }
    }
}
