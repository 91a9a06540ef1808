/*
 * Models a named alias for a colour inside a collection alias, tagged with a shade property type.
 * ToDetail builds a ShadeAliasDetail that adds the shade's RGB data and sets the resolved
 * ShadePropertyType object.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Dtos;
using System;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class ShadeAlias : DomainObject
    {
        public ShadeAlias(
           Guid id,
            string name,
            Guid colorId,
            Guid collectionAliasId,
            Guid shadePropertyTypeId) : base(id)
        {
            Name = name;
            ColorId = colorId;
            CollectionAliasId = collectionAliasId;
            ShadePropertyTypeId = shadePropertyTypeId;
        }
        /// <summary>
        /// Generates the id with SequentialGuidCreatorStatic. Parameter order is name, colorId,
        /// collectionAliasId, shadePropertyTypeId.
        /// </summary>
        public ShadeAlias(
            string name,
             Guid colorId,
             Guid collectionAliasId,
            Guid shadePropertyTypeId) :
            this(SequentialGuidCreatorStatic.NewGuid(),
                name,
                colorId,
                collectionAliasId,
                shadePropertyTypeId)
        {
        }
        public string Name { get; set; }
        public Guid ColorId { get; private set; }
        public Guid CollectionAliasId { get; private set; }
        public Guid ShadePropertyTypeId { get; private set; }
        /// <summary>
        /// No constructor sets this property, so it stays null until assigned or filled in by
        /// ToDetail.
        /// </summary>
        public ShadePropertyType ShadePropertyType { get; set; }

        /// <summary>
        /// Sets ShadePropertyType through an object initializer after the constructor runs. The
        /// given type is not compared with ShadePropertyTypeId.
        /// </summary>
        public ShadeAliasDetail ToDetail(ShadeRgbDto shade, ShadePropertyType shadePropertyType)
        {
            return new ShadeAliasDetail(Id, Name, ColorId, CollectionAliasId, ShadePropertyTypeId, shade) { ShadePropertyType = shadePropertyType };
        }
    }
    public class ShadeAliasDetail : ShadeAlias
    {
        public ShadeAliasDetail(
            Guid id,
            string name,
            Guid colorId,
            Guid collectionAliasId,
            Guid shadePropertyTypeId,
            ShadeRgbDto entity) : base(id, name, colorId, collectionAliasId, shadePropertyTypeId)
        {
            Entity = entity;
        }

        /// <summary>
        /// Entity has no setter, so the RGB data is fixed once the detail is built.
        /// </summary>
        public ShadeRgbDto Entity { get;  }
    }
}
