/*
 * Wraps a stored ColibriDbConnection as a grid row. The constructor copies its oid, access mode,
 * user id, last connection time and display name once, so the row does not follow later changes to
 * the source. A connection without a Mode gets a null AccessMode. The two constants are the action
 * names that grid row actions are matched against.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core.Notification;
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Ui.Login.Models
{
    public class DatabaseConnectionUiModel : AdvancedNotifyingObject, IEntity<Guid>
    {
        public const string EditFieldName = "edit";
        public const string DeleteFieldName = "delete";

        public DatabaseConnectionUiModel(ColibriDbConnection connection)
        {
            Oid = connection.Oid;
            AccessMode = connection.Mode?.AccessMode;
            ColibriUserId = connection.ColibriUserId;
            LastLogin = connection.LastConnectionDateTime;
            DisplayName = connection.GetDisplayName();
        }

        public Guid Oid { get; set; }

        public string? AccessMode { get; }

        public DateTime LastLogin { get; }

        public string? ColibriUserId { get; }

        public string? DisplayName { get; }
    }
}
