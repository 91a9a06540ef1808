/*
 * A named, coded strategy that rates a result against a limit and slot, optionally with a
 * read-only job blob, and returns the active sample count.
 */
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	public interface IResultStrategy
	{
		string Name { get; }

		int Code { get; }

		IPassed Rate(ISlot slot, IResult result, ILimit limit, IReadOnlyQcJobBlob? optionalQcJobBlob, out int numberOfActiveSamples);
    }
}
