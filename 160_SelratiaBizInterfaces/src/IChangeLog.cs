/*
 * Declares a change log bound to one RecordOid: AddChangeLog takes an EventType and text, Save
 * stands apart, and entries read back as a DataTable or IChangeLogEntry list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
    public interface IChangeLog
    {
        // Methods
        void AddChangeLog(EventType eventType, String change);
        void Save();

        // Properties
        DataTable ChangeLogDataTable { get; }
        IList<IChangeLogEntry> ChangeLogEntries { get; }
        Boolean IsChangeLogEnabled { get;  }
        Guid RecordOid { get; }
        String ApprovedBy { get; }
        /// <summary>
        /// ApprovedDate is nullable, so callers must handle a missing value.
        /// </summary>
        DateTime? ApprovedDate { get; }
    }
}
