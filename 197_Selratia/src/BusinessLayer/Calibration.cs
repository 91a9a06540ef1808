/*
 * Routes calibration sample reads and saves through one sample data object that is fixed to the
 * calibration sample type when the class is built. Reads fill either a new SampleDS or one the
 * caller supplies. Saving first updates the timestamps on the DataSet and then hands it on.
 */
using System;

using Selratia.Biz.Datasets;

using Selratia.DataLayer;

namespace Selratia.BusinessLayer
{
    public class Calibration
    {
        /// <summary>
        /// Built once per instance and shared by every method below.
        /// </summary>
        private readonly SampleDO sampleDO;

        #region Constructors
        public Calibration()
        {
            sampleDO = new SampleDO(Domain.Constants.SAMPLE_TYPE.Calibration);
        }
        #endregion

        #region methods
        public SampleDS GetCalibrationSamplesByIngredient(Guid ingredient_OID)
        {
            SampleDS sampleDS = new SampleDS();

            this.sampleDO.GetSampleByIngredient(sampleDS, ingredient_OID);

            return sampleDS;
        }

        /// <summary>
        /// This overload lets the caller pass in and reuse its own DataSet instead of getting a new
        /// one back.
        /// </summary>
        public void GetCalibrationSamplesByIngredient(SampleDS sampleDS, Guid ingredient_OID)
        {
            this.sampleDO.GetSampleByIngredient(sampleDS, ingredient_OID);
        }

        public SampleDS GetCalibrationSamplesByColorantSetWithIngredientCalibration(Guid colorantSet_OID)
        {
            SampleDS sampleDS = new SampleDS();
            this.sampleDO.GetSampleByColorantSetWithIngredientCalibration(sampleDS, colorantSet_OID);
            return sampleDS;
        }

        public void SaveCalibrationSamples(SampleDS sampleDS)
        {
            // Timestamps are set before the save so that the rows written carry them.
            Samples.UpdateTimestamps(sampleDS);
            this.sampleDO.SaveSamples(sampleDS);
        }
        #endregion
    }
}
