/*
 * Reports a colour cleanup as two id lists: colours deleted, and colours found in assignations.
 */
namespace Selratia.ColorHub.Dtos;

public class GarbageCollectedColors
{
    public GarbageCollectedColors(List<Guid> deletedColorIds, List<Guid> colorsInAssignations)
    {
        DeletedColorIds = deletedColorIds;
        ColorsInAssignations = colorsInAssignations;
    }
    public List<Guid> DeletedColorIds { get; set; }
    public List<Guid> ColorsInAssignations { get; set; }
}
