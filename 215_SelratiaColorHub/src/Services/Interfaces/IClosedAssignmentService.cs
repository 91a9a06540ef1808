/*
 * Declares one operation that takes color, product, recipe and shade ids together.
 */
namespace Selratia.ColorHub.Services.Interfaces;

public interface IClosedAssignmentService
{
    Task DeleteEntryAndPropagate(Guid colorId, Guid productId, Guid recipeId, Guid shadeId);
}
