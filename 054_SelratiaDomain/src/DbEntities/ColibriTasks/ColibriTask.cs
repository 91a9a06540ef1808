/*
 * Abstract persisted task record holding name, start and finish times, status, three text blobs,
 * user, issuer, task type, a row-version stamp and the events that belong to it. Several transient
 * properties are computed on each read from stored fields: local times through a shared date-time
 * service, typed wrappers over the status and task-type enums, and the cancellable and deletable
 * flags derived from the status. Events are attached through AddColibriTaskEvent, which works with
 * ColibriTaskEvent.SetColibriTask to keep both sides linked.
 */
using System;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Domain.DbEntities.ColibriTasks
{
    public abstract class ColibriTask : ModelBase, ITimeStamp
    {
        private string name;

        [ModelPropertyAttribute(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value, "Name"); }
        }

        private DateTime? timeStarted;

        [ModelPropertyAttribute(PropertyAlias = "TiSt")]
        public DateTime? TimeStarted
        {
            get { return timeStarted; }
            set { SetValuePersistent(ref timeStarted, value, "TimeStarted"); }
        }

        /// <summary>
        /// Resolved once through the service locator when the type is first used, and shared by
        /// every instance. An exception from Create surfaces as a TypeInitializationException and
        /// leaves the type unusable.
        /// </summary>
        private static readonly IDateTimeService DateTimeService = ObjectFactory.Create<IDateTimeService>();

        [TransientAttribute(PropertyAlias = "LoTiSt")]
        public DateTime? LocalTimeStarted
        {
            // Nothing is cached: each read converts the current stored value, and null is passed
            // on to the service when no start time is set.
            get { return DateTimeService.GetLocalDateTime(timeStarted); }
        }

        private DateTime? timeFinished;

        [ModelPropertyAttribute(PropertyAlias = "TimFin")]
        public DateTime? TimeFinished
        {
            get { return timeFinished; }
            set { SetValuePersistent(ref timeFinished, value, "TimeFinished"); }
        }

        [TransientAttribute(PropertyAlias = "LoTimFin")]
        public DateTime? LocalTimeFinished
        {
            get { return DateTimeService.GetLocalDateTime(timeFinished); }
        }

        private ColibriTaskStatusEnum status;

        [ModelPropertyAttribute(PropertyAlias = "St")]
        public ColibriTaskStatusEnum Status
        {
            get { return status; }
            set { SetValuePersistent(ref status, value, "Status"); }
        }

        [TransientAttribute(PropertyAlias = "CoTaSt")]
        public ColibriTaskStatus ColibriTaskStatus
        {
            // This is a view over Status with no field of its own, so setting it only writes the
            // underlying enum value.
            get { return ColibriTaskStatus.FromEnum(Status); }
            set { Status = value.Status; }
        }

        [TransientAttribute(PropertyAlias = "IsCa", SerializationOrder = 199)]
        public bool IsCancellable
        {
            get
            {
                // Cancellable statuses are Created, Starting and Running. None of these appears in
                // IsDeletable's set, so a task is never both cancellable and deletable.
                return Status == ColibriTaskStatusEnum.Created || Status == ColibriTaskStatusEnum.Starting || Status == ColibriTaskStatusEnum.Running;
            }
        }

        [TransientAttribute(PropertyAlias = "IsDe", SerializationOrder = 200)]
        public bool IsDeletable
        {
            get
            {
                // Only Cancelled, Finished and Error allow deletion. The SerializationOrder values
                // place IsCancellable before IsDeletable.
                return Status == ColibriTaskStatusEnum.Cancelled || Status == ColibriTaskStatusEnum.Finished || Status == ColibriTaskStatusEnum.Error;
            }
        }

        private string taskInfo;

        [BlobbedEntity(PropertyAlias = "TaIn")]
        public string TaskInfo
        {
            get { return taskInfo; }
            set { SetValuePersistent(ref taskInfo, value, "TaskInfo"); }
        }

        private string taskLog;

        [BlobbedEntity(PropertyAlias = "TaLo")]
        public string TaskLog
        {
            get { return taskLog; }
            set { SetValuePersistent(ref taskLog, value, "TaskLog"); }
        }

        private string taskResult;

        [BlobbedEntity(PropertyAlias = "TaRe")]
        public string TaskResult
        {
            get { return taskResult; }
            set { SetValuePersistent(ref taskResult, value, "TaskResult"); }
        }

        private byte[] timeStamp;

        [ModelPropertyAttribute(PropertyAlias = "TimSta")]
        [System.ComponentModel.DataAnnotations.Timestamp]
        public byte[] TimeStamp
        {
            get { return timeStamp; }
            // The value is assigned directly rather than through SetValuePersistent, so it skips
            // whatever that method does for the other fields. The Timestamp annotation marks it as
            // a row-version column filled in by the database.
            set { timeStamp = value; }
        }

        private string colibriUser;

        [ModelPropertyAttribute(PropertyAlias = "CoUs")]
        public string ColibriUser
        {
            get { return colibriUser; }
            set { SetValuePersistent(ref colibriUser, value, "ColibriUser"); }
        }

        /// <summary>
        /// New instances start as Remote. The setter can still store null, and TaskType.FromEnum
        /// then decides the typed value.
        /// </summary>
        private TaskType.TaskTypeEnum? taskTypeEnum = TaskType.TaskTypeEnum.Remote;

        [ModelPropertyAttribute(PropertyAlias = "TaTyEn")]
        public TaskType.TaskTypeEnum? TaskTypeEnum
        {
            get { return taskTypeEnum; }
            set { SetValuePersistent(ref taskTypeEnum, value, "TaskTypeEnum"); }
        }

        [TransientAttribute(PropertyAlias = "TaTy")]
        public TaskType TaskType
        {
            get { return TaskType.FromEnum(TaskTypeEnum); }
            set { TaskTypeEnum = value.Enum; }
        }

        private string issuerId;
        [ModelPropertyAttribute(PropertyAlias = "IsId")]
        public string IssuerId
        {
            get { return issuerId; }
            set { SetValuePersistent(ref issuerId, value, "IssuerId"); }
        }

        private ManualTrackingCollection<ColibriTaskEvent> colibriTaskEvents;

        [ModelPropertyAttribute(PropertyAlias = "CoTaEv")]
        public virtual ManualTrackingCollection<ColibriTaskEvent> ColibriTaskEvents
        {
            // The collection is created on first read and there is no setter, so callers always
            // get a non-null collection and the same instance on every later read.
            get { return colibriTaskEvents ?? (colibriTaskEvents = new ManualTrackingCollection<ColibriTaskEvent>()); }
        }

        /// <summary>
        /// Adding an event that is already in the collection throws ApplicationException. Add must
        /// come before SetColibriTask, because SetColibriTask then finds the event and skips
        /// calling back here. In the opposite order the callback would pass the Contains check and
        /// the event would be added twice. SetColibriTask also sets the event's back reference and
        /// copies this task's Oid.
        /// </summary>
        public void AddColibriTaskEvent(ColibriTaskEvent colibriTaskEvent)
        {
            if (ColibriTaskEvents.Contains(colibriTaskEvent))
            {
                throw new ApplicationException("ColibriTaskEvents already contains " + colibriTaskEvent);
            }

            ColibriTaskEvents.Add(colibriTaskEvent);
            colibriTaskEvent.SetColibriTask(this);
        }
    }

}
