/*
 * Domain entity for a shade: a color placed in a collection or brand item, with status, sku,
 * description, custom properties, tolerances and four offsets. Every constructor funnels into the
 * full one, which calls base(id), so both dates start at the current UTC time. Constructors
 * without an id generate one, and those without a status use Original. CloneForCollection and
 * CopyForCollection derive new shades for another collection. Equality compares ColorId plus
 * CollectionId, or BrandItemId when this shade's CollectionId is null, while the hash combines
 * ColorId and CollectionId.
 */
using Selratia.ColorHub.Domain.Interfaces;
using System;
using System.Collections.Generic;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Domain.ShadeAggregate
{
    public class Shade : DomainObject, IShade
    {

        /// <summary>
        /// Starts both collections as new empty lists, so CustomProperties and Tolerances are not
        /// null after this constructor; the offsets have no defaults here and must all be given.
        /// </summary>
        [Obsolete("Not obsolete, but do NOT use it. It is for EFCore only which cannot work with navigation properties in constructor. https://learn.microsoft.com/en-us/ef/core/modeling/constructors")]
        public Shade(Guid id, string name, Guid colorId, Guid? collectionId,Guid? brandItemId, 
                ShadeStatus status, string description, string sku,
            double offsetL, double offsetA, double offsetB, double offsetGloss) : 
            this (  id, name, colorId, collectionId, brandItemId, status, description, new List<ShadeCustomProperty>(), sku, new List<ShadeTolerance>(), 
                offsetL, offsetA, offsetB, offsetGloss)
        {

        }

        /// <summary>
        /// Every other constructor ends here. Offsets default to 0 when omitted, and the lists are
        /// stored as given, not copied.
        /// </summary>
        public Shade( Guid id, string name, Guid colorId, Guid? collectionId, Guid? brandItemId, 
            ShadeStatus status, string description, List<ShadeCustomProperty> customProperties, string sku, List<ShadeTolerance> tolerances,
            double offsetL = 0, double offsetA = 0, double offsetB = 0, double offsetGloss = 0) : 
            base(id)
        {
            Name = name;
            ColorId = colorId;
            CollectionId = collectionId;
            BrandItemId = brandItemId;
            Status = status;
            Description = description;
            CustomProperties = customProperties;
            Sku = sku;
            Tolerances = tolerances;
            OffsetL = offsetL;
            OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetGloss = offsetGloss;
        }

        /// <summary>
        /// Same as the full constructor but always sets the status to Original.
        /// </summary>
        public Shade(Guid id, string name, Guid colorId, Guid? collectionId, Guid? brandItemId, 
            string description, List<ShadeCustomProperty> customProperties, string sku, List<ShadeTolerance> tolerances,
            double offsetL = 0, double offsetA = 0, double offsetB = 0, double offsetGloss = 0) :
            this(id, name, colorId, collectionId, brandItemId, 
                ShadeStatus.Original, description, customProperties, sku, tolerances,
            offsetL, offsetA, offsetB, offsetGloss)
        {
        }
        /// <summary>
        /// Generates a new id and sets the status to Original.
        /// </summary>
        public Shade(string name, Guid colorId, Guid? collectionId, Guid? brandItemId, string description, List<ShadeCustomProperty> customProperties, string sku, List<ShadeTolerance> tolerances,
            double offsetL = 0, double offsetA = 0, double offsetB = 0, double offsetGloss = 0) :
            this(SequentialGuidCreatorStatic.NewGuid(), name, colorId, collectionId, brandItemId, 
                ShadeStatus.Original, description, customProperties, sku, tolerances,
          offsetL, offsetA, offsetB, offsetGloss)
        {
        }


        /// <summary>
        /// Generates a new id but keeps the caller's status.
        /// </summary>
        public Shade(string name, Guid colorId, Guid? collectionId, Guid? brandItemId, ShadeStatus status, 
            string description, List<ShadeCustomProperty> customProperties, string sku, List<ShadeTolerance> tolerances,
            double offsetL = 0, double offsetA = 0, double offsetB = 0, double offsetGloss = 0) : 
            this(SequentialGuidCreatorStatic.NewGuid(), name, colorId, collectionId, brandItemId,
                status, description, customProperties, sku, tolerances,
                offsetL, offsetA, offsetB, offsetGloss)
        {
        }

        public string Sku { get; set; } 

        public ShadeStatus Status { get; set; }

        public string Description { get; set; }

        public List<ShadeCustomProperty> CustomProperties { get; set; }

        public string Name {get; set;}

        public Guid ColorId {get; set;}

        public Guid? CollectionId { get; set; }

        public Guid? BrandItemId { get; set; }


        public double OffsetL { get; set; }
        public double OffsetA { get; set; }
        public double OffsetB { get; set; }
        public double OffsetGloss { get; set; }
        public List<ShadeTolerance> Tolerances { get; set; }



        /// <summary>
        /// Produces a new shade with a fresh id, the given collection, no brand item and status
        /// Clone. CustomProperties and Tolerances are the same list objects as this shade's, so
        /// changing one list changes both shades.
        /// </summary>
        public Shade CloneForCollection(Guid collectionId)
        {
            // Do NOT use the source id, but get a new guid
            return new Shade(Name, ColorId, collectionId, null,
                ShadeStatus.Clone,
                Description, CustomProperties, Sku, Tolerances, OffsetL, OffsetA, OffsetB, OffsetGloss);
        }
        /// <summary>
        /// Like CloneForCollection, but the copy gets status Original; it also shares this shade's
        /// lists.
        /// </summary>
        public Shade CopyForCollection(Guid collectionId)
        {
            // Do NOT use the source id, but get a new guid
            return new Shade(Name, ColorId, collectionId, null,Description, CustomProperties, Sku, Tolerances, OffsetL, OffsetA, OffsetB, OffsetGloss);
        }



        /// <summary>
        /// Packs the id, collection and brand item ids, name and both dates with the supplied color
        /// into a ShadeColor; Sku, status, offsets and tolerances are not passed.
        /// </summary>
        public ShadeColor ToShadeWithFullColorInformation(Domain.ColorAggregate.Color color)
        {
            return new ShadeColor(Id, CollectionId, BrandItemId, Name, CreationDate, ModificationDate, color);
        }

        /// <summary>
        /// Example: with this.CollectionId null, a shade with ColorId X and BrandItemId B equals
        /// any shade with ColorId X and BrandItemId B, whatever that shade's CollectionId is. With
        /// this.CollectionId C, only ColorId X and CollectionId C must match, and BrandItemId is
        /// ignored. Id is never compared.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o is Shade shade)
            {
                var color = ColorId == shade.ColorId;
                if (CollectionId == null)
                    return color && BrandItemId == shade.BrandItemId;
                return color && CollectionId == shade.CollectionId;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(ColorId, CollectionId);
        }



    }
}
