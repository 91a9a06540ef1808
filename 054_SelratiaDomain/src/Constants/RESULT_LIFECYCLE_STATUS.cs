namespace Selratia.Domain.Constants;

/// <summary>
/// 0) Development – set by default when the sample is created. Any data can be manipulated and overwritten without restrictions. Data shared mode is not required and is not used. Archiving is not possible with this state.
/// 1) Test – Any data can be manipulated and overwritten also without restrictions. Data shared mode is not required and not used.
/// 2) Production – Set before the result is shared. If the result is in the state Production all the data is written once and exclusively to this result in order to be used in production. Archiving possible.
/// 3.1) Frozen, read only not in development – the only status of this type with 3, which data is permanently shared (in the sense of 'not in development'). The result is stored in DB. It can be archived and copied. Any other data in DB cannot be manipulated anymore unless it was copied beforehand. The Frozen (read only, not in development) works only if SI result user has the rights to manipulate data in the Setup.
/// </summary>
public enum RESULT_LIFECYCLE_STATUS
{
    /// <summary>
    /// DELETED is 10, apart from the lifecycle steps 0 to 3.
    /// </summary>
    DEVELOPMENT,
    TEST,
    PRODUCTION,
    FROZEN,
    DELETED = 10,
    FORMULATION,
    Unknown,
    NEW, CREATED, Pending,
    APPROVED, EMPTY, READY,
}
