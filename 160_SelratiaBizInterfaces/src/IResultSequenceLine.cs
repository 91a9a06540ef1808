/*
 * Pairs a dependent standard with a slot; IResultGridData exposes one of these.
 */
namespace Selratia.Biz.Interfaces
{
	public interface IResultSequenceLine
	{
		IDependentStandard DependentStandard { get; }
		ISlot Slot { get; }
	}
}
