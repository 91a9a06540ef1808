using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation
{
    /// <summary>
    /// Answer to one standard of a RecipeCalcRequest: the status and summary of the calculation
    /// and the ranked results, with the task, issuer and product template data of the request so
    /// the saver knows where to put them.
    /// </summary>
    public class RecipeCalcAnswer : ModelBase
    {
        private string name;
        private string id;
        private string issuer;
        private Guid colibriTaskOid;
        private string userGroup;
        private ProductTemplateData productTemplateData;
        private RecipeCalcStatus recipeCalcStatus;
        private RecipeCalcCompletedInfo calcCompletedInfo;
        private List<IntermediateResult> intermediateResults;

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

        [ModelPropertyAttribute(PropertyAlias = "UsGr")]
        public string UserGroup
        {
            get { return userGroup; }
            set { SetValue(ref userGroup, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "PrTeDa")]
        public ProductTemplateData ProductTemplateData
        {
            get { return productTemplateData; }
            set { SetValue(ref productTemplateData, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ReCaSt")]
        public RecipeCalcStatus RecipeCalcStatus
        {
            get { return recipeCalcStatus; }
            set { SetValue(ref recipeCalcStatus, value); }
        }

        [ModelPropertyAttribute(PropertyAlias = "CaCoIn")]
        public RecipeCalcCompletedInfo CalcCompletedInfo
        {
            get { return calcCompletedInfo; }
            set { SetValue(ref calcCompletedInfo, value); }
        }

        /// <summary>
        /// The ranked results, best first; created on first read and filled in place, so it is
        /// never null. Empty when no recipe was found.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "InRe")]
        public List<IntermediateResult> IntermediateResults
        {
            get { return intermediateResults ?? (intermediateResults = new List<IntermediateResult>()); }
        }
    }
}
