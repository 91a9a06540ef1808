/*
 * Chooses the spectrum conditions for a recipe calculation by matching the colorant set's
 * conditions against those of the target sample. Each pair of target and colorant-set rows is
 * scored by the warning level from BusinessLayerHelper, the preferred geometry gets a bonus, and
 * the lowest score wins. The chosen conditions are filled from the colorant set, take the target's
 * specular setting, and 36-value conditions are cut to 31 values.
 */
using System;
using C15.Biz.Extensions;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Biz.Recipe
{ 
    // Selratia.Biz.BusinessLayerHelper would otherwise hide the DataSet helper inside this namespace.
    using BusinessLayerHelper = Selratia.BusinessObject.BusinessLayerHelper;

    public static class SpectrumConditionHelper
    {
        /// <summary>
        /// The null-conditional leaves this null if no object factory exists when the type is
        /// initialized.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        public static SpectrumConditionsDS GetBestSpectrumConditions(SampleDS targetDs, ColorantSetDS colorantSet, ScientificEngineModel scientificEngineModel, bool volumetric, string preferredGeometry)
        {
            //Get spectrumConditions of the colorant set
            var precondition = BusinessLayerHelper.GetSpectrumConditions(colorantSet, scientificEngineModel, volumetric);
            // With no colorant-set conditions for this model and volumetric setting there is
            // nothing to compute against, so this is an error.
            if (precondition.SpectrumConditions.Count == 0)
            {
                throw new Selratia.Domain.Exceptions.MissingOpticalDataException(colorantSet.ColorantSet[0].Name, scientificEngineModel, volumetric);
            }

            //Get spectrumConditions of the target sample
            var preconditionSample = BusinessLayerHelper.GetSpectrumConditions(targetDs, true);

            Guid bestSpectrumConditionsOid;
            var preconditionRow = (SpectrumConditionsDS.SpectrumConditionsRow) null;
            // Without target conditions, the first colorant-set row is used and preconditionRow
            // stays null, so no specular value is copied.
            if (preconditionSample.SpectrumConditions.Count == 0)
            {
                bestSpectrumConditionsOid = precondition.SpectrumConditions[0].SpectrumConditions_OID;
            }
            else
            {
                // A pair must score below 10 to be chosen, and the strict comparison keeps the
                // earliest pair on a tie. Example: warning 3 on the preferred geometry becomes -2
                // and beats a warning of 0 on another geometry.
                var bestMatchScore = 10;
                bestSpectrumConditionsOid = precondition.SpectrumConditions[0].SpectrumConditions_OID;
                foreach (var inRow in preconditionSample.SpectrumConditions)
                    foreach (var inRowIng in precondition.SpectrumConditions)
                    {
                        //Compute match score 
                        var warning = (int) BusinessLayerHelper.GetSpectrumConditionsWarningLevel(inRow, inRowIng, InstrumentTypeService);

                        // An empty preferred geometry turns off the 5-point bonus.
                        if (preferredGeometry.Length > 0)
                        {
                            if (preferredGeometry == inRowIng.Geometry)
                                warning -= 5;
                        }

                        //take over spectrumConditions with best match score
                        if (warning < bestMatchScore)
                        {
                            bestMatchScore = warning;
                            bestSpectrumConditionsOid = inRowIng.SpectrumConditions_OID;
                            preconditionRow = inRow;
                        }
                    }
            }

            //Get Specular
            var spectrumConditions = BusinessLayerHelper.FillSpectrumConditions(bestSpectrumConditionsOid, precondition);
            // The target's specular setting replaces the colorant set's one unless it is the
            // literal Wildcard.
            if (preconditionRow != null && preconditionRow.Specular != "Wildcard")
                spectrumConditions.SpectrumConditions[0].Specular = preconditionRow.Specular;
            // 36-value conditions are rewritten to 31 values starting at 400 in steps of 10, so
            // the last value is 400 + 30 × 10 = 700.
            if (36 == spectrumConditions.SpectrumConditions[0].ValuesCount)
            {
                spectrumConditions.SpectrumConditions[0].ValuesCount = 31;
                spectrumConditions.SpectrumConditions[0].Step = 10;
                spectrumConditions.SpectrumConditions[0].FirstValue = 400;
            }
            return spectrumConditions;
        }
    }
}
