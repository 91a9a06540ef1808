/*
 * Sort direction; Ascending is 0 and therefore the default.
 */
namespace Selratia.Domain.Constants;

public enum SortingDirectionEnum
{
	Ascending,
	Descending
}
