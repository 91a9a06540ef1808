/*
 * Concrete task for recipe calculation that carries the product template it works on and a result
 * object. The result holds the expected number of events and an optional time estimate.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColibriTasks
{
    public class RecipeCalculationTask : ColibriTask , IRoot, INameable, IHasReadableName
    {
        private ProductTemplate productTemplate;

        [DeblobbedEntity(PropertyAlias = "PrTe")]
        public virtual ProductTemplate ProductTemplate
        {
            get { return productTemplate; }
            set { SetValue(ref productTemplate, value, "ProductTemplate"); }
        }

        private RecipeCalculationTaskResult recipeCalculationTaskResult;

        /// <summary>
        /// Both object links are set through SetValue rather than SetValuePersistent, the same way
        /// other object references in these files are set. The scalar fields of ColibriTask use
        /// SetValuePersistent instead.
        /// </summary>
        [DeblobbedEntity(PropertyAlias = "ReCaTaRe")]
        public virtual RecipeCalculationTaskResult RecipeCalculationTaskResult
        {
            get { return recipeCalculationTaskResult; }
            set { SetValue(ref recipeCalculationTaskResult, value, "RecipeCalculationTaskResult"); }
        }
    }

    public class RecipeCalculationTaskResult : ModelBase
    {
        /// <summary>
        /// Defaults to 0 for a new result. It is stored as given and is not derived from
        /// ColibriTaskEvents.
        /// </summary>
        private int expectedNumEvents;

        [ModelPropertyAttribute(PropertyAlias = "ExNuEv")]
        public int ExpectedNumEvents
        {
            get
            {
                return expectedNumEvents;
            }

            set
            {
                SetValue(ref expectedNumEvents, value, "ExpectedNumEvents");
            }
        }

        /// <summary>
        /// Nullable, so a missing estimate stays distinct from a zero TimeSpan.
        /// </summary>
        private TimeSpan? recipeCalculationTimeEstimate;

        [ModelPropertyAttribute(PropertyAlias = "ReCaTiEs")]
        public TimeSpan? RecipeCalculationTimeEstimate
        {
            get { return recipeCalculationTimeEstimate; }
            set { SetValue(ref recipeCalculationTimeEstimate, value, "RecipeCalculationTimeEstimate"); }
        }
    }
}
