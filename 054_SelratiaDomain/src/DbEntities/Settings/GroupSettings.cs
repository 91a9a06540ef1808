/*
 * Per-group references to other groups, each held as a Guid and changed through SetValuePersistent
 * under a short lowercase alias. The first five are plain Guids, so an unset one reads Guid.Empty.
 * The evaluation and ink-match defaults are Guid?, so an unset one reads null and can be told
 * apart from an explicit Guid.Empty.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.Settings
{
    public class GroupSettings : ModelBase
    {
        /// <summary>
        /// Starts as Guid.Empty. Nothing in this class checks that an assigned Guid refers to an
        /// existing group.
        /// </summary>
        private Guid folderAccessGroupOid;
        [ModelProperty(PropertyAlias = "fag")]
        public Guid FolderAccessGroupOid
        {
            get => folderAccessGroupOid;
            set => SetValuePersistent(ref folderAccessGroupOid, value);
        }

        private Guid costGroupOid;
        [ModelProperty(PropertyAlias = "cg")]
        public Guid CostGroupOid
        {
            get => costGroupOid;
            set => SetValuePersistent(ref costGroupOid, value);
        }

        private Guid tintingCostGroupOid;
        [ModelProperty(PropertyAlias = "tcg")]
        public Guid TintingCostGroupOid
        {
            get => tintingCostGroupOid;
            set => SetValuePersistent(ref tintingCostGroupOid, value);
        }

        private Guid tintStrengthGroupOid;
        [ModelProperty(PropertyAlias = "tsg")]
        public Guid TintStrengthGroupOid
        {
            get => tintStrengthGroupOid;
            set => SetValuePersistent(ref tintStrengthGroupOid, value);
        }

        private Guid ingredientVisibilityGroupOid;
        [ModelProperty(PropertyAlias = "ivg")]
        public Guid IngredientVisibilityGroupOid
        {
            get => ingredientVisibilityGroupOid;
            set => SetValuePersistent(ref ingredientVisibilityGroupOid, value);
        }

        /// <summary>
        /// Unlike the five fields above, this one is nullable, so readers must handle null as well
        /// as Guid.Empty.
        /// </summary>
        private Guid? evaluationDefaultGroupOid;
        [ModelProperty(PropertyAlias = "edg")]
        public Guid? EvaluationDefaultGroupOid
        {
            get => evaluationDefaultGroupOid;
            set => SetValuePersistent(ref evaluationDefaultGroupOid, value);
        }
        
        private Guid? inkMatchDefaultGroupOid;
        [ModelProperty(PropertyAlias = "img")]
        public Guid? InkMatchDefaultGroupOid
        {
            get => inkMatchDefaultGroupOid;
            set => SetValuePersistent(ref inkMatchDefaultGroupOid, value);
        }
    }
}
