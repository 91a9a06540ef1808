/*
 * Pairs a column name with an integer position; both are settable.
 */
namespace Selratia.Domain.Tuples;

public class PositionColumn
{
    public string name { get; set; }
    public int position { get; set; }
}
