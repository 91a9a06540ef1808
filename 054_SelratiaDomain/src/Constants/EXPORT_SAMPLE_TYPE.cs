namespace Selratia.Domain.Constants;

/// <summary>
/// Which standards an export includes: the master standards, their dependent standards, or both.
/// The *_STANDARDS names are older spellings of the same three choices.
/// </summary>
public enum EXPORT_SAMPLE_TYPE
{
    MASTER = 0,
    DEPENDENT = 1,
    MASTER_AND_DEPENDENT = 2,
    MASTER_STANDARDS = MASTER,
    DEPENDENT_STANDARDS = DEPENDENT,
    MASTER_AND_DEPENDENT_STANDARDS = MASTER_AND_DEPENDENT
}
