/*
 * Ties one dependent standard to its limits and result sequences. GetPassed rates the result with
 * a slot and a result strategy, optionally for one illuminant, and returns the active sample count
 * through an out parameter. Sequences are enumerated with optional inactive-sample and
 * ResultSequenceListFilter arguments, created by number or physical sample, or added from a
 * SpectrumDS. The first, last and swapped sequences are exposed, and Delete removes either the
 * whole result or one sequence.
 */
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	public interface IResult : IBO 
	{
	    IPassed GetPassed(ISlot slot, IResultStrategy resultStrategy, out int numberOfActiveSamples);

		IPassed GetPassed(ISlot slot, IIlluminantObserver illuminant, IResultStrategy resultStrategy, out int numberOfActiveSamples);

		IDependentStandard DependentStandard { get; }

		IEnumerator<ILimit> LimitEnum { get; }
	
		IEnumerator<IResultSequence> GetResultSequenceEnum();
        IEnumerator<IResultSequence> GetResultSequenceEnum(bool inactiveSamples, ResultSequenceListFilter filter);
        IReadOnlyCollection<IResultSequence> GetResultSequence(bool inactiveSamples, ResultSequenceListFilter filter);
        
        IResultSequence CreateNewSequence();
		IResultSequence CreateNewSequence(int sequence);
		IResultSequence CreateNewSequence(ISample physicalSample);
        IResultSequence AddMeasurement(SpectrumDS spectrum);
        IResultSequence AddMeasurement(SpectrumDS spectrum, bool savePhysicalSample);

		void Delete();
		void Delete(int sequence);

		IResultSequence Swapped { get; set; }

		int SortOrder { get; set; }

		IFolder Folder { get; set; }

	    string Name { get; set; }
		string ColorantSetName { get; }

		IResultSequence LastResultSequence { get; }
		IResultSequence FirstResultSequence { get; }

		IBOPool BOPool { get; }
		void SaveChildren();
		void AssignFulltoneSamples();
	}
}
