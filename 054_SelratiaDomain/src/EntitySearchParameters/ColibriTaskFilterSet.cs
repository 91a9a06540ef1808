/*
 * Collects task search criteria: statuses, task types, user ids and issuer ids, plus a flag that
 * excludes task events. Each set stays null until its Add method creates it. Each Add unwraps a
 * domain object to the value it stores, such as the Status of a ColibriTaskStatus or the Enum of a
 * TaskType.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.TaskType;
using Selratia.Domain.Events;
using System.Collections.Generic;

namespace Selratia.Domain.EntitySearchParameters
{
    public class ColibriTaskFilterSet : FilterSet
    {
        private HashSet<ColibriTaskStatusEnum> status;
        private HashSet<TaskTypeEnum> taskTypes;
        private HashSet<string> colibriUserIds;
        private HashSet<string> issuerIds;

        public ColibriTaskFilterSet()
        {
            
        }

        /// <summary>
        /// Chains to the parameterless constructor first, then hands the task oids to the inherited
        /// AddPrimaryKeys.
        /// </summary>
        public ColibriTaskFilterSet(IEnumerable<Guid> taskOids) : this()
        {
            AddPrimaryKeys(taskOids);
        }

        [ModelProperty(PropertyAlias = "St")]
        public HashSet<ColibriTaskStatusEnum> Status
        {
            get => status;
            set => status = value; 
        }

        [ModelProperty(PropertyAlias = "DoNoInCo")]
        public bool ExcludeColibriTaskEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike Status and ExcludeColibriTaskEvents, this set and the two id sets below carry no
        /// ModelProperty alias.
        /// </summary>
        public HashSet<TaskTypeEnum> TaskTypes
        {
            get => taskTypes;
            set => taskTypes = value;
        }

        public HashSet<string> ColibriUserIds
        {
            get => colibriUserIds;
            set => colibriUserIds = value;
        }

        public HashSet<string> IssuerIds
        {
            get => issuerIds;
            set => issuerIds = value;
        }

        public void AddStatus(ColibriTaskStatus taskStatus)
        {
            if (status == null)
            {
                status = new HashSet<ColibriTaskStatusEnum>();
            }
            status.Add(taskStatus.Status);
        }

        public void AddTaskType(TaskType taskType)
        {
            if (taskTypes == null)
            {
                taskTypes = new HashSet<TaskTypeEnum>();
            }
            taskTypes.Add(taskType.Enum);
        }

        /// <summary>
        /// The set uses the default string comparer, so ids that differ only in case are kept as
        /// separate entries.
        /// </summary>
        public void AddColibriUserId(string userId)
        {
            if (colibriUserIds == null)
            {
                colibriUserIds = new HashSet<string>();
            }
            colibriUserIds.Add(userId);
        }

        public void AddIssuerId(string issuerId)
        {
            if (issuerIds == null)
            {
                issuerIds = new HashSet<string>();
            }
            issuerIds.Add(issuerId);
        }
    }
}
