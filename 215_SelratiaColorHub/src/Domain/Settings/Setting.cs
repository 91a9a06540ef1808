/*
 * A named string value stored as a domain object; Name is fixed after construction, while Value
 * can change.
 */
using System;

namespace Selratia.ColorHub.Domain.Settings
{
    public class Setting : DomainObject
    {

        public Setting(Guid id, string name, string value) : base(id)
        {
            
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Generates a new id, and the base then stamps both dates with the current UTC time.
        /// </summary>
        public Setting(string name, string value) : this(SequentialGuidCreatorStatic.NewGuid(), name, value)
        {
        }

        public string Name { get; private set; }
        public string Value { get; set; }

        
    }
}
