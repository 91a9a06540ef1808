/*
 * Caches samples in memory by OID. GetSample returns a cached sample or loads it through
 * ColibriBusinessObjectFactory and caches it, and PutSample links each stored sample back to this
 * pool. PrepareSaveSamples walks a SampleDS and calls PrepareSave on the matching pooled samples.
 * Clear drops the cache by swapping in a new dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    public class BOPoolImpl : IBOPool
    {
        private Dictionary<Guid, ISample> samplePool = new Dictionary<Guid, ISample>();

        public void PutSample(ISample sample)
        {
            if (sample != null)
            {
                // BOPool is set before the add, so a sample whose OID is already cached still
                // points to this pool even though TryAdd keeps the first instance and ignores this
                // one.
                sample.BOPool = this;
                samplePool.TryAdd(sample.OID, sample);
            }
        }

        public ISample GetSample(Guid sampleOid)
        {
            // Guid.Empty returns null without touching the cache or the database.
            if (sampleOid != Guid.Empty)
            {
                if (samplePool.TryGetValue(sampleOid, out var sample))
                    return sample;
                // The factory may return null; PutSample ignores null, so a missing sample is not
                // cached and is queried again on the next call.
                var sampleFromDb = ColibriBusinessObjectFactory.GetSampleIfExists(sampleOid);
                PutSample(sampleFromDb);
                return sampleFromDb;
            }
            return null;
        }
            
        public void PutSamples(ICollection<ISample> samples)
        {
            foreach (var sample in samples)
            {
                PutSample(sample);
            }
        }

        public void PutSamples(SampleDS sampleDs)
        {
            PutSamples(SampleImpl.CreateSamples(sampleDs));
        }

        public void Clear()
        {
            // Samples already handed out keep their BOPool reference to this pool.
            samplePool = new Dictionary<Guid, ISample>();
        }

        public void PrepareSaveSamples(SampleDS sampleDs)
        {
            // Runs only when the dataset holds two or more Sample rows; with zero or one row no
            // sample is prepared.
            if (sampleDs.Sample.Count > 1)
            {
                foreach (var sampleDsSampleRow in sampleDs.Sample)
                {
                    // Deleted rows are skipped because ADO.NET throws when the current values of a
                    // deleted row, such as Sample_OID, are read.
                    if (sampleDsSampleRow.RowState != DataRowState.Deleted)
                    {
                        // A sample that cannot be found yields null and is skipped by the
                        // null-conditional call; a pooled sample that is not a SampleImpl makes
                        // the cast throw.
                        var sample = (SampleImpl) GetSample(sampleDsSampleRow.Sample_OID);
                        sample?.PrepareSave();
                    }
                }
            }
        }
    }
}
