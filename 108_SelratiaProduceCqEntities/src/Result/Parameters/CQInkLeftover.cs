/*
 * Immutable record for an ink leftover: id, amount, location and ingredient list.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQInkLeftover(Guid InkLeftoverOid,
                            double Amount,
                            string Location,
                            List<CQInkLeftoverIngredient> Ingredients);
