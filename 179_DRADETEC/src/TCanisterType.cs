namespace DRADETEC
{
    /// <summary>
    /// Container kind as fixed int codes; zero, and so the default, is canister.
    /// </summary>
    [System.Runtime.InteropServices.Guid("6B11EEAA-3DA0-456D-9A76-61F37D378452")]
    public enum TCanisterType : int
    {
        TypeCanister = 0,
        TypeBag = 1,
        TypeTote = 2
    }
}
