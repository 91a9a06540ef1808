/*
 * Before a QC job is saved, keeps its lifecycle status in line with its physical sample count and
 * its "sendit" custom property. An IN_PROGRESS job with at least five samples and sendit equal to
 * the string "1" moves to COMPLETED. A COMPLETED job whose sendit is a string other than "1" moves
 * back to IN_PROGRESS. The steps are logged when a logger exists, and only a null job returns
 * false.
 */
using System;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
    /// <summary>
    /// This class implement 'Ixdevik'-kind of QcJob executing before saving the Qc job.
    /// Plugin will basically listen the changes of PhysicalSamples Count and SENDIT custom property value on Pelnenex Qc Job.
    /// </summary>
    public class QcJobBeforeSaveHandlerIxdevik : IQcJobBeforeSaveHandler
    {
        #region Fields
        private const string SenditCustomProperty = "sendit";
        /// <summary>
        /// Resolved once, when the type is first used. It stays null if no object factory exists
        /// then, which is why every log call is null-conditional.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>(); 
        #endregion

        #region Implementation of IQcJobBeforeSaveHandler

        public bool PerformBeforeSaveActions(IJob qcJob)
        {
            Log?.Info("Gcci: PerformBeforeSaveActions");

            if (qcJob == null)
            {
                Log?.Info("no QcJob -> return false");
                return false;
            }

            // Example: IN_PROGRESS with 7 samples and sendit "1" becomes COMPLETED and returns at
            // once, so the COMPLETED check below never sees the new status. With 4 samples, both
            // checks fail and the job is returned unchanged.
            if (qcJob.Status.Equals(LifeCycleStatus.IN_PROGRESS))
            {
                // A null sample list makes this comparison false, the same as having fewer than
                // five samples.
                if (qcJob.PhysicalSamples?.Count >= 5)
                {
                    Log?.Info($"IN_PROGRESS, physSamples count: {qcJob.PhysicalSamples?.Count}");
                    var customPropertyValue = qcJob.Properties?.GetCustomProperty(SenditCustomProperty);
                    Log?.Info($"sendit: {customPropertyValue?.TypedValue}");

                    if (customPropertyValue != null && customPropertyValue.TypedValue is string value && value.Equals("1"))
                    {
                        Log?.Info("switch status to: COMPLETED");
                        qcJob.Status = LifeCycleStatus.COMPLETED; 
                    }
                    return true;
                }
            }

            if (qcJob.Status.Equals(LifeCycleStatus.COMPLETED))
            {
                var customPropertyValue = qcJob.Properties?.GetCustomProperty(SenditCustomProperty);
                Log?.Info($"sendit: {customPropertyValue?.TypedValue}");
                // A missing property or a non-string value leaves a COMPLETED job as it is.
                if (customPropertyValue != null && customPropertyValue.TypedValue is string value)
                {
                    if (!value.Equals("1"))
                    {
                        Log?.Info("switch status to: IN_PROGRESS");
                        qcJob.Status = LifeCycleStatus.IN_PROGRESS;
                    }
                }
            }
            return true;
        }

        #endregion
    }
}
