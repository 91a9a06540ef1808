/*
 * Declares helpers for SpectrumCondition values: producing one condition from a Guid and an array
 * of conditions, and listing the conditions for a colorant set, a scientific engine model and a
 * volumetric flag.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Biz;

public interface IBusinessLayerHelper
{
    SpectrumCondition FillSpectrumConditions(Guid spectrumConditionsOid, SpectrumCondition[] spectrumConditions);
    IList<SpectrumCondition> GetSpectrumConditions(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric);
}
