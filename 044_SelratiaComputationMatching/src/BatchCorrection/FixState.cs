namespace Selratia.Computation.Matching.BatchCorrection
{
    /// <summary>
    /// The engine's per-colorant fix code (PigmentDto.fix) as the batch correction reads it: 0 the
    /// colorant may vary, 1 its amount is fixed, 2 it follows its anchor colorant by a fixed ratio
    /// (the values of SE_INGREDIENT_CONSTRAINT NONE, FIXED_SINGLE and RATIO_OF_TWO).
    /// </summary>
    public enum FixState
    {
        Variable = 0,
        Fixed = 1,
        VariableConnected = 2
    }
}
