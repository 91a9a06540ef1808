/*
 * Receives a list of OverwhiteSpectrum values through OnMeasurement.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Ui.Interfaces;

public interface IMeasurementReceiver
{
    void OnMeasurement(IList<OverwhiteSpectrum> spectra);
}
