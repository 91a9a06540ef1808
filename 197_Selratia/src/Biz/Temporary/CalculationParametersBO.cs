/*
 * Subclass of CalculationParametersDS whose constructors each resolve an IStreamCompressor and an
 * ILightFactory through ObjectFactory and hand them to the matching base constructor, so callers
 * never supply them. An instance can be built from serialization data, from a State and key, from
 * a compressed string, from another CalculationParametersDS, or empty.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Services;
using Microsoft.ApplicationBlocks.UIProcess;
using System.Runtime.Serialization;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Biz.Temporary
{
    [Serializable]
    public class CalculationParametersBO : CalculationParametersDS
    {
        [Obsolete("Obsolete")]
        public CalculationParametersBO(SerializationInfo info, StreamingContext context)
            : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<ILightFactory>(), info, context)
        {
        }

        [DInject]
        public CalculationParametersBO() : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<ILightFactory>())
        {
            // Only the parameterless path fills in defaults; the other constructors run no code
            // after their base call, so their content comes from the argument alone.
            InitWithDefaults();
        }

        public CalculationParametersBO(State state, string key) : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<ILightFactory>(), state, key)
        {
        }

        public CalculationParametersBO(string compressedData) : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<ILightFactory>(), compressedData)
        {
        }

        public CalculationParametersBO(CalculationParametersDS calcParametersDs) : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<ILightFactory>(), calcParametersDs)
        {
        }
    }
}
