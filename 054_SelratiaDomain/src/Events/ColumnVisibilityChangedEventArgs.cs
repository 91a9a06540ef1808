/*
 * Carries one column definition name and whether that column is visible, both fixed at
 * construction.
 */
using System;

namespace Selratia.Domain.Events
{
    public class ColumnVisibilityChangedEventArgs : EventArgs
    {
        public string ColumnDefinitonName {get;}
        public bool Visible { get;}

        public ColumnVisibilityChangedEventArgs(string columnDefinitonName, bool visible)
        {
            ColumnDefinitonName = columnDefinitonName;
            Visible = visible;
        }

    }
}
