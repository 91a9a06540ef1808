/*
 * Carries a column definition name with its width and the grid width. All three are strings set
 * once in the constructor, with no parsing or validation here.
 */
using System;

namespace Selratia.Domain.Events
{
    public class ColumnWidthChangedEventArgs : EventArgs
    {
        public string ColumnDefinitonName { get;}
        public string Width { get;}
        public string Gridwidth { get; }

        public ColumnWidthChangedEventArgs(string columnDefinitonName, string width, string gridwidth)
        {
            ColumnDefinitonName = columnDefinitonName;
            Width = width;
            Gridwidth = gridwidth;
        }
    }
}
