/*
 * Supplies standard spectra as a list of OverwhiteSpectrum; this is the type that SetStandards
 * accepts.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Ui.Widgets;

namespace Selratia.Domain.Interfaces.Services.Spectro;

public interface IHasStandardSpectra
{
  IList<OverwhiteSpectrum> GetStandardSpectra();
}
