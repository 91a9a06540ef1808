/*
 * Carries progress for a batch file import: position within the total, elapsed time, job name and
 * outcome counters.
 */
using System;

namespace Selratia.DataImport.iMatchConverter
{
    public class FileUpdateEventArgs : EventArgs
    {
        public int TotalNumberOfFiles { get; set; }

        public int CurrentFileNumber { get; set; }

        public int Errors { get; set; }

        public int Successes { get; set; }

        public string JobName { get; set; }

        public TimeSpan Duration { get; set; }
    }
}
