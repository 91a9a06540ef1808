namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Contains all assignment default constants
    /// These constants are used especially when no database transaction 
    /// is present.
    /// </summary>
    public static class AssignmentDefault
    {
        /// <summary>
        /// Fallback used when no database setting is available.
        /// </summary>
        public const bool SkipMeasurementPropertyWindow = true;
    }
}
