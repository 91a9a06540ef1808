/*
 * A job sequence used as a target, with a collection of target images and a ColorQuality reference
 * kept in a plain field. Deletion and GUID regeneration pass from the base sequence on to each
 * image. AddImages links each image back to this target before adding it.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using System.Linq;


namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobTarget : AbstractJobSequence, ICloneableDetailEntity
    {
        private ColorQuality colorQuality;

        [DoNotSerializeToUi]
        [InterAggregateProperty(PropertyAlias = "CoQu")]
        public override ColorQuality ColorQuality
        {
            get => this.colorQuality;
            // Plain assignment that bypasses SetValue and SetValuePersistent, unlike the Images
            // setter.
            set => this.colorQuality = value;
        }

        private ManualTrackingCollection<JobTargetImage> images;

        [ModelProperty(PropertyAlias = "ReIm")]
        public ManualTrackingCollection<JobTargetImage> Images
        {
            // Created on first read, so callers never see a null collection unless null is
            // assigned.
            get => this.images ?? (this.images = new ManualTrackingCollection<JobTargetImage>());
            set => this.SetValuePersistent(ref this.images, value);
        }


        public override void SetTrackingStateToDeleted()
        {
            base.SetTrackingStateToDeleted();

            foreach(JobTargetImage image in this.Images)
            {
                image.SetTrackingStateToDeleted();
            }
        }

        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            this.CreateNewGuids(SequentialGuidCreator.NewGuid(), setTrackingStateAdded);
        }

        public void CreateNewGuids(Guid newOid, bool setTrackingStateAdded)
        {
            this.Oid = newOid;

            // The Oid is set first, so the base internals and every image receive the new key as
            // their parent.
            this.CreateNewGuidsInternal(this.Oid, setTrackingStateAdded);

            foreach(JobTargetImage image in this.Images)
            {
                image.CreateNewGuids(this.Oid, setTrackingStateAdded);
            }
        }

        public List<JobMeasurement> GetSingleMultiOrSpotColorMeasurements()
        {
            // colorQuality must be set before calling. For non-CMYK jobs, every measurement is
            // returned.
            if(!this.colorQuality.JobType.IsCmyk())
                return this.Measurements.ToList();

            // For CMYK jobs, only spot-color measurements are kept. A measurement without CMYK
            // print metadata gives null, which ?? false turns into an exclusion.
            return this.Measurements.Where(i => i.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.IsSpotColor() ?? false).ToList();

        }

        public void AddImages(params JobTargetImage[] newImages)
        {
            foreach(JobTargetImage jobTargetImage in newImages)
            {
                // Both the key and the reference are set before the images join the collection. An
                // empty argument list adds nothing.
                jobTargetImage.JobTargetOid = this.Oid;
                jobTargetImage.JobTarget = this;
            }

            this.Images.AddRange(newImages);
        }
    }
}
