/*
 * Declares a collection of legacy spectra for one sample, read as a list, as an enumerator or by
 * sequence.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumCollection
    {
        IList<ISpectrumLegacy> Spectrum { get; }
        IEnumerator<ISpectrumLegacy> SpectrumEnum { get; }
        ISpectrumLegacy GetSpectrum(int sequence);
        ColorCoordinateDS ColorCoordinate { get; }
        /// <summary>
        /// Color coordinates and the preview come either as default properties or computed for a
        /// given ICoordCalcCondition, and the coordinates are available as one ColorCoordinateDS or
        /// as a list.
        /// </summary>
        ColorCoordinateDS GetColorCoordinate(ICoordCalcCondition coordCalcCondition);
        IList<IColorCoordinateLegacy> GetColorCoordinateList(ICoordCalcCondition coordCalcCondition);
        string ColorPreview { get; }
        string GetColorPreview(ICoordCalcCondition coordCalcCondition);
        string SampleName { get; }
        System.Guid SampleOid { get; }
    }
}
