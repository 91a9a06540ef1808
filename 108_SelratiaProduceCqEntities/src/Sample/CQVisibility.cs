/*
 * Named visibility setting whose defaults are element state 1 and a visible step; Name must be
 * set.
 */
namespace Selratia.Produce.Cq.Entities.Sample;

public class CQVisibility
{
    public string Name { get; set; } = null!;
    public int GuiElementState { get; set; } = 1;
    public bool StepIsVisible { get; set; } = true;
}
