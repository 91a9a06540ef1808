/*
 * Mutable holder for a chart layout: row and column counts, plus patch size and spacing in
 * millimetres. Every value starts at zero. LayoutDefinitionViewModel reads from it and writes
 * applied edits back into the same instance.
 */
namespace Selratia.Ui.StripChartDefinition.LayoutDefinition.Models;

public class LayoutModel
{
    public LayoutModel()
    {
        NumberOfRows = 0;
        NumberOfColumns = 0;
        PatchWidthInMm = 0;
        PatchHeightInMm = 0;
        RowSpaceInMm = 0;
        ColumnSpaceInMm = 0;
    }

    public int NumberOfRows { get; set; }

    public int NumberOfColumns { get; set; }

    public double PatchWidthInMm { get; set; }

    public double PatchHeightInMm { get; set; }

    public double RowSpaceInMm { get; set; }

    public double ColumnSpaceInMm { get; set; }
}
