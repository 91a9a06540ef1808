namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Result
{
    /// <summary>
    /// Values of AResultType (the Result table's ResultType column); 1 marks a recipe.
    /// </summary>
    public enum ResultType
    {
        Recipe = 1
    }
}
