/*
 * Column name strings used by the manual recipe editor, pairing physical and delta values for
 * formulation and concentration.
 */
namespace Selratia.Domain.Constants;

public static class ManualRecipeEditorConstants
{
    public const string ColumnPhysicalFormulation = "PhysicalFormulation";
    public const string ColumnPhysicalConc = "PhysicalConc";
    public const string ColumnDeltaConc = "DeltaConc";
    public const string ColumnDeltaFormulation = "DeltaFormulation";
}
