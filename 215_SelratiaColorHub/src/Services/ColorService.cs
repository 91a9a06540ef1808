/*
 * Color persistence over three repositories: create, lookup and filtered search are direct
 * pass-throughs, and two bulk-delete flows sit on top. One flow deletes only colors that no
 * assignment targets and no shade references. The other deletes the colors outright and then
 * removes the assignments that point at them.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class ColorService : IColorService
{
  private readonly IColorAssignmentRepository colorAssignmentRepository;
  private readonly IColorRepository colorRepository;
  private readonly IShadeRepository shadeRepository;

  public ColorService(
    IColorRepository colorRepository,
    IColorAssignmentRepository colorAssignmentRepository,
    IShadeRepository shadeRepository)
  {
    this.colorRepository = colorRepository;
    this.shadeRepository = shadeRepository;
    this.colorAssignmentRepository = colorAssignmentRepository;
  }

  public async Task<Color> CreateColor(Color color)
  {
    return await colorRepository.Save(color);
  }

  public async Task<Color> GetColorById(Guid id)
  {
    return await colorRepository.FindById(id);
  }

  public async Task<IList<Color>> GetColorsById(List<Guid> ids)
  {
    return await colorRepository.FindByIds(ids);
  }

  /// <summary>
  /// Makes the same repository call as GetColorsById.
  /// </summary>
  public async Task<IList<Color>> FindColorsByIds(List<Guid> listOfIds)
  {
    return await colorRepository.FindByIds(listOfIds);
  }

  /// <summary>
  /// A color counts as assigned when it is the TargetColorId of an assignment returned for these
  /// ids, or the ColorId of a shade returned for them.
  /// </summary>
  public async Task DeleteColorsIfNotAssigned(List<Guid> colorIds)
  {
    var colorAssignments = await colorAssignmentRepository.GetColorAssignments(colorIds);
    var colorsInAssignments = colorAssignments.Select(assignment => assignment.TargetColorId);

    var shades = await shadeRepository.GetAllShadesByColorIds(colorIds);
    var shadeColorIds = shades.Select(shade => shade.ColorId);

    // Example: for ids {A, B, C}, with an assignment targeting A and a shade using B, the result
    // is {C}. Except also drops duplicate ids from the input.
    var unassignedColorIds = colorIds.Except(colorsInAssignments.Concat(shadeColorIds).Distinct());

    var notAssignedColors = await colorRepository.FindByIds(unassignedColorIds);

    await colorRepository.BulkDelete(notAssignedColors);
  }

  public async Task<IList<Color>> DeleteColorsAndAttachedAssignments(IList<Guid> colorIds)
  {
    var colorRepo = colorRepository;
    var colors = await colorRepository.FindByIds(colorIds);

    // Assignment cleanup uses the ids that BulkDelete reports as deleted, not the requested ids,
    // so assignments of colors that were not found or not removed are kept.
    var deletedColors = await colorRepo.BulkDelete(colors);

    var deletedColorIds = deletedColors.Select(c => c.Id).ToList();
    var assignmentsWithDeletedColors = await colorAssignmentRepository.GetColorAssignmentsByColorIds(deletedColorIds);

    // Skips the assignment bulk delete when nothing references the deleted colors.
    if (assignmentsWithDeletedColors.Count > 0)
    {
      await colorAssignmentRepository.BulkDelete(assignmentsWithDeletedColors);
    }

    return deletedColors;
  }

  public Task<IList<Color>> FindColors(Domain.Search.ColorSearchFilter colorSearchFilter)
  {
    return colorRepository.SearchByFilter(colorSearchFilter);
  }
}
