/*
 * Holds a limit template's name, color and index, set from the primary constructor and changeable
 * only inside the class.
 */
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class LimitValueTemplate(string name, string color, int index) : ILimitValueTemplate
{
	public string Name { get; private set; } = name;
	public string Color { get; private set; } = color;
	public int Index { get; private set; } = index;
}
