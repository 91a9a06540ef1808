/*
 * Defines persisted events that belong to a task. The abstract base holds the owning task as an
 * object reference and as its Oid, plus a text blob, a creation time and a nullable integer
 * status. The one concrete subclass reads and writes that status through a typed wrapper.
 * SetColibriTask and ColibriTask.AddColibriTaskEvent call each other, so linking from either side
 * leaves the reference, the key and the task's event collection matching.
 */
using System;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;

namespace Selratia.Domain.DbEntities.ColibriEvents
{
    public abstract class ColibriTaskEvent : ModelBase
    {
        private ColibriTask colibriTask;

        [ModelPropertyAttribute(PropertyAlias = "CoTa")]
        public ColibriTask ColibriTask
        {
            get { return colibriTask; }
            set { SetValue(ref colibriTask, value, "ColibriTask"); }
        }

        /// <summary>
        /// Either entry point ends in the same state. Called directly with task T, the reference is
        /// set first. T's collection lacks this event, so T.AddColibriTaskEvent adds it and calls
        /// back here; Contains is now true, so the recursion stops after one round. With null, the
        /// reference is cleared, but ColibriTaskOid and the old task's collection are left as they
        /// were.
        /// </summary>
        public void SetColibriTask(ColibriTask task)
        {
            ColibriTask = task;
            if (ColibriTask != null && !ColibriTask.ColibriTaskEvents.Contains(this))
            {
                ColibriTask.AddColibriTaskEvent(this);
            }

            if (task != null)
            {
                // The Guid is copied as a value at the time of the call, so a later change to
                // task.Oid is not reflected here until SetColibriTask runs again.
                ColibriTaskOid = task.Oid;
            }
        }

        private Guid colibriTaskOid;

        [ModelPropertyAttribute(PropertyAlias = "CoTaOi")]
        public Guid ColibriTaskOid
        {
            get { return colibriTaskOid; }
            set { SetValuePersistent(ref colibriTaskOid, value, "ColibriTaskOid"); }
        }

        private string eventInfoBlob;

        [BlobbedEntity(PropertyAlias = "EvInBl")]
        public string EventInfoBlob
        {
            get { return eventInfoBlob; }
            set { SetValuePersistent(ref eventInfoBlob, value, "EventInfoBlob"); }
        }

        private DateTime creationTime;

        [ModelPropertyAttribute(PropertyAlias = "CrTi")]
        public DateTime CreationTime
        {
            get { return creationTime; }
            set { SetValuePersistent(ref creationTime, value, "CreationTime"); }
        }

        private int? eventStatus;

        [ModelPropertyAttribute(PropertyAlias = "EvSt")]
        public int? EventStatus
        {
            get { return eventStatus; }
            set { SetValuePersistent(ref eventStatus, value, "EventStatus"); }
        }

        private DateTime localCreationTime;

        [TransientAttribute(PropertyAlias = "LoCrTi")]
        public DateTime LocalCreationTime
        {
            get { return localCreationTime; }
            set { SetValuePersistent(ref localCreationTime, value, "LocalCreationTime"); }
        }
    }

    public class RecipeCalcCompleted : ColibriTaskEvent
    {
        private RecipeCalcCompletedInfo eventInfo;

        [DeblobbedEntity(PropertyAlias = "EvIn")]
        public RecipeCalcCompletedInfo EventInfo
        {
            get { return eventInfo; }
            set { SetValue(ref eventInfo, value, "EventInfo"); }
        }

        [TransientAttribute(PropertyAlias = "ReCaSt")]
        public RecipeCalcStatus RecipeCalcStatus
        {
            // This property has no field of its own: reads and writes go through EventStatus, so
            // the two always agree. FromInt decides what a null status turns into.
            get { return RecipeCalcStatus.FromInt(EventStatus); }
            set { EventStatus = value.ToInt(); }
        }
    }
}
