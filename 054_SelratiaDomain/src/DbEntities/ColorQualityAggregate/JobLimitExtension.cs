/*
 * An empty class whose only constructor is marked obsolete.
 */
using System;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimitExtension
    {
        [Obsolete("Please use the factory!")]
        public JobLimitExtension()
        {
        }
    }
}
