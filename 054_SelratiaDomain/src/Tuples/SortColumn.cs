/*
 * Holds a column name with a sort whose priority and direction are settable.
 */
namespace Selratia.Domain.Tuples;
public class SortColumn
{
    public string name { get; set; }
    public Sort sort { get; set; }
}

public class Sort
{
    public int priority { get; set; }
    public string direction { get; set; }
}
