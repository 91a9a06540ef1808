/*
 * Record pairing an ingredient id and a leftover id with an amount.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQInkLeftoverIngredient(Guid CqIngredientOid,
                                      Guid CqLeftoverOid,
                                      double Amount);
