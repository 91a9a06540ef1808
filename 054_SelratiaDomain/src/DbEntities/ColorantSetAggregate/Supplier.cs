/*
 * Describes a supplier by code, name, alias, contact details, an optional partner flag and a link.
 * It also owns a collection of its Ingredient entities.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class Supplier : ModelBase
    {
        private string suppliercode;
        private string name;
        private string alias;
        private string contactEMail;
        private string contactName;
        /// <summary>
        /// Nullable, so a supplier with no partner status stored is distinct from one marked false.
        /// </summary>
        private bool? partnerStatus;
        private string hyperLink;

        private ManualTrackingCollection<Ingredient> ingredients;

        [ModelProperty(PropertyAlias = "SuCo")]
        public string Suppliercode { get => suppliercode; set => SetValuePersistent(ref suppliercode, value); }

        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get => name; set => SetValuePersistent(ref name, value); }

        [ModelProperty(PropertyAlias = "Al")]
        public string Alias { get => alias; set => SetValuePersistent(ref alias, value); }

        [ModelProperty(PropertyAlias = "CoEMa")]
        public string ContactEMail { get => contactEMail; set => SetValuePersistent(ref contactEMail, value); }

        [ModelProperty(PropertyAlias = "CoNa")]
        public string ContactName { get => contactName; set => SetValuePersistent(ref contactName, value); }

        [ModelProperty(PropertyAlias = "PaSt")]
        public bool? PartnerStatus { get => partnerStatus; set => SetValuePersistent(ref partnerStatus, value); }

        [ModelProperty(PropertyAlias = "HyLi")]
        public string HyperLink { get => hyperLink; set => SetValuePersistent(ref hyperLink, value); }

        /// <summary>
        /// Created lazily on first read and never replaced, so the property never returns null.
        /// Ingredients are added to and removed from this one instance.
        /// </summary>
        [ModelProperty(PropertyAlias = "In")]
        public ManualTrackingCollection<Ingredient> Ingredients => this.ingredients ?? (ingredients = new ManualTrackingCollection<Ingredient>());
    }
}
