/*
 * Contract that sends assignment DPOs out and returns a list of them.
 */
namespace Selratia.ColorHub.Services.Interfaces;
using ColorHub.Abstractions.Dtos;
public interface IDispatchAssignmentService
{
  Task<IList<ColorAssignmentDpo>> DispatchAssignments(IList<ColorAssignmentDpo> assignments, CancellationToken ct = default);
}
