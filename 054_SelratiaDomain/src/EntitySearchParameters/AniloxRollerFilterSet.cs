/*
 * Filter set that adds no criteria beyond the inherited FilterSet.
 */
namespace Selratia.Domain.EntitySearchParameters
{
    public class AniloxRollerFilterSet: FilterSet
    {
    }
}
