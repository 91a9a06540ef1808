/*
 * Gathers the inputs for one recipe calculation. These are identifying strings, a task identifier,
 * standards, parallel results and a product template. They also include a user group with
 * per-group ingredient prices, visibilities and concentration factors, a lookup from list
 * identifiers to IngredientCombiList exclusion lists, and extra colorant sets. Unlike the entities
 * beside it, this class writes its scalar properties through SetValue rather than
 * SetValuePersistent. Apart from AdditionalColorantSets, the collection properties have no setter,
 * so callers fill them in place.
 */
using System;
using System.Collections.Generic;
using Selratia.Compute;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation
{
    /// <summary>
    /// Container for all recipe calc relevant data of an Task
    /// </summary>
    public class RecipeCalcRequest : ModelBase
    {
        private string name;
        private string id;
        private string issuer;
        private Guid colibriTaskOid;
        private List<Standard> standards;
        private List<Result> parallelTemplates;
        private ProductTemplate productTemplate;
        private string userGroup;
        private List<Ingredient_UserGroup_Price> ingredientPrices;
        private List<Ingredient_UserGroup_Price> ingredientVisibilities;
        private List<Ingredient_UserGroup_Price> concentrationFactors;

        /// <summary>
        /// Created with the object and readonly, so the dictionary instance never changes; entries
        /// are added through the property, which carries no ModelProperty alias.
        /// </summary>
        private readonly Dictionary<Guid, IngredientCombiList> ingredientCombiExcludeListDictionary = new Dictionary<Guid, IngredientCombiList>();
        private List<ColorantSet> additionalColorantSets;

#pragma warning disable 1591
        public RecipeCalcRequest()
        {
        }
#pragma warning restore 1591

        [ModelPropertyAttribute(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValue(ref name, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Id")]
        public string Id
        {
            get { return id; }
            set { SetValue(ref id, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Is")]
        public string Issuer
        {
            get { return issuer; }
            set { SetValue(ref issuer, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "CoTaOi")]
        public Guid ColibriTaskOid
        {
            get { return colibriTaskOid; }
            set { SetValue(ref colibriTaskOid, value); }
        }

        /// <summary>
        /// Created on first read; with no setter, the same list instance stays for the object's
        /// lifetime.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "St")]
        public virtual List<Standard> Standards
        {
            get { return standards ?? (standards = new List<Standard>()); }
        }

        /// <summary>
        /// ParallelTemplates containing all parallel Results
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "PaTe")]
        public virtual List<Result> ParallelTemplates
        {
            get { return parallelTemplates ?? (parallelTemplates = new List<Result>()); }
        }

        /// <summary>
        /// Marked DeblobbedEntity rather than ModelProperty and not created lazily, so it stays
        /// null until assigned.
        /// </summary>
        [DeblobbedEntity(PropertyAlias = "PrTe")]
        public virtual ProductTemplate ProductTemplate
        {
            get { return productTemplate; }
            set { SetValue(ref productTemplate, value); }
        }

        /// <summary>
        /// What user to use for this calculation
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "UsGr")]
        public string UserGroup
        {
            get { return userGroup; }
            set { SetValue(ref userGroup, value); }
        }

        /// <summary>
        /// List of ingredient prices per user group
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "InPr")]
        public List<Ingredient_UserGroup_Price> IngredientPrices
        {
            // Prices, visibilities and concentration factors share the Ingredient_UserGroup_Price
            // element type and differ only in which list they sit in and in their alias.
            get { return ingredientPrices ?? (ingredientPrices = new List<Ingredient_UserGroup_Price>()); }

        }

        /// <summary>
        /// List of ingredient visibilities per user group
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "InVi")]
        public List<Ingredient_UserGroup_Price> IngredientVisibilities
        {
            get { return ingredientVisibilities ?? (ingredientVisibilities = new List<Ingredient_UserGroup_Price>()); }
        }

        /// <summary>
        /// List of ingredient concentration factors per user group
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "CoFa")]
        public List<Ingredient_UserGroup_Price> ConcentrationFactors
        {
            get { return concentrationFactors ?? (concentrationFactors = new List<Ingredient_UserGroup_Price>()); }
        }

        /// <summary>
        /// Dictionary to transform ingredientsilstOid of template to IngredientCombiList for calculation
        /// </summary>
        public Dictionary<Guid, IngredientCombiList> IngredientCombiExcludeListDictionary { get { return this.ingredientCombiExcludeListDictionary; } }

        /// <summary>
        /// List of custom ingredients that will be used for as valid ingredients
        /// </summary>
        public List<ColorantSet> AdditionalColorantSets
        {
            // The only collection here with a setter and with no attribute; after null is
            // assigned, the next read returns a new empty list.
            get { return additionalColorantSets ?? (additionalColorantSets = new List<ColorantSet>()); }
            set { additionalColorantSets = value; }
        }
    }
}
