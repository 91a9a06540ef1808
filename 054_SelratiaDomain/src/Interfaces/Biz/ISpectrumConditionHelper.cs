/*
 * Picks one SpectrumCondition for a sample, given the colorant set, engine model, volumetric flag
 * and preferred geometry string.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISpectrumConditionHelper
{
    SpectrumCondition GetBestSpectrumCondition(AbstractSample sample, ColorantSet colorantSet, ScientificEngineModel scientificEngineModel,
        bool isVolumetric, string preferredGeometry);
}
