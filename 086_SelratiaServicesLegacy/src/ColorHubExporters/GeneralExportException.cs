using System;


namespace Selratia.Services.Legacy.ColorHubExporters
{
    public class GeneralExportException : Exception
    {
        /// <summary>
        /// Static and shared by all exports: each new exception overwrites the previous message.
        /// </summary>
        public static string LastErrorMessage { get; private set; }

        /// <summary>
        /// Will reset the error message for the next ExportJobs.
        /// </summary>
        public static void Reset()
        {
            LastErrorMessage = "";
        }


        public GeneralExportException(string message) : base(message)
        {
            LastErrorMessage = message;
        }
    }
}
