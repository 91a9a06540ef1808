/*
 * Groups several dependent standards and keeps a physical sample and a result sequence for each
 * one, looked up by passing the dependent standard. Dependent standards are read by count, list,
 * index or reverse index lookup, and setting a sample at a location returns an IResultSequence.
 * Name, category, active flag and memo use paired get and set methods. Auto-assignment returns an
 * untyped object list and hands back a warning through an out parameter.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Summary description for IMultiColorSample.
	/// </summary>
    public interface IMultiColorSample
    {
        #region DependentStandard

        int NumberOfDependentStandards { get; }

        IList<IDependentStandard> DependentStandardList { get; }

        IDependentStandard GetDependentStandardAt(int tIndex);

        int GetIndexOf(IDependentStandard dep);

        #endregion

        #region ResultSequences

        IList<IResultSequence> ResultList { get; }

        #endregion

        bool Incomplete { get; }
        bool HasPhysicalSample { get; }

        bool HasPhysicalSampleAtLocation(IDependentStandard dep);
        ISample GetPhysicalSampleAtLocation(IDependentStandard dep);
        IResultSequence SetPhysicalSampleAtLocation(IDependentStandard dep, ISample physicalSample);

        string GetMemo();
        void SetMemo(string memo);

        string GetSampleName();
        string GetCategory();
        bool GetSampleActive();

        void SetName(string name);
        void SetCategory(string name);
        void SetActive(bool active);

        void Remove();

        IPassed CheckPassed(IDependentStandard dependentStandard, ISample sample);

        IList<IDependentStandard> GetUnassignedStandards();
        IList<object> CalculateAutoAssign(IList<IDependentStandard> standards, IList<ISample> samples, out string warning);

        void AssignFulltoneSamples();

        IResultSequence GetResultSequenceAtLocation(IDependentStandard dep);
	}
}
