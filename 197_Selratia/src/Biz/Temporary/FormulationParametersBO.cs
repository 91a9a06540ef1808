/*
 * Builds FormulationParametersDS objects with an IStreamCompressor taken from ObjectFactory,
 * passing each constructor's arguments to the matching base constructor. Only the parameterless
 * constructor then calls InitWithDefaults. The other constructors keep whatever values the base
 * loads from the State entry, the compressed string or the given object.
 */
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Biz.Temporary;

/// <summary>
/// A serializable state object with parameters related to particular formulation.
/// </summary>
[Serializable]
public class FormulationParametersBO : FormulationParametersDS
{
    [DInject]
    public FormulationParametersBO() : base(ObjectFactory.Create<IStreamCompressor>())
    {
        // This runs after the base constructor has finished, so the defaults are written onto a
        // fully built object.
        InitWithDefaults();
    }

    public FormulationParametersBO(State state, string key) : base(ObjectFactory.Create<IStreamCompressor>(), 
        state, key)
    {
    }

    public FormulationParametersBO(string compressedData) : base(ObjectFactory.Create<IStreamCompressor>(), 
        compressedData)
    {
    }
    
    public FormulationParametersBO(FormulationParametersDS formulationParams) : 
	    base(ObjectFactory.Create<IStreamCompressor>(), formulationParams)
    {
    }
}
