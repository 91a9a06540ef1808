/*
 * Adds a SourceId to DomainObject through constructors that mirror the base ones, and hashes on
 * SourceId alone.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain
{
    public class DomainObjectWithSourceId : DomainObject
    {
        protected DomainObjectWithSourceId() : base()
        {
            
        }
        protected DomainObjectWithSourceId(Guid id, Guid sourceId, DateTime creationDate, DateTime modificationDate) : base(id, creationDate, modificationDate)
        {
            SourceId = sourceId;
        }
        protected DomainObjectWithSourceId(Guid id, Guid sourceId) : this(id, sourceId, DateTime.UtcNow, DateTime.UtcNow)
        {
            
        }
        public Guid SourceId { get; set; }

        /// <summary>
        /// Id and the dates play no part, so two objects with the same SourceId give the same hash.
        /// unchecked lets the product of the two constants overflow and wrap, which a constant
        /// expression otherwise may not do.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked(352033288 * -1521134295) + SourceId.GetHashCode();
        }
    }
}
