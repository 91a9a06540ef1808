/*
 * Read-only view of an ingredient group plus five boolean selection flags.
 */
namespace Selratia.Domain.Constants;

public interface ISelectedMeaning
{
    IngredientGroupType IngredientGroup { get; }
    bool Mandatory { get; }
    bool Pot1 { get; }
    bool Pot2 { get; }
    bool Pot3 { get; }
    bool Fix { get; }
}
