/*
 * Lets callers build a ColormatchTemplateDS without supplying a compressor. Each of the five
 * constructors asks ObjectFactory for an IStreamCompressor and passes it, ahead of its own
 * arguments, to the matching base constructor. Reading the template from serialization info, a
 * compressed string, another template or a State entry under a key is left to the base class.
 */
using System.Buffers;
using System.Runtime.Serialization;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Biz.Temporary;

/// <summary>
/// A serializable state object that keeps a snapshot on an input table.  
/// </summary>
[Serializable]
public class ColormatchTemplateBO : ColormatchTemplateDS
{
    [DInject]
    public ColormatchTemplateBO() : base(ObjectFactory.Create<IStreamCompressor>())
    {
    }

    [Obsolete("Obsolete")]
    // Deserialization constructor.
    public ColormatchTemplateBO(SerializationInfo info, StreamingContext context) : 
        base(ObjectFactory.Create<IStreamCompressor>(), info, context)
    {
    }

    public ColormatchTemplateBO(string compressedData) : base(ObjectFactory.Create<IStreamCompressor>(), compressedData)
    {
    }

    /// <summary>
    /// The source template is passed to the base unchanged, so any copying happens there.
    /// </summary>
    public ColormatchTemplateBO(ColormatchTemplateDS colormatchTemplate) : 
	    base(ObjectFactory.Create<IStreamCompressor>(), colormatchTemplate)
    {
    }
    
    public ColormatchTemplateBO(State state, string key) : base(ObjectFactory.Create<IStreamCompressor>(), state, key)
    {
    }
}
