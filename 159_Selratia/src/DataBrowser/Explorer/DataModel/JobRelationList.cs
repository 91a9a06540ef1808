/*
 * Exposes a list of jobs as master rows with two detail relations per job for the DevExpress
 * master-detail interface. The relations are samples and standards. Both detail lists are rebuilt
 * from the job on every call.
 */
using System.Collections;
using System.ComponentModel;
using DevExpress.Data;
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataModel;

internal class JobRelationList : BindingList<IJob>, IRelationList
{
    #region IRelationList Members

    string IRelationList.GetRelationName(int index, int relationIndex)
    {
        // Index 0 is "Samples". Every other index falls through to "Standards".
        if (relationIndex == 0)
            return "Samples";
        return "Standards";
    }

    int IRelationList.RelationCount => 2;

    /// <summary>
    /// Relation 0 returns the sample list. Any other index returns the standard list.
    /// </summary>
    IList IRelationList.GetDetailList(int index, int relationIndex)
    {
        if (relationIndex == 0)
            return GetSampleList(index);
        return GetStandardList(index);
    }

    public BindingList<ISample> GetSampleList(int index)
    {
        IJob job = this[index];
        return GetSampleList(job);
    }

    public BindingList<ISample> GetStandardList(int index)
    {
        IJob job = this[index];
        return GetStandardList(job);
    }

    /// <summary>
    /// The list holds the job's dependent standards in the order the enumerator yields them.
    /// </summary>
    public BindingList<ISample> GetStandardList(IJob job)
    {
        var samples = new BindingList<ISample>();

        var depStds = job.DependentStandardEnum;
        while (depStds.MoveNext())
        {
            samples.Add(depStds.Current);
        }
        return samples;
    }

    /// <summary>
    /// For each dependent standard, every result sequence of that standard's result is walked. Only
    /// the sequences that have a physical sample contribute, and each adds its physical sample, so
    /// a job with two standards and three sampled sequences each yields six entries.
    /// </summary>
    public BindingList<ISample> GetSampleList(IJob job)
    {
        var samples = new BindingList<ISample>();

        var depStds = job.DependentStandardEnum;
        while (depStds.MoveNext())
        {
            var resultSequences = job.GetResult(depStds.Current).GetResultSequenceEnum();

            while (resultSequences.MoveNext())
            {
                if (resultSequences.Current.HasPhysicalSample)
                {
                    samples.Add(resultSequences.Current.PhysicalSample);
                }
            }
        }
        return samples;
    }

    bool IRelationList.IsMasterRowEmpty(int index, int relationIndex)
    {
        // No master row is reported as empty, so the detail relations are always shown as present.
        return false;
    }

    #endregion
}
