namespace Selratia.Ui
{
    /// <summary>
    /// Fills the numbered placeholders ("{0}", "{1}", ...) of a localized text.
    /// </summary>
    public static class StringFormatExtensions
    {
        /// <summary>
        /// Same as <see cref="string.Format(string, object[])"/> with the text as format, so the
        /// current culture formats the arguments.
        /// </summary>
        public static string FormatString(this string format, params object[] args) => string.Format(format, args);
    }
}
