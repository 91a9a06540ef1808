/*
 * Declares a design IBO backed by a DataSet and DataRow, holding artworks, samples, results,
 * methods and jobs, a Brand and a custom property container. Samples, results and methods each
 * have an attach check with add and remove methods, and separate variants remove a sample or
 * result from the design and all artworks. CreateJob takes an IJob method and an artwork and
 * returns a Guid, and GetFeasibility finds an IFeasibility by template and sample OID.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.Biz.Interfaces
{
    public interface IDesign : IBO
    {
        String Name { get; set; }
        String Memo { get; set; }
        Int32 State { get; set; }
        DateTime CreationDate { get; set; }
        String Creator { get; set; }
        DateTime ModificationDate { get; set; }
        String Modifier { get; set; }
        DataSet DataSet { get; }
        DataRow DataRow { get; }
        ICollection<ISample> Samples { get; }
        /// <summary>
        /// Samples and AllSamples, like Results and AllResults, are distinct members, so pick the
        /// one a caller needs.
        /// </summary>
        ICollection<ISample> AllSamples { get; }
        IList<IArtwork> Artworks { get; }
        ICollection<IResult> Results { get; }
        ICollection<IJob> Methods { get; }
        ICollection<IJob> Jobs { get; }
        IBrand Brand { get; set; }
        ICollection<IResult> AllResults { get; }
        ICustomPropertyContainer CustomProperties { get; }

        void Delete();

        bool IsSampleAttached(ISample sample);
        void AddSample(ISample sample);
        void RemoveSample(ISample sample);
        bool IsResultAttached(IResult result);
        void AddResult(IResult result);
        void RemoveResult(IResult result);
        void DeleteFeasibility(IFeasibility feasibility);
        bool IsMethodAttached(IJob job);
        void AddMethod(IJob method);
        void RemoveMethod(IJob method);
        void AddJob(IJob job);
        /// <summary>
        /// Jobs have AddJob and DeleteJob but no attach check, unlike methods.
        /// </summary>
        void DeleteJob(IJob job);
        void RemoveSampleFromDesignAndAllArtworks(ISample sample);
        void RemoveResultFromDesignAndAllArtworks(IResult result);
        Guid CreateJob(IJob qcMethod, IArtwork artwork);

        IFeasibility GetFeasibility(Guid templateOid, Guid sampleOid);
    }
}
