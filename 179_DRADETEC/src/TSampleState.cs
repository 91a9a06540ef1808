namespace DRADETEC
{
    /// <summary>
    /// Whether a sample has been dispensed; the default zero means not yet dispensed.
    /// </summary>
    [System.Runtime.InteropServices.Guid("E92DC43E-DBC1-4E74-BF3E-CF8FB0ECE755")]
    public enum TSampleState : int
    {
        ssUnDispensed = 0,
        ssDispensed = 1
    }
}
