using System;
using System.Data;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.Datasets
{
    // Hand-kept piece of the generated ChangeLogDs: what ChangeLogImpl calls.
    public partial class ChangeLogDs
    {
        /// <summary>
        /// Adds one entry for the record: the current user (from the user state's principal), now,
        /// the entity and event type and the change text.
        /// </summary>
        public ChangeLogRow AddChangeLogRow(IUserState userState, Guid recordOid, EntityType entityType, EventType eventType, string change)
        {
            ChangeLogRow row = ChangeLog.NewChangeLogRow();
            row.Oid = SequentialGuidCreator.NewGuid();
            row.RecordOid = recordOid;
            var principal = userState?.Principal;
            if (principal != null)
            {
                row.UserOid = principal.UserOid();
                row.UserId = principal.UserId();
                row.UserDisplayName = principal.GetDisplayName();
            }
            row.TimeStamp = DateTime.Now;
            row.EntityType = (int)entityType;
            row.EventType = (int)eventType;
            row.Change = change;
            ChangeLog.AddChangeLogRow(row);
            return row;
        }

        public partial class ChangeLogRow : IChangeLogEntry
        {
            DateTime? IChangeLogEntry.Date => IsTimeStampNull() ? null : TimeStamp;

            string IChangeLogEntry.User => IsUserIdNull() ? null : UserId;

            string IChangeLogEntry.ChangeMessage => IsChangeNull() ? null : Change;

            EventType IChangeLogEntry.EventType => IsEventTypeNull() ? default : (EventType)EventType;
        }
    }
}
