/*
 * A flat set of color quality fields for grid rows: pass state, display strings, dates, job type
 * and status, user and last sequence number, plus a string-keyed dictionary of ColorQuality
 * values.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using ObriLin.Core.Notification;
using System;
using System.Collections.Generic;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedColorQuality
    {
        /// <summary>
        /// PassedIndex may be null; PassedColor has no setter.
        /// </summary>
        int? PassedIndex { get; set; }
        string PassedColor { get; }

        string ColorPreview { get; set; }
        string Name { get; set; }

        string BusinessId { get; set; }

        string Memo { get; set; }

        DateTime CreationDate { get; set; }

        DateTime? ModificationDate { get; set; }
        Guid Oid { get; set; }
        JobTypeEnum JobTypeEnum { get; set; }
        JobStatusType CurrentStatusAsType { get; set; }
        string ColibriUser { get; set; }
        int LastSequenceNumber { get; set; }
        Dictionary<string, ColorQuality> CustomPropertiesAsReadOnly { get; }

    }
}
