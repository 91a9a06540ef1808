using System;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Service to parse date and time from ifsx/ifrx order control fields.
    /// </summary>
    public interface IIfDateTimeParser
    {
        /// <summary>
        /// Tries to parse date and time for order control information
        /// </summary>
        /// <param name="date">Date field of order control information</param>
        /// <param name="time">Time field of order control information</param>
        /// <returns>DateTime</returns>
        DateTime TryParseDateTime(string date, string time);
    }
}
