/*
 * Declares a displayable block with a fixed ID, display name and index, plus settable Visible and
 * Columns.
 */
using System;


namespace Selratia.Biz.Interfaces
{
    public interface IBuildingBlock
    {
        string BuildingBlockId { get; }

        string DisplayName { get; }

        int Index { get; }
      
        bool Visible { get; set;}

        int Columns { get; set; }
 
    }
}
