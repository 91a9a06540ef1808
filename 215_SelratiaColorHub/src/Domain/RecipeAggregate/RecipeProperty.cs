/*
 * Stores one recipe property as a property type id and a value, both strings that cannot change
 * after construction.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class RecipeProperty : DomainObject
    {
        /// <summary>
        /// Unlike the other entities here, this constructor does not generate an id. It uses
        /// whatever the parameterless DomainObject base constructor sets.
        /// </summary>
        public RecipeProperty(string propertyTypeId, string value)
        {
            PropertyTypeId = propertyTypeId;
            Value = value;
        }

        [JsonConstructor]
        public RecipeProperty(Guid id, string propertyTypeId, string value) : base(id)
        {
            PropertyTypeId = propertyTypeId;
            Value = value;
        }

        public string PropertyTypeId { get; private set; }
        public string Value { get; private set; }
    }
}
