/*
 * An immutable drop-down entry for choosing a solid recipe, with fore and back colours;
 * IsRecommended is its only settable property.
 */
namespace Selratia.Domain.Tuples;

public class SolidRecipeSelectionDropDownUiElement(Guid oid, string name, string foreColor, string backColor)
{
    public Guid Oid { get; } = oid;
    public string Name { get; } = name;
    public string ForeColor { get; } = foreColor;
    public string BackColor { get; } = backColor;
    public bool IsRecommended { get; set; }
}
