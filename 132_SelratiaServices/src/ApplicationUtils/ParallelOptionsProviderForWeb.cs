/*
 * Caps parallelism for web hosting at half the logical processors, with a floor of one.
 */
using System;

using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
    public class ParallelOptionsProviderForWeb : IParallelOptionsProvider
    {
        public int GetMaxDegreeOfParallelism()
        {
            var evenActiveProcessorCount = Environment.ProcessorCount / 2;
            // 8 processors give 4, and 7 give 3 because integer division rounds down; 4 give 2,
            // which is not above 2, so 1 is returned.
            return evenActiveProcessorCount > 2 ? evenActiveProcessorCount : 1;
        }
    }
}
