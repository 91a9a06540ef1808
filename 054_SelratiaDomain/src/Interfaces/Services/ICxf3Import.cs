/*
 * Declares reading of standards and substrates from CXF file contents passed as a string, under a
 * supplied spectrum condition.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface ICxf3Import
{
    IList<Standard> ReadStandard(string cxfFileContents, SpectrumCondition spectrumCondition);
    IList<Substrate> ReadSubstrate(string cxfFileContents, SpectrumCondition spectrumCondition);
}
