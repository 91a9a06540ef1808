/*
 * A job query's sort: one column name and whether the order is ascending.
 */
namespace Selvera.Evaluation.Domain.Models.Queries
{
    public record JobQuerySort(string Column, bool Ascending);
}
