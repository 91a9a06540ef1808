/*
 * Job sequence classifications with explicit codes 0 to 6; later members continue from 7 up to
 * Yellow at 11.
 */
namespace Selratia.Domain.Constants;

public enum JobSequenceClassification
{
    Undefined = 0,
    [Obsolete]
    TestRun = 1,
    Ignored = 2,
    [Obsolete]
    Production = 3,
    Target = 4,
    Deleted = 5,
    Active = 6,
    LOAD_SEQUENCE,
    ExtrapolatedRecipes,
    Calibration, Broken, Yellow,
}
