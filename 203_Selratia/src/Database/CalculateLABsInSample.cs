/*
 * Recomputes L*a*b* values and color previews for every sample as a background job, then sets a
 * status value. DoIt makes sixteen passes, one per hex digit 0 through f, loading the samples for
 * each pass and sending their OIDs in batches to CalculateLabAndColorPreview, which reloads,
 * recalculates and saves them. Errors are logged at two levels, per pass and per batch, so one
 * failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Utils;
using log4net;

namespace Selratia.Database
{
    public class CalculateLABsInSample : SimpleBackgroundWorker
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CalculateLABsInSample));

        public override void DoIt()
        {
            using (SampleDO sampleDo = new SampleDO())
            {
                // The dataset and OID list are reused across all passes and cleared at the start
                // of each.
                Biz.Datasets.SampleDS sampleDs = new Biz.Datasets.SampleDS();
                ICollection<Guid> sampleOids = new List<Guid>();
                for (int i = 0; i < 16; ++i)
                {
                    Logger.InfoFormat("CalculateLABsInSample->Doit chunk:{0}/{1}", i + 1, 16);

                    // A failure while loading one pass is logged, and the loop moves on to the
                    // next hex digit.
                    try
                    {
                        // Gives "0%" through "f%"; for example, i = 10 gives "a%".
                        string chunk = i.ToString("x1") + "%";
                        sampleDs.Clear();
                        sampleDo.GetSampleByOID_Begin(sampleDs, chunk);
                        sampleOids.Clear();

                        foreach (Biz.Datasets.SampleDS.SampleRow sampleRow in sampleDs.Sample)
                        {
                            sampleOids.Add(sampleRow.Sample_OID);

                            // Works in batches of 102. The list is cleared after each batch, so a
                            // failed batch is logged and not sent again with the next rows.
                            if (sampleOids.Count >= 102)
                            {
                                CalculateLabAndColorPreview(sampleOids, sampleDo);
                                sampleOids.Clear();
                            }
                        }

                        //Process remaining samples in this chunk
                        if (sampleOids.Count > 0)
                        {
                            // Sends the leftover OIDs, e.g. 250 rows give two batches of 102 and a
                            // final one of 46.
                            CalculateLabAndColorPreview(sampleOids, sampleDo);
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Error("Error during L*a*b*-calculation.", exc);
                    }
                }
            }
            // Runs after all sixteen passes, even if some passes or batches failed and were only
            // logged.
            ColibriStatus.SetStatus(Domain.Constants.STATUS.DEFAULT_LIGHT_MODE, "3");
        }

        /// <summary>
        /// Loads the listed samples into a new SampleBO, recalculates them and saves them through
        /// the shared SampleDO. Any error is logged here, so DoIt carries on with the next batch.
        /// </summary>
        static private void CalculateLabAndColorPreview(ICollection<Guid> sampleOids, SampleDO sampleDo)
        {
            try
            {
                SampleBO sampleBo = new SampleBO();
                sampleDo.GetSamplesByListOfSampleOIDs(sampleBo, sampleOids, null);
                sampleBo.CalculateLabAndColorPreview(true);
                sampleDo.SaveSamples(sampleBo);
            }
            catch (Exception exc)
            {
                Logger.Error("Error during CalculateLabAndColorPreview.", exc);
            }
        }
    }
}
