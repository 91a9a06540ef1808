/*
 * Holds three nullable integer counters in one row, for folders, user groups and samples. Nothing
 * in this class increments them; each one changes only through its setter.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class CounterID : ModelBase
    {
        /// <summary>
        /// Null means unset and is distinct from 0.
        /// </summary>
        private int? folderId;
        private int? colibriUserGroupId;
        private int? sampleId;

        [ModelProperty(PropertyAlias = "FoId")]
        public int? FolderId
        {
            get { return folderId; }
            set { SetValuePersistent(ref folderId, value, nameof(FolderId)); }
        }

        [ModelProperty(PropertyAlias = "CoUsGrId")]
        public int? ColibriUserGroupId
        {
            get { return colibriUserGroupId; }
            set { SetValuePersistent(ref colibriUserGroupId, value, nameof(ColibriUserGroupId)); }
        }

        [ModelProperty(PropertyAlias = "SaId")]
        public int? SampleId
        {
            get { return sampleId; }
            set { SetValuePersistent(ref sampleId, value, nameof(SampleId)); }
        }
    }
}
