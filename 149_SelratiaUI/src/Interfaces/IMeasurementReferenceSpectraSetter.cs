/*
 * Internal contract for passing reference standard spectra on to the spectro device.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Ui.Interfaces;

internal interface IMeasurementReferenceSpectraSetter
{
    void SetStandardSpectraOnSpectroDevice(IList<OverwhiteSpectrum> referenceStandardSpectra);
}
