namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Undefined is 0, so it is the default.
    /// </summary>
    public enum CoatingTypeEnum
    {
        Undefined=0,
        Coated=1,
        Uncoated=2,
        THIN, BALANCED, THICK, // values the Cq exchange mappers convert
        Ink,
        Conventional, Wet,
        Any,
        Solvent,
        REFERENCE,
    }
}
