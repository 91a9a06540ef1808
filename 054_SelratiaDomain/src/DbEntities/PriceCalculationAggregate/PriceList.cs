/*
 * The aggregate root of a price list. It holds a name, a currency label, a calculation algorithm,
 * a quantity unit and four tracked child collections: external user groups, ingredient prices,
 * per-colorant-set data and can prices. The Add methods put a child into its collection and stamp
 * it with this list's Oid, and GetDataByColorantSet finds or creates the entry for a colorant set.
 * Deletion cascades to every child in all four collections. AddDeletedItems and
 * ClearAllDeletedItemsAfterSuccessfulSave handle the deleted items that each collection keeps.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Collections;

namespace Selratia.Domain.DbEntities.PriceCalculationAggregate
{
    public class PriceList : ModelBase, IDeletable, INameable, IHasReadableName, IDeletableRootEntity
    {
        private ManualTrackingCollection<PriceListColibriUserGroup> externalUserGroups;
        private string name;
        private string priceCurrencyLabel;
        private PriceCalculationAlgorithm calculationAlgorithmEnum;
        private string labelIfIngredientPriceIsUsed;
        private ManualTrackingCollection<IngredientPrice> ingredientPrices;
        private ManualTrackingCollection<DataByColorantSet> dataByColorantSet;
        private ManualTrackingCollection<CanPrice> canPrices;
        private PriceCalculationFormulation quantityUnit;

        [ModelProperty(PropertyAlias = "CoUsGrOi")]
        public ManualTrackingCollection<PriceListColibriUserGroup> ExternalUserGroups
        {
            // This collection is created lazily on first read, like the other three, so the loops
            // in SetTrackingStateToDeleted and the Add methods never meet null.
            get { return this.externalUserGroups ?? (this.externalUserGroups = new ManualTrackingCollection<PriceListColibriUserGroup>()); }
            set { this.SetValuePersistent(ref this.externalUserGroups, value); }
        }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return this.name; }
            set { this.SetValuePersistent(ref this.name, value); }
        }

        [ModelProperty(PropertyAlias = "LbIp")]
        public string LabelIfIngredientPriceIsUsed
        {
            get { return this.labelIfIngredientPriceIsUsed; }
            set { this.SetValuePersistent(ref this.labelIfIngredientPriceIsUsed, value); }
        }

        [ModelProperty(PropertyAlias = "LbCu")]
        public string PriceCurrencyLabel
        {
            get { return this.priceCurrencyLabel; }
            set { this.SetValuePersistent(ref this.priceCurrencyLabel, value); }
        }

        [ModelProperty(PropertyAlias = "CaAl")]
        public PriceCalculationAlgorithm CalculationAlgorithmEnum
        {
            get { return this.calculationAlgorithmEnum; }
            set { this.SetValuePersistent(ref this.calculationAlgorithmEnum, value); }
        }

        [ModelProperty(PropertyAlias = "InPr")]
        public ManualTrackingCollection<IngredientPrice> IngredientPrices
        {
            get { return this.ingredientPrices ?? (this.ingredientPrices = new ManualTrackingCollection<IngredientPrice>()); }
            // This collection and the two below are set through SetValue, while ExternalUserGroups
            // is set through SetValuePersistent.
            set { this.SetValue(ref this.ingredientPrices, value); }
        }

        [ModelProperty(PropertyAlias = "DaCs")]
        public ManualTrackingCollection<DataByColorantSet> DataByColorantSet
        {
            get { return this.dataByColorantSet ?? (this.dataByColorantSet = new ManualTrackingCollection<DataByColorantSet>()); }
            set { this.SetValue(ref this.dataByColorantSet, value); }
        }

        [ModelProperty(PropertyAlias = "CaPr")]
        public ManualTrackingCollection<CanPrice> CanPrices
        {
            get { return this.canPrices ?? (this.canPrices = new ManualTrackingCollection<CanPrice>()); }
            set { this.SetValue(ref this.canPrices, value); }
        }

        [ModelProperty(PropertyAlias = "QuUn")]
        public PriceCalculationFormulation QuantityUnit
        {
            get { return this.quantityUnit; }
            set { this.SetValuePersistent(ref this.quantityUnit, value); }
        }

        public void SetTrackingStateToDeleted()
        {
            // The root is marked first, then each child in every collection. Children added after
            // this call are not marked.
            this.TrackingState = TrackingState.Deleted;
            foreach (var colibriUserGroup in this.ExternalUserGroups)
            {
                colibriUserGroup.SetTrackingStateToDeleted();
            }

            foreach (var dataByColorantSet in this.DataByColorantSet)
            {
                dataByColorantSet.SetTrackingStateToDeleted();
            }

            foreach (var ingredientPrice in this.IngredientPrices)
            {
                ingredientPrice.SetTrackingStateToDeleted();
            }

            foreach (var canPrice in this.CanPrices)
            {
                canPrice.SetTrackingStateToDeleted();
            }
        }

        public void AddCanPrice(CanPrice cp)
        {
            // The child goes into the collection before its PriceListOid is set. Its PriceList
            // back-reference is not assigned here.
            this.CanPrices.Add(cp);
            cp.PriceListOid = this.Oid;
        }

        public void AddIngredientPrice(IngredientPrice csip)
        {
            this.IngredientPrices.Add(csip);
            csip.PriceListOid = this.Oid;
        }

        public void AddDeletedItems()
        {
            // This covers the same four collections as SetTrackingStateToDeleted, though in a
            // different order. Each collection gets back only its own deleted items.
            ReAddDeletedItems(this.CanPrices);
            ReAddDeletedItems(this.ExternalUserGroups);
            ReAddDeletedItems(this.IngredientPrices);
            ReAddDeletedItems(this.DataByColorantSet);
        }

        public void ClearAllDeletedItemsAfterSuccessfulSave()
        {
            // Each collection's deleted list is emptied, so a later AddDeletedItems call finds
            // nothing to put back.
            this.CanPrices.ClearDeletedEntities();
            this.ExternalUserGroups.ClearDeletedEntities();
            this.IngredientPrices.ClearDeletedEntities();
            this.DataByColorantSet.ClearDeletedEntities();
        }

        private static void ReAddDeletedItems<T>(ManualTrackingCollection<T> collection)
            where T : ITrackable
        {
            // A null result means there is nothing to put back, and it is skipped.
            Collection<T> deletedEntities = collection.GetDeletedEntities();
            if (deletedEntities != null)
            {
                collection.AddRange(deletedEntities);
            }
        }

        public void AddExternalUserGroup(System.Guid userGroupGuid)
        {
            // The new link copies this list's Oid at the time of the call.
            this.ExternalUserGroups.Add(new PriceListColibriUserGroup(this, userGroupGuid));
        }

        public DataByColorantSet GetDataByColorantSet(Guid colorantSetOid)
        {
            // Entries are matched on ColorantSetOid, and if there are duplicates the first match
            // wins. For example, calling GetDataByColorantSet(g) twice returns the same object,
            // and the second call creates nothing.
            var dataByColorantSet = this.DataByColorantSet.FirstOrDefault(i => i.ColorantSetOid == colorantSetOid);
            if (dataByColorantSet == null)
            {
                // The factory is resolved through ServiceLocator on each miss. The new entry is
                // added through AddDataByColorantSet, so it carries this list's Oid.
                dataByColorantSet = ServiceLocator.ObjectFactory.Create<IDataByColorantSetFactory>().Create(colorantSetOid);
                this.AddDataByColorantSet(dataByColorantSet);
            }

            return dataByColorantSet;
        }

        public void AddDataByColorantSet(DataByColorantSet data)
        {
            this.DataByColorantSet.Add(data);
            // As in the other Add methods, PriceListOid is stamped after the add, and the data's
            // back-reference is not touched.
            data.PriceListOid = this.Oid;
        }
    }
}
