/*
 * Reads and saves backing samples and the folders that hold them, using one folder data object
 * built for the backing folder type and one sample data object built for the backing sample type.
 * Each public method creates a fresh dataset, has the matching data object fill or save it, and
 * returns it. Both data objects are created in the constructor and released by Dispose, so every
 * other method must be called before Dispose.
 */
using System;

using Selratia.Biz.Datasets;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;

namespace Selratia.BusinessLayer
{
    public class Backings : IBacking, IDisposable
    {

        /// <summary>
        /// Created in the constructor and set to null by Dispose; the lookup and save methods call
        /// it without a null check.
        /// </summary>
        private FolderDO folderDO = null;
        private SampleDO sampleDO = null;

        public Backings()
        {
            folderDO = new FolderDO(FolderType.Backing);
            sampleDO = new SampleDO(SAMPLE_TYPE.Backing);
        }

        #region Overridden from IBacking
        /// <summary>
        /// Setting each field to null after disposing it makes a second call to Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if (folderDO != null)
            {
                folderDO.Dispose();
                folderDO = null;
            }

            if (sampleDO != null)
            {
                sampleDO.Dispose();
                sampleDO = null;
            }
        }
        #endregion Overridden from IBacking

        /// <summary>
        /// Only rows whose backing sample OID is set are followed. Each backing is loaded into the
        /// same scratch dataset and merged into the result, so two samples sharing one backing are
        /// loaded twice. The Folder_Sample rows brought in by those loads are cleared before
        /// returning.
        /// </summary>
        public SampleDS GetBackingsForSamples(SampleDS sampleDS)
        {
            SampleDS returnValue = new SampleDS();

            SampleDS backings = new SampleDS();

            foreach (SampleDS.SampleRow sampleRow in sampleDS.Sample)
                if (!sampleRow.IsBacking_Sample_OIDNull())
                {
                    // load backing
                    sampleDO.GetSample(backings, sampleRow.Backing_Sample_OID);

                    // merge the loaded sample into the returnValue DataSet
                    returnValue.Merge(backings);
                }

            //remove the folder assignments
            returnValue.Folder_Sample.Clear();

            return returnValue;
        }

        public SampleDS GetBackings()
        {
            SampleDS ds = new SampleDS();
            sampleDO.GetSamples(ds);
            return ds;
        }

        public SampleBO GetCalibrationBackings()
        {
            SampleBO ds = new SampleBO();
            // Two calls fill the same object, calibration backings first and then plain backings,
            // with the sample type passed in each call.
            sampleDO.GetSamples(ds, SAMPLE_TYPE.Calibration_Backing);
            sampleDO.GetSamples(ds, SAMPLE_TYPE.Backing);
            return ds;
        }


        /// <summary>
        /// The language OID is not used, so this returns the same data as the overload without
        /// parameters.
        /// </summary>
        public SampleDS GetBackings(Guid languageOID)
        {
            SampleDS ds = new SampleDS();
            sampleDO.GetSamples(ds);
            return ds;
        }

        public FolderDS GetBackingsFolder()
        {
            FolderDS ds = new FolderDS();
            folderDO.GetFolders(ds);
            return ds;
        }

        public SampleDS GetBackingsByFolder(Guid folderOID)
        {
            SampleDS ds = new SampleDS();
            sampleDO.GetSamples(ds, folderOID);
            return ds;
        }

        public SampleDS GetBacking(Guid backingOID, Guid languageOID)
        {
            SampleDS ds = new SampleDS();
            sampleDO.GetSample(ds, backingOID);
            return ds;
        }

        public SampleDS GetBacking(Guid backingOID)
        {
            SampleDS ds = new SampleDS();
            sampleDO.GetSample(ds, backingOID);
            return ds;
        }

        public void SaveBackingsFolder(FolderDS backingsFolderDS)
        {
            folderDO.SaveFolders(backingsFolderDS);
        }

        public void SaveBackings(SampleDS backingsDS)
        {
            // Timestamps are updated before the save so the stored rows carry them.
            Samples.UpdateTimestamps(backingsDS);
            sampleDO.SaveSamples(backingsDS);
        }

    }
}
