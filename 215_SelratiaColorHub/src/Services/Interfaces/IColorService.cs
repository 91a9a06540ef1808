/*
 * Contract for creating, fetching, searching and deleting colors, with two ways to delete.
 */
namespace Selratia.ColorHub.Services.Interfaces;

using System.Collections.Generic;
using System.Threading.Tasks;
using Domain.ColorAggregate;
using Domain.Search;

public interface IColorService
{
  Task<Color> CreateColor(Color color);
  Task<Color> GetColorById(Guid id);
  Task<IList<Color>> GetColorsById(List<Guid> ids);
  Task<IList<Color>> FindColorsByIds(List<Guid> listOfIds);
  /// <summary>
  /// Returns nothing, while DeleteColorsAndAttachedAssignments below returns a list of colors.
  /// </summary>
  Task DeleteColorsIfNotAssigned(List<Guid> toList);
  Task<IList<Color>> DeleteColorsAndAttachedAssignments(IList<Guid> colorIds);
  Task<IList<Color>> FindColors(ColorSearchFilter colorSearchFilter);
}
