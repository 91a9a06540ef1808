/*
 * Declares an artwork contract built on IBO, so it carries an OID, Save, Reload and IsNew
 * alongside its own members. Samples attach through IArtworkSample objects: AddSample returns an
 * IArtworkSample, GetArtworkSample maps an ISample to one, and DeleteArtworkSample takes that
 * IArtworkSample rather than the ISample.
 */
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Selratia.Biz.Interfaces
{
    public interface IArtwork : IBO
    {
        IColibriImage ColibriImage { get; set; }
        String Name { get; set; }
        DateTime CreationDate { get; set; }
        String Creator { get; set; }
        DateTime ModificationDate { get; set; }
        String Modifier { get; set; }
        /// <summary>
        /// Number, ModificationVersion, Design and every collection here have no setter in this
        /// contract.
        /// </summary>
        Int32 Number { get; }
        IList<IArtworkSample> ArtworkSamples { get; }
        IList<ISample> Samples { get; }
        ICollection<IResult> Results { get; }
        Int32 ModificationVersion { get; }
        ICollection<IMeasurementPoint> AllMeasurementPoints { get; }

        /// <summary>
        /// Returns the Design Object!
        /// </summary>
        IDesign Design { [DebuggerStepThrough] get; }

        void Delete();

        bool IsSampleAttached(ISample sample);
        IArtworkSample GetArtworkSample(ISample sample);
        IArtworkSample AddSample(ISample sample);
        void DeleteArtworkSample(IArtworkSample artworkSample);
        void RemoveResult(IResult result);
    }
}
