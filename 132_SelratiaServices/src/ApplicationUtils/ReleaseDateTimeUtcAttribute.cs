/*
 * Assembly-level attribute that carries a release time written as a fourteen-digit yyyyMMddHHmmss
 * string; VersionHelper reads it back.
 */
using System;
using System.Globalization;

namespace Selratia.Services.ApplicationUtils
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ReleaseDateTimeUtcAttribute : Attribute
    {
        #region Constructors and Destructors

        public ReleaseDateTimeUtcAttribute(string release)
        {
            // Parsing uses the invariant culture and the exact pattern. On any mismatch the field
            // keeps its default, DateTime.MinValue, and no exception is thrown.
            if (DateTime.TryParseExact(
                release,
                "yyyyMMddHHmmss",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var dateValue))
            {
                this.ReleaseDateTimeUtc = dateValue;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Release DateTime UTC
        /// </summary>
        public readonly DateTime ReleaseDateTimeUtc;

        #endregion
    }
}
