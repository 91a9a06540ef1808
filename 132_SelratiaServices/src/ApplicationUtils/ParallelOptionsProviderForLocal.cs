/*
 * Lets local runs use one parallel worker per logical processor reported by the runtime.
 */
using System;

using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
    public class ParallelOptionsProviderForLocal : IParallelOptionsProvider
    {
        public int GetMaxDegreeOfParallelism() => Environment.ProcessorCount;
    }
}
