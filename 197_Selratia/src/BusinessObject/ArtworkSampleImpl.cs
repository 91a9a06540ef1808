/*
 * Wraps one Artwork_Sample row of a design data set, which links an artwork to a sample and
 * carries the measurement points placed for that sample. The sample and the point list load on
 * first read and are then cached. Changing SampleOID drops the cached sample so the next read
 * looks it up again. Points are created and deleted through this object, which keeps its cached
 * list in step with the rows and marks the artwork modified. Save writes the whole design data
 * set, and only when this row has changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// A sample placed on an artwork, with the measurement points marked for it.
    /// </summary>
    public class ArtworkSampleImpl : BOImpl, IArtworkSample
    {
        private readonly DesignDS.Artwork_SampleRow artworkSampleRow;
        private readonly ArtworkImpl artwork;
        /// <summary>
        /// The cached sample, null until Sample is read or set, and set back to null when SampleOID
        /// changes.
        /// </summary>
        private ISample sample;
        /// <summary>
        /// Null until MeasurementPoints is first read. After that it is the single list of point
        /// wrappers, kept in step by CreateMeasurementPoint and DeleteMeasurementPoint.
        /// </summary>
        private List<IMeasurementPoint> measurementPointList;

        /// <summary>
        /// Wraps an existing link row of the artwork.
        /// </summary>
        internal ArtworkSampleImpl(ArtworkImpl artwork, DesignDS.Artwork_SampleRow artworkSampleRow)
        {
            this.artwork = artwork;
            this.artworkSampleRow = artworkSampleRow;
        }

        /// <summary>
        /// Adds a new link row for the sample to the artwork's data set.
        /// </summary>
        internal ArtworkSampleImpl(ArtworkImpl artwork, ISample sample)
        {
            this.artwork = artwork;
            this.sample = sample;
            // A new sequential guid becomes the link row's OID. The row joins the artwork's data
            // set at once, so it stays in Added state until saved.
            artworkSampleRow = artwork.DesignDs.Artwork_Sample.AddArtwork_SampleRow(
                SequentialGuidCreator.NewGuid(), artwork.ArtworkRow, sample.OID);
        }

        public Guid ArtworkSampleOID
        {
            get { return artworkSampleRow.Artwork_Sample_OID; }
            set { artworkSampleRow.Artwork_Sample_OID = value; }
        }

        public Guid ArtworkOID
        {
            get { return artworkSampleRow.Artwork_OID; }
            set { artworkSampleRow.Artwork_OID = value; }
        }

        public Guid SampleOID
        {
            get { return artworkSampleRow.Sample_OID; }
            set
            {
                artworkSampleRow.Sample_OID = value;
                // Clearing the cache makes the Sample getter fetch the sample for the new OID on
                // its next read.
                sample = null;
            }
        }

        public DataSet DataSet
        {
            get { return artworkSampleRow.Table.DataSet; }
        }

        public DataRow DataRow
        {
            get { return artworkSampleRow; }
        }

        public ISample Sample
        {
            get
            {
                if (sample == null)
                {
                    // The result is cached. If the lookup gives null, nothing is cached and every
                    // later read tries the lookup again.
                    sample = ColibriBusinessObjectFactory.GetSampleIfExists(SampleOID);
                }
                return sample;
            }
            set
            {
                sample = value;
                // value must not be null, since its OID is read to keep the row pointing at the
                // same sample.
                artworkSampleRow.Sample_OID = value.OID;
            }
        }

        /// <summary>
        /// 1-based position among the samples of the artwork.
        /// </summary>
        public int Number
        {
            // The position comes from the artwork's current list, so it shifts when earlier
            // samples are removed. For example, the third entry has index 2 and gives Number 3,
            // while an entry missing from the list gives -1 + 1 = 0.
            get { return artwork.ArtworkSamples.IndexOf(this) + 1; }
        }

        public string Name
        {
            get { return Sample?.Name; }
        }

        public string ColorPreview
        {
            get { return Sample?.ColorPreview; }
        }

        /// <summary>
        /// Deletes the measurement points, then the link row.
        /// </summary>
        public void Delete()
        {
            // Reading MeasurementPoints fills measurementPointList first, so the Clear below never
            // runs on a null list.
            foreach (IMeasurementPoint measurementPoint in MeasurementPoints)
            {
                measurementPoint.Delete();
            }
            measurementPointList.Clear();
            // The link row is deleted last, after the point rows that hang off it.
            artworkSampleRow.Delete();
        }

        public IList<IMeasurementPoint> MeasurementPoints
        {
            get
            {
                if (measurementPointList == null)
                {
                    measurementPointList = new List<IMeasurementPoint>();
                    // Builds one wrapper for each child Measurement_Point row of this link row.
                    foreach (DesignDS.Measurement_PointRow row in artworkSampleRow.GetMeasurement_PointRows())
                    {
                        measurementPointList.Add(new MeasurementPointImpl(row, this));
                    }
                }
                // Callers get a read-only view, so adding and removing points must go through
                // CreateMeasurementPoint or DeleteMeasurementPoint.
                return measurementPointList.AsReadOnly();
            }
        }

        public IMeasurementPoint CreateMeasurementPoint()
        {
            IMeasurementPoint measurementPoint = new MeasurementPointImpl(this);
            // Forces the lazy load, so the list exists and already holds the stored points before
            // the new one is appended. Without this read, Add could hit a null list.
            _ = MeasurementPoints;
            measurementPointList.Add(measurementPoint);
            artwork.UpdateModifier();
            return measurementPoint;
        }

        public void DeleteMeasurementPoint(IMeasurementPoint measurementPoint)
        {
            // Forces the lazy load so that Remove works on a filled list and not on a null one.
            _ = MeasurementPoints;
            measurementPoint.Delete();
            measurementPointList.Remove(measurementPoint);
            artwork.UpdateModifier();
        }

        #region BO Members

        public override Guid OID
        {
            // This object's identity is the link row's OID, not the sample's OID.
            get { return ArtworkSampleOID; }
        }

        /// <summary>
        /// Like the measurement points, a changed link saves the whole design data set.
        /// </summary>
        public override bool Save()
        {
            // Only an Added, Modified or Deleted row leads to a save. The method returns true
            // either way.
            if (RowState != DataRowState.Unchanged)
            {
                Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.Save((DesignDS)DataSet);
            }
            return true;
        }

        public override bool IsNew
        {
            get { return RowState == DataRowState.Added; }
        }

        public override DataRowState RowState
        {
            get { return artworkSampleRow.RowState; }
        }

        #endregion
    }
}
