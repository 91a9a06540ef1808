/*
 * A result with a slot and properties that can be cloned or turned into a standard.
 */
namespace Selratia.Biz.Interfaces
{
	public interface IRecipeResult:IResult
	{
		ISlot Slot { get; }
		IStandard GenerateStandard();
        IRecipeResult Clone();
        ICustomPropertyContainer Properties { get; }
	}
}
