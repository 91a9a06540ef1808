/*
 * Models a dealer package's alias for a colour collection and the richer views built from it.
 * CollectionAlias.ToDetail attaches a CollectionWithShadeIds to produce a CollectionAliasDetail,
 * whose ToWithShades then adds shade alias details to give a CollectionAliasDetailWithRecipes.
 * ToAliasWithShades is a separate path that attaches ShadeColor values instead. Every step copies
 * the same four ids and the name forward, so all views of one alias share its Id.
 */
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class CollectionAlias : DomainObject
    {
        public CollectionAlias(Guid id,
            string name,
            Guid collectionId,
            Guid dealerPackageId,
            Guid productAliasId) : base(id)
        {
            Name = name;
            CollectionId = collectionId;
            DealerPackageId = dealerPackageId;
            ProductAliasId= productAliasId;
        }
        /// <summary>
        /// Parameter order here is collectionId, dealerPackageId, productAliasId, which differs
        /// from CanAlias. All three are Guids, so swapped arguments still compile and are stored in
        /// the wrong properties.
        /// </summary>
        public CollectionAlias(
            string name,
            Guid collectionId,
            Guid dealerPackageId,
            Guid productAliasId) :
            this(SequentialGuidCreatorStatic.NewGuid(),
            name,
            collectionId,
            dealerPackageId,
            productAliasId
            )
        {
        }
        public string Name { get; set; }
        /// <summary>
        /// The ids have private setters and are fixed after construction, while Name stays writable
        /// so the alias can be renamed.
        /// </summary>
        public Guid CollectionId { get; private set; }
        public Guid DealerPackageId { get; private set; }
        public Guid ProductAliasId { get; private set; }

        /// <summary>
        /// Attaches the collection as Entity without checking it against CollectionId.
        /// </summary>
        public CollectionAliasDetail ToDetail(CollectionWithShadeIds collectionWithShadeIds)
        {
            return new CollectionAliasDetail(Id, Name, CollectionId, DealerPackageId, ProductAliasId, collectionWithShadeIds);
        }

        /// <summary>
        /// The List passed in is stored as the IList Shades of the new object, without copying.
        /// </summary>
        public CollectionAliasWithShades ToAliasWithShades(List<ShadeColor> shades)
        {
            return new CollectionAliasWithShades(Id, Name, CollectionId, DealerPackageId, ProductAliasId, shades);
        }
    }
    public class CollectionAliasDetail : CollectionAlias
    {
        public CollectionAliasDetail(Guid id,
            string name,
            Guid collectionId,
            Guid dealerPackageId,
            Guid productAliasId,
            CollectionWithShadeIds collection) : base(id, name, collectionId, dealerPackageId, productAliasId)
        {
            Entity = collection;
        }

        public CollectionWithShadeIds Entity { get; set; }

        /// <summary>
        /// Carries this detail's Entity forward, so the result keeps the same collection plus the
        /// given shade alias details.
        /// </summary>
        public CollectionAliasDetailWithRecipes ToWithShades(List<ShadeAliasDetail> shades)
        {
            return new CollectionAliasDetailWithRecipes(Id, Name, CollectionId, DealerPackageId, ProductAliasId, Entity, shades);
        }
    }
    public class CollectionAliasDetailWithRecipes : CollectionAliasDetail
    {
        public CollectionAliasDetailWithRecipes(Guid id,
            string name,
            Guid collectionId,
            Guid dealerPackageId,
            Guid productAliasId,
            CollectionWithShadeIds collection,
            List<ShadeAliasDetail> recipes) : base(id, name, collectionId, dealerPackageId, productAliasId, collection)
        {
            ShadeAliasList = recipes;
        }

        /// <summary>
        /// Get-only, so the list reference is fixed once built, though its contents can still be
        /// changed through it.
        /// </summary>
        public List<ShadeAliasDetail> ShadeAliasList { get; }
    }

    public class CollectionAliasWithShades : CollectionAlias
    {
        public CollectionAliasWithShades(Guid id,
            string name,
            Guid collectionId,
            Guid dealerPackageId,
            Guid productAliasId,
            IList<ShadeColor> shades) : base(id, name, collectionId, dealerPackageId, productAliasId)
        {
            Shades = shades;
        }
        /// <summary>
        /// Unlike ShadeAliasList, this property has a public setter.
        /// </summary>
        public IList<ShadeColor> Shades { get; set; }
    }
}
