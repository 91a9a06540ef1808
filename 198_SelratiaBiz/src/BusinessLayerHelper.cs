/*
 * Provides placeholder settings objects whose methods do nothing and return fixed defaults, plus a
 * helper for the spectrum conditions of a colorant set. FillSpectrumConditions looks up one
 * condition by Oid in a caller-supplied array, copies it through the factory and then assigns
 * every listed field from the source, turning null text into "" and null numbers into defaults.
 * GetSpectrumConditions walks each ingredient's optical data in a colorant set and collects the
 * distinct spectrum conditions it meets, in first-seen order. It can also keep only the optical
 * data whose engine model and volumetric flag match the ones asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz;

/// <summary>
/// A browser-settings object whose Save has no effect, so it can stand in wherever an
/// IClassicBrowserSettings instance is required.
/// </summary>
public class EmptyClassicBrowserSettingsForBinding : Domain.Interfaces.Biz.IClassicBrowserSettings
{
    public void Save()
    {
    }
}

/// <summary>
/// Fixed-value user settings: the default group is Guid.Empty, the language is the default one,
/// auto-fix is off and optimization is STANDARD, and the load, save and set-language calls have no
/// effect.
/// </summary>
public class EmptyClassicUserSettingsForBinding : Domain.Interfaces.Biz.IClassicUserSettings
{
    public Guid GetDefaultGroup()
    {
        return Guid.Empty;
    }

    public Domain.Tuples.ColibriLanguage GetColibriLanguage()
    {
        return Domain.Tuples.ColibriLanguage.Default();
    }

    public void SetLanguageCodeAndSave(Domain.Tuples.ColibriLanguage colibriLanguage)
    {
    }

    public void LoadFromDatabase()
    {
    }

    public void Save()
    {
    }

    public bool AutoFixIngredients => false;
    public OPTIMIZATION_TYPE OptimizationType => OPTIMIZATION_TYPE.STANDARD;
}


public class BusinessLayerHelper : IBusinessLayerHelper
{
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    public BusinessLayerHelper(ISpectrumConditionFactory spectrumConditionFactory)
    {
        this.spectrumConditionFactory = spectrumConditionFactory;
    }

    public SpectrumCondition FillSpectrumConditions(Guid spectrumConditionsOid,
        SpectrumCondition[] spectrumConditions)
    {
        // If several entries share the Oid, the first one in array order is used; the array itself
        // must not be null.
        var spectrumCondition = spectrumConditions.FirstOrDefault(i => i.Oid == spectrumConditionsOid);

        // A missing Oid throws instead of returning null, so callers never get a null result from
        // this method.
        if (spectrumCondition == null) throw new ApplicationException("Fatal Error: Null Reference Exception, spectrumConditionsOid not found.");

        var res = spectrumConditionFactory.Copy(spectrumCondition);

        // These assignments run after the factory copy, so the listed fields always end up holding
        // the source's values whatever Copy filled in.
        res.Oid = spectrumCondition.Oid;

        res.Mode = spectrumCondition.Mode;
        res.Geometry = spectrumCondition.Geometry;
        res.Specular = spectrumCondition.Specular;
        res.FirstValue = spectrumCondition.FirstValue;
        res.Step = spectrumCondition.Step;
        res.ValuesCount = spectrumCondition.ValuesCount;
        res.XUnit = spectrumCondition.XUnit;
        res.YUnit = spectrumCondition.YUnit;
        res.Origin = spectrumCondition.Origin;
        // Null text fields become "" and a null CutOff becomes 0, so the result has no nulls in
        // these fields even when the source does.
        res.InstrumentSupplier = (spectrumCondition.InstrumentSupplier ?? "");
        res.InstrumentType = (spectrumCondition.InstrumentType ?? "");
        res.InstrumentSerialNumber = (spectrumCondition.InstrumentSerialNumber ?? "");
        res.OriginInfo = (spectrumCondition.OriginInfo ?? "");
        res.Aperture = (spectrumCondition.Aperture ?? "");
        res.CutOff = spectrumCondition.CutOff ?? 0;
        res.BandpassCorrectedState = spectrumCondition.BandpassCorrectedState.GetValueOrDefault();

        return res;
    }

    /// <summary>
    /// With ScientificEngineModel.Na nothing is filtered; otherwise optical data must match both
    /// the model and the volumetric flag. For example, asking for model M with volumetric true
    /// skips an entry with model M and volumetric false, but the same condition is still added if a
    /// later matching entry uses it.
    /// </summary>
    public IList<SpectrumCondition> GetSpectrumConditions(ColorantSet colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric)
    {
        var result = new List<SpectrumCondition>();

        foreach (ColorantSet_Ingredient ci in colorantSet.ColorantSetIngredient)
        {
            foreach (OpticalData od in ci.Ingredient.OpticalDatas)
            {
                var sc = od.SpectrumCondition;
                // Optical data without a spectrum condition is ignored, and a condition already
                // collected is not added again.
                if (sc != null && !result.Contains(sc))
                {
                    if (scientificEngineModel != ScientificEngineModel.Na)
                    {
                        var scientificEngineModelIncludedInOpticalData = od.ScientificEngineModel;
                        var volumetricIncludedInOpticalData = od.Volumetric;
                        if (scientificEngineModelIncludedInOpticalData != scientificEngineModel || volumetricIncludedInOpticalData != volumetric)
                        {
                            continue;
                        }
                    }

                    if (!result.Contains(od.SpectrumCondition))
                    {
                        result.Add(sc);
                    }
                }
            }
        }

        return result;
    }
}
