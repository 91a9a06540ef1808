/*
 * Opens the measurement dialog as a modal window that is limited to exactly one reading and
 * returns the spectra it captured. The task overload then copies the first returned spectrum into
 * the parent state under ParentObjectKey, and a second one, if present, under ParentObjectKey2.
 */
using System.Collections;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.Enum;
using Selratia.Spectrometer.Legacy.UI;

namespace Selratia.Spectrometer.Legacy.Biz
{
    public static class EMeasApi
    {
        public static IList<SpectrumBO> MeasureSpectrum(MEASURE_TYPE measureType)
        {
            EMeasForm emform = new EMeasForm();
            emform.RequestMeasureType = measureType;
            emform.MinNumberOfReadings = 1;
            emform.MaxNumberOfReadings = 1;
            // ShowDialog blocks until the dialog closes. A Cancel result leaves the collection
            // null, so callers must handle null as well as empty.
            var result = emform.ShowDialog(null);
            IList<SpectrumBO> spectrumCollection = null;
            if (result != System.Windows.Forms.DialogResult.Cancel)
            {
                spectrumCollection = emform.GetAllSpectrums();
            }
            emform.Dispose();

            return spectrumCollection;
        }

        public static void MeasureSpectrum(TaskArgumentContainer container)
        {
            MEASURE_TYPE type = MEASURE_TYPE.WHITE;
            if (container.ParentObjectKey2 != null)
            {
                type = MEASURE_TYPE.WHITE;
            }

            if( container.UserData is MEASURE_TYPE && (MEASURE_TYPE)container.UserData == MEASURE_TYPE.WHITE)
            {
                type = MEASURE_TYPE.WHITE;
            }
                       

            IList<SpectrumBO> spcoll = MeasureSpectrum(type);
            // IsNullOrEmpty also covers the null that a cancelled dialog returns.
            if (!spcoll.IsNullOrEmpty())
            {
                ((SpectrumBO)container.ParentState[container.ParentObjectKey]).Set(spcoll[0]);
                // A second spectrum goes to ParentObjectKey2, so that key must name a SpectrumBO
                // in ParentState whenever two spectra come back.
                if (spcoll.Count > 1)
                    ((SpectrumBO)container.ParentState[container.ParentObjectKey2]).Set(spcoll[1]);

            }
        }
    }
}
