namespace Selratia.BusinessLayer
{
    /// <summary>
    /// State and verdict of a RecipeCalc run: not started or calculating, then Unknown while the
    /// thread runs, ending as a rated recipe (by MetamericIndex1: good, grey, bad) or Error.
    /// </summary>
    public enum FeasibilityResult
    {
        NotYetStarted,
        Calculating,
        Unknown,
        GoodRecipe,
        GreyRecipe,
        BadRecipe,
        Error
    }
}
