/*
 * One choice for a dropdown cell editor, identified by a Guid Oid and shown by DisplayName.
 * ColumnDefiniton.editDropdownOptionsArray holds a list of these.
 */
using Selratia.Domain.Abstractions.Notification;
using System;

namespace Selratia.Ui.Grid.uiGrid
{
    public class GridDropdownItem : NotifyingObject
    {
        private Guid oid;
        public Guid Oid
        {
            get { return oid; }
            set
            {
                SetValue(ref oid, value);
            }
        }

        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                SetValue(ref displayName, value);
            }
        }
    }
}
