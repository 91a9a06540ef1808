namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

/// <summary>
/// All = 0 is the default value.
/// </summary>
public enum RelativeConstraintBaseLine
{
   All = 0,
   ExcludingSolvent = 1,
   PASTE, FULLFORMULATION, // values the Cq exchange mappers convert
   FFF, Sample,
}
