/*
 * Gives ExpertSystemParametersDS its two services so callers only supply the data. Every
 * constructor asks ObjectFactory for an IStreamCompressor and a Literals instance and passes both,
 * in that order, ahead of its own arguments to the base. The constructors differ only in where the
 * state comes from: serialization info, nothing, a State entry under a key, a compressed string,
 * or an existing parameters object.
 */
using System.Runtime.Serialization;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Biz.Temporary;

[Serializable]
public class ExpertSystemParametersBO : ExpertSystemParametersDS
{
	[Obsolete("Obsolete")]
	public ExpertSystemParametersBO(SerializationInfo info, StreamingContext context) : 
		base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<Literals>(), info, context)
	{
	}

	/// <summary>
	/// Unlike FormulationParametersBO, this constructor sets no defaults beyond what the base
	/// constructor does.
	/// </summary>
	[DInject]
	public ExpertSystemParametersBO() : base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<Literals>())
	{
	}

	public ExpertSystemParametersBO(State state, string key) : 
		base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<Literals>(), state, key)
	{
	}

	public ExpertSystemParametersBO(string compressedData) : 
		base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<Literals>(), compressedData)
    {
    }

	public ExpertSystemParametersBO(ExpertSystemParametersDS expertSystemParametersDs) :
		base(ObjectFactory.Create<IStreamCompressor>(), ObjectFactory.Create<Literals>(), expertSystemParametersDs)
	{
	}
}
