/*
 * Declares a colour-difference contract between a settable IStandard and ISample. Most lookups
 * take an ISlot and return, for that slot, the ColorDifferenceDS or its row, spectra,
 * measurements, metamerism parameters, a compatibility warning or the target colour depth.
 * SetMultiAngleSpectrum supplies target and sample spectrum collections with their sequences and
 * default sequence for one slot.
 */
using Selratia.Biz.Datasets;
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IColorDifferenceLegacy
    {
        void SetMultiAngleSpectrum(ISlot slot, ISpectrumCollection targetMultiAngleSpectrum,
                    ISpectrumCollection multiAngleSpectrum, int[] sequences, int defaultSequence);

        ColorDifferenceDS.ColorDifferenceRow GetColorDifferenceRow(ISlot slot);
        ColorDifferenceDS GetColorDifferenceDS(ISlot slot);
        ICoordCalcCondition CoordCalcCondition { get; }
        IMetamerismParameters GetDefaultLightDependentParameters(ISlot slot);
        IList<IMetamerismParameters> GetMetamerismParameters(ISlot slot);
        IStandard Standard { get; set; }
        ISample Sample { get; set; }
        Double[] GetSampleSpectrum(ISlot slot);
        ISpectrumMeas GetStandardMeas(ISlot slot);
        ISpectrumMeas GetSampleMeas(ISlot slot);
        Int32 DefinedWavelength { get; set; }
        SPECTRUM_COMPATIBILITY_WARNING getCompatibility(ISlot slot);
        ColorDepthLevel GetActualTargetColorDepth(ISlot slot, Int32 index);
        IQCDisplayData QCDisplayData { get; set; }
        Double TempMidToneSpread { get; set; }
        Double TempToneSpread { get; set; }
        /// <summary>
        /// Being nullable, TempToneSpreadOverrideHackForAverage can be left unset, unlike the two
        /// Temp values above it.
        /// </summary>
        Double? TempToneSpreadOverrideHackForAverage { get; set; }
    }
}
