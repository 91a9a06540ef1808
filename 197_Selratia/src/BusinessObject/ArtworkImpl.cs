using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using static Selratia.Biz.Datasets.DesignDS;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// An artwork of a design: an image with the samples placed on it and their measurement
    /// points. Its rows live in the design's data set, which the design saves after its artworks.
    /// </summary>
    public class ArtworkImpl : BOImpl, IArtwork
    {
        private readonly IDesign design;
        private readonly ArtworkRow artworkRow;
        private IColibriImage colibriImage;
        private List<IArtworkSample> artworkSampleList;

        public ArtworkImpl(IDesign design, ArtworkRow artworkRow)
        {
            this.design = design;
            this.artworkRow = artworkRow;
        }

        public DesignDS DesignDs
        {
            get { return (DesignDS)artworkRow.Table.DataSet; }
        }

        internal ArtworkRow ArtworkRow
        {
            get { return artworkRow; }
        }

        /// <summary>
        /// The image is read through the image pool on first use; an artwork without an image
        /// gives null.
        /// </summary>
        public IColibriImage ColibriImage
        {
            get
            {
                if (colibriImage == null && !artworkRow.IsImage_OIDNull())
                {
                    colibriImage = ColibriImagePool.Instance.GetColibriImage(artworkRow.Image_OID);
                }
                return colibriImage;
            }
            set
            {
                colibriImage = value;
                if (value == null)
                {
                    artworkRow.SetImage_OIDNull();
                }
                else
                {
                    artworkRow.Image_OID = value.OID;
                }
                UpdateModifier();
            }
        }

        /// <summary>
        /// The picture of the artwork, or null when it has none.
        /// </summary>
        public System.Drawing.Bitmap Image
        {
            get { return (ColibriImage as ColibriImageImpl)?.Image; }
        }

        public string Name
        {
            get { return artworkRow.IsNameNull() ? null : artworkRow.Name; }
            set
            {
                artworkRow.Name = value;
                UpdateModifier();
            }
        }

        public DateTime CreationDate
        {
            get { return artworkRow.IsCreationDateNull() ? DateTime.MinValue : artworkRow.CreationDate; }
            set { artworkRow.CreationDate = value; }
        }

        public string Creator
        {
            get { return artworkRow.IsCreatorNull() ? null : artworkRow.Creator; }
            set { artworkRow.Creator = value; }
        }

        public DateTime ModificationDate
        {
            get { return artworkRow.IsModificationDateNull() ? DateTime.MinValue : artworkRow.ModificationDate; }
            set { artworkRow.ModificationDate = value; }
        }

        public string Modifier
        {
            get { return artworkRow.IsModifierNull() ? null : artworkRow.Modifier; }
            set { artworkRow.Modifier = value; }
        }

        /// <summary>
        /// 1-based position among the artworks of the design.
        /// </summary>
        public int Number
        {
            get { return design.Artworks.IndexOf(this) + 1; }
        }

        public IList<IArtworkSample> ArtworkSamples
        {
            get
            {
                BuildArtworkSampleList();
                return artworkSampleList.AsReadOnly();
            }
        }

        public IList<ISample> Samples
        {
            get { return ArtworkSamples.Select(artworkSample => artworkSample.Sample).ToList(); }
        }

        /// <summary>
        /// Read from the link rows on every call, so callers may remove results while walking the
        /// returned collection.
        /// </summary>
        public ICollection<IResult> Results
        {
            get
            {
                List<IResult> results = new List<IResult>();
                foreach (Artwork_ResultRow row in artworkRow.GetArtwork_ResultRows())
                {
                    IResult result = ColibriBusinessObjectFactory.GetResultIfExists(row.ResultTemplate_OID);
                    if (result != null)
                    {
                        results.Add(result);
                    }
                }
                return results;
            }
        }

        /// <summary>
        /// Changes with every added or removed sample and every moved, resized or reshaped
        /// measurement point.
        /// </summary>
        public int ModificationVersion
        {
            get { return ArtworkSamples.Count + AllMeasurementPoints.Sum(measurementPoint => measurementPoint.ModificationVersion); }
        }

        public ICollection<IMeasurementPoint> AllMeasurementPoints
        {
            get { return ArtworkSamples.SelectMany(artworkSample => artworkSample.MeasurementPoints).ToList(); }
        }

        public IDesign Design
        {
            get { return design; }
        }

        /// <summary>
        /// Deletes the sample links with their measurement points, the result links and the
        /// artwork row. The image stays, because the pool shares one picture between artworks
        /// that hold the same content.
        /// </summary>
        public void Delete()
        {
            foreach (IArtworkSample artworkSample in ArtworkSamples.ToList())
            {
                artworkSample.Delete();
            }
            artworkSampleList.Clear();

            foreach (Artwork_ResultRow row in artworkRow.GetArtwork_ResultRows())
            {
                row.Delete();
            }

            artworkRow.Delete();
        }

        public bool IsSampleAttached(ISample sample)
        {
            return GetArtworkSample(sample) != null;
        }

        public IArtworkSample GetArtworkSample(ISample sample)
        {
            return ArtworkSamples.FirstOrDefault(artworkSample => artworkSample.SampleOID == sample.OID);
        }

        /// <summary>
        /// A sample that is already placed on the artwork keeps its link, which is returned.
        /// </summary>
        public IArtworkSample AddSample(ISample sample)
        {
            IArtworkSample artworkSample = GetArtworkSample(sample);
            if (artworkSample == null)
            {
                artworkSample = new ArtworkSampleImpl(this, sample);
                artworkSampleList.Add(artworkSample);
                UpdateModifier();
            }
            return artworkSample;
        }

        public void DeleteArtworkSample(IArtworkSample artworkSample)
        {
            BuildArtworkSampleList();
            artworkSample.Delete();
            artworkSampleList.Remove(artworkSample);
            UpdateModifier();
        }

        public void RemoveResult(IResult result)
        {
            foreach (Artwork_ResultRow row in artworkRow.GetArtwork_ResultRows())
            {
                if (row.ResultTemplate_OID == result.OID)
                {
                    row.Delete();
                }
            }
            UpdateModifier();
        }

        /// <summary>
        /// Called by the design before any artwork is saved: a new or changed image is stored
        /// first, so the artwork row never refers to an image that is not in the database.
        /// </summary>
        public void PreSave()
        {
            if (colibriImage != null)
            {
                colibriImage.Save();
            }
        }

        #region BO Members

        public override Guid OID
        {
            get { return artworkRow.Artwork_OID; }
        }

        /// <summary>
        /// Like the measurement points, a changed artwork saves the whole design data set, so
        /// pending changes of other rows in it are saved as well.
        /// </summary>
        public override bool Save()
        {
            PreSave();
            if (RowState != DataRowState.Unchanged)
            {
                Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.Save(DesignDs);
            }
            return true;
        }

        public override bool IsNew
        {
            get { return RowState == DataRowState.Added; }
        }

        public override DataRowState RowState
        {
            get { return artworkRow.RowState; }
        }

        #endregion

        internal void UpdateModifier()
        {
            artworkRow.Modifier = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            artworkRow.ModificationDate = DateTime.UtcNow;
        }

        private void BuildArtworkSampleList()
        {
            if (artworkSampleList == null)
            {
                artworkSampleList = new List<IArtworkSample>();
                foreach (Artwork_SampleRow row in artworkRow.GetArtwork_SampleRows())
                {
                    artworkSampleList.Add(new ArtworkSampleImpl(this, row));
                }
            }
        }
    }
}
