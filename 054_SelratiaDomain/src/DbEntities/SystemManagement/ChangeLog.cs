/*
 * Records one audit entry: which record changed (its Oid plus a sequence number), who changed it,
 * when, what kind of entity and event it was, and a text describing the change. User details are
 * stored as plain values with no navigation to a user entity, so the entry keeps whatever was
 * written into it. Each setter passes its property name to SetValuePersistent.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using System;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class ChangeLog : ModelBase
    {
        private Guid? recordOid;
        /// <summary>
        /// The sequence is nullable and sits next to RecordOid; null and 0 are different values
        /// here.
        /// </summary>
        private int? recordSequence;
        private Guid? userOid;
        private string userId;
        private string userDisplayName;
        private string userEMail;
        private DateTime? timeStamp;
        /// <summary>
        /// EntityType and EventType are non-nullable enums, so a new entry holds each enum's zero
        /// value until it is set, unlike the nullable fields around them.
        /// </summary>
        private EntityType entityType;
        private EventType eventType;
        private string change;

        [ModelProperty(PropertyAlias = "ReOi")]
        public Guid? RecordOid
        {
            get { return recordOid; }
            set { SetValuePersistent(ref recordOid, value, nameof(RecordOid)); }
        }

        [ModelProperty(PropertyAlias = "ReSe")]
        public int? RecordSequence
        {
            get { return recordSequence; }
            set { SetValuePersistent(ref recordSequence, value, nameof(RecordSequence)); }
        }

        [ModelProperty(PropertyAlias = "UsOi")]
        public Guid? UserOid
        {
            get { return userOid; }
            set { SetValuePersistent(ref userOid, value, nameof(UserOid)); }
        }

        [ModelProperty(PropertyAlias = "UsId")]
        public string UserId
        {
            get { return userId; }
            set { SetValuePersistent(ref userId, value, nameof(UserId)); }
        }

        [ModelProperty(PropertyAlias = "UsDN")]
        public string UserDisplayName
        {
            get { return userDisplayName; }
            set { SetValuePersistent(ref userDisplayName, value, nameof(UserDisplayName)); }
        }

        [ModelProperty(PropertyAlias = "UsEM")]
        public string UserEMail
        {
            get { return userEMail; }
            set { SetValuePersistent(ref userEMail, value, nameof(UserEMail)); }
        }

        /// <summary>
        /// Declared with new, so access through a ModelBase-typed reference does not reach this
        /// timestamp.
        /// </summary>
        [ModelProperty(PropertyAlias = "TiSt")]
        public new DateTime? TimeStamp
        {
            get { return timeStamp; }
            set { SetValuePersistent(ref timeStamp, value, nameof(TimeStamp)); }
        }

        [ModelProperty(PropertyAlias = "EnT")]
        public EntityType EntityType
        {
            get { return entityType; }
            set { SetValuePersistent(ref entityType, value, nameof(EntityType)); }
        }

        [ModelProperty(PropertyAlias = "EvT")]
        public EventType EventType
        {
            get { return eventType; }
            set { SetValuePersistent(ref eventType, value, nameof(EventType)); }
        }

        /// <summary>
        /// Free text; nothing in this class limits its length or format.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ch")]
        public string Change
        {
            get { return change; }
            set { SetValuePersistent(ref change, value, nameof(Change)); }
        }
    }
}
