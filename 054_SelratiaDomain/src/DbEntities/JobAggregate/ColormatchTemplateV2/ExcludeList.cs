/*
 * Persisted model holding two settings, the Guid of an ingredient combination list and a flag for
 * applying the exclude list from the template; both are written through SetValuePersistent from
 * ModelBase.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2
{
    public class ExcludeList : ModelBase
    {
        [ModelProperty(PropertyAlias = "InCoLiOi")]
        public Guid IngredientCombiListOid
        {
            get => ingredientCombiListOid;
            set => SetValuePersistent(ref ingredientCombiListOid, value);
        }

        [ModelProperty(PropertyAlias = "ApExLiFrTe")]
        public bool ApplyExcludeListFromTemplate
        {
            get => applyExcludeListFromTemplate;
            set => SetValuePersistent(ref applyExcludeListFromTemplate, value);
        }
        
        /// <summary>
        /// The backing fields are touched only by the property accessors, so every write passes
        /// through SetValuePersistent.
        /// </summary>
        private Guid ingredientCombiListOid;
        private bool applyExcludeListFromTemplate;
    }
}
