namespace Selratia.Domain.Constants
{
    /// <summary>
    /// What a change log entry records about its record; stored as an integer with the entry.
    /// </summary>
    public enum EventType
    {
        Create,
        ChangeEdit,
        Delete,
        StatusChange,
        Approve,
        RecordApproved,
        ModifyJob,
        ModifyJobCreated,
        ModifyJobDeleted,
        StatusChanged,
        StatusChangedToDone,
        AddStandardToJob,
        DeleteStandardFromJob,
        MEASUREMENT_ADDED,
        MEASUREMENT_CHANGED,
        MEASUREMENT_DELETED,
        DbSchemaUpgrade
    }
}
