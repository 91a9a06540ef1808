/*
 * Chooses the spectrum condition used to match a sample against a colorant set. It scores every
 * pairing of the sample's spectrum conditions with the set's target conditions by warning level,
 * giving a bonus to the preferred geometry. It then asks the business-layer helper to fill the
 * condition for the winning target. The sample's specular setting is carried over, and 36-value
 * conditions are reshaped to 31 values.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Biz.SpectrumConditionBizServices;

/// <include file='SpectrumConditionHelper.xml' path='doc/members/member[@name="T:Selratia.Biz.SpectrumConditionBizServices.SpectrumConditionHelper"]'/>
public class SpectrumConditionHelper : ISpectrumConditionHelper
{
    private readonly IBusinessLayerHelper businessLayerHelper;
    private readonly IInstrumentTypeService instrumentTypeService;

    /// <include file='SpectrumConditionHelper.xml' path='doc/members/member[@name="M:Selratia.Biz.SpectrumConditionBizServices.SpectrumConditionHelper.#ctor(Selratia.Domain.Interfaces.Biz.IBusinessLayerHelper,Selratia.Spectrometer.Abstractions.Interfaces.IInstrumentTypeService)"]'/>
    [DInject]
    public SpectrumConditionHelper(IBusinessLayerHelper businessLayerHelper, IInstrumentTypeService instrumentTypeService)
    {
        this.businessLayerHelper = businessLayerHelper;
        this.instrumentTypeService = instrumentTypeService;
    }

    /// <include file='SpectrumConditionHelper.xml' path='doc/members/member[@name="M:Selratia.Biz.SpectrumConditionBizServices.SpectrumConditionHelper.GetBestSpectrumCondition(Selratia.Domain.DbEntities.SampleAggregate.AbstractSample,Selratia.Domain.DbEntities.ColorantSetAggregate.ColorantSet,Selratia.Domain.Constants.ScientificEngineModel,System.Boolean,System.String)"]'/>
    /// <inheritdoc />
    public SpectrumCondition GetBestSpectrumCondition(AbstractSample sample, ColorantSet colorantSet, ScientificEngineModel scientificEngineModel,
        bool isVolumetric, string preferredGeometry)
    {
        var targetScs = businessLayerHelper.GetSpectrumConditions(colorantSet, scientificEngineModel, isVolumetric).ToArray();

        // With no target conditions, the set has no optical data for this model and mode, so
        // matching cannot go on.
        if (targetScs.Length == 0) // recipe is defined or no SCs are defined
            throw new MissingOpticalDataException(colorantSet.Name, scientificEngineModel, isVolumetric);

        var sourceScs = sample.GetSpectrumConditions().Select(i => i as SpectrumCondition).ToArray();

        SpectrumCondition scsWithMinWarningLevel;
        SpectrumCondition otsScsWithMinWarningLevel = null;
        Guid sourceScsMid;
        // Only a score strictly below 10 picks a pair. Ties keep the first pair met, with sample
        // conditions in the outer loop and targets in the inner one.
        var minWarningLevel = 10;

        // When the sample has no conditions, or no pair scores below 10, the first target
        // condition is used and no sample condition is recorded.
        if (sourceScs.Length == 0) // if we have no SCs for OTS, then we cannot check 
            sourceScsMid = targetScs.First().Oid;
        else
        {
            sourceScsMid = targetScs.First().Oid;
            foreach (var otsSc in sourceScs)
            {
                foreach (var targetSc in targetScs)
                {
                    var warningLevel = (int)otsSc.GetSpectrumConditionsWarningLevel(targetSc, instrumentTypeService);
                    // The preferred geometry lowers a target's score by 5. For example, a target
                    // scoring 3 loses to one scoring 6 with the preferred geometry, since 6 − 5 =
                    // 1. An empty preferred geometry gives no bonus.
                    if (preferredGeometry.Length > 0 && preferredGeometry == targetSc.Geometry)
                        warningLevel -= 5;
                    if (warningLevel < minWarningLevel)
                    {
                        minWarningLevel = warningLevel;
                        sourceScsMid = targetSc.Oid;
                        otsScsWithMinWarningLevel = otsSc;
                    }
                }
            }
        }

        scsWithMinWarningLevel = businessLayerHelper.FillSpectrumConditions(sourceScsMid, targetScs);

        // A specular value of "NA" on the chosen sample condition is not copied, so the filled
        // condition keeps its own value.
        if (otsScsWithMinWarningLevel != null && otsScsWithMinWarningLevel.Specular != "NA")
            scsWithMinWarningLevel.Specular = otsScsWithMinWarningLevel.Specular;

        // Conditions with 36 values are normalized to 31 values starting at 400 with a step of 10
        if (36 == scsWithMinWarningLevel.ValuesCount)
        {
            // 31 values at a step of 10 from 400 end at 400 + 30 × 10 = 700.
            scsWithMinWarningLevel.ValuesCount = 31;
            scsWithMinWarningLevel.Step = 10;
            scsWithMinWarningLevel.FirstValue = 400;
        }

        return scsWithMinWarningLevel;
    }
}
