/*
 * Link record between a collection and a product template, holding each side both as an object
 * reference and as its Oid key. The two Set methods assign a reference and copy its Oid.
 * CreateNewGuids and UncoupleItemsForExport cascade into the linked collection and then rewrite
 * the stored keys to match the collection's current Oid. Both only touch the collection side while
 * ColibriCollection is set; otherwise the keys are left untouched.
 */
using System;
using System.Collections.ObjectModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.DbEntities.Collection
{
    /// <summary>
    /// A product template of a <see cref="ColibriCollection"/>.
    /// </summary>
    public class ColibriCollectionProductTemplate : ModelBase, ICloneableEntity, ICloneableDetailEntity
    {
        private Guid colibriCollectionOid;

        [ModelPropertyAttribute(PropertyAlias = "CoCoOi")]
        public Guid ColibriCollectionOid
        {
            get { return colibriCollectionOid; }
            set { SetValuePersistent(ref colibriCollectionOid, value, "ColibriCollectionOid"); }
        }

        private Guid productTemplateOid;

        [ModelPropertyAttribute(PropertyAlias = "PrTeOi")]
        public Guid ProductTemplateOid
        {
            get { return productTemplateOid; }
            set { SetValuePersistent(ref productTemplateOid, value, "ProductTemplateOid"); }
        }

        private ColibriCollection colibriCollection;

        [ModelPropertyAttribute(PropertyAlias = "CoCo")]
        public ColibriCollection ColibriCollection
        {
            get
            {
                return colibriCollection;
            }

            set
            {
                // Assigning this property directly leaves ColibriCollectionOid unchanged.
                // SetColibriCollection is the path that updates both the reference and the key.
                SetValue(ref colibriCollection, value, "ColibriCollection");
            }
        }

        private ProductTemplate productTemplate;

        [ReverseNavigationPropertyAttribute(PropertyAlias = "PrTe")]
        public virtual ProductTemplate ProductTemplate
        {
            get
            {
                return productTemplate;
            }

            set
            {
                SetValue(ref productTemplate, value, "ProductTemplate");
            }
        }

        /// <summary>
        /// Sets the collection, incl. backreference
        /// </summary>
        /// <param name="newColibriCollection"></param>
        public void SetColibriCollection(ColibriCollection newColibriCollection)
        {
            // With null the reference is cleared but ColibriCollectionOid keeps its old value, so
            // the key and the reference can disagree afterwards.
            this.ColibriCollection = newColibriCollection;

            if (newColibriCollection != null)
            {
                this.ColibriCollectionOid = newColibriCollection.Oid;
            }
        }

        /// <summary>
        /// Sets the product template, incl. backreference
        /// </summary>
        /// <param name="newProductTemplate"></param>
        public void SetProductTemplate(ProductTemplate newProductTemplate)
        {
            // Same pattern as SetColibriCollection: a null template clears only the reference, and
            // ProductTemplateOid is kept.
            this.ProductTemplate = newProductTemplate;

            if (newProductTemplate != null)
            {
                this.ProductTemplateOid = newProductTemplate.Oid;
            }
        }

        /// <summary>
        /// Creates new guids
        /// </summary>
        /// <param name="setTrackingStateAdded"></param>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // Only this record and its collection get new keys. ProductTemplateOid is not
            // regenerated, so the link still names the same template.
            Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }

            if (this.ColibriCollection != null)
            {
                // The collection is renewed with the same tracking flag. Its Oid is copied back
                // only afterwards; copying it first would store the collection's old key.
                this.ColibriCollection.CreateNewGuids(setTrackingStateAdded);
                this.ColibriCollectionOid = this.ColibriCollection.Oid;
            }
        }

        /// <summary>
        /// Uncouples collection items for export.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            if (this.ColibriCollection != null)
            {
                // The collection's own uncoupling runs before its items are visited.
                ColibriCollection.UncoupleItemsForExport();

                // A collection without an item list is skipped here, and an empty list simply runs
                // no iterations.
                if (this.ColibriCollection.ColibriCollectionItems != null)
                {
                    foreach (var colibriCollectionItem in this.ColibriCollection.ColibriCollectionItems)
                    {
                        //used to set the colibriCollectionOid 
                        colibriCollectionItem.UncoupleItemsForExport();
                        // Each item gets the collection's current Oid. After CreateNewGuids has
                        // given the collection a fresh key, items still holding the old one are
                        // brought in line.
                        colibriCollectionItem.ColibriCollectionOid = this.ColibriCollection.Oid;
                    }
                }
            }
        }
    }
}
