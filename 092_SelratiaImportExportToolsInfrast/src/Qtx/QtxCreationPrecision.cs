namespace Selratia.ImportExportTools.Infrastructure.Qtx
{
    // Higher value, higher precision (e.g. Creation timestamp available should overwrite a Creation date, as it is higher or more precise)
    internal enum QtxCreationPrecision
    {
        /// <summary>
        /// Comparisons rely on the numeric order, so new members must keep increasing values by
        /// precision.
        /// </summary>
        None = 0,
        DateOnly = 1,
        Timestamp = 2
    }
}
