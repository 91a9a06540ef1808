/*
 * Creates color standards either from explicit metadata or from an existing sample.
 */
using System;

using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColorStandardFactory : IEntityFactoryBase<ColorStandard>
    {
        /// <summary>
        /// Both dates are required, and originalStandardOid is nullable.
        /// </summary>
        ColorStandard Create(string name, DateTime creationDate, DateTime modificationDate,
            Guid? originalStandardOid);

        /// <summary>
        /// Two sample sources are accepted: the domain AbstractSample and CQAbstractSample.
        /// </summary>
        ColorStandard Create(AbstractSample abstractSample);
        ColorStandard Create(CQAbstractSample cqAbstractSample);
    }
}
