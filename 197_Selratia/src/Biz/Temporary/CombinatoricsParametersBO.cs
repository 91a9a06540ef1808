using System.Runtime.Serialization;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Microsoft.ApplicationBlocks.UIProcess;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Biz.Temporary;

/// <summary>
/// Combinatorics parameters that pull their compressor from the object factory, like the other
/// parameter BOs of this folder.
/// </summary>
[Serializable]
public class CombinatoricsParametersBO : CombinatoricsParametersDS
{
	[Obsolete("Obsolete")]
	public CombinatoricsParametersBO(SerializationInfo info, StreamingContext context) :
		base(ObjectFactory.Create<IStreamCompressor>(), info, context)
	{
	}

	[DInject]
	public CombinatoricsParametersBO() : base(ObjectFactory.Create<IStreamCompressor>())
	{
	}

	public CombinatoricsParametersBO(State state, string key) :
		base(ObjectFactory.Create<IStreamCompressor>(), state, key)
	{
	}

	public CombinatoricsParametersBO(string compressedData) :
		base(ObjectFactory.Create<IStreamCompressor>(), compressedData)
	{
	}

	public CombinatoricsParametersBO(CombinatoricsParametersDS combinatoricsParametersDs) :
		base(ObjectFactory.Create<IStreamCompressor>(), combinatoricsParametersDs)
	{
	}
}
