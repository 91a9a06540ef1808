/*
 * Metadata class for industrial job sequences that adds no members to AbstractJobSequenceMetaData;
 * CleanUpWrongMetaData creates it for industrial job types.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobSequenceMetaDataIndustrial : AbstractJobSequenceMetaData
    {
    }
}
