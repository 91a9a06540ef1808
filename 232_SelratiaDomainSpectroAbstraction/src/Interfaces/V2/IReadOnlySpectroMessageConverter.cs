/*
 * Turns spectro messages into AbstractSample entities, either one message at a time or a whole
 * read-only collection into a list.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.SpectroAbstraction.Interfaces.V2
{
    public interface IReadOnlySpectroMessageConverter
    {
        AbstractSample ConvertToAbstractSample(IReadOnlySpectroMessage readOnlySpectroMessage);
        IList<AbstractSample> ConvertToAbstractSamples(IReadOnlyCollection<IReadOnlySpectroMessage> readOnlySpectroMessages);
    }
}
